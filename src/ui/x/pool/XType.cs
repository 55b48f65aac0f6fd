using UnityEngine;
using ui.x.prop;

namespace ui.x.pool;

public static class XType {
	/// <summary>
	/// None is -1 so it never equals a real kind, which run 0 to 5.
	/// </summary>
	public const int None   = -1;
	public const int Image  = 0;
	public const int Text   = 1;
	public const int Scroll = 2;
	public const int Button = 3;
	public const int Root   = 4;
	public const int Input  = 5;
}

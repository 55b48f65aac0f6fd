using System;

namespace utils.SimpleJSON;

/// <summary>
/// Compact is the zero member and the default for an unset mode.
/// </summary>
public enum JSONTextMode {
	Compact,
	Indent
}

/// <summary>
/// Numbering starts at 1, so default(JSONNodeType) is 0 and matches no member.
/// </summary>
public enum JSONNodeType {
	Array   = 1,
	Object  = 2,
	String  = 3,
	Number  = 4,
	NullValue = 5,
	Boolean = 6,
	None = 7,
}

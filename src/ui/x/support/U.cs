namespace ui.x.support;

/// <summary>
/// A layout size: a number of interface units, the parent's size (Parent), the size of the block
/// children plus padding (Content), or the node's own default, e.g. an image's sprite size (Default).
/// </summary>
public sealed class U {
	private enum Kind { Numeric, Parent, Content, Default }

	private readonly Kind _kind;
	private readonly double _value;

	private U(Kind kind, double value) {
		_kind = kind;
		_value = value;
	}

	public static readonly U Parent = new U(Kind.Parent, 0);
	public static readonly U Content = new U(Kind.Content, 0);
	public static readonly U Default = new U(Kind.Default, 0);

	public bool IsNumeric => _kind == Kind.Numeric;
	public bool IsParent => _kind == Kind.Parent;
	public bool IsContent => _kind == Kind.Content;
	public bool IsDefault => _kind == Kind.Default;

	public static U Of(int value) => new U(Kind.Numeric, value);
	public static U FromReal(double value) => new U(Kind.Numeric, value);

	public static implicit operator U(int value) => Of(value);
	public static implicit operator U(double value) => FromReal(value);
	public static explicit operator double(U u) => u._value;

	/// <summary>Sum of two numeric sizes, in units.</summary>
	public static double operator +(U a, U b) => a._value + b._value;
}

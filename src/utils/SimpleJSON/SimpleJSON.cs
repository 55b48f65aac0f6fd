/*
 * Builds, reads and writes JSON trees. JSON.Parse walks the text with one shared position that
 * every helper advances by ref, producing object, array, string, number, bool and null nodes.
 * Reading is forgiving: a missing key or index gives a fresh JSONNull, and the As conversions fall
 * back to 0, false or an empty array instead of throwing. ToString writes JSON without whitespace
 * by having each node append itself to one StringBuilder, and objects keep their keys in
 * first-insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace utils.SimpleJSON;

public enum JSONTextMode {
	Compact,
	Indent
}

/// <summary>
/// Values start at 1, so the default value 0 of this type matches no tag.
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

/// <summary>
/// One value of a JSON tree. A key or index that is not there reads as a <see cref="JSONNull"/>,
/// which compares equal to null and reads as 0, 0.0, false and "".
/// </summary>
public abstract class JSONNode {
	/// <summary>
	/// The equality operator reads this to keep objects and arrays from ever matching a string.
	/// </summary>
	public abstract JSONNodeType Tag { get; }

	/// <summary>
	/// Reading any key of a leaf node gives a new JSONNull, and setting one is silently ignored.
	/// </summary>
	public virtual JSONNode this[string key] {
		get { return new JSONNull(); }
		set { }
	}

	/// <summary>
	/// Leaves and JSONNull keep this "" default, so a null reads as 0 and false; objects and arrays
	/// do too.
	/// </summary>
	public virtual string Value {
		get { return ""; }
	}

	/// <summary>
	/// Does nothing here, so adding to a string, number, bool or null node is silently dropped.
	/// </summary>
	public virtual void Add(string key, JSONNode item) { }

	/// <summary>
	/// The null key makes an object generate a unique key, while an array ignores it.
	/// </summary>
	public void Add(JSONNode item) {
		Add(null, item);
	}

	public virtual double AsDouble {
		get {
			double v;
			// Parses with the invariant culture, so "1.5" always reads as 1.5; non-numeric text
			// such as "abc" gives 0.0.
			return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
		}
	}

	public int AsInt {
		// Truncates toward zero through the double: 2.9 gives 2 and -2.9 gives -2.
		get { return (int)AsDouble; }
	}

	public virtual bool AsBool {
		get {
			bool v;
			// "true" or "false" in any letter case parse as such; other non-empty text such as
			// "no" counts as true, empty text as false.
			return bool.TryParse(Value, out v) ? v : Value.Length > 0;
		}
	}

	/// <summary>
	/// Anything but an array reads as a new empty array, so a missing list iterates as empty.
	/// </summary>
	public JSONArray AsArray {
		// The new array is not attached to this node, so adding items to it leaves the tree
		// unchanged.
		get { return this as JSONArray ?? new JSONArray(); }
	}

	public override string ToString() {
		var sb = new StringBuilder();
		WriteTo(sb);
		return sb.ToString();
	}

	internal abstract void WriteTo(StringBuilder sb);

	internal static void WriteString(StringBuilder sb, string s) {
		sb.Append('"');
		foreach (char c in s) {
			switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ') {
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					} else {
						sb.Append(c);
					}
					break;
			}
		}
		sb.Append('"');
	}

	private static bool IsNull(JSONNode n) {
		// ReferenceEquals is needed because == is overloaded on this type and would call back into
		// itself.
		return ReferenceEquals(n, null) || n is JSONNull;
	}

	public static implicit operator JSONNode(string s) {
		// A null string becomes a JSONNull node rather than a null reference, so assigning null to
		// a key stores a JSON null.
		return s == null ? new JSONNull() : new JSONString(s);
	}

	public static implicit operator JSONNode(int n) {
		// Held as a double, which represents every int exactly.
		return new JSONNumber(n);
	}

	public static implicit operator JSONNode(bool b) {
		return new JSONBool(b);
	}

	public static implicit operator string(JSONNode d) {
		// Only a null reference gives null; a JSONNull node gives "" through the base Value.
		return ReferenceEquals(d, null) ? null : d.Value;
	}

	public static implicit operator int(JSONNode d) {
		return ReferenceEquals(d, null) ? 0 : d.AsInt;
	}

	public static implicit operator bool(JSONNode d) {
		return !ReferenceEquals(d, null) && d.AsBool;
	}

	/// <summary>
	/// Null and a null or missing value are equal; a string compares with the node's value; other
	/// nodes compare by reference.
	/// </summary>
	public static bool operator ==(JSONNode a, object b) {
		// A string matches only a leaf with equal text, so number 5 equals "5" and true equals
		// "true", while a JSONNull equals no string, not even "".
		if (b is string s) {
			return !IsNull(a) && a.Tag != JSONNodeType.Object && a.Tag != JSONNodeType.Array && a.Value == s;
		}
		// A null reference and a JSONNull count as equal to each other and to any other JSONNull.
		if (IsNull(a)) {
			return b == null || b is JSONNull;
		}
		// Two separate nodes with the same content are unequal: new JSONNumber(1) == new
		// JSONNumber(1) is false.
		return ReferenceEquals(a, b);
	}

	public static bool operator !=(JSONNode a, object b) {
		return !(a == b);
	}

	public override bool Equals(object obj) {
		return this == obj;
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}
}

/// <summary>
/// Holds values in a dictionary for lookup and keys in a list for order; Add keeps both with the
/// same keys.
/// </summary>
public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>> {
	private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();
	private readonly List<string> _order = new List<string>();

	public override JSONNodeType Tag {
		get { return JSONNodeType.Object; }
	}

	public override JSONNode this[string key] {
		get {
			JSONNode v;
			// A null key returns JSONNull rather than reaching the dictionary, which throws on
			// null; the JSONNull is not stored, so writing into it adds nothing.
			return key != null && _dict.TryGetValue(key, out v) ? v : new JSONNull();
		}
		set { Add(key, value); }
	}

	public int Count {
		get { return _order.Count; }
	}

	/// <summary>
	/// Setting a key that is there replaces its value in place; a null key gets a fresh one.
	/// </summary>
	public override void Add(string key, JSONNode item) {
		// A null key becomes a new GUID string, so adding without a key never overwrites an entry.
		key = key ?? Guid.NewGuid().ToString();
		// Only new keys are appended, so setting "a" again in {"a":1,"b":2} keeps "a" first.
		if (!_dict.ContainsKey(key)) {
			_order.Add(key);
		}
		// Storing JSONNull for a null item keeps WriteTo and enumeration free of null references.
		_dict[key] = item ?? new JSONNull();
	}

	/// <summary>
	/// Adding a new key while enumerating makes the list enumerator throw; replacing an existing
	/// key's value does not.
	/// </summary>
	public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() {
		foreach (string key in _order) {
			yield return new KeyValuePair<string, JSONNode>(key, _dict[key]);
		}
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	/// <summary>
	/// Writes pairs in key order with commas only between them, e.g. {"a":1,"b":[true]}.
	/// </summary>
	internal override void WriteTo(StringBuilder sb) {
		sb.Append('{');
		for (int i = 0; i < _order.Count; i++) {
			if (i > 0) {
				sb.Append(',');
			}
			WriteString(sb, _order[i]);
			sb.Append(':');
			_dict[_order[i]].WriteTo(sb);
		}
		sb.Append('}');
	}
}

public class JSONArray : JSONNode, IEnumerable<JSONNode> {
	private readonly List<JSONNode> _list = new List<JSONNode>();

	public override JSONNodeType Tag {
		get { return JSONNodeType.Array; }
	}

	public JSONNode this[int index] {
		// Any out-of-range index, negatives included, gives a new JSONNull instead of throwing.
		get { return index >= 0 && index < _list.Count ? _list[index] : new JSONNull(); }
	}

	/// <summary>
	/// A string key never reads an element; setting any key appends, so arr["x"] = 1 grows the
	/// array by one.
	/// </summary>
	public override JSONNode this[string key] {
		get { return new JSONNull(); }
		set { Add(value); }
	}

	public int Count {
		get { return _list.Count; }
	}

	public IEnumerable<JSONNode> Children {
		get { return _list; }
	}

	public override void Add(string key, JSONNode item) {
		// The key is ignored and a null item is stored as JSONNull.
		_list.Add(item ?? new JSONNull());
	}

	public IEnumerator<JSONNode> GetEnumerator() {
		return _list.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	internal override void WriteTo(StringBuilder sb) {
		sb.Append('[');
		for (int i = 0; i < _list.Count; i++) {
			if (i > 0) {
				sb.Append(',');
			}
			_list[i].WriteTo(sb);
		}
		sb.Append(']');
	}
}

public class JSONString : JSONNode {
	private readonly string _data;

	public JSONString(string data) {
		_data = data;
	}

	public override JSONNodeType Tag {
		get { return JSONNodeType.String; }
	}

	public override string Value {
		get { return _data; }
	}

	/// <summary>
	/// The escaping here is undone by ParseString, so text with quotes or control characters reads
	/// back unchanged.
	/// </summary>
	internal override void WriteTo(StringBuilder sb) {
		WriteString(sb, _data);
	}
}

public class JSONNumber : JSONNode {
	private readonly double _data;

	public JSONNumber(double data) {
		_data = data;
	}

	public override JSONNodeType Tag {
		get { return JSONNodeType.Number; }
	}

	public override string Value {
		// "R" with the invariant culture gives text that parses back to the same double with a '.'
		// separator, e.g. 0.1 gives "0.1" and 1e21 gives "1E+21".
		get { return _data.ToString("R", CultureInfo.InvariantCulture); }
	}

	public override double AsDouble {
		get { return _data; }
	}

	public override bool AsBool {
		// Any nonzero value is true; 0 and -0 are false.
		get { return _data != 0; }
	}

	internal override void WriteTo(StringBuilder sb) {
		sb.Append(Value);
	}
}

public class JSONBool : JSONNode {
	private readonly bool _data;

	public JSONBool(bool data) {
		_data = data;
	}

	public override JSONNodeType Tag {
		get { return JSONNodeType.Boolean; }
	}

	/// <summary>
	/// Lowercase output is also what the base AsBool parses back.
	/// </summary>
	public override string Value {
		get { return _data ? "true" : "false"; }
	}

	public override double AsDouble {
		get { return _data ? 1 : 0; }
	}

	internal override void WriteTo(StringBuilder sb) {
		sb.Append(Value);
	}
}

/// <summary>
/// The JSON null, and what a missing key or index reads as.
/// </summary>
public class JSONNull : JSONNode {
	public override JSONNodeType Tag {
		get { return JSONNodeType.NullValue; }
	}

	internal override void WriteTo(StringBuilder sb) {
		sb.Append("null");
	}
}

public static class JSON {
	/// <summary>
	/// Parses one JSON value; text that is not JSON throws a <see cref="FormatException"/>.
	/// </summary>
	public static JSONNode Parse(string text) {
		// Null text fails with the same exception type as malformed text.
		if (text == null) {
			throw new FormatException("JSON: no text");
		}
		int pos = 0;
		JSONNode node = ParseValue(text, ref pos);
		// Only whitespace may follow the value: "1 2" fails with "JSON: unexpected '2' at 2".
		SkipSpace(text, ref pos);
		if (pos != text.Length) {
			throw Error(text, pos);
		}
		return node;
	}

	private static FormatException Error(string text, int pos) {
		// Past the end it says "end": "[1," fails with "JSON: unexpected end at 3".
		return new FormatException("JSON: unexpected " + (pos < text.Length ? "'" + text[pos] + "'" : "end") + " at " + pos);
	}

	private static void SkipSpace(string text, ref int pos) {
		// char.IsWhiteSpace also accepts characters beyond JSON's four, such as a non-breaking
		// space.
		while (pos < text.Length && char.IsWhiteSpace(text[pos])) {
			pos++;
		}
	}

	private static void Expect(string text, ref int pos, char c) {
		SkipSpace(text, ref pos);
		if (pos >= text.Length || text[pos] != c) {
			throw Error(text, pos);
		}
		pos++;
	}

	/// <summary>
	/// Dispatches on the first non-space character and returns with pos just past the value.
	/// </summary>
	private static JSONNode ParseValue(string text, ref int pos) {
		SkipSpace(text, ref pos);
		if (pos >= text.Length) {
			throw Error(text, pos);
		}
		char c = text[pos];
		if (c == '{') {
			var obj = new JSONObject();
			pos++;
			SkipSpace(text, ref pos);
			// The empty object is checked first because the loop below requires a quoted key.
			if (pos < text.Length && text[pos] == '}') {
				pos++;
				return obj;
			}
			while (true) {
				SkipSpace(text, ref pos);
				// Keys must be quoted, so {a:1} fails at position 1; after a comma this also
				// rejects a trailing comma.
				if (pos >= text.Length || text[pos] != '"') {
					throw Error(text, pos);
				}
				string key = ParseString(text, ref pos);
				Expect(text, ref pos, ':');
				// A repeated key keeps its first position but takes the last value: {"a":1,"a":2}
				// gives a = 2.
				obj.Add(key, ParseValue(text, ref pos));
				SkipSpace(text, ref pos);
				if (pos < text.Length && text[pos] == ',') {
					pos++;
					continue;
				}
				Expect(text, ref pos, '}');
				return obj;
			}
		}
		if (c == '[') {
			var arr = new JSONArray();
			pos++;
			SkipSpace(text, ref pos);
			if (pos < text.Length && text[pos] == ']') {
				pos++;
				return arr;
			}
			while (true) {
				// A trailing comma reaches here with ']', which is no value, so "[1,]" fails.
				arr.Add(ParseValue(text, ref pos));
				SkipSpace(text, ref pos);
				if (pos < text.Length && text[pos] == ',') {
					pos++;
					continue;
				}
				Expect(text, ref pos, ']');
				return arr;
			}
		}
		if (c == '"') {
			return new JSONString(ParseString(text, ref pos));
		}
		// Letters after a literal, as in "truex", are rejected by the caller, which then expects a
		// comma, a closing bracket or the end.
		if (Literal(text, ref pos, "true")) {
			return new JSONBool(true);
		}
		if (Literal(text, ref pos, "false")) {
			return new JSONBool(false);
		}
		if (Literal(text, ref pos, "null")) {
			return new JSONNull();
		}
		// Takes the longest run of sign, digit, point and exponent characters and lets
		// double.TryParse judge it: "1.5e3" gives 1500, "01" gives 1, while "-" or "1.2.3" fail at
		// the run's start.
		int start = pos;
		while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0) {
			pos++;
		}
		double d;
		if (pos == start || !double.TryParse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
			throw Error(text, start);
		}
		return new JSONNumber(d);
	}

	private static bool Literal(string text, ref int pos, string word) {
		// Ordinal comparison is case-sensitive, so "True" is rejected; pos moves only on a match.
		if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0) {
			return false;
		}
		pos += word.Length;
		return true;
	}

	/// <summary>
	/// Called with pos on the opening quote; returns with pos just past the closing quote.
	/// </summary>
	private static string ParseString(string text, ref int pos) {
		var sb = new StringBuilder();
		pos++;
		while (pos < text.Length) {
			char c = text[pos++];
			if (c == '"') {
				return sb.ToString();
			}
			if (c != '\\') {
				sb.Append(c);
				continue;
			}
			// A backslash as the last character falls through to the end-of-text error.
			if (pos >= text.Length) {
				break;
			}
			char e = text[pos++];
			switch (e) {
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					int code;
					if (pos + 4 > text.Length || !int.TryParse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)) {
						throw Error(text, pos);
					}
					sb.Append((char)code);
					pos += 4;
					break;
				// Any other escaped character stands for itself: \" gives a quote, \/ a slash, \q
				// a plain q.
				default: sb.Append(e); break;
			}
		}
		// Reached when the text ends before the closing quote.
		throw Error(text, pos);
	}
}

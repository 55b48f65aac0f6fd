/*
 * Builds text nodes (XTxt) from a shared style, a text value and an alignment. Every public form
 * is a one-line call into one of three private builders, so a form's name only picks the TxtPreset
 * style and the alignment, and the builder decides the box. Line makes single-line block texts
 * whose width is an int, and Multi makes wrapping block texts sized by U values. At makes free
 * texts at a point and a depth.
 */
using system.localization;
using TMPro;
using ui.q.raw.txt;
using ui.q.types;
using ui.x.iface;
using ui.x.raw;
using ui.x.support;

namespace ui.x {
	/// <summary>
	/// Texts in the shared styles (TxtPreset). Without a width a text is as wide as it needs; with
	/// one it is that wide, left, right or centre aligned as the name says (centre otherwise), and
	/// Ellipsis forms cut what does not fit. Multiline forms wrap within their width. Core* and
	/// PvpName are placed freely at x, y; all others are block nodes.
	/// </summary>
	public static class Txt {
		/// <summary>
		/// Aliases for the TMPro alignment values that the forms below pass to the builders.
		/// </summary>
		private const TextAlignmentOptions Left = TextAlignmentOptions.Left, Center = TextAlignmentOptions.Center, Right = TextAlignmentOptions.Right;

		/// <summary>
		/// Accent takes no width, so it passes 0 and Line falls back to U.Default. AccentCenter
		/// with its default width of 0 therefore builds the same node.
		/// </summary>
		public static IObj Accent(TxtValue text) => Line(TxtPreset.Accent, text, 0, Center);
		public static IObj AccentCenter(TxtValue text, int width = 0) => Line(TxtPreset.Accent, text, width, Center);
		public static IObj AccentLeft(TxtValue text, int width = 0) => Line(TxtPreset.Accent, text, width, Left);
		public static IObj AccentRight(TxtValue text, int width = 0) => Line(TxtPreset.Accent, text, width, Right);
		public static IObj AccentLeftEllipsis(TxtValue text, int width = 0) => Line(TxtPreset.Accent, text, width, Left, true);
		/// <summary>
		/// Multiline forms take U sizes rather than an int width, so a size can be any U value and
		/// not only a number. Multi turns a null w or h into U.Default.
		/// </summary>
		public static IObj AccentMultiline(TxtValue text, U w, U h) => Multi(TxtPreset.Accent, text, w, h, Left);
		public static IObj AccentMultilineCenter(TxtValue text, U w, U h) => Multi(TxtPreset.Accent, text, w, h, Center);

		public static IObj AhoyAccent(TxtValue text) => Line(TxtPreset.AhoyAccent, text, 0, Center);
		public static IObj AhoyAccentLeft(TxtValue text, int width) => Line(TxtPreset.AhoyAccent, text, width, Left);
		public static IObj AhoyAccentRight(TxtValue text, int width) => Line(TxtPreset.AhoyAccent, text, width, Right);
		public static IObj AhoyAccentLeftEllipsis(TxtValue text, int width) => Line(TxtPreset.AhoyAccent, text, width, Left, true);
		/// <summary>
		/// Here h is optional, so leaving it out gives a null height, which Multi turns into
		/// U.Default.
		/// </summary>
		public static IObj AhoyAccentMultilineCenter(TxtValue text, U w, U h = null) => Multi(TxtPreset.AhoyAccent, text, w, h, Center);
		public static IObj AhoyNormal(TxtValue text) => Line(TxtPreset.AhoyNormal, text, 0, Center);
		public static IObj AhoyNormalLeft(TxtValue text, int width = 0) => Line(TxtPreset.AhoyNormal, text, width, Left);
		public static IObj AhoyNormalLeftEllipsis(TxtValue text, int width) => Line(TxtPreset.AhoyNormal, text, width, Left, true);
		public static IObj AhoySmall(TxtValue text) => Line(TxtPreset.AhoySmall, text, 0, Center);
		public static IObj AhoyYellow(TxtValue text) => Line(TxtPreset.AhoyYellow, text, 0, Center);
		public static IObj AhoyVictory(TxtValue text) => Line(TxtPreset.AhoyVictory, text, 0, Center);
		public static IObj AhoyDefeat(TxtValue text) => Line(TxtPreset.AhoyDefeat, text, 0, Center);

		public static IObj Normal(TxtValue text) => Line(TxtPreset.Normal, text, 0, Center);
		public static IObj NormalLeft(TxtValue text, int width) => Line(TxtPreset.Normal, text, width, Left);
		public static IObj NormalRight(TxtValue text, int width) => Line(TxtPreset.Normal, text, width, Right);
		public static IObj NormalLeftEllipsis(TxtValue text, int width) => Line(TxtPreset.Normal, text, width, Left, true);
		public static IObj NormalMultiline(TxtValue text, U w, U h) => Multi(TxtPreset.Normal, text, w, h, Left);
		public static IObj NormalMultilineCenter(TxtValue text, U w, U h) => Multi(TxtPreset.Normal, text, w, h, Center);
		/// <summary>
		/// This is the only multiline form that passes ellipsis as true. Every other Multi call
		/// passes false through the optional parameter.
		/// </summary>
		public static IObj NormalMultilineEllipsis(TxtValue text, U w, U h) => Multi(TxtPreset.Normal, text, w, h, Left, true);

		public static IObj BtnGreen(TxtValue text) => Line(TxtPreset.BtnGreen, text, 0, Center);
		public static IObj BtnBlue(TxtValue text) => Line(TxtPreset.BtnBlue, text, 0, Center);
		public static IObj BtnDisabled(TxtValue text) => Line(TxtPreset.BtnDisabled, text, 0, Center);
		public static IObj Header(TxtValue text) => Line(TxtPreset.Header, text, 0, Center);
		public static IObj HeaderPlayerLvl(TxtValue text) => Line(TxtPreset.HeaderPlayerLvl, text, 0, Center);
		/// <summary>Goal counters in the mission header, in the player level's look.</summary>
		public static IObj HeaderMissionGoal(TxtValue text) => Line(TxtPreset.HeaderPlayerLvl, text, 0, Center);
		public static IObj LargeTimer(TxtValue text) => Line(TxtPreset.LargeTimer, text, 0, Center);
		public static IObj MapText(TxtValue text) => Line(TxtPreset.MapText, text, 0, Center);
		public static IObj SkillAmount(TxtValue text) => Line(TxtPreset.SkillAmount, text, 0, Center);
		public static IObj SmallerLight(TxtValue text) => Line(TxtPreset.SmallerLight, text, 0, Center);
		public static IObj Tab(TxtValue text) => Line(TxtPreset.Tab, text, 0, Center);

		/// <summary>
		/// Unlike the other Core forms, this one does not go through At. It gives the Box only a
		/// default size and a depth, with no Layout.Fixed and no x or y. Its text is centred and
		/// neither wraps nor is cut.
		/// </summary>
		public static IObj CoreAttr(TxtValue text, int zIndex) => new XTxt(new Box(U.Default, U.Default, z: zIndex), TxtPreset.CoreAttr, text, Center, false, false);
		public static IObj CoreDamage(TxtValue text, double x, double y, int zIndex) => At(TxtPreset.CoreDamage, text, x, y, zIndex);
		public static IObj CoreCritDamage(TxtValue text, double x, double y, int zIndex) => At(TxtPreset.CoreCritDamage, text, x, y, zIndex);
		public static IObj CoreHealth(TxtValue text, double x, double y, int zIndex) => At(TxtPreset.CoreHealth, text, x, y, zIndex);
		public static IObj CoreDodge(TxtValue text, double x, double y, int zIndex) => At(TxtPreset.CoreDodge, text, x, y, zIndex);
		/// <summary>A fighter's name in the PvP intro: blue for the player, orange for the opponent.</summary>
		public static IObj PvpName(TxtValue name, bool mine, double y, int zIndex) => At(mine ? TxtPreset.PvpBlue : TxtPreset.PvpOrange, name, 0, y, zIndex);

		/// <summary>
		/// An int width above zero becomes the box width, so 180 makes a box 180 wide. A width of
		/// 0, or a negative one, falls back to U.Default. The false argument keeps the text on one
		/// line, and ellipsis decides whether overflow is cut.
		/// </summary>
		private static IObj Line(TextStyle style, TxtValue text, int width, TextAlignmentOptions align, bool ellipsis = false) {
			return new XTxt(new Box(width > 0 ? width : U.Default, U.Default), style, text, align, false, ellipsis);
		}

		/// <summary>
		/// A null w or h becomes U.Default. The true argument makes the text wrap inside the box,
		/// and ellipsis decides whether what still does not fit is cut.
		/// </summary>
		private static IObj Multi(TextStyle style, TxtValue text, U w, U h, TextAlignmentOptions align, bool ellipsis = false) {
			return new XTxt(new Box(w ?? U.Default, h ?? U.Default), style, text, align, true, ellipsis);
		}

		/// <summary>
		/// The box is default-sized and uses Layout.Fixed with the given x, y and depth. The
		/// alignment is always centre, with no wrapping and no cutting.
		/// </summary>
		private static IObj At(TextStyle style, TxtValue text, double x, double y, int z) {
			return new XTxt(new Box(U.Default, U.Default, layout: Layout.Fixed, x: x, y: y, z: z), style, text, Center, false, false);
		}
	}
}

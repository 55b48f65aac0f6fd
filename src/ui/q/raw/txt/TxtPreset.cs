/*
 * Holds the shared text styles the UI picks from, one public static TextStyle per use such as
 * headers, buttons, combat numbers, timers and the version label. Each is built once when the
 * class is first touched, and every caller gets that same instance, so changing a style's state,
 * or reassigning a field (none is readonly), affects every user of it.
 */
using ui.q.types;
using UnityEngine;

namespace ui.q.raw.txt
{
    public static class TxtPreset
    {
        /// <summary>
        /// Arguments run: a number, a FontFace, a size, then a Color32 whose components are 0–255
        /// in RGBA order; every colour here has alpha 255. Sizes range from 14 (Version) to 60
        /// (WindowTitle).
        /// </summary>
        public static TextStyle Header = new TextStyle(0, FontFace.Hdr, 40, new Color32(79, 56, 43, 255));
        /// <summary>
        /// The longer form, also used by AhoyVictory and AhoyDefeat, passes Color.white followed by
        /// true and two more Color32 values in place of the single colour.
        /// </summary>
        public static TextStyle HeaderPlayerLvl = new TextStyle(1, FontFace.Hdr, 40, Color.white, true, new Color32(252, 255, 159, 255), new Color32(255, 183, 0, 255));
        public static TextStyle WindowTitle = new TextStyle(2, FontFace.Hdr, 60, new Color32(79, 56, 43, 255));
        public static TextStyle Tab = new TextStyle(3, FontFace.Bold, 28, new Color32(100, 77, 64, 255));
        /// <summary>
        /// Tab and Accent differ only in their first argument.
        /// </summary>
        public static TextStyle Accent = new TextStyle(4, FontFace.Bold, 28, new Color32(100, 77, 64, 255));
        public static TextStyle Normal = new TextStyle(5, FontFace.Norm, 28, new Color32(100, 77, 64, 255));

        public static TextStyle AhoyVictory = new TextStyle(6, FontFace.Hdr, 56, Color.white, true, new Color32(255, 221, 0, 255), new Color32(255, 146, 0, 255));
        public static TextStyle AhoyDefeat = new TextStyle(7, FontFace.Hdr, 56, Color.white, true, new Color32(255, 0, 0, 255), new Color32(176, 0, 0, 255));
        public static TextStyle AhoyYellow = new TextStyle(8, FontFace.Bold, 28, new Color32(255, 225, 0, 255));
        public static TextStyle AhoyAccent = new TextStyle(9, FontFace.Bold, 28, new Color32(206, 179, 140, 255));
        public static TextStyle AhoyNormal = new TextStyle(10, FontFace.Norm, 28, new Color32(206, 179, 140, 255));
        public static TextStyle AhoySmall = new TextStyle(11, FontFace.Bold, 24, new Color32(206, 179, 140, 255));

        public static TextStyle BtnGreen = new TextStyle(12, FontFace.Bold, 28, new Color32(62, 79, 43, 255));
        public static TextStyle BtnBlue = new TextStyle(13, FontFace.Bold, 28, new Color32(22, 70, 84, 255));
        public static TextStyle BtnDisabled = new TextStyle(14, FontFace.Bold, 28, new Color32(79, 56, 43, 255));
        public static TextStyle MapText = new TextStyle(15, FontFace.Bold, 28, new Color32(255, 255, 255, 255));

        public static TextStyle SkillAmount = new TextStyle(16, FontFace.Bold, 28, new Color32(255, 245, 217, 255));

        public static TextStyle Comment = new TextStyle(17, FontFace.Norm, 24, new Color32(100, 77, 64, 255));
        public static TextStyle CoreAttr = new TextStyle(18, FontFace.Bold, 24, new Color32(255, 255, 255, 255));
        public static TextStyle CoreDamage = new TextStyle(19, FontFace.Bold, 28, new Color32(255, 183, 0, 255));
        public static TextStyle CoreCritDamage = new TextStyle(20, FontFace.Bold, 28, new Color32(255, 0, 0, 255));
        public static TextStyle CoreHealth = new TextStyle(21, FontFace.Bold, 28, new Color32(170, 232, 0, 255));
        public static TextStyle CoreDodge = new TextStyle(22, FontFace.Bold, 28, new Color32(0, 207, 255, 255));

        public static TextStyle Preloader = new TextStyle(23, FontFace.Bold, 28, new Color32(255, 255, 255, 255));
        public static TextStyle Version = new TextStyle(24, FontFace.Bold, 14, new Color32(255, 255, 255, 255));
        public static TextStyle SmallerLight = new TextStyle(25, FontFace.Bold, 20, new Color32(255, 245, 217, 255));
        public static TextStyle SpinnerText = new TextStyle(26, FontFace.Bold, 24, new Color32(255, 255, 255, 255));
        public static TextStyle LargeTimer = new TextStyle(27, FontFace.Bold, 40, new Color32(100, 77, 64, 255));
        /// <summary>
        /// The first argument is not unique across presets: AhoyLargeTimer repeats LargeTimer's 27.
        /// </summary>
        public static TextStyle AhoyLargeTimer = new TextStyle(27, FontFace.Bold, 40, new Color32(206, 179, 140, 255));
        public static TextStyle SmallerDark = new TextStyle(28, FontFace.Bold, 20, new Color32(100, 77, 64, 255));

        /// <summary>
        /// PvpBlue and PvpOrange both repeat CoreDodge's 22; PvpBlue also shares CoreDodge's
        /// colour.
        /// </summary>
        public static TextStyle PvpBlue = new TextStyle(22, FontFace.Bold, 56, new Color32(0, 207, 255, 255));
        public static TextStyle PvpOrange = new TextStyle(22, FontFace.Bold, 56, new Color32(255, 183, 0, 255));

        /// <summary>
        /// BtnRed takes 29, the number after SmallerDark's 28, though it is declared after the Pvp
        /// presets.
        /// </summary>
        public static TextStyle BtnRed = new TextStyle(29, FontFace.Bold, 28, new Color32(128, 32, 29, 255));
    }
}

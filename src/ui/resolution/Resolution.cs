/*
 * Sorts the device into a width class from Screen.width, then turns that class into a UI scale
 * factor and a screen size in scaled units. Ui creates one Resolution lazily and keeps it, so
 * later screen size changes do not change the class, while ScreenWidth and ScreenHeight in Ui
 * still read the live pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ui.resolution
{
    public class Resolution
    {
        public Resolution()
        {
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;

            _actualResolution = DetermineResolution();
        }

        private readonly ResolutionList _actualResolution;

        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }

        private ResolutionList DetermineResolution()
        {
            ResolutionList resolutionKind;

            // Only width counts: 1340 and up is Xxhd, 1080–1339 Xhd, 720–1079 iHd, 600–719 Hd,
            // anything below Mini.
            if (Screen.width >= 1080){if (Screen.width >= 1340){ resolutionKind = ResolutionList.Xxhd;}else{resolutionKind = ResolutionList.Xhd;}}
            else if (Screen.width >= 720) {resolutionKind = ResolutionList.iHd;}
            else if (Screen.width >= 600) {resolutionKind = ResolutionList.Hd;}
            else {resolutionKind = ResolutionList.Mini;}

            return resolutionKind;
        }

        public ResolutionList CurrentResolution()
        {
            return _actualResolution;
        }
    }


    public class Ui
    {
        private static Resolution _resolution;

        public static Resolution Resolution => _resolution ?? (_resolution = new Resolution());

        /// <summary>
        /// Divides live pixels by the scale: a 1440-wide screen is Xxhd, scale 1.5, so ScreenWidth
        /// is 960.
        /// </summary>
        public static double ScreenWidth => (Screen.width / Scale);
        public static double ScreenHeight => (Screen.height / Scale);

        public static double Scale
        {
            get
            {
                if (Resolution.CurrentResolution() == ResolutionList.Mini)
                {
                    return 0.5;
                }

                if (Resolution.CurrentResolution() == ResolutionList.Hd || Resolution.CurrentResolution() == ResolutionList.iHd)
                {
                    return 0.75;
                }
                
                if (Resolution.CurrentResolution() == ResolutionList.Xhd)
                {
                    return 1;
                }

                if (Resolution.CurrentResolution() == ResolutionList.Xxhd)
                {
                    return 1.5;
                }

                // Reached only for Xxxhd, which the width classes above never give.
                return 2;
            }
        }


        /// <summary>
        /// Copied from Scale once, when Ui's static fields are initialised; that first read also
        /// creates the Resolution.
        /// </summary>
        public static double _scale = Ui.Scale;
    }
}

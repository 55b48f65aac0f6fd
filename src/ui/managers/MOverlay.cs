using tutor.tag;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.managers
{
    /// <summary>
    /// Covers over everything: the spinner while a server call runs and the shade of a tutorial.
    /// Both take every tap that reaches them. Spinner and Unspinner nest: the spinner goes when the
    /// last call that showed it ends. The spinner is tagged "spinner" for the tutorials.
    /// </summary>
    public static class MOverlay
    {
        public const int ShadeZ = 20000;
        private const int SpinnerZ = 30000;

        private static int _spinners;
        private static IObj _spinner;
        private static IObj _shade;

        public static bool IsSpinning => _spinners > 0;

        public static void Spinner()
        {
            if (_spinners++ == 0)
            {
                _spinner = Cover("ui.shade.white00", SpinnerZ);
                _spinner.Add(X.Img("ui.spinner"));
                ((IBtn) _spinner).Tag("spinner");
            }
        }

        public static void Unspinner()
        {
            if (_spinners > 0 && --_spinners == 0)
            {
                _spinner.Destroy();
                _spinner = null;
            }
        }

        public static void Shade()
        {
            if (_shade == null)
            {
                _shade = Cover("ui.shade.black50", ShadeZ);
            }
        }

        public static void Unshade()
        {
            if (_shade != null)
            {
                _shade.Destroy();
                _shade = null;
            }
        }

        private static IBtn Cover(string key, int zIndex)
        {
            var cover = X.BtnSliced(key, null, U.Parent, U.Parent, zIndex: zIndex);
            UiRoot.Add(cover);
            return cover;
        }
    }
}

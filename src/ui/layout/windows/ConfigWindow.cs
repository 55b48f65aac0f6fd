/*
 * Builds the settings popup from two toggles bound to LocalStorage and a button for each language
 * file found on disk. Choosing a new language stores its code, reloads the texts, closes every
 * window, rebuilds the map, header and footer, and reopens this window.
 */
using System.IO;
using System.Linq;
using system.localization;
using system.storage;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine;

namespace ui.layout.windows
{
    /// <summary>
    /// The settings: music and sound on or off, and the language, one of the language files the
    /// game downloaded. A new language shows at once: the screens are drawn again in it.
    /// </summary>
    public class ConfigWindow : SimplePopupBase
    {
        public ConfigWindow() : base(true, false)
        {
        }

        protected override IObj ContentPane()
        {
            // The language codes are the .json file names under persistentDataPath/assets/locale
            // without their extension, sorted. For example, files en.json and de.json give a de
            // button and then an en button.
            var languages = Directory.GetFiles(Application.persistentDataPath + "/assets/locale/", "*.json")
                .Select(Path.GetFileNameWithoutExtension).OrderBy(l => l).Select(Language).ToArray();
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Toggle(L.Wnd.Config.Music, LocalStorage.Music),
                Toggle(L.Wnd.Config.Sound, LocalStorage.Sound),
                Txt.Accent(L.Wnd.Title.Config.Lang),
                X.HDiv(null, null, 0, 0, 0, 0, 8)[languages]
            ];
        }

        private static IObj Toggle(L name, AVar<bool> on)
        {
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                Txt.Accent(name),
                WinBlock.FillSpacer(),
                Btn.Blue(on.Map(v => v ? L.Btn.Yes : L.Btn.No), true.Bool(), () => on.Set(!on.Get()), 160)
            ];
        }

        private static IObj Language(string code)
        {
            return X.BtnSliced("ui.btn.dark", () => SetLanguage(code), 120, 64)[
                Txt.Tab(L.Fixed(code)),
                X.ImgSliced("ui.btn.blue", LocalStorage.Language.Map(l => l == code), U.Parent, U.Parent, zIndex: -1)
            ];
        }

        private static void SetLanguage(string code)
        {
            // Tapping the language already chosen returns here, so nothing is rebuilt.
            if (code == LocalStorage.Language.Get())
            {
                return;
            }

            // The order matters: the code is stored and the texts are reloaded before any screen
            // is rebuilt.
            LocalStorage.Language.Set(code);
            L.SetLanguage();
            MWindow.PopAll();
            MMain.StageMap();
            MHeader.Default();
            MFooter.Navigation(NavigationKind.InMap);
            // Reopens the settings, now drawn in the new language, on top of the rebuilt map.
            MWindow.Config();
        }

        protected override L Title() => L.Wnd.Title.Config.Main;

        protected override U Width() => 520;

        protected override U Height() => U.Content;
    }
}

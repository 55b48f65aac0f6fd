using System;
using System.Collections.Generic;
using system.localization;
using tutor.tag;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows.basic
{
    /// <summary>
    /// A framed window with a row of tabs over its content. MakeTabs adds the tabs when the window
    /// opens; the first is shown at once, and a tap on another builds that tab's content anew.
    /// SelectTab runs each time a tab is shown.
    /// </summary>
    public abstract class TabbedWindow : Popup
    {
        private readonly List<Func<IObj>> _tabs = new List<Func<IObj>>();
        private readonly AVar<int> _selected = new AVar<int>(-1);
        private IObj _tabRow;
        private IObj _page;
        private IObj _content;

        protected TabbedWindow(bool shade) : base(shade, false)
        {
        }

        protected abstract double TabWidth();

        protected abstract int Width();

        protected abstract int Height();

        protected abstract L Title();

        protected abstract void MakeTabs();

        protected virtual void SelectTab(int index)
        {
        }

        /// <summary>
        /// A tab with its title, the content it builds, a marker shown while it holds, and a
        /// tutorial tag for its button.
        /// </summary>
        protected void AddTab(L title, Func<IObj> content, Prop<bool> marker = null, string tag = null)
        {
            var index = _tabs.Count;
            _tabs.Add(content);
            var tab = X.BtnSliced("ui.btn.dark", () => Show(index), TabWidth(), 64).Tag(tag);
            tab.Add(Txt.Tab(title));
            tab.Add(X.ImgSliced("ui.btn.blue", _selected.Map(s => s == index), U.Parent, U.Parent, zIndex: -1));
            if (marker != null)
            {
                tab.Add(X.ImgFixed("ui.marker.exclaim", marker, anchor: Anchor.RightTop));
            }

            _tabRow.Add(tab);
        }

        protected override IObj MakeContent()
        {
            _tabRow = X.HDiv(U.Parent, U.Content, 0, 0, 0, 0, 8, Anchor.LeftMiddle);
            _page = X.Div(U.Parent, U.Parent);
            MakeTabs();
            Show(0);
            return UntabbedWindow.WindowFrame(Width(), Height(), Title(), X.VDiv(U.Parent, U.Parent, 0, 0, 0, 0, 12)[_tabRow, _page]);
        }

        private void Show(int index)
        {
            _content?.Destroy();
            _selected.Set(index);
            _content = _tabs[index]();
            _page.Add(_content);
            SelectTab(index);
        }
    }
}

/*
 * Shows an error popup with a centred message and a restart button; clicking the button closes all
 * open windows and then runs the supplied action.
 */
using System;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;
using L = system.localization.L;

namespace ui.layout.windows {
  public class InitErrorWindow : SimplePopupBase {
    readonly Action _action;
    readonly L _title;
    readonly L _description;

    /// <summary>
    /// A null title or message falls back to the generic error title and the something-went-wrong
    /// text.
    /// </summary>
    public InitErrorWindow(Action action, L title = null, L msg = null) : base(true, true) {
      _action = action;
      _title = title ?? L.Wnd.Title.Error;
      _description = msg ?? L.Error.Msg.Something_went_wrong;
    }

    protected override IObj ContentPane() => X.VDiv(U.Parent, U.Content, 8, 8, 8, 16, 20, Anchor.MiddleTop)[new IObj[] { Txt.NormalMultilineCenter(_description, U.Parent, U.Default), Btn.AlwaysGreen(L.Btn.Error.Restart, () => {
          MWindow.PopAll();
          _action.Invoke();
        }, 200) }];

    protected override L Title() => _title;

    protected override U Width() => 500;

    protected override U Height() => U.Content;

  }
}

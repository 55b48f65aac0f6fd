/*
 * Describes one member an editor shows or edits: a read-only flag, name, value getter, reflected
 * property with its target, a visibility test and a column span; IPropHolder exposes a PropEditor.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace ui.q.gui;

public struct EditEntry {
	public bool ReadOnly;
	public string Name;
	public Func<object> Getter;
	public PropertyInfo PInfo;
	public object Target;
	public Func<bool> Display;
	public int ColSpan;
}

public interface IPropHolder {
	PropEditor Editor { get; }
}

/*
 * Calls the handler with the previous and new values each time the parent is updated, then stores
 * the new value. As an IDynamicNode it can be added to an XObj, which destroys it along with
 * itself.
 */
using System;
using ui.x.iface;

namespace ui.x.prop {
	public class AChange<T> : Prop<T>, IDynamicNode {
		private readonly Prop<T> _parent;
		private readonly Action<T, T> _handler;

		public AChange(Prop<T> parent, Action<T, T> handler) {
			AddParent(parent, true);
			_parent = parent;
			_handler = handler;
		}

		public static AChange<T> New(Prop<T> source, Action<T, T> handler) {
			return new AChange<T>(source, handler);
		}

		protected override void DoUpdate() {
			T newValue = _parent.Get();
			_handler.Invoke(Value, newValue);
			Value = newValue;
		}

		public void AttachToParent(IObj parent) { }

	}
}

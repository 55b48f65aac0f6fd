/*
 * A writable source property. Set stores a value and, if the node was Valid, marks it Modified and
 * registers it for propagation. After one call to Listen it follows another property instead: Set
 * throws and DoUpdate copies the parent's value.
 */
using System;

namespace ui.x.prop {
	public class AAttr<T> : Prop<T> {
		private Prop<T> _parent;

		public AAttr(T value = default(T)) {
			Set(value);
			AddRoot(this);
		}

		public void Set(T value) {
			if (_parent != null)
				throw new InvalidOperationException("Property is listening");

			Value = value;
			if (State == NodeState.Valid) {
				Touch(NodeState.Modified, false);
				AddToModified(this);
			}
		}

		protected override void DoUpdate() {
			if (_parent != null)
				Value = _parent.Get();
		}

		public void Listen(Prop<T> parent) {
			if (_parent != null)
				throw new InvalidOperationException("Property is already listening");
			_parent = parent;
			AddParent(parent, true);
		}

		public static AAttr<T> New(T value) {
			return new AAttr<T>(value);
		}
	}
}

using System;
using System.Collections.Generic;

namespace ui.x.prop {
	/// <summary>
	/// A value read from outside the graph: the getter runs at the start of every pass, not at
	/// creation, and a different result is passed on as a change.
	/// </summary>
	public class AWatch<T> : Prop<T> {
		private readonly Func<T> _getter;

		private AWatch(Func<T> getter) {
			_getter = getter;
			AddRoot(this);
		}

		protected override void Poll() {
			var v = _getter();
			if (EqualityComparer<T>.Default.Equals(v, Value))
				return;
			Value = v;
			if (State == NodeState.Valid) {
				Touch(NodeState.Modified, false);
				AddToModified(this);
			}
		}

		public static Prop<T> Watch(Func<T> getter) {
			return new AWatch<T>(getter);
		}
	}
}

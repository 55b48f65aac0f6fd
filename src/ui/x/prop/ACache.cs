/*
 * A derived property that passes on its parent's changes only when the change detector allows it.
 * Touch marks children Unknown rather than Modified. DoUpdate calls the detector with the parent's
 * new value and the previous cached value, and marks children Modified only when it returns true.
 */
using System;

namespace ui.x.prop {
	public class ACache<T> : Prop<T> {
		private readonly Prop<T> _parent;
		private readonly Func<T, T, bool> _changeDetector;

		private ACache(Prop<T> parent, Func<T, T, bool> changeDetector) {
			_parent = parent;
			_changeDetector = changeDetector;
			AddParent(parent, true);
		}

		/// <summary>
		/// A touch is forwarded only from Valid, or from Unknown when rising to Modified, so
		/// repeated touches do not notify children again.
		/// </summary>
		protected override void Touch(NodeState newState, bool incUnsettled) {
			if (incUnsettled)
				ModifiedParents++;
			if (State == NodeState.Valid || (State == NodeState.Unknown && newState == NodeState.Modified)) {
				TouchChildren(NodeState.Unknown, State == NodeState.Valid);
				State = newState;
			}
		}

		protected override void DoUpdate() {
			bool changed = _changeDetector.Invoke(_parent.Get(), Value);
			Value = _parent.Get();
			if (changed) {
				TouchChildren(NodeState.Modified, false);
			}
		}

		public static ACache<T> New(Prop<T> parent, Func<T, T, bool> changeDetector) {
			return new ACache<T>(parent, changeDetector);
		}
	}
}

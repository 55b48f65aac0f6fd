using System;
using System.Collections.Generic;
using system.localization;
using ui.x.iface;
using ui.x.raw;

namespace ui.x.prop {
	/// <summary>
	/// Derived properties and handlers built on a property.
	/// </summary>
	public static class Ext {
		public static Prop<R> Map<R, T>(this Prop<T> src, Func<T, R> f) {
			return AFunc<R>.Of(src, f);
		}

		public static Prop<bool> Not(this Prop<bool> src) {
			return src.Map(v => !v);
		}

		/// <summary>A number as text, shortened the way L shows numbers (12345 reads "12.3K").</summary>
		public static Prop<L> CastToT(this Prop<int> src) {
			return src.Map(v => (L)v);
		}

		/// <summary>A property that keeps the given value.</summary>
		public static Prop<bool> Bool(this bool value) {
			return new AVar<bool>(value);
		}

		/// <summary>Passes on only the changes that changed(new, old) accepts.</summary>
		public static Prop<T> Cached<T>(this Prop<T> src, Func<T, T, bool> changed) {
			return ACache<T>.New(src, changed);
		}

		/// <summary>Calls action with each new value; not with the value it has now.</summary>
		public static BaseProp MapAction<T>(this Prop<T> src, Action<T> action) {
			return new OnEach<T>(src, action);
		}

		/// <summary>Calls handler(old, new) in the next pass and after each change.</summary>
		public static BaseProp OnChange<T>(this Prop<T> src, Action<T, T> handler) {
			return AChange<T>.New(src, handler);
		}

		/// <summary>
		/// Children made from the list, one per element, under the node this is added to; made again
		/// each time the list changes.
		/// </summary>
		public static IDynamicNode Repeat<T>(this Prop<List<T>> src, Func<T, IObj> make) {
			return new Repeater<T>(src, make);
		}

		private sealed class OnEach<T> : Prop<T> {
			private readonly Prop<T> _src;
			private readonly Action<T> _action;

			public OnEach(Prop<T> src, Action<T> action) {
				_src = src;
				_action = action;
				AddParent(src, false);
			}

			protected override void DoUpdate() {
				_action(_src.Get());
			}
		}

		private sealed class Repeater<T> : IDynamicNode {
			private readonly Prop<List<T>> _src;
			private readonly Func<T, IObj> _make;
			private readonly List<IObj> _made = new List<IObj>();
			private IObj _parent;
			private BaseProp _watch;

			public Repeater(Prop<List<T>> src, Func<T, IObj> make) {
				_src = src;
				_make = make;
			}

			public void AttachToParent(IObj parent) {
				_parent = parent;
				Make(_src.Get());
				_watch = _src.MapAction(Make);
			}

			private void Make(List<T> items) {
				foreach (var o in _made)
					o.Destroy();
				_made.Clear();
				foreach (var item in items) {
					var o = _make(item);
					if (o == null) continue;
					_parent.Add(o);
					_made.Add(o);
				}
			}

			/// <summary>The children go with their parent; only the list watch ends here.</summary>
			public void Destroy() {
				_watch?.Destroy();
			}
		}
	}
}

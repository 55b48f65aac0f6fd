/*
 * Builds a property whose value is a function of one to five parent properties. The value is
 * computed once in the constructor and again in DoUpdate whenever BaseProp.Propagate settles this
 * node as Modified.
 */
using System;
using ui.x.raw;

namespace ui.x.prop {
	/// <summary>
	/// A value computed from up to five properties: computed at once, then again after any of them
	/// changes.
	/// </summary>
	public class AFunc<T> : Prop<T> {
		private readonly Func<T> _compute;

		private AFunc(Func<T> compute, params BaseProp[] parents) {
			_compute = compute;
			// The value is computed before the parents are attached, so Get is usable at once.
			// With update false, AddParent adds no extra recompute unless a parent still has a
			// change pending, which this node then waits for.
			Value = compute();
			foreach (var p in parents)
				AddParent(p, false);
		}

		protected override void DoUpdate() {
			Value = _compute();
		}

		public static Prop<T> Of<A>(Prop<A> a, Func<A, T> f) {
			return new AFunc<T>(() => f(a.Get()), a);
		}

		public static Prop<T> Of<A, B>(Prop<A> a, Prop<B> b, Func<A, B, T> f) {
			return new AFunc<T>(() => f(a.Get(), b.Get()), a, b);
		}

		public static Prop<T> Of<A, B, C>(Prop<A> a, Prop<B> b, Prop<C> c, Func<A, B, C, T> f) {
			return new AFunc<T>(() => f(a.Get(), b.Get(), c.Get()), a, b, c);
		}

		public static Prop<T> Of<A, B, C, D>(Prop<A> a, Prop<B> b, Prop<C> c, Prop<D> d, Func<A, B, C, D, T> f) {
			return new AFunc<T>(() => f(a.Get(), b.Get(), c.Get(), d.Get()), a, b, c, d);
		}

		public static Prop<T> Of<A, B, C, D, E>(Prop<A> a, Prop<B> b, Prop<C> c, Prop<D> d, Prop<E> e, Func<A, B, C, D, E, T> f) {
			return new AFunc<T>(() => f(a.Get(), b.Get(), c.Get(), d.Get(), e.Get()), a, b, c, d, e);
		}
	}
}

using ui.x.raw;

namespace ui.x.prop {
	/// <summary>
	/// A value set by hand; changes reach the nodes below it in the next pass.
	/// </summary>
	public class AVar<T> : AAttr<T> {
		public AVar(T value) : base(value) { }

		/// <summary>
		/// Joins other's changes without taking its value: each change of other updates this
		/// variable's dependants in the same pass.
		/// </summary>
		public void DependOn(BaseProp other) {
			AddParent(other, false);
		}
	}
}

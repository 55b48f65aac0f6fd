using ui.x.raw;

namespace ui.x.prop {
	/// <summary>
	/// A value in the property graph. Get returns the value as of the last pass (BaseProp.Propagate).
	/// </summary>
	public class Prop<T> : BaseProp {
		public T Value;

		public T Get() {
			return Value;
		}
	}
}

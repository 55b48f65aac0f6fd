using System.Collections.Generic;

namespace ui.x.prop {
	/// <summary>
	/// The values of several properties as one list: a new list after any of them changes.
	/// </summary>
	public class AList<T> : Prop<List<T>> {
		private readonly List<Prop<T>> _items;

		private AList(List<Prop<T>> items) {
			_items = items;
			Value = Read();
			foreach (var p in items)
				AddParent(p, false);
		}

		private List<T> Read() {
			var list = new List<T>(_items.Count);
			foreach (var p in _items)
				list.Add(p.Get());
			return list;
		}

		protected override void DoUpdate() {
			Value = Read();
		}

		public static Prop<List<T>> Of(List<Prop<T>> items) {
			return new AList<T>(items);
		}
	}
}

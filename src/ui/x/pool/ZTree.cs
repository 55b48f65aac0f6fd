using System.Collections.Generic;
using utils.lang;

namespace ui.x.pool {
	/// <summary>
	/// Draw order of the engine objects under the UI root: ids kept sorted by depth, equal depths in
	/// the order they were placed, so a moved id goes after the others of its depth. The position of
	/// an id is its sibling index.
	/// </summary>
	public class ZTree {
		private readonly List<int> _order = new List<int>();
		private readonly List<int> _z = new List<int>();

		public Pair<int, int> Insert(int z) {
			int id = _z.Count;
			_z.Add(z);
			return new Pair<int, int>(id, Place(id));
		}

		public int Update(int id, int z) {
			_order.Remove(id);
			_z[id] = z;
			return Place(id);
		}

		private int Place(int id) {
			int z = _z[id], lo = 0, hi = _order.Count;
			while (lo < hi) {
				int mid = (lo + hi) / 2;
				if (_z[_order[mid]] <= z) lo = mid + 1;
				else hi = mid;
			}
			_order.Insert(lo, id);
			return lo;
		}
	}
}

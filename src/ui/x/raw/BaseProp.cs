using System.Collections.Generic;
using ui.x.prop;

namespace ui.x.raw {
	/// <summary>
	/// Node of the property graph. Setting a source marks it Modified and touches every node below
	/// it; Propagate then settles the touched nodes parents first. Each touched node counts the
	/// parents it still waits for (ModifiedParents) and settles when the count is back to zero: a
	/// Modified node recomputes (DoUpdate), an Unknown one keeps its value. So a node below two
	/// changed parents updates once, after both.
	/// </summary>
	public class BaseProp {
		private static readonly Queue<BaseProp> Modified = new Queue<BaseProp>();
		private static readonly List<BaseProp> Roots = new List<BaseProp>();

		private readonly List<BaseProp> _children = new List<BaseProp>();
		private List<BaseProp> _parents;
		private bool _root, _destroyed;

		public NodeState State;
		public int ModifiedParents;

		protected virtual void Touch(NodeState newState, bool incUnsettled) {
			if (incUnsettled)
				ModifiedParents++;
			// Only the first touch, or the step from Unknown to Modified, goes on down; the children
			// count this node once, on its first touch.
			if (State == NodeState.Valid || (State == NodeState.Unknown && newState == NodeState.Modified)) {
				TouchChildren(newState, State == NodeState.Valid);
				State = newState;
			}
		}

		protected void TouchChildren(NodeState state, bool incUnsettled) {
			for (int i = 0; i < _children.Count; i++)
				_children[i].Touch(state, incUnsettled);
		}

		/// <summary>
		/// Puts this node below parent. With update set, the node recomputes in the next pass. A
		/// parent with a change still pending is waited for, and this node takes the parent's state:
		/// it recomputes after a Modified parent, and after an Unknown one only if that one turns
		/// out changed.
		/// </summary>
		protected void AddParent(BaseProp parent, bool update) {
			parent._children.Add(this);
			(_parents ??= new List<BaseProp>()).Add(parent);
			if (parent.State != NodeState.Valid)
				Touch(update ? NodeState.Modified : parent.State, true);
			else if (update && State == NodeState.Valid) {
				Touch(NodeState.Modified, false);
				AddToModified(this);
			}
		}

		/// <summary>A source: it is polled at the start of every pass (see Poll).</summary>
		protected static void AddRoot(BaseProp node) {
			node._root = true;
			Roots.Add(node);
		}

		protected static void AddToModified(BaseProp node) {
			Modified.Enqueue(node);
		}

		protected virtual void DoUpdate() { }

		/// <summary>A source that reads outside state checks it here and marks itself on a change.</summary>
		protected virtual void Poll() { }

		/// <summary>
		/// One pass: sources are polled, then every pending change settles, including changes made by
		/// handlers during the pass.
		/// </summary>
		public static void Propagate() {
			for (int i = 0; i < Roots.Count; i++)
				Roots[i].Poll();
			while (Modified.Count > 0) {
				var node = Modified.Dequeue();
				if (node.State == NodeState.Valid || node.ModifiedParents > 0)
					continue;
				if (node.State == NodeState.Modified && !node._destroyed)
					node.DoUpdate();
				node.State = NodeState.Valid;
				foreach (var child in node._children)
					if (--child.ModifiedParents == 0)
						Modified.Enqueue(child);
			}
		}

		/// <summary>
		/// Detaches the node from its parents. A node with a change pending still settles (without
		/// recomputing), so the nodes below it do not wait for it forever.
		/// </summary>
		public void Destroy() {
			if (_destroyed)
				return;
			_destroyed = true;
			if (_parents != null)
				foreach (var p in _parents)
					p._children.Remove(this);
			if (_root)
				Roots.Remove(this);
			if (State != NodeState.Valid) {
				ModifiedParents = 0;
				AddToModified(this);
			}
		}
	}
}

/*
 * Declares the states a node can be in and the interface for nodes that attach to a parent.
 */
using UnityEngine;

namespace ui.x.prop;

public enum NodeState { Valid, Modified, Unknown }



public interface IDynamicNode {
	void AttachToParent(ui.x.iface.IObj parent);
	void Destroy();
}

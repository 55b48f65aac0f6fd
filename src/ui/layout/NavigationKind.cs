/*
 * Names the two navigation contexts, InVillage and InMap, as an enum.
 */
using UnityEngine;

namespace ui.layout;

public enum NavigationKind {
	InVillage, InMap
}

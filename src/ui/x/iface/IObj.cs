/*
 * Sets out what every UI node offers: children are attached through the indexers or Add, either as
 * nodes or as dynamic nodes, and each node exposes position, depth, scale, rotation and opacity as
 * settable values and its screen coordinates as read-only ones.
 */
using ui.x.prop;

namespace ui.x.iface;

public interface IObj {
	IObj this[params IObj[] nodes] { get; }
	IObj this[IDynamicNode node]   { get; }
	IObj Add(params IObj[] nodes);
	void Add(IObj child);
	void Add(IDynamicNode node);
	void Destroy();
	double X      { get; set; }
	double Y      { get; set; }
	int    Z      { get; set; }
	double ScaleX { get; set; }
	double ScaleY { get; set; }
	double Angle  { get; set; }
	double Opacity { get; set; }
	double ScreenX { get; }
	double ScreenY { get; }
}

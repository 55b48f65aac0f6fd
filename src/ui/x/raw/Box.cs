using ui.q.types;
using ui.x.support;

namespace ui.x.raw {
	/// <summary>
	/// Placement of a node, as the XObj constructor takes it: size, padding, block or free layout,
	/// anchor and offset (free nodes), scale, turn, opacity, depth, alignment of children and id.
	/// </summary>
	public class Box {
		public readonly U W, H;
		public readonly double PadL, PadR, PadT, PadB;
		public readonly Layout Layout;
		public readonly Anchor Anchor, Alignment;
		public readonly double X, Y, Sx, Sy, Angle, Opacity;
		public readonly int Z;
		public readonly string Id;

		public Box(U w, U h, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Layout layout = Layout.Block, Anchor anchor = null, Anchor alignment = null,
			double x = 0, double y = 0, double sx = 1, double sy = 1, double angle = 0,
			double opacity = 1, int z = 1, string id = null) {
			W = w;
			H = h;
			PadL = padL;
			PadR = padR;
			PadT = padT;
			PadB = padB;
			Layout = layout;
			Anchor = anchor;
			Alignment = alignment;
			X = x;
			Y = y;
			Sx = sx;
			Sy = sy;
			Angle = angle;
			Opacity = opacity;
			Z = z;
			Id = id;
		}
	}
}

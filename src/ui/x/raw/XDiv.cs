/*
 * Lays out the block children of a container that has no engine object of its own, using one of
 * four flows. Sizing runs per axis first (ProcessWidth, ProcessHeight): it fills _realW or _realH
 * and hands each child its parent size. Placing runs afterwards (ProcessX, ProcessY): it calls the
 * base placement, then rewrites the centres of active block children along the flow axis from
 * those sizes. Inactive children are skipped in every count, so hidden ones take neither room nor
 * gaps. In the row, column and grid sizing code, free children get the div's full size as their
 * parent size.
 */
using System;
using ui.x.core;
using ui.x.pool;
using ui.x.prop;
using ui.x.support;

namespace ui.x.raw {
	/// <summary>
	/// Container without an engine object. Its block children lie on top of each other (Stack), in a
	/// row (Row) or column (Column) with Spacing between them, or in a grid of fixed cells (Grid).
	/// In a row, children whose width follows the parent share the width the others leave; a column
	/// does the same with heights.
	/// </summary>
	public class XDiv : XObj {
		public enum Flow { Stack, Row, Column, Grid }

		private readonly Flow _flow;
		/// <summary>
		/// _spacing is the gap along a row or column and the horizontal gap of a grid; _spacingY
		/// and the cell sizes are set only by the grid constructor.
		/// </summary>
		private readonly double _spacing, _spacingY, _cellW, _cellH;
		private readonly int _cols;

		public XDiv(Prop<bool> show, Box b, Flow flow = Flow.Stack, double spacing = 0)
			: base(show, b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, false) {
			_flow = flow;
			_spacing = spacing;
		}

		public XDiv(Box b, Flow flow = Flow.Stack, double spacing = 0)
			: base(b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, false) {
			_flow = flow;
			_spacing = spacing;
		}

		public XDiv(Box b, int cols, double cellW, double cellH, double spacingX, double spacingY) : this(b, Flow.Grid, spacingX) {
			// Clamping cols to at least 1 keeps the divisions by _cols in grid sizing and placing
			// from dividing by zero.
			_cols = Math.Max(1, cols);
			_cellW = cellW;
			_cellH = cellH;
			_spacingY = spacingY;
		}

		public override int GetComponentType() {
			return XType.None;
		}

		private int ActiveBlocks() {
			int n = 0;
			for (int i = 0; i < BChildren.Count; i++)
				if (Active(BChildren[i])) n++;
			return n;
		}

		/// <summary>
		/// Resolves a size rule: content-sized takes the measured content, parent-sized takes the
		/// parent's size, a number is used as is, and anything else gets the default.
		/// </summary>
		private double Own(U size, double content, double parent, double deflt) {
			if (size.IsContent) return content;
			if (size.IsParent) return parent;
			return size.IsNumeric ? (double)size : deflt;
		}

		protected override double ProcessWidth(double parentWidth) {
			if (_flow == Flow.Row)
				return Line(parentWidth, true);
			if (_flow != Flow.Grid)
				return base.ProcessWidth(parentWidth);
			int cols = Math.Min(_cols, ActiveBlocks());
			// Width of as many columns as there are active blocks, at most _cols. With 3 columns
			// of 100, spacing 10, padding 5 each side and 7 blocks: 3*110-10+10 = 330; with 2
			// blocks: 220.
			_realW = Own(Width, cols * (_cellW + _spacing) - (cols > 0 ? _spacing : 0) + _padL + _padR, parentWidth, DefaultWidth());
			// Block children measure against the cell, free children against the whole div.
			for (int i = 0; i < BChildren.Count; i++)
				if (Active(BChildren[i])) ProcessWidthFor(BChildren[i], _cellW);
			for (int i = 0; i < FChildren.Count; i++)
				if (Active(FChildren[i])) ProcessWidthFor(FChildren[i], _realW);
			return _realW;
		}

		protected override double ProcessHeight(double parentHeight) {
			if (_flow == Flow.Column)
				return Line(parentHeight, false);
			if (_flow != Flow.Grid)
				return base.ProcessHeight(parentHeight);
			// Rows round up: 7 blocks in 3 columns make 3 rows.
			int n = ActiveBlocks(), rows = (n + _cols - 1) / _cols;
			_realH = Own(Height, rows * (_cellH + _spacingY) - (rows > 0 ? _spacingY : 0) + _padT + _padB, parentHeight, DefaultHeight());
			for (int i = 0; i < BChildren.Count; i++)
				if (Active(BChildren[i])) ProcessHeightFor(BChildren[i], _cellH);
			for (int i = 0; i < FChildren.Count; i++)
				if (Active(FChildren[i])) ProcessHeightFor(FChildren[i], _realH);
			return _realH;
		}

		/// <summary>Size along a row (width) or column (height): children one after another.</summary>
		private double Line(double parentSize, bool row) {
			double fixedSum = 0;
			int n = 0, fills = 0;
			// Fixed children are measured first, with parent size 0 since they do not follow it;
			// parent-following ones are only counted, because their size depends on what is left.
			for (int i = 0; i < BChildren.Count; i++) {
				XObj c = BChildren[i];
				if (!Active(c)) continue;
				n++;
				if ((row ? c.Width : c.Height).IsParent) fills++;
				else fixedSum += row ? ProcessWidthFor(c, 0) : ProcessHeightFor(c, 0);
			}
			double gaps = n > 1 ? _spacing * (n - 1) : 0;
			double pads = row ? _padL + _padR : _padT + _padB;
			// Filling children add nothing to a content-sized line, so such a line grows only with
			// fixed children, gaps and padding, and its fillers get a share of 0.
			double size = Own(row ? Width : Height, fixedSum + gaps + pads, parentSize, row ? DefaultWidth() : DefaultHeight());
			if (row) _realW = size; else _realH = size;
			// Leftover space is split evenly. With size 300, padding 20, four children with
			// spacing 10 (gaps 30) and fixed widths 50 and 70, each of two fillers gets
			// (300-20-30-120)/2 = 65. Max keeps the share from going below 0 when fixed children
			// overflow.
			double share = fills > 0 ? Math.Max(0, (size - pads - gaps - fixedSum) / fills) : 0;
			for (int i = 0; i < BChildren.Count; i++) {
				XObj c = BChildren[i];
				if (Active(c) && (row ? c.Width : c.Height).IsParent) {
					if (row) ProcessWidthFor(c, share); else ProcessHeightFor(c, share);
				}
			}
			for (int i = 0; i < FChildren.Count; i++) {
				XObj c = FChildren[i];
				if (Active(c)) {
					if (row) ProcessWidthFor(c, size); else ProcessHeightFor(c, size);
				}
			}
			return size;
		}

		protected override void ProcessX() {
			// Base placement runs first; the flow then overwrites the block children's position on
			// its own axis only.
			base.ProcessX();
			if (_flow == Flow.Row)
				Place(true);
			else if (_flow == Flow.Grid)
				PlaceCells(true);
		}

		protected override void ProcessY() {
			base.ProcessY();
			if (_flow == Flow.Column)
				Place(false);
			else if (_flow == Flow.Grid)
				PlaceCells(false);
		}

		/// <summary>
		/// Children one after another from the start edge, the end edge or around the centre, as the
		/// alignment says; the other axis keeps the placement of the base class.
		/// </summary>
		private void Place(bool row) {
			double total = 0;
			int n = 0;
			for (int i = 0; i < BChildren.Count; i++)
				if (Active(BChildren[i])) {
					total += row ? RealW(BChildren[i]) : RealH(BChildren[i]);
					n++;
				}
			total += n > 1 ? _spacing * (n - 1) : 0;
			double size = row ? _realW : _realH, padS = row ? _padL : _padT, padE = row ? _padR : _padB;
			bool start = row ? _alignment.IsLeft : _alignment.IsTop, end = row ? _alignment.IsRight : _alignment.IsBottom;
			// Positions are measured from the div's centre. Centred example: size 200, padding 10
			// each side, children 40 and 50 with spacing 10 (total 100). Pos starts at -50, the
			// first centre is -30, and the second is 0+25 = 25.
			double pos = start ? -size / 2 + padS : end ? size / 2 - padE - total : (padS - padE) / 2 - total / 2;
			for (int i = 0; i < BChildren.Count; i++) {
				XObj c = BChildren[i];
				if (!Active(c)) continue;
				double len = row ? RealW(c) : RealH(c);
				if (row) RealX(c, pos + len / 2); else RealY(c, pos + len / 2);
				pos += len + _spacing;
			}
		}

		/// <summary>Children fill the cells row by row; each is centred in its cell.</summary>
		private void PlaceCells(bool row) {
			// Along x the lines are the columns in use, min(_cols, n); along y they are the rows,
			// rounded up. The grid is aligned as a whole, as in Place.
			int n = ActiveBlocks(), lines = row ? Math.Min(_cols, n) : (n + _cols - 1) / _cols;
			double cell = row ? _cellW : _cellH, gap = row ? _spacing : _spacingY;
			double total = lines > 0 ? lines * (cell + gap) - gap : 0;
			double size = row ? _realW : _realH, padS = row ? _padL : _padT, padE = row ? _padR : _padB;
			bool start = row ? _alignment.IsLeft : _alignment.IsTop, end = row ? _alignment.IsRight : _alignment.IsBottom;
			double first = start ? -size / 2 + padS : end ? size / 2 - padE - total : (padS - padE) / 2 - total / 2;
			int k = 0;
			for (int i = 0; i < BChildren.Count; i++) {
				XObj c = BChildren[i];
				if (!Active(c)) continue;
				// Index k counts active blocks only: with 3 columns the fifth block (k=4) goes to
				// column 1 of row 1.
				int line = row ? k % _cols : k / _cols;
				double pos = first + line * (cell + gap) + cell / 2;
				if (row) RealX(c, pos); else RealY(c, pos);
				k++;
			}
		}
	}
}

/*
 * Maintains a tree of UI nodes in which each node computes its size, position, z-order and opacity
 * from its parent, and copies them onto a pooled engine object. Visibility changes are batched:
 * SetDirty queues nodes, ProcessVisibility resolves them parent-first into TurnOn or ShutDown, and
 * those fill the make and unmake queues that UpdateComponents drains to fetch or return wraps.
 * Layout runs as separate passes: ProcessWidth and ProcessHeight size nodes, ProcessX and ProcessY
 * place children relative to the parent's center, and ApplyProcessing composes matrices and writes
 * transforms. The parent's alignment places block children, while float children are placed by
 * their own anchor and X/Y.
 */
using System;
using System.Collections.Generic;
using ui.q.helpers;
using ui.q.types;
using ui.resolution;
using ui.x.pool;
using ui.x.prop;
using ui.x.raw;
using ui.x.support;
using ui.x.iface;
using UnityEngine;
using UnityEngine.UI;
using utils.lang;

namespace ui.x.core {
	public class XObj : IObj {

		/// <summary>
		/// These static queues are shared by every node. A node may be queued more than once,
		/// because after the first UpdateShow clears _showDirty, later entries return at once.
		/// </summary>
		private static FList _showQueue = new FList();
		/// <summary>
		/// TurnOn, ShutDown and Destroy fill these queues, and UpdateComponents drains them,
		/// handling unmakes before makes.
		/// </summary>
		private static FList MakeQueue = new FList(), UnmakeQueue = new FList();
		protected static FList PrerenderQueue = new FList();

		/// <summary>
		/// Add picks the list from the child's Block flag. Block children count toward content size
		/// and follow this node's alignment, while float children are placed by their own anchor.
		/// </summary>
		public FList FChildren = new FList(), BChildren = new FList();

		// 是改变可见性的时候，这个节点及这个节点的祖先级都是Dirty
		private bool _mShow;
		/// <summary>
		/// This is the effective visibility: the node's own _mShow together with an active parent.
		/// The size, position, z and opacity passes skip inactive children.
		/// </summary>
		protected bool _active;
		private bool _mDestroyed;
		/// <summary>
		/// True when the node needs an engine object but holds none, either because its defer mode
		/// postponed creation or because clipping released it. In that state the transform sync is
		/// skipped.
		/// </summary>
		protected bool CreateRequest;

		private XObj _parent;
		protected bool _showDirty;
		/// <summary>
		/// SetScrollRec copies this scroll down the subtree. A scroll node can hold itself here, a
		/// case that ApplyProcessing and TryRaycast test for.
		/// </summary>
		protected XScroll CurScroll;

		private List<IDynamicNode> _dynamicNodes;

		protected XWrap Wrap;

		public string Id;

		// ReSharper disable once InconsistentNaming
		protected BaseProp _slot1, _slot2;

		public readonly bool Block; // readonly 

		public readonly U Width, Height;

		public readonly Anchor _alignment, _anchor;

		/// <summary>
		/// The effective z. A Z above 100 is used as is; otherwise it is added to the parent's
		/// _realZ.
		/// </summary>
		private int _realZ;
		private int _z;
		protected double _padL, _padR, _padT, _padB;
		/// <summary>
		/// Results of the layout passes: the size in layout units and the offset of the center from
		/// the parent's center.
		/// </summary>
		protected double _realW, _realH, _realX, _realY;
		protected double RealOpacity = 1;
		private double _opacity = 1;
		private readonly bool _needUnityObject;

		private Mx _localMx = ObjPool.GetMx();
		protected Mx WorldMx = ObjPool.GetMx();
		private Vector3 _localPosCache = new Vector3(0f, 0f, 0f);
		/// <summary>
		/// The last values written to the engine transform. ApplyProcessing compares against them
		/// to skip writes, and FetchAndConfigureUnityObject resets them for a freshly taken wrap.
		/// </summary>
		private Vector3 _localScaleCache = new Vector3(0f, 0f, 1f);

		double _lastAngle;
		/// <summary>
		/// The -1 width differs from any non-negative computed width, so the first ApplyProcessing
		/// always writes sizeDelta.
		/// </summary>
		private double _lastRealW = -1, _lastRealH = -1;

		public XObj(Prop<bool> show, U width, U height,
			double padL, double padR, double padT, double padB,
			Layout layout, Anchor anchor, double x, double y,
			double scaleX, double scaleY, double angle, double opacity,
			int z, Anchor alignment, string id, bool needUnityObject) {

			Width = width;
			Height = height;
			_padL = padL;
			_padR = padR;
			_padT = padT;
			_padB = padB;
			Block = layout == Layout.Block;
			_anchor = anchor ?? Anchor.Middle;
			_alignment = alignment ?? Anchor.Middle;
			X = x;
			Y = y;
			ScaleX = scaleX;
			ScaleY = scaleY;
			Angle = angle;
			Opacity = opacity;
			Z = z;
			Id = id;
			_needUnityObject = needUnityObject;

			_mShow = show.Get();

			// When the bound property changes, the node is queued only if it is not already dirty
			// and its parent is active. Under an inactive parent, the new _mShow is read later
			// when TurnOn walks down the tree.
			_slot1 = show.MapAction(v => { _mShow = v; if (!_showDirty && _parent != null && _parent._active) SetDirty(); });
		}

		public XObj(U width, U height,
			double padL, double padR, double padT, double padB,
			Layout layout, Anchor anchor, double x, double y,
			double scaleX, double scaleY, double angle, double opacity,
			int z, Anchor alignment, string id, bool needUnityObject) {

			Width = width;
			Height = height;
			_padL = padL;
			_padR = padR;
			_padT = padT;
			_padB = padB;
			Block = layout == Layout.Block;
			_anchor = anchor ?? Anchor.Middle;
			_alignment = alignment ?? Anchor.Middle;
			X = x;
			Y = y;
			ScaleX = scaleX;
			ScaleY = scaleY;
			Angle = angle;
			Opacity = opacity;
			Z = z;
			Id = id;
			_needUnityObject = needUnityObject;

			// Without a show property the node is always requested visible and has no subscription
			// to release.
			_mShow = true;
		}

		/// <summary>
		/// Rejects destroyed nodes and nodes that already have a parent: it asserts, then returns.
		/// The child inherits this node's scroll and, if this node is active, is queued so that the
		/// next ProcessVisibility can turn it on.
		/// </summary>
		public void Add(IObj child) {
			XObj obj = (XObj)child;
			var valid = !_mDestroyed && !obj._mDestroyed && obj._parent == null;
			system.Assert.True(valid, "Bad operation");
			if (!valid)
				return;

			obj._parent = this;

			if (CurScroll != null)
				obj.SetScrollRec(CurScroll);

			if (obj.Block) {
				if (BChildren == null) BChildren = new FList();
				BChildren.Add(obj);
			}
			else {
				if (FChildren == null) FChildren = new FList();
				FChildren.Add(obj);
			}

			if (_active)
				obj.SetDirty();
		}

		/// <summary>
		/// Setting the scroll on every descendant means subtrees built before joining a scroll
		/// still clip against it.
		/// </summary>
		private void SetScrollRec(XScroll scroll) {
			CurScroll = scroll;
			for (int i = BChildren.Count - 1; i >= 0; --i)
				BChildren[i].SetScrollRec(scroll);
			for (int i = FChildren.Count - 1; i >= 0; --i)
				FChildren[i].SetScrollRec(scroll);
		}

		/// <summary>
		/// Only this node is queued, but all its ancestors are marked dirty. UpdateShow resolves
		/// dirty parents first, so the whole chain settles in top-down order.
		/// </summary>
		private void SetDirty() {
			_showQueue.Add(this);
			_showDirty = true;
			for (XObj parent = _parent; parent != null; parent = parent._parent)
				parent._showDirty = true;
		}

		public void Add(IDynamicNode node) {
			node.AttachToParent(this);
			if (_dynamicNodes == null)
				_dynamicNodes = new List<IDynamicNode>();
			_dynamicNodes.Add(node);
		}

		/// <summary>
		/// Example: a parent _realZ of 10 with Z 5 gives 15, while Z 150 gives 150 whatever the
		/// parent is. Recursion stops at nodes whose _realZ does not change, and the wrap is
		/// updated only if one is held.
		/// </summary>
		private void OnZChanged() {
			int newRealZ = Z > 100 ? Z : (_parent._realZ + Z);
			if (newRealZ != _realZ) {
				_realZ = newRealZ;
				if (_needUnityObject && !CreateRequest)
					Wrap.SetZ(_realZ);
				for (int i = 0; i < BChildren.Count; i++)
					if (BChildren[i]._active) BChildren[i].OnZChanged();
				for (int i = 0; i < FChildren.Count; i++)
					if (FChildren[i]._active) FChildren[i].OnZChanged();
			}
		}

		/// <summary>
		/// Effective opacity multiplies down the tree: a parent at 0.5 and an own value of 0.4 give
		/// 0.2. Unlike z, this always recurses into active children.
		/// </summary>
		private void OnOpacityChanged() {
			RealOpacity = _parent.RealOpacity * _opacity;
			if (_needUnityObject && !CreateRequest)
				OpacityChanged();
			for (int i = 0; i < BChildren.Count; i++)
				if (BChildren[i]._active) BChildren[i].OnOpacityChanged();
			for (int i = 0; i < FChildren.Count; i++)
				if (FChildren[i]._active) FChildren[i].OnOpacityChanged();
		}

		protected virtual void OpacityChanged() { }

		/// <summary>
		/// Releases subscriptions and matrices, queues the engine object for return if the node is
		/// active, and detaches from the parent before destroying dynamic nodes and children. Each
		/// child removes itself from these lists while being destroyed, which is why the child
		/// loops run backwards.
		/// </summary>
		public void Destroy() {
			system.Assert.True(!_mDestroyed, "Object is destroyed");
			if (_mDestroyed) return;
			_mDestroyed = true;
			_showDirty = false;

			if (_slot1 != null)
				_slot1.Destroy();
			if (_slot2 != null)
				_slot2.Destroy();

			ObjPool.DisposeMx(_localMx);
			ObjPool.DisposeMx(WorldMx);
			_localMx = null;
			WorldMx = null;

			if (_active)
				UnmakeQueue.Add(this);
			if (Block)
				_parent.BChildren.Remove(this);
			else
				_parent.FChildren.Remove(this);
			_parent = null;

			if (_dynamicNodes != null)
				foreach (var i in _dynamicNodes)
					i.Destroy();
			for (int i = BChildren.Count - 1; i >= 0; i--) {
				XObj o = BChildren[i];
				if (!o._mDestroyed)
					o.Destroy();
			}
			for (int i = FChildren.Count - 1; i >= 0; i--) {
				XObj o = FChildren[i];
				if (!o._mDestroyed)
					o.Destroy();
			}
		}

		/// <summary>
		/// This must run before UpdateComponents so that the make and unmake entries created by
		/// TurnOn and ShutDown reach engine objects in the same pass.
		/// </summary>
		public static void ProcessVisibility() {
			for (int i = 0; i < _showQueue.Count; i++)
				_showQueue[i].UpdateShow();
			_showQueue.Clear();
		}

		// тот кто меняет показ/непоказ
		private void UpdateShow() {
			// Already resolved, either directly or by a parent's TurnOn or ShutDown.
			if (!_showDirty)
				return;
			// Resolving the parent first makes _parent._active final before it is read below.
			if (_parent._showDirty)
				_parent.UpdateShow();

			var newValue = _mShow && _parent._active;
			if (newValue != _active) {
				if (newValue)
					TurnOn();
				else
					ShutDown();
			}
			else {
				_showDirty = false;
			}
		}

		/// <summary>
		/// Takes z and opacity from the settled parent values, queues creation and turns on the
		/// children whose own show flag is set; hidden children stay inactive.
		/// </summary>
		private void TurnOn() {
			_active = true;
			_realZ = Z > 100 ? Z : (_parent._realZ + Z);
			RealOpacity = _parent.RealOpacity * _opacity;
			MakeQueue.Add(this);
			_showDirty = false;
			if (BChildren != null)
				for (int i = 0; i < BChildren.Count; i++)
					if (BChildren[i]._mShow)
						BChildren[i].TurnOn();
			if (FChildren != null)
				for (int i = 0; i < FChildren.Count; i++)
					if (FChildren[i]._mShow)
						FChildren[i].TurnOn();
		}

		/// <summary>
		/// Children that are already inactive are skipped, since they were shut down before or
		/// never turned on.
		/// </summary>
		private void ShutDown() {
			_active = false;
			UnmakeQueue.Add(this);
			_showDirty = false;
			if (BChildren != null)
				for (int i = 0; i < BChildren.Count; i++)
					if (BChildren[i]._active)
						BChildren[i].ShutDown();
			if (FChildren != null)
				for (int i = 0; i < FChildren.Count; i++)
					if (FChildren[i]._active)
						FChildren[i].ShutDown();
		}

		/// <summary>
		/// Returning wraps first lets makes in the same call reuse them from the pool. A node still
		/// in CreateRequest holds no wrap, so unmaking it only clears the flag.
		/// </summary>
		public static void UpdateComponents() {
			for (int i = 0; i < UnmakeQueue.Count; i++) {
				XObj obj = UnmakeQueue[i];
				if (obj._needUnityObject) {
					if (!obj.CreateRequest)
						ReturnObjectToPool(obj);
					else
						obj.CreateRequest = false;
				}
			}
			UnmakeQueue.Clear();
			for (int i = 0; i < MakeQueue.Count; i++) {
				XObj obj = MakeQueue[i];
				if (obj._needUnityObject) {
					// Never fetches an engine object now; any other mode only marks the node as
					// pending, and Partial also runs OnPreConfigure.
					int mode = obj.GetDeferMode();
					if (mode == DeferMode.Never)
						FetchAndConfigureUnityObject(obj);
					else {
						obj.CreateRequest = true;
						if (mode == DeferMode.Partial) {
							obj.OnPreConfigure();
						}
					}
				}
			}
			MakeQueue.Clear();
		}

		private static void ReturnObjectToPool(XObj x) {
			x.OnDestroy();
			x.Wrap.Destroy();
			x.Wrap = null;
		}

		/// <summary>
		/// Takes a wrap for the component type at the current z, links its button back to this node
		/// and lets the subclass configure it. It then resets the caches so the next
		/// ApplyProcessing writes position and scale to the reused object.
		/// </summary>
		private static void FetchAndConfigureUnityObject(XObj x) {
			x.Wrap = XPool.Get(x.GetComponentType(), x._realZ);
			x.Wrap.Btn.Node = x;
			x.OnConfigure(x.Wrap);
			x._lastAngle = 0;
			x._localPosCache = new Vector3(0f, 0f, 0f);
			x._localScaleCache = new Vector3(0f, 0f, 1f);
			x._lastRealW = -1;
			x._lastRealH = 0;
		}

		protected static void PreRender() {
			for (int i = 0; i < PrerenderQueue.Count; ++i)
				PrerenderQueue[i].BeforeRender();
		}

		protected virtual void BeforeRender() { }
		protected virtual void OnPreConfigure() { }
		protected virtual void OnConfigure(XWrap wrap) { }
		protected virtual void OnDestroy() { }
		/// <summary>
		/// By default the engine object is created at once; subclasses return another DeferMode to
		/// postpone it.
		/// </summary>
		protected virtual int GetDeferMode() { return DeferMode.Never; }

		/// <summary>
		/// Subclasses must return a type id, which selects the pool stack in XPool.
		/// </summary>
		public virtual int GetComponentType() {
			throw new InvalidOperationException("Cannot instanciate XObj directly");
		}

		public XObj Parent => _parent;

		public GameObject GetGo() {
			return Wrap.Go;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public int Z {
			get { return _z; }
			set {
				_z = value;
				if (_active)
					OnZChanged();
			}
		}
		public double ScaleX { get; set; }
		public double ScaleY { get; set; }
		public double Angle { get; set; }
		public double Opacity {
			get { return _opacity; }
			set {
				_opacity = value;
				if (_active)
					OnOpacityChanged();
			}
		}

		public double ScreenX => WorldMx.GetPos()[0];
		public double ScreenY => -WorldMx.GetPos()[1];

		/// <summary>
		/// Lets trees be built as nested expressions: node[a, b] adds the non-null children and
		/// returns the node itself.
		/// </summary>
		public IObj this[params IObj[] nodes] {
			get {
				foreach (IObj obj in nodes)
					if (obj != null) Add(obj);
				return this;
			}
		}

		public IObj this[IDynamicNode node] {
			get {
				Add(node);
				return this;
			}
		}

		public IObj Add(params IObj[] nodes) {
			foreach (IObj obj in nodes)
				Add(obj);
			return this;
		}

		protected virtual double DefaultWidth() {
			return 0;
		}

		protected virtual double DefaultHeight() {
			return 0;
		}

		/// <summary>
		/// For content width, block children not sized by the parent are measured first, and the
		/// widest plus padding becomes this width; parent-sized block children then get that widest
		/// value. Example: children of 40 and 60 with padding 5 and 5 give _realW 70, and
		/// parent-sized children get 60. The other modes give block children this width minus
		/// padding, and float children always get the full _realW.
		/// </summary>
		protected virtual double ProcessWidth(double parentWidth) {
			if (Width.IsContent) {
				double maxWidth = 0;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						if (c.Width.IsParent)
							continue;
						double width = c.ProcessWidth(0);
						if (width > maxWidth)
							maxWidth = width;
					}
				_realW = maxWidth + _padL + _padR;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						if (c.Width.IsParent)
							c.ProcessWidth(maxWidth);
					}
			}
			else if (Width.IsParent) {
				_realW = parentWidth;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c.ProcessWidth(_realW - _padL - _padR);
					}
			}
			else if (Width.IsNumeric) {
				_realW = (double)Width;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c.ProcessWidth(_realW - _padL - _padR);
					}
			}
			else if (Width.IsDefault) {
				_realW = DefaultWidth();
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c.ProcessWidth(_realW - _padL - _padR);
					}
			}
			if (FChildren != null)
				for (int i = 0; i < FChildren.Count; ++i) {
					XObj c = FChildren[i];
					if (c._active)
						c.ProcessWidth(_realW);
				}
			return _realW;
		}

		/// <summary>
		/// Uses the same scheme as ProcessWidth on the vertical axis, with top and bottom padding.
		/// </summary>
		protected virtual double ProcessHeight(double parentHeight) {
			if (Height.IsContent) {
				double maxHeight = 0;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						if (c.Height.IsParent)
							continue;
						double height = c.ProcessHeight(0);
						if (height > maxHeight)
							maxHeight = height;
					}
				_realH = maxHeight + _padT + _padB;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						if (c.Height.IsParent)
							c.ProcessHeight(maxHeight);
					}
			}
			else if (Height.IsParent) {
				_realH = parentHeight;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c.ProcessHeight(_realH - _padT - _padB);
					}

			}
			else if (Height.IsNumeric) {
				_realH = (double)Height;
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c.ProcessHeight(_realH - _padT - _padB);
					}

			}
			else if (Height.IsDefault) {
				_realH = DefaultHeight();
				if (BChildren != null)
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c.ProcessHeight(_realH - _padT - _padB);
					}
			}
			if (FChildren != null)
				for (int i = 0; i < FChildren.Count; ++i) {
					XObj c = FChildren[i];
					if (c._active)
						c.ProcessHeight(_realH);
				}
			return _realH;
		}

		/// <summary>
		/// Widths must already be computed by ProcessWidth. Block children share one X set by the
		/// alignment: with _realW 100, _padL 10 and a child width of 30, Left gives -40 + 15 = -25.
		/// Float children use their anchor, with X measured inward from the anchored edge or from
		/// the center.
		/// </summary>
		protected virtual void ProcessX() {
			if (BChildren != null) {
				int n = BChildren.Count;
				if (_alignment.IsLeft) {

					double begin = -_realW / 2 + _padL;
					for (int i = 0; i < n; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c._realX = begin + c._realW / 2;
					}

				}
				else if (_alignment.IsRight) {

					double begin = _realW / 2 - _padR;
					for (int i = 0; i < n; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c._realX = begin - c._realW / 2;
					}

				}
				else {
					double center = (_padL - _padR) / 2;
					for (int i = 0; i < n; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c._realX = center;
					}
				}

				for (int i = 0; i < n; ++i) {
					XObj c = BChildren[i];
					c.ProcessX();
				}
			}

			if (FChildren != null) {
				int n = FChildren.Count;
				for (int i = 0; i < n; ++i) {
					XObj c = FChildren.Items[i];
					if (!c._active) continue;

					if (c._anchor.IsLeft) {
						c._realX = -_realW / 2 + c._realW / 2 + c.X;
					}
					else if (c._anchor.IsRight) {
						c._realX = _realW / 2 - c._realW / 2 - c.X;
					}
					else {
						c._realX = c.X;
					}

					c.ProcessX();
				}
			}
		}

		/// <summary>
		/// This is the vertical counterpart of ProcessX. Top starts at -_realH/2 plus the top
		/// padding, so negative Y lies toward the top of the parent.
		/// </summary>
		protected virtual void ProcessY() {
			if (BChildren != null) {
				if (_alignment.IsTop) {
					double begin = -_realH / 2 + _padT;
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c._realY = begin + c._realH / 2;
					}
				}
				else if (_alignment.IsBottom) {
					double begin = _realH / 2 - _padB;
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c._realY = begin - c._realH / 2;
					}
				}
				else {
					double center = (_padT - _padB) / 2;
					for (int i = 0; i < BChildren.Count; ++i) {
						XObj c = BChildren[i];
						if (!c._active) continue;
						c._realY = center;
					}
				}

				for (int i = 0; i < BChildren.Count; i++) {
					XObj c = BChildren[i];
					c.ProcessY();
				}
			}

			if (FChildren != null) {
				for (int i = 0; i < FChildren.Count; ++i) {
					XObj c = FChildren[i];
					if (!c._active) continue;

					if (c._anchor.IsTop) {
						c._realY = -_realH / 2 + c._realH / 2 + c.Y;
					}
					else if (c._anchor.IsBottom) {
						c._realY = _realH / 2 - c._realH / 2 - c.Y;
					}
					else {
						c._realY = c.Y;
					}

					c.ProcessY();
				}
			}
		}

		/// <summary>
		/// These helpers let subclasses read and drive layout on other instances typed as XObj. C#
		/// does not allow protected members to be accessed through a base-type reference.
		/// </summary>
		protected double RealW(XObj obj) {
			return obj._realW;
		}

		protected double RealH(XObj obj) {
			return obj._realH;
		}

		protected void RealX(XObj child, double value) {
			child._realX = value;
		}

		protected void RealY(XObj child, double value) {
			child._realY = value;
		}

		protected bool Active(XObj obj) {
			return obj._active;
		}

		protected double ProcessWidthFor(XObj obj, double value) {
			return obj.ProcessWidth(value);
		}

		protected void ProcessXFor(XObj obj) {
			obj.ProcessX();
		}

		protected double ProcessHeightFor(XObj obj, double value) {
			return obj.ProcessHeight(value);
		}

		protected void ProcessYFor(XObj obj) {
			obj.ProcessY();
		}

		private static readonly Rect DummyRect = new Rect();

		/// <summary>
		/// Builds the local matrix from the layout offset, scale and angle, and composes it with
		/// the parent's world matrix into WorldMx. It recurses into active children before syncing
		/// this node's own transform. Clipping runs first because it can release or fetch the wrap,
		/// and positions and sizes are multiplied by Ui._scale.
		/// </summary>
		protected void ApplyProcessing(Mx world) {
			_localMx.Of(_realX, _realY, ScaleX, ScaleY, Angle);
			_localMx.MulTo(world, WorldMx);
			// A scroll node updates itself here, before its children run ProcessClipping against
			// its SRect.
			if (CurScroll == this)
				CurScroll.UpdateRect();

			if (BChildren != null) {
				for (int i = 0; i < BChildren.Count; i++) {
					var obj = BChildren.Items[i];
					if (obj._active)
						obj.ApplyProcessing(WorldMx);
				}
			}

			if (FChildren != null) {
				for (int i = 0; i < FChildren.Count; i++) {
					var obj = FChildren.Items[i];
					if (obj._active)
						obj.ApplyProcessing(WorldMx);
				}
			}

			if (_needUnityObject) {
				ProcessClipping();
				if (CreateRequest)
					return;
				Vector3 worldPos = WorldMx.GetPosCached(Ui._scale);
				if (_localPosCache.x != worldPos.x || _localPosCache.y != worldPos.y) {
					Wrap.Transform.localPosition = worldPos;
					_localPosCache.x = worldPos.x;
					_localPosCache.y = worldPos.y;
				}
				Vector3 newScale = WorldMx.GetScale();
				if (_localScaleCache.x != newScale.x || _localScaleCache.y != newScale.y) {
					Wrap.Transform.localScale = newScale;
					_localScaleCache.x = newScale.x;
					_localScaleCache.y = newScale.y;
				}
				double newAngle = WorldMx.GetAngle();
				if (newAngle != _lastAngle) {
					Wrap.Transform.localEulerAngles = new Vector3(0f, 0f, (float)WorldMx.GetAngle());
					_lastAngle = newAngle;
				}
				if (_realW != _lastRealW || _realH != _lastRealH) {
					Wrap.Transform.sizeDelta = new Vector2((float)(_realW * Ui._scale), (float)(_realH * Ui._scale));
					_lastRealW = _realW;
					_lastRealH = _realH;
				}
			}
		}

		/// <summary>
		/// Under a scroll, the node's scaled world rect is tested against the scroll rect. If it
		/// lies wholly outside, the wrap is returned to the pool, and it is fetched again once they
		/// overlap; a scrolling button is never clipped. A deferred node that is not clipped is
		/// fetched here, so deferral lasts only until layout reaches it.
		/// </summary>
		private void ProcessClipping() {
			bool mustClip;
			if (CurScroll != null) {
				if (GetComponentType() == XType.Button && ((XBtn)this).IsScrolling)
					mustClip = false;
				else {
					var scrollRect = CurScroll.SRect;
					var selfWorldPos = WorldMx.GetPosCached(Ui._scale);
					var selfRect = new Rect(
						(float)(selfWorldPos.x - (_realW / 2) * Ui._scale),
						(float)(selfWorldPos.y - (_realH / 2) * Ui._scale),
						(float)(_realW * Ui._scale),
						(float)(_realH * Ui._scale));
					mustClip = scrollRect.xMin > selfRect.xMax ||
												 scrollRect.xMax < selfRect.xMin ||
												 scrollRect.yMin > selfRect.yMax ||
												 scrollRect.yMax < selfRect.yMin;
				}
			}
			else
				mustClip = false;
			if (mustClip && !CreateRequest) {
				// release
				ReturnObjectToPool(this);
				CreateRequest = true;
			}
			else if (!mustClip && CreateRequest) {
				// recreate
				FetchAndConfigureUnityObject(this);
				CreateRequest = false;
			}
			if (!CreateRequest) {
				var comp = GetClippable();
				if (comp != null) {
					if (CurScroll != null)
						comp.SetClipRect(CurScroll.SRect, true);
					else
						comp.SetClipRect(DummyRect, false);
				}
			}
		}

		protected virtual IClippable GetClippable() { return null; }

		private bool RectHit(double x0, double y0) {
			if (_mDestroyed)
				return false;
			double x = WorldMx.X(), y = WorldMx.Y();
			double hw = _realW / 2, hh = _realH / 2;
			return x0 >= x - hw && x0 <= x + hw && y0 >= y - hh && y0 <= y + hh;
		}

		/// <summary>
		/// Returns _realZ when the point lies within this node's rect, and within its scroll's rect
		/// if it has one, provided _realZ is above z; otherwise it returns -1. Passing the best z
		/// found so far lets a caller keep the topmost hit.
		/// </summary>
		public int TryRaycast(double x0, double y0, int z) {
			if (_realZ <= z) return -1;
			return (RectHit(x0, y0) && (CurScroll == null || CurScroll == this || CurScroll.RectHit(x0, y0))) ? _realZ : -1;
		}

	}
}

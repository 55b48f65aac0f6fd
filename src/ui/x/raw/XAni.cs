using System;
using ui.q.types;
using ui.x.pool;
using ui.x.support;
using UnityEngine;

namespace ui.x.raw {
	/// <summary>
	/// Animated image: frames are the sprites key, key_1, key_2, ... (as many as the art has), shown
	/// at the configured rate after the delay. SingleLoop stops on the last frame, Infinite repeats,
	/// SingleLoopWait plays once, rests on the first frame for as long again, and repeats.
	/// </summary>
	public class XAni : XImg {
		private readonly string _base;
		private readonly AniConfig _config;
		private readonly double _start = Time.time;
		private int _frames;

		public XAni(Box b, string key, AniConfig config) : base(b, ImageMode.Simple, key) {
			_base = key;
			_config = config;
		}

		protected override void OnConfigure(XWrap wrap) {
			base.OnConfigure(wrap);
			if (_frames == 0) {
				_frames = 1;
				while (Resources.Load<Sprite>(_base + "_" + _frames) != null) _frames++;
			}
			PrerenderQueue.Add(this);
		}

		protected override void OnDestroy() {
			PrerenderQueue.Remove(this);
		}

		protected override void BeforeRender() {
			int n = _frames, i = Math.Max(0, (int)((Time.time - _start - _config.Delay) * _config.Rate));
			int frame = _config.Mode == AniMode.Infinite ? i % n
				: _config.Mode == AniMode.SingleLoop ? Math.Min(i, n - 1)
				: i % (2 * n) < n ? i % (2 * n) : 0;
			var key = frame == 0 ? _base : _base + "_" + frame;
			if (key != Key)
				SetKey(key);
		}
	}
}

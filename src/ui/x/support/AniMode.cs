/*
 * Names three animation modes: single loop, single loop with wait, and infinite.
 */
using ui.x.iface;
using ui.x.prop;
using UnityEngine;

namespace ui.x.support;

public enum AniMode { SingleLoop, SingleLoopWait, Infinite }

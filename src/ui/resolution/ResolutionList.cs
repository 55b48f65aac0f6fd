/*
 * Lists the six named resolution tiers as one enum.
 */
using UnityEngine;

namespace ui.resolution;

public enum ResolutionList { Hd, iHd, Xhd, Xxhd, Xxxhd, Mini }

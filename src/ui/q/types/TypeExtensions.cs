/*
 * Declares two enums, a layout kind (Fixed or Block) and the image display modes.
 */
using UnityEngine;

namespace ui.q.types;

public enum Layout { Fixed, Block }

public enum ImageMode { Simple, Sliced, Tiled, FilledLeft, FilledRight, SkillRadial }

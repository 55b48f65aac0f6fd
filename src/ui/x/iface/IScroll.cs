/*
 * Extends IObj with scroll, image and button node interfaces; the scroll offset, color and fill
 * they add are write-only.
 */
namespace ui.x.iface;

public interface IScroll : IObj {
	double ScrollY { set; }
}

public interface IBtn : IImg, IObj {
	void SetTag(string tag);
	void Intercept(System.Action interceptor);
}

public interface IImg : IObj {
	UnityEngine.Color Color { set; }
	double FillPercent { set; }
}

/*
 * Extension filters that keep only map objects whose runtime type exactly equals one or two given
 * types, so subclasses of those types are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using utils.lang;

namespace coregame.engine.mapobject {
public static class Ext {
	public static List<MapObject> FilterTypes<T1>(this List<MapObject> source) {
		return source.Filter(el => el.GetType() == typeof(T1)).ToList();
	}

	public static List<MapObject> FilterTypes<T1,T2>(this List<MapObject> source) {
		return source.Filter(el => el.GetType() == typeof(T1) || el.GetType() == typeof(T2)).ToList();
	}
}
}

using System;
using ui.x.prop;

namespace ui.scene {
	/// <summary>
	/// Frame clock. OnTick runs once at the start of every frame; ServerClock is the time in whole
	/// seconds (Unix time), changed when a new second begins.
	/// </summary>
	public static class Ticker {
		public static event Action OnTick;

		public static readonly AVar<int> ServerClock = new AVar<int>(Now());

		private static int Now() {
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static void Tick() {
			var now = Now();
			if (now != ServerClock.Get())
				ServerClock.Set(now);
			OnTick?.Invoke();
		}
	}
}

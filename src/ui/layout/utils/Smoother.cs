/*
 * Eases an int target toward a source prop's value over 2.5 seconds, redrawing on every Ticker
 * tick. The change handler and tick handler share the closure variables, so a new value restarts
 * the ease from wherever the display currently is.
 */
using System;
using ui.scene;
using ui.x.prop;
using UnityEngine;

namespace ui.layout.utils
{
	public class Smoother
	{
		public Smoother(Prop<int> source, AVar<int> target)
		{
			target.Set(source.Get());
			var fromValue = source.Get();
			var toValue = source.Get();
			var currentValue = source.Get();
			var targetTime = 0d;
			const double duration = 2.5d;

			source.OnChange((oldV, newV) =>
			{
				if (oldV != newV)
				{
					// Starting from currentValue, not the old source value, keeps a retarget
					// mid-animation from jumping.
					fromValue = currentValue;
					toValue = newV;
					targetTime = Time.time + duration;
				}
			});

			Ticker.OnTick += () =>
			{
				var currentTime = Time.time;
				// targetTime starts at 0, so ticks land here until a change arrives and simply
				// hold the value.
				if (currentTime > targetTime)
				{
					if (currentValue != toValue)
					{
						target.Set(toValue);
						currentValue = toValue;
					}
				}
				else
				{
					// Remaining fraction to the fifth power gives a fast start and slow finish:
					// from 0 to 100 with 1.25 s left, 0.5^5 = 0.03125, so newValue = 100 - 3 = 97.
					var timeLeftPart = Math.Pow((targetTime - currentTime) / duration, 5);
					var newValue = toValue - (int)((toValue - fromValue) * timeLeftPart);
					if (newValue != currentValue)
					{
						target.Set(newValue);
						currentValue = newValue;
					}
				}
			};
		}
	}
}

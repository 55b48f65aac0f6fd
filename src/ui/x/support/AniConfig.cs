namespace ui.x.support;

/// <summary>
/// How an animation plays: frames per second, mode, and the delay in seconds before it starts.
/// </summary>
public class AniConfig {
	public readonly double Rate;
	public readonly AniMode Mode;
	public readonly double Delay;

	public AniConfig(double rate, AniMode mode, double delay = 0) {
		Rate = rate;
		Mode = mode;
		Delay = delay;
	}

	public static readonly AniConfig LoopAndWait = new AniConfig(12, AniMode.SingleLoopWait);
}

namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// Completes on its first tick. As the root of a battle's chain it is started by the storage at
    /// the first frame, once the engine has queued what comes first.
    /// </summary>
    public class WaitCompletedManeuver : Maneuver {
        protected override bool Execute() {
            return true;
        }
    }
}

namespace coregame.engine
{
    /// <summary>
    /// Seeded generator (Lehmer, multiplier 48271 modulo 2^31-1), so a seed and the recorded moves
    /// replay to the same battle. Next() is in [1, int.MaxValue - 1].
    /// </summary>
    public class Random
    {
        private const long Modulus = 2147483647;
        private int _state;

        public Random(int seed)
        {
            // The state must never be 0, or the sequence stays at 0.
            _state = (int) ((uint) seed % (Modulus - 1)) + 1;
        }

        public int Next()
        {
            _state = (int) (_state * 48271L % Modulus);
            return _state;
        }
    }
}

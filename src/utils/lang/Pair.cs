namespace utils.lang
{
    /// <summary>
    /// Two values carried together; both are fields, so callers may change them in place.
    /// </summary>
    public class Pair<A, B>
    {
        public A First;
        public B Second;

        public Pair()
        {
        }

        public Pair(A first, B second)
        {
            First = first;
            Second = second;
        }
    }
}

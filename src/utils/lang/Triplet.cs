namespace utils.lang
{
    /// <summary>
    /// Three values carried together; built by constructor or by object initializer.
    /// </summary>
    public class Triplet<A, B, C>
    {
        public A First;
        public B Second;
        public C Third;

        public Triplet()
        {
        }

        public Triplet(A first, B second, C third)
        {
            First = first;
            Second = second;
            Third = third;
        }
    }
}

namespace utils.lang
{
    /// <summary>
    /// A box for a value that a lambda sets and its caller reads afterwards.
    /// </summary>
    public class Wrapper<T>
    {
        public T Value;
    }
}

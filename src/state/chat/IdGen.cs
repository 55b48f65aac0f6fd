namespace state.chat
{
    /// <summary>
    /// Ids for the messages the player sends, unique per user: the user id and a counter. The
    /// server echoes a message with its id, which matches it to the one waiting in the outbox.
    /// </summary>
    public static class IdGen
    {
        private static int _userId;
        private static int _counter;

        public static void Init(int userId)
        {
            _userId = userId;
        }

        public static string Next()
        {
            return _userId + "-" + ++_counter;
        }
    }
}

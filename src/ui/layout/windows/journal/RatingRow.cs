namespace ui.layout.windows.journal
{
    /// <summary>
    /// One row of a rating: a player (or clan) with its place, crest, name, level and score; Me
    /// marks the player's own row, Friend a friend's.
    /// </summary>
    public class RatingRow
    {
        public readonly int UserId;
        public readonly bool Me;
        public readonly int Place;
        public readonly long Crest;
        public readonly string Name;
        public readonly int Score;
        public readonly bool Friend;
        public readonly int Level;

        public RatingRow(int userId, bool me, int place, long crest, string name, int score, bool friend, int level)
        {
            UserId = userId;
            Me = me;
            Place = place;
            Crest = crest;
            Name = name;
            Score = score;
            Friend = friend;
            Level = level;
        }
    }
}

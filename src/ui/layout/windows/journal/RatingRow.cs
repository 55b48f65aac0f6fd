namespace ui.layout.windows.journal
{
    /// <summary>
    /// One row of a rating: a player (or clan) with its place, crest, name, level and score; Me
    /// marks the player's own row.
    /// </summary>
    public class RatingRow
    {
        public readonly bool Me;
        public readonly int Place;
        public readonly long Crest;
        public readonly string Name;
        public readonly int Score;
        public readonly int Level;

        public RatingRow(int userId, bool me, int place, long crest, string name, int score, bool friend, int level)
        {
            Me = me;
            Place = place;
            Crest = crest;
            Name = name;
            Score = score;
            Level = level;
        }
    }
}

using utils.SimpleJSON;

// Placeholder for library.requirements.Requirements, which the game-data branch writes; Game.csproj
// compiles it only while src/library/requirements/Requirements.cs is absent. Delete it at the merge.
namespace library.requirements
{
    public class Requirements
    {
        public Requirements(JSONNode config)
        {
        }
    }
}

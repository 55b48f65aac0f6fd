/*
 * Builds a world map stage from its JSON config. Position, unlock cost, back button position and
 * frame color are read in turn, and both arrays keep their JSON order.
 */
using System.Collections.Generic;
using library.root;
using library.types;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A stage (region) on the world map at X, Y. UnlockCost[0] is the fragment resource that
    /// restores it; FrameColor is the battle frame's red, green and blue.
    /// </summary>
    public class LibraryItemStage : LibraryItem
    {
        public readonly int X;
        public readonly int Y;
        public readonly List<CostItem> UnlockCost;
        public readonly Coords BackBtnCoords;
        public readonly List<int> FrameColor;
        public LibraryItemStage(JSONNode config) : base(config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
            UnlockCost = new List<CostItem>();
            // UnlockCost keeps array order, so the entry at index 0 is the first cost listed in
            // the config.
            JSONArray unlockCostArray = config["unlockCost"].AsArray;
            foreach (JSONNode unlockCostItem in unlockCostArray)
            {
                CostItem parser_unlockCost = new CostItem(unlockCostItem);
                if (parser_unlockCost != null) {
                    UnlockCost.Add(parser_unlockCost);
                }
            }
            BackBtnCoords = new Coords(config["backBtnCoords"]);
            FrameColor = new List<int>();
            // Each color channel is read as an integer, and the list holds as many values as the
            // JSON array has.
            JSONArray frameColorArray = config["frameColor"].AsArray;
            foreach (JSONNode frameColorItem in frameColorArray)
            {
                FrameColor.Add(frameColorItem.AsInt);
            }
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Stage;
        }
    }
}

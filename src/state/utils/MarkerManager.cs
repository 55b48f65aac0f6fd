/*
 * Builds the reactive boolean markers for heroes, journal, quests, daily rewards and shop by
 * combining props taken from game state. Init must run after the states it reads are loaded, and
 * every field stays null until it does. The hero and quest lists are copied when Init runs, so
 * heroes or quests added later do not feed these markers.
 */
using System;
using System.Linq;
using state.items;
using ui.x.prop;

namespace state.utils
{
    public class MarkerManager
    {
        public Prop<bool> HeroMarker;
        public Prop<bool> HeroTabMarker;
        public AVar<bool> JournalMarker;
        public Prop<bool> MenuJournalMarker;

        public Prop<bool> MainQuestsNewMarker;
        public Prop<bool> MainQuestsReadyMarker;
        public Prop<bool> DailyQuestsReadyMarker;
        public Prop<bool> DailyBonusReadyMarker;

        public Prop<bool> QuestsNewMarker;
        public Prop<bool> QuestsReadyMarker;
        public Prop<bool> ShopMarker;

        public void Init()
        {
            // JournalMarker is the only settable marker. All the others are derived.
            JournalMarker = new AVar<bool>(false);
            MenuJournalMarker = AFunc<bool>.Of<bool, bool>(JournalMarker, Gs.Mail.Marker, (a, b) => a || b);
            // True while any hero's GlobalMarker is true.
            HeroTabMarker = AList<bool>.Of(GameState.ListAll<SHero>().Select(s => s.GlobalMarker).ToList()).Map(v => v.Contains(true));
            HeroMarker = AFunc<bool>.Of<bool, bool>(HeroTabMarker, GameState.LootboxState.LootboxMarker, (h, l) => h || l);

            var quests = GameState.ListAll<SQuest>();
            // A quest counts only while it is both available and flagged. This applies to the new
            // marker and the ready marker alike.
            MainQuestsNewMarker = AList<bool>.Of(quests.Select(q => AFunc<bool>.Of<bool, bool>(q.Available, q.ShowNewMarker, (a, b) => a && b)).ToList()).Map(v => v.Contains(true));
            MainQuestsReadyMarker = AList<bool>.Of(quests.Select(q => AFunc<bool>.Of<bool, bool>(q.Available, q.ShowReadyMarker, (a, b) => a && b)).ToList()).Map(v => v.Contains(true));

            DailyQuestsReadyMarker = AFunc<bool>.Of<bool, bool, bool>(GameState.DailyQuestState.Chest1Glow, GameState.DailyQuestState.Chest2Glow, GameState.DailyQuestState.Chest3Glow, (a, b, c) => a || b || c);
            DailyBonusReadyMarker = GameState.DailyBonusState.CanFarm;

            // Main quests are the only source of the new marker, so both fields hold the same
            // prop.
            QuestsNewMarker = MainQuestsNewMarker;
            QuestsReadyMarker = AFunc<bool>.Of<bool, bool, bool>(MainQuestsReadyMarker, DailyQuestsReadyMarker, DailyBonusReadyMarker, (a, b, c) => a || b || c);

            // Lights the shop when either the lootbox marker or the promo marker is on.
            ShopMarker = AFunc<bool>.Of<bool, bool>(GameState.LootboxState.LootboxMarker, promo.PromoManager.PromoMarker, (a, b) => a || b);
            
            // Each stage then sets up its own marker.
            foreach (var stage in GameState.ListAll<SStage>())
            {
                stage.InitMarker();
            }
        }
    }
}

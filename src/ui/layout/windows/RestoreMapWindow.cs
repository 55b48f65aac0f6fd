/*
 * Shows how far the player has restored a stage map. It reads how many fragments of the stage's
 * first unlock cost the player owns, and draws that many fragment images over the map background.
 * Below the map is a restore button. When enough fragments are owned, the button asks the server
 * to unlock the stage. Otherwise a dark button opens the window that lists where to get the
 * fragment resource.
 */
using System.Linq;
using system.localization;
using system.storage;
using state;
using state.items;
using state.reject;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.lang;
using UnityEngine;
using Random = System.Random;

namespace ui.layout.windows
{
   public class RestoreMapWindow : UntabbedWindow
   {
      private readonly SStage _stage;
      
      public RestoreMapWindow(SStage stage)
      {
         _stage = stage;
      }
      
      protected override int Width()
      {
         return 432;
      }

      protected override int Height()
      {
         return 672;
      }

      protected override L Title()
      {
         return L.Wnd.Title.Stage.Map;
      }

      protected override IObj WindowContent()
      {
         // Only the first unlock cost entry is read, so this throws if UnlockCost is empty.
         var fragment = _stage.LibItem.UnlockCost[0];
         var fragmentRes = GameState.OfTypeId(fragment.TypeId);
         var ownedFragments = fragmentRes.NumValue.Get();
         var needFragments = fragment.Amount;
         // Seeding from the numeric user id gives the same user the same pieces on every opening.
         // A non-numeric id makes int.Parse throw.
         var random = new Random(int.Parse(LocalStorage.UserId));
         // Each piece index gets a random key, and the first ownedFragments by that key are shown.
         // Take never goes past needFragments, so owning 7 of 5 shows all 5.
         var rndFragments = Enumerable.Range(0, needFragments).Select(i => new Pair<int, double>(i, random.NextDouble()))
            .OrderBy(p => p.Second).Take(ownedFragments).Select(p => p.First);
         // Fragment images are children of the map image, so they draw on top of it.
         return X.VDiv(null, U.Parent, 0, 0, 12, 12, 12, null, 1, 1, 1, null)[
            X.Img(_stage.GetMapBack(), null, null, 0, 1)[rndFragments.Select(f => X.Img(_stage.GetFragment(f), null, null, 0, 1)).ToArray()],
            Txt.AccentMultilineCenter(L.Wnd.Stage.Restore, U.Parent, U.Parent),
            ownedFragments >= needFragments
               ? X.BtnSliced("splash.btn.green", () => RpcLock.UnlockStage(_stage.TypeId), 200, null, 0, 0, 0, 4, null, 1, 1, 1, 1, null, true)[Txt.BtnGreen(L.Btn.Stage.Restore)]
               : X.BtnSliced("ui.btn.dark", () =>
               {
                  // This passes the full required amount, not the shortfall. With 3 of 5 owned it
                  // still asks for 5.
                  MWindow.WhereToGet(new RejectEntry(
                     fragmentRes,
                     needFragments));
               }, 200, null, 0, 0, 0, 4, null, 1, 1, 1, 1, null, true)[
                  X.ImgFixed("ui.marker.info", null, null, 0, 0, 0, 0, Anchor.RightTop, null, -10, -10, 1, 1, 0, 1, null),
                  Txt.BtnDisabled(L.Btn.Stage.Restore)
               ]
         ];
      }
   }
}

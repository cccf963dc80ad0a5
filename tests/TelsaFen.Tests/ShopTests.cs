/*
 * Walks a guest through the shop. Two boxes are bought and flipped, and their reward titles and
 * the server-side balances are checked. A third purchase that the remaining gems cannot cover must
 * bring up a Cancel/Retry prompt without charging.
 */
using System;
using System.Linq;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Purchases;
using TelsaFen.MeldaVel.Client.Scenes.Purchases.Views;
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine;
using Xunit;

namespace TelsaFen.Tests
{
    public class ShopTests : ServerTests
    {
        [Fact]
        public void TheShopSellsEachBoxAtItsRankFlipsItsCardsAndRefusesOneItCannotPay()
        {
            Game.ReachMain();
            var me = server.World.FindGuest(StorageImpl.Instance.Token);
            Game.Find<MainBehaviour>().OnShopClick();
            Assert.True(Game.Until(() => Game.Scene == "Purchases" && Game.Shows("30")));
            Assert.Subset(new System.Collections.Generic.HashSet<string>(Game.Texts()), new System.Collections.Generic.HashSet<string> { "Golden", "Platinum", "Mythic", "Chest", "0.00$", "150" });

            var r4 = Buy(0, "4(Clone)", "20");
            // After the first box the server holds 200 of Resource1 and 20 of Resource2, which
            // matches the 20 on screen.
            Assert.Equal((200, 20, "Gold"), (me.Resource1, me.Resource2, r4[0]));
            var r5 = Buy(1, "5(Clone)", "3");
            Assert.Equal(new[] { "Gold", "Gems" }, r5[..2]);
            Assert.True(r4.Length > 1 && r5.Length > 2);

            // Only 3 gems remain, so the third card's box is refused and Resource2 stays at 3.
            Cards()[2].OnItemClick();
            Assert.True(Game.Until(() => Game.Shows("Cancel") && Game.Shows("Retry")));
            Assert.Equal(3, me.Resource2);
            Game.Click("Cancel");
            // The card list becoming active again is the sign that the prompt was dismissed.
            var list = MapTests.Field<GameObject>(Game.Find<TelsaFen.MeldaVel.Client.Scenes.Purchases.RootLayerBehaviour>(), "scrollViewLayout");
            Assert.True(Game.Until(() => list.activeSelf && !Game.Shows("Cancel")));

            Game.Find<PurchasesBehaviour>().OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main"));
        }

        /// <summary>
        /// Buys the index-th card's box and flips its cards; their titles.
        /// </summary>
        private static string[] Buy(int index, string chest, string gemsAfter)
        {
            Cards()[index].OnItemClick();
            // The flip box is named after its chest prefab clone, so the name tells which box the
            // purchase opened.
            Assert.True(Game.Until(() => Game.Find<FlipBoxViewBehaviour>()?.gameObject.name == chest));
            var titles = MapTests.FlipAll(Game.Find<RewardLayerBehaviour>());
            Assert.True(Game.Until(() => Game.Shows(gemsAfter) && Game.Find<RewardLayerBehaviour>() == null));
            return titles;
        }

        /// <summary>
        /// Cards are sorted by object name so an index picks the same card every time, whatever
        /// order FindObjectsOfType returns.
        /// </summary>
        private static PurchaseCardViewBehaviour[] Cards() => UnityEngine.Object.FindObjectsOfType<PurchaseCardViewBehaviour>().OrderBy(c => c.gameObject.name).ToArray();
    }
}

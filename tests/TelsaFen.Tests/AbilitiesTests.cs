/*
 * Drives the client's abilities screens against a live test server. The constructor reaches the
 * Main scene and looks up the guest record by the token the client stored, so each test edits the
 * same record the server will serve. A test changes that record, clicks a Main button and waits
 * with Game.Until for the Abilities scene to show the expected texts. The checks read visible Text
 * components found in the running scene.
 */
using System;
using System.Linq;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Scenes.Abilities;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace TelsaFen.Tests
{
    public class AbilitiesTests : ServerTests
    {
        private Guest guest;

        public AbilitiesTests()
        {
            Game.ReachMain();
            guest = server.World.FindGuest(StorageImpl.Instance.Token);
        }

        private static string[] Titles()
        {
            // Takes the titleText label of each active card view in FindObjectsOfType's order and
            // marks a title whose alpha is below 1 as dimmed. The collection test compares this
            // exact order.
            return Object.FindObjectsOfType<CardViewBehaviour>().Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.GetComponentsInChildren<Text>().First(t => t.name == "titleText")).Where(t => t.gameObject.activeInHierarchy)
                .Select(t => t.text + (t.color.a < 1 ? " (dimmed)" : "")).ToArray();
        }

        [Fact]
        public void CollectionShowsResourcesRankOwnedCardsByIdThenTheMissingDimmed()
        {
            // Set on the server record before the click, so the collection loads with 420 and the
            // test can wait for that figure.
            guest.Resource1 = 420;
            Game.Find<MainBehaviour>().OnAbilitiesCollectionClick();
            Assert.True(Game.Until(() => Game.Scene == "Abilities" && Game.Shows("Collection") && Game.Shows("420")));
            // Except leaving nothing means each listed string appears somewhere among the shown
            // texts, and other texts may appear too. The same check is used further down.
            Assert.Equal(new[] { "30", "1", "6/3", "1/3" }.Except(Game.Texts()), new string[0]);
            // Owned cards come first, ordered by id, and the four the guest lacks come last, each
            // dimmed through its title's alpha.
            Assert.Equal(new[] { "Strike", "Heal", "Focus", "Drain", "Rage", "Shield", "Slow", "Jab",
                "Fireball (dimmed)", "Weaken (dimmed)", "Thunder (dimmed)", "Renewal (dimmed)" }, Titles());

            Game.Find<AbilitiesBehaviour>().OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main"));
        }

        [Fact]
        public void CollectionRanksShowTheCurrentPointsAndTheHigherRanks()
        {
            // The first card's rank is raised on the server record before the scene loads, so the
            // ranks view is built from rank 3.
            guest.Cards[0].Rank = 3;
            Game.Find<MainBehaviour>().OnAbilitiesCollectionClick();
            Assert.True(Game.Until(() => Game.Shows("Strike")));
            Game.Find<AbilitiesBehaviour>().OnCollectionRanksButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Next Ranks")));
            Assert.Equal(new[] { "Current", "2", "13/25", "25+", "50+", "100+" }.Except(Game.Texts()), new string[0]);
            Assert.False(Game.Shows("10+"));
        }

        [Fact]
        public void LeaguesListFourWithTheirPointsAndPreviewsFromTheSecond()
        {
            Game.Find<MainBehaviour>().OnLeaguesClick();
            Assert.True(Game.Until(() => Game.Scene == "Abilities" && Game.Shows("League Of Sands")));
            Assert.Equal(new[] { "League Of Forest", "League Of Frost", "League Of Fire", "0+", "100+", "300+", "600+" }.Except(Game.Texts()), new string[0]);
            var previews = Object.FindObjectsOfType<LeagueCellViewBehaviour>().Select(l => l.GetComponentsInChildren<CardViewBehaviour>().Length);
            // One count per league cell, in FindObjectsOfType's order: the first league shows no
            // card previews and each of the other three shows two.
            Assert.Equal(new[] { 0, 2, 2, 2 }, previews);
        }
    }
}

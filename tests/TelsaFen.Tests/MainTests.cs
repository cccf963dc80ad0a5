/*
 * Tests the Main scene against the game server started in the test process: sign-in and the
 * starter box, recharging energy, recovery from errors through Retry, the conditions for a battle,
 * the menu buttons and the token check. Most tests begin with ReachMain, and some then look up the
 * signed-in guest on the server by the stored token. Shown reads a private GameObject field of
 * RootLayerBehaviour by reflection through MapTests.Field.
 */
using System;
using System.Linq;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Main.Views;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Queue;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace TelsaFen.Tests
{
    public class MainTests : ServerTests
    {
        /// <summary>
        /// Whether Main's root layer shows that layout of its scene.
        /// </summary>
        private static bool Shown(string layout)
        {
            // A wrong layout name leaves GetField with null, and the call then throws.
            return MapTests.Field<GameObject>(Game.Find<RootLayerBehaviour>(), layout).activeSelf;
        }

        [Fact]
        public void StartUpSignsInOnceShowsTheStarterBoxAndRendersThePlayer()
        {
            Game.Start();
            Assert.True(Game.Until(() => Game.Shows("Authorizing")));
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Leaderboard")));

            Assert.True(StorageImpl.Instance.Authorized);
            Assert.Equal(new[] { "150", "30", "Unknown", "League Of Forest", "Shop", "Settings", "Debate" }.Except(Game.Texts()), new string[0]);
            Assert.True(Game.Shows("You have been granted"));
            var starter = Game.Find<StartLayerBehaviour>();
            EngineLoop.RunFrame();
            // The starter box shows the chest, creature and card overlays in turn; each action
            // button closes one, and after all three the start layer is inactive.
            Game.Find<ChestOverlayLayerBehaviour>().OnInnerActionButtonClick();
            Game.Find<CreatureOverlayLayerBehaviour>().OnInnerActionButtonClick();
            Game.Find<CardOverlayLayerBehaviour>().OnInnerActionButtonClick();
            Assert.False(starter.gameObject.activeSelf);

            var token = StorageImpl.Instance.Token;
            // Restarting with the kept storage reuses the same token and shows no starter box.
            Game.ReachMain(keepStorage: true);
            Assert.Equal(token, StorageImpl.Instance.Token);
            Assert.Null(Game.Find<StartLayerBehaviour>());
        }

        [Fact]
        public void RechargeSendsTheRefreshAndMainShowsWhatTheServerHolds()
        {
            Game.ReachMain();
            var guest = server.World.FindGuest(StorageImpl.Instance.Token);
            var creature = guest.Creatures.Single(c => c.Id == StorageImpl.Instance.LastSelectedCreatureId);
            // Energy is lowered on the server; the recharge must bring it back to 100 and leave
            // Resource2 at 25.
            creature.Energy = 10;

            Game.Find<MainBehaviour>().OnRechargeClick();

            Assert.True(Game.Until(() => Game.Shows((guest.Resource2).ToString()) && creature.Energy == 100));
            Assert.Equal(25, guest.Resource2);
            // The header and resources come back after the refresh.
            Assert.All(new[] { "profileLayout", "resource1Layout", "resource2Layout" }, name => Assert.True(Shown(name)));
        }

        [Fact]
        public void AnErrorShowsRetryWhichRendersMainAgain()
        {
            Game.ReachMain();
            // With the server stopped, the recharge request fails and an alert with Retry appears.
            server.Stop();

            Game.Find<MainBehaviour>().OnRechargeClick();
            Assert.True(Game.Until(() => Game.Shows("Retry")));

            server.Start();
            Game.Click("Retry");
            // Retry must remove the alert completely and bring the profile header back.
            Assert.True(Game.Until(() => Game.Find<AlertLayerBehaviour>() == null && Shown("profileLayout")));
        }

        [Fact]
        public void BattleNeedsACompleteDeckAndAnAdFirstWhenOneIsDue()
        {
            Game.ReachMain();
            var main = Game.Find<MainBehaviour>();
            var creature = server.World.FindGuest(StorageImpl.Instance.Token).Creatures.Single(c => c.Id == StorageImpl.Instance.LastSelectedCreatureId);

            // Without a complete deck, the battle click stays on Main.
            main.OnBattleClick();
            EngineLoop.Run(0.2);
            Assert.Equal("Main", Game.Scene);

            // With an ad due, the battle click first clears ShouldWatchAds and still stays on
            // Main.
            StorageImpl.Instance.ShouldWatchAds = true;
            main.OnBattleClick();
            Assert.True(Game.Until(() => !StorageImpl.Instance.ShouldWatchAds));
            Assert.Equal("Main", Game.Scene);

            var cards = server.World.FindGuest(StorageImpl.Instance.Token).Cards;
            // Eight card ids make the deck complete; going to About and back makes Main render
            // again before the battle click.
            creature.Active = cards.Select(c => c.Id).Take(8).ToList();
            Game.Find<MainBehaviour>().OnAboutClick();
            Game.Find<AboutUsLayerBehaviour>().OnBackClick();
            Assert.True(Game.Until(() => Game.Shows("Debate")));
            EngineLoop.Run(0.5);
            var queued = false;
            // The probe must be armed before the click so that it reads the queue args as the next
            // scene loads.
            SceneManagerProbe(() => queued = ArgsBehaviour.Instance.ObjectArgs["__mf_queue_mode_key"] is EnqueueEntity e && e.CreatureId == creature.Id && e.Type == QueueType.Challenge);
            Game.Find<MainBehaviour>().OnBattleClick();
            Assert.True(Game.Until(() => Game.Scene == "Loading"));
            Assert.True(queued);
        }

        private static void SceneManagerProbe(Action atLoad)
        {
            // Declared as null first so that the lambda can refer to itself and unsubscribe after
            // its first call.
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> probe = null;
            probe = (s, m) => { atLoad(); UnityEngine.SceneManagement.SceneManager.sceneLoaded -= probe; };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += probe;
        }

        [Fact]
        public void DisclaimerIsRememberedAndMenuButtonsOpenTheirScenes()
        {
            Game.ReachMain();
            // The tap is stored, so it survives a restart that keeps storage.
            Game.Find<MainBehaviour>().OnDisclaimerTap();
            Game.ReachMain(keepStorage: true);
            Assert.True(StorageImpl.Instance.DisclaimerComplete);

            foreach (var (click, scene) in new (Action<MainBehaviour>, string)[]
            {
                (m => m.OnLeaguesClick(), "Abilities"), (m => m.OnSettingsClick(), "Settings"), (m => m.OnCollectionClick(), "Creatures"),
                (m => m.OnChangeCreatureClick(), "Creatures"), (m => m.OnShopClick(), "Purchases"), (m => m.OnLeaderBoardClick(), "Top"),
                (m => m.OnMapClick(), "Map"), (m => m.OnAbilitiesCollectionClick(), "Abilities"),
            })
            {
                // Each button starts from a freshly reached Main.
                Game.ReachMain(keepStorage: true);
                click(Game.Find<MainBehaviour>());
                Assert.True(Game.Until(() => Game.Scene == scene));
            }
        }

        [Fact]
        public void AuthorizedRoutesRefuseAMissingToken()
        {
            Game.Start();
            // The token is emptied after Start, so the request goes out without one and the server
            // answers 401.
            StorageImpl.Instance.Token = "";
            Exception error = null;
            Executor.Execute<PlayerEntity>(new GetSelfRequest()).Subscribe(p => { }, e => error = e);

            Assert.True(Game.Until(() => error != null));
            Assert.Equal(401, HttpException.GetCode(error));
        }
    }
}

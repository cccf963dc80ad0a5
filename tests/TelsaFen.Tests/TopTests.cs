/*
 * Checks the leaderboard screen in three states. With no battle experience it shows zero votes and
 * no leader star. With 30 experience the first creature gets all the votes, a full slider and the
 * star. Once the server stops, it shows a connection error.
 */
using System;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Top;
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TelsaFen.Tests
{
    public class TopTests : ServerTests
    {
        [Fact]
        public void TheLeaderboardCountsTheVotesStarsTheLeaderAndShowsAnError()
        {
            Game.ReachMain();
            OpenTop();
            Assert.True(Game.Until(() => Game.Shows("0 Votes")));
            Assert.Equal(new[] { "0%", "0%" }, new[] { Text("creature1PercentageText"), Text("creature2PercentageText") });
            Assert.Null(GameObject.Find("c1Star") ?? GameObject.Find("c2Star"));

            // The vote count follows the guest's BattleExp on the server, so setting it to 30 and
            // reopening the screen gives 30 Votes and 100% for creature one.
            server.World.FindGuest(StorageImpl.Instance.Token).BattleExp = 30;
            Game.Find<TopBehaviour>().OnInnerRootBackButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Leaderboard")));
            OpenTop();
            Assert.True(Game.Until(() => Game.Shows("30 Votes")));
            Assert.Equal(("100%", 1f, 0f), (Text("creature1PercentageText"), Slider("creature1Slider"), Slider("creature2Slider")));
            Assert.True(GameObject.Find("c1Star") != null && GameObject.Find("c2Star") == null);

            // After the stop, going back shows a Retry prompt, and reopening fails with the
            // connection message.
            server.Stop();
            Game.Find<TopBehaviour>().OnInnerRootBackButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Retry")));
            OpenTop();
            Assert.True(Game.Until(() => Game.Shows("Cannot connect to destination host")));
        }

        private static void OpenTop()
        {
            Game.Find<MainBehaviour>().OnLeaderBoardClick();
            // Waiting for Counting... confirms that the leaderboard screen has opened.
            Assert.True(Game.Until(() => Game.Shows("Counting...")));
        }

        private static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        private static float Slider(string name)
        {
            return GameObject.Find(name).GetComponent<Slider>().value;
        }
    }
}

/*
 * Starts the game with nothing listening and checks that Loading first shows Verifying, then Retry
 * alongside the connection error text, and that the action button starts verifying again.
 */
using TelsaFen.MeldaVel.Client.Scenes.Loading;
using Xunit;

namespace TelsaFen.Tests
{
    public class LoadingTests
    {
        [Fact]
        public void WithNothingListeningStartUpEndsOnRetryAndRetryTriesAgain()
        {
            Game.Start();
            Assert.True(Game.Until(() => Game.Shows("Verifying")));

            Assert.True(Game.Until(() => Game.Shows("Retry")));
            Assert.Contains("Cannot connect to destination host", Game.Texts());

            Game.Find<LoadingBehaviour>().OnActionButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Verifying")));
            Assert.True(Game.Until(() => Game.Shows("Retry")));
        }
    }
}

/*
 * Checks that StorageImpl values are still there after PlayerPrefs reloads from file, and that
 * Authorized is true exactly when a token is stored.
 */
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine;
using Xunit;

namespace TelsaFen.Tests
{
    public class StorageTests
    {
        [Fact]
        public void ValuesSurviveAFreshLoadAndAuthorizedFollowsTheToken()
        {
            var storage = StorageImpl.Instance;
            storage.Clear();
            Assert.False(storage.Authorized);
            Assert.True(storage.SoundEnabled);

            storage.Token = "token-1";
            storage.PlayerIndexId = 40000000001L;
            storage.LastSelectedCreatureId = 7;
            storage.SoundEnabled = false;
            storage.LocalEnv = true;
            // The asserts after Reload pass only if each setter saved its value.
            PlayerPrefs.Reload();

            Assert.True(storage.Authorized);
            Assert.Equal((40000000001L, 7L, false, true), (storage.PlayerIndexId, storage.LastSelectedCreatureId, storage.SoundEnabled, storage.LocalEnv));

            storage.Clear();
            PlayerPrefs.Reload();
            Assert.False(storage.Authorized);
        }
    }
}

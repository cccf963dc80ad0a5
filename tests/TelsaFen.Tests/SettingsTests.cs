/*
 * Drives the client UI through the Game helper against the test server. It checks what the
 * settings and developer layers show and store in StorageImpl, how Urls.ActiveHttpApi picks an
 * endpoint from the environment flags, and that each help button opens and closes its text.
 * StorageImpl.Instance is shared between tests, so each test sets or clears the values it depends
 * on before reading them.
 */
using System;
using System.Linq;
using TelsaFen.GameServer;
using TelsaFen.MeldaVel.Client.Scenes.Abilities;
using TelsaFen.MeldaVel.Client.Scenes.Creatures;
using TelsaFen.MeldaVel.Client.Scenes.Help;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Settings;
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DeveloperLayer = TelsaFen.MeldaVel.Client.Scenes.Settings.RootLayerBehaviour;

namespace TelsaFen.Tests
{
    public class SettingsTests : ServerTests
    {
        /// <summary>
        /// The order matches the boolean arrays asserted against the toggles, so a new switch must
        /// be added in the same place in both.
        /// </summary>
        private static readonly string[] Switches = { "emptyAiToggle", "forceGuestToggle", "localEnvToggle", "ptrEnvToggle", "eu1EnvToggle" };

        [Fact]
        public void SettingsShowsTheAccountStoresTheTogglesAndANewStartStaysMuted()
        {
            OpenSettings(false, "1/guest1");
            Assert.True(Game.Shows("v: 8"));
            var layer = Game.Find<PublicRootLayerBehaviour>();
            // Sound starts on and digits start off, so one tap each gives sound off, digits on and
            // a listener volume of 0.
            Tap("soundToggle", layer.OnSoundToggleChanged);
            Tap("digitsToggle", layer.OnBattleDetailsDigitsToggleChanged);
            Assert.Equal((false, true, 0f), (StorageImpl.Instance.SoundEnabled, StorageImpl.Instance.BattleDetailsDigits, AudioListener.volume));
            Game.Find<SettingsBehaviour>().OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Find<MainBehaviour>() != null));

            // Volume is raised by hand so the next assertion can show that a restart keeping
            // storage mutes it again from the stored SoundEnabled.
            AudioListener.volume = 1;
            OpenSettings(true, "1/guest1");
            Assert.Equal((0f, false, true), (AudioListener.volume, Toggle("soundToggle").isOn, Toggle("digitsToggle").isOn));
            Tap("soundToggle", Game.Find<PublicRootLayerBehaviour>().OnSoundToggleChanged);
            // Turning sound back on sets the volume to 0.9, not to the 1 set above.
            Assert.Equal(0.9f, AudioListener.volume);
        }

        [Fact]
        public void TheDeveloperLayerShowsAndStoresTheSwitchesAndClearSignsOut()
        {
            StorageImpl.Instance.Clear();
            // Sets the first, third and fifth switches, so the expected pattern true, false, true,
            // false, true can only come from stored values.
            StorageImpl.Instance.LocalEnv = StorageImpl.Instance.EmptyAiEnabled = StorageImpl.Instance.Eu1Env = true;
            OpenSettings(true, "1/guest1");
            var layer = OpenDeveloperLayer();
            Assert.Equal(new[] { true, false, true, false, true }, Switches.Select(s => Toggle(s).isOn));

            Tap("forceGuestToggle", layer.OnForceGuestValueChanged);
            Tap("localEnvToggle", layer.OnLocalEnvValueChanged);
            // With local and ptr both off, eu1 is the next flag that holds, so the Eu1 endpoint is
            // chosen; turning local back on makes it win again.
            Assert.Equal((true, Urls.Env.Eu1HttpApi), (StorageImpl.Instance.ForceGuest, Urls.ActiveHttpApi(StorageImpl.Instance)));
            Tap("localEnvToggle", layer.OnLocalEnvValueChanged);
            Assert.Equal(Urls.Env.LocalHttpApi, Urls.ActiveHttpApi(StorageImpl.Instance));

            // Clearing resets every switch and drops the token, so Authorized turns false.
            layer.ClearPlayerPrefs();
            Assert.All(Switches, s => Assert.False(Toggle(s).isOn));
            Assert.False(StorageImpl.Instance.Authorized || StorageImpl.Instance.EmptyAiEnabled);
            layer.OnInnerBackButtonClick();
            Assert.True(Game.Find<PublicRootLayerBehaviour>().gameObject.activeSelf && !layer.gameObject.activeSelf);

            StorageImpl.Instance.LocalEnv = true;
            // With the token gone, reaching Main again is expected to show a different account,
            // 2/guest2.
            OpenSettings(true, "2/guest2");
        }

        /// <summary>
        /// Each row sets all three flags because the storage instance is shared. The rows show
        /// local beating ptr and eu1, ptr beating eu1, and the default Urls.HttpApi when no flag is
        /// set.
        /// </summary>
        [Theory]
        [InlineData(true, true, true, Urls.Env.LocalHttpApi)]
        [InlineData(false, true, true, Urls.Env.PtrHttpApi)]
        [InlineData(false, false, true, Urls.Env.Eu1HttpApi)]
        [InlineData(false, false, false, Urls.HttpApi)]
        public void ActiveHttpApiTakesLocalThenPtrThenEu1(bool local, bool ptr, bool eu1, string api)
        {
            var storage = StorageImpl.Instance;
            storage.LocalEnv = local;
            storage.PtrEnv = ptr;
            storage.Eu1Env = eu1;
            Assert.Equal(api, Urls.ActiveHttpApi(storage));
        }

        [Fact]
        public void EachHelpButtonShowsItsTextAndTheNextTapClosesIt()
        {
            Game.ReachMain(false);
            Game.Find<MainBehaviour>().OnLeaguesClick();
            Assert.True(Game.Until(() => Game.Shows("League Of Frost")));
            Help(Game.Find<LeaguesLayerBehaviour>().OnLeaguesRankHelpButtonClick, HelpTexts.LeaguesRanksHelpText());
            Game.Find<AbilitiesBehaviour>().OnCollectionRanksButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Next Ranks")));
            Help(Game.Find<CollectionRanksLayerBehaviour>().OnCollectionRanksHelpButtonClick, HelpTexts.CollectionRanksHelpText());

            Game.Find<AbilitiesBehaviour>().OnBackButtonClick();
            Assert.True(Game.Until(() => Game.Scene == "Main" && Game.Shows("Leaderboard")));
            Game.Find<MainBehaviour>().OnChangeCreatureClick();
            Assert.True(Game.Until(() => Game.Shows("Swipe To Change")));
            Game.Find<CreaturesLayerBehaviour>().OnDetailsButtonClick();
            Assert.True(Game.Until(() => Game.Shows("Biography")));
            Help(Game.Find<CreatureDetailsLayerBehaviour>().OnInnerHelpButtonClick, HelpTexts.CreatureDetailsHelpText());
        }

        private static void OpenSettings(bool keepStorage, string account)
        {
            Game.ReachMain(keepStorage);
            Game.Find<MainBehaviour>().OnSettingsClick();
            Assert.True(Game.Until(() => Game.Shows(account)));
        }

        /// <summary>
        /// Tapping the version text opens the developer layer, which can only be found after one
        /// frame has run.
        /// </summary>
        private static DeveloperLayer OpenDeveloperLayer()
        {
            Game.Find<SettingsBehaviour>().OnVersionTextClick();
            EngineLoop.RunFrame();
            return Game.Find<DeveloperLayer>();
        }

        private static Toggle Toggle(string name)
        {
            // GameObject.Find only returns active objects, so this fails with a null reference if
            // the toggle's layer is hidden.
            return GameObject.Find(name).GetComponent<Toggle>();
        }

        /// <summary>
        /// A tap on a toggle: it flips, then calls the handler the scene wires to it.
        /// </summary>
        private static void Tap(string name, Action handler)
        {
            Toggle(name).isOn = !Toggle(name).isOn;
            handler();
        }

        private static void Help(Action open, string text)
        {
            open();
            EngineLoop.RunFrame();
            // Single demands exactly one active help layer, so a help layer left open by an
            // earlier step makes this throw.
            var help = UnityEngine.Object.FindObjectsOfType<HelpLayerBehaviour>().Single(h => h.gameObject.activeInHierarchy);
            Assert.True(Game.Shows(text));
            help.OnInnerActionButtonClick();
            // The same action button closes the layer; this is the next tap named in the test.
            Assert.False(help.gameObject.activeSelf);
        }
    }
}

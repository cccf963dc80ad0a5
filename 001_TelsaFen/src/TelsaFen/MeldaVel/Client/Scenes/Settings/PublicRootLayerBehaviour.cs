/*
 * Fills the settings page shown to players. Render writes the account ids and the version, then
 * copies the stored sound and digits flags into their toggles, using the FastOn and FastOff
 * animator triggers. The change handlers write the toggle state back to local storage and fire On
 * or Off; the sound handler also sets the global listener volume.
 */
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Players;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Settings;

namespace TelsaFen.MeldaVel.Client.Scenes.Settings {
    public class PublicRootLayerBehaviour : MonoBehaviour {
        // Texts
        [SerializeField]
        private Text titleText = null;
        [SerializeField]
        private Text generalSectionText = null;
        [SerializeField]
        private Text soundToggleText = null;
        [SerializeField]
        private Text digitsToggleText = null;
        [SerializeField]
        private Toggle soundToggle = null;
        [SerializeField]
        private Animator soundToggleAnimator = null;
        [SerializeField]
        private Toggle digitsToggle = null;
        [SerializeField]
        private Animator digitsToggleAnimator = null;

        [SerializeField]
        private Text accountSectionText = null;
        [SerializeField]
        private Text accountNoticeText = null;
        [SerializeField]
        private Text accountInfoText = null;
        [SerializeField]
        private GameObject guestWarningLayout = null;
        [SerializeField]
        private Text guestWarningText = null;

        [SerializeField]
        private Text versionText = null;

        [SerializeField]
        private Button facebookButton = null;
        [SerializeField]
        private Button gameCenterButton = null;


        /// <summary>
        /// Setting Toggle.isOn raises onValueChanged when the value actually changes, so any
        /// handler bound to the toggle in the scene may also run here.
        /// </summary>
        public void Render(PlayerEntity player) {
            accountInfoText.text = player.Id + "/" + player.PlayerId;
            versionText.text = "v: " + Versions.Current;

            var localStorage = StorageImpl.Instance;
            // Both branches activate the toggle; only its state and the animation trigger differ.
            if (localStorage.SoundEnabled) {
                soundToggle.isOn = true;
                soundToggle.gameObject.SetActive(true);
                soundToggleAnimator.SetTrigger("FastOn");
            } else {
                soundToggle.isOn = false;
                soundToggle.gameObject.SetActive(true);
                soundToggleAnimator.SetTrigger("FastOff");
            }

            if (localStorage.BattleDetailsDigits) {
                digitsToggle.isOn = true;
                digitsToggle.gameObject.SetActive(true);
                digitsToggleAnimator.SetTrigger("FastOn");
            } else {
                digitsToggle.isOn = false;
                digitsToggle.gameObject.SetActive(true);
                digitsToggleAnimator.SetTrigger("FastOff");
            }
        }

        public void OnSoundToggleChanged() {
            var localStorage = StorageImpl.Instance;
            if (soundToggle.isOn) {
                soundToggleAnimator.SetTrigger("On");
                localStorage.SoundEnabled = true;
                // AudioListener.volume is global, so this mutes or restores all audio at 0.9.
                // Render sets only the toggle and does not apply the volume.
                AudioListener.volume = 0.9f;
            } else {
                soundToggleAnimator.SetTrigger("Off");
                localStorage.SoundEnabled = false;
                AudioListener.volume = 0f;
            }
        }

        /// <summary>
        /// Stores the flag only; this class reads it nowhere else, it only reflects it back in
        /// Render.
        /// </summary>
        public void OnBattleDetailsDigitsToggleChanged() {
            var localStorage = StorageImpl.Instance;
            if (digitsToggle.isOn) {
                digitsToggleAnimator.SetTrigger("On");
                localStorage.BattleDetailsDigits = true;
            } else {
                digitsToggleAnimator.SetTrigger("Off");
                localStorage.BattleDetailsDigits = false;
            }
        }
    }
}

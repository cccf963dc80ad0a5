/*
 * Shows a developer page of five switches kept in local storage: empty AI, forced guest, and three
 * environment flags. Start and Render copy each stored flag into its toggle with a FastOn or
 * FastOff trigger. Each change handler reads the toggle's new isOn, fires On or Off and writes the
 * flag back. The back button emits on BackReceiver, which SettingsBehaviour uses to swap back to
 * the public layer.
 */
using System;
using TelsaFen.MeldaVel.Client.Net.Http;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Settings;

namespace TelsaFen.MeldaVel.Client.Scenes.Settings {
    public class RootLayerBehaviour : MonoBehaviour {
        /// <summary>
        /// These trigger names must match the trigger parameters in every toggle animator, or
        /// SetTrigger has no effect.
        /// </summary>
        private const string On = "On";
        private const string Off = "Off";
        private const string FastOn = "FastOn";
        private const string FastOff = "FastOff";

        [SerializeField]
        private Toggle emptyAiToggle = null;
        [SerializeField]
        private Animator emptyAiToggleAnimator = null;
        [SerializeField]
        private Toggle forceGuestToggle = null;
        [SerializeField]
        private Animator forceGuestToggleAnimator = null;
        [SerializeField]
        private Toggle localEnvToggle = null;
        [SerializeField]
        private Animator localEnvToggleAnimator = null;
        [SerializeField]
        private Toggle ptrEnvToggle = null;
        [SerializeField]
        private Animator ptrEnvToggleAnimator = null;
        [SerializeField]
        private Toggle eu1EnvToggle = null;
        [SerializeField]
        private Animator eu1EnvToggleAnimator = null;

        /// <summary>
        /// Carries no data, only the fact that back was pressed.
        /// </summary>
        private readonly ISubject<Unit> onBackSubject = new Subject<Unit>();

        public IObservable<Unit> BackReceiver {
            get {
                return onBackSubject;
            }
        }

        /// <summary>
        /// Start runs once per object lifetime, so later showing of this layer does not re-read
        /// storage; ClearPlayerPrefs calls Render for that.
        /// </summary>
        void Start() {
            Render();
        }

        /// <summary>
        /// Each flag is handled on its own; nothing here stops the local, ptr and eu1 environment
        /// flags from being on at the same time.
        /// </summary>
        public void Render() {
            var localStorage = StorageImpl.Instance;
            if (localStorage.EmptyAiEnabled) {
                emptyAiToggle.isOn = true;
                emptyAiToggle.gameObject.SetActive(true);
                emptyAiToggleAnimator.SetTrigger(FastOn);
            } else {
                emptyAiToggle.isOn = false;
                emptyAiToggle.gameObject.SetActive(true);
                emptyAiToggleAnimator.SetTrigger(FastOff);
            }

            if (localStorage.ForceGuest) {
                forceGuestToggle.isOn = true;
                forceGuestToggle.gameObject.SetActive(true);
                forceGuestToggleAnimator.SetTrigger(FastOn);
            } else {
                forceGuestToggle.isOn = false;
                forceGuestToggle.gameObject.SetActive(true);
                forceGuestToggleAnimator.SetTrigger(FastOff);
            }

            if (localStorage.LocalEnv) {
                localEnvToggle.isOn = true;
                localEnvToggle.gameObject.SetActive(true);
                localEnvToggleAnimator.SetTrigger(FastOn);
            } else {
                localEnvToggle.isOn = false;
                localEnvToggle.gameObject.SetActive(true);
                localEnvToggleAnimator.SetTrigger(FastOff);
            }
            if (localStorage.PtrEnv) {
                ptrEnvToggle.isOn = true;
                ptrEnvToggle.gameObject.SetActive(true);
                ptrEnvToggleAnimator.SetTrigger(FastOn);
            } else {
                ptrEnvToggle.isOn = false;
                ptrEnvToggle.gameObject.SetActive(true);
                ptrEnvToggleAnimator.SetTrigger(FastOff);
            }
            if (localStorage.Eu1Env) {
                eu1EnvToggle.isOn = true;
                eu1EnvToggle.gameObject.SetActive(true);
                eu1EnvToggleAnimator.SetTrigger(FastOn);
            } else {
                eu1EnvToggle.isOn = false;
                eu1EnvToggle.gameObject.SetActive(true);
                eu1EnvToggleAnimator.SetTrigger(FastOff);
            }
        }

        /// <summary>
        /// Reads isOn after the toggle has changed, so the stored flag always ends up matching what
        /// the toggle shows.
        /// </summary>
        public void OnEmptyAiToggleValueChanged() {
            var localStorage = StorageImpl.Instance;
            if (emptyAiToggle.isOn) {
                emptyAiToggleAnimator.SetTrigger(On);
                localStorage.EmptyAiEnabled = true;
            } else {
                emptyAiToggleAnimator.SetTrigger(Off);
                localStorage.EmptyAiEnabled = false;
            }
        }

        public void OnForceGuestValueChanged() {
            var localStorage = StorageImpl.Instance;
            if (forceGuestToggle.isOn) {
                forceGuestToggleAnimator.SetTrigger(On);
                localStorage.ForceGuest = true;
            } else {
                forceGuestToggleAnimator.SetTrigger(Off);
                localStorage.ForceGuest = false;
            }
        }

        public void OnLocalEnvValueChanged() {
            var localStorage = StorageImpl.Instance;
            if (localEnvToggle.isOn) {
                localEnvToggleAnimator.SetTrigger(On);
                localStorage.LocalEnv = true;
            } else {
                localEnvToggleAnimator.SetTrigger(Off);
                localStorage.LocalEnv = false;
            }
        }
        /// <summary>
        /// Handles ptrEnvToggle and the PtrEnv flag.
        /// </summary>
        public void OnPrtEnvValueChanged() {
            var localStorage = StorageImpl.Instance;
            if (ptrEnvToggle.isOn) {
                ptrEnvToggleAnimator.SetTrigger(On);
                localStorage.PtrEnv = true;
            } else {
                ptrEnvToggleAnimator.SetTrigger(Off);
                localStorage.PtrEnv = false;
            }
        }
        public void OnEu1EnvValueChanged() {
            var localStorage = StorageImpl.Instance;
            if (eu1EnvToggle.isOn) {
                eu1EnvToggleAnimator.SetTrigger(On);
                localStorage.Eu1Env = true;
            } else {
                eu1EnvToggleAnimator.SetTrigger(Off);
                localStorage.Eu1Env = false;
            }
        }

        /// <summary>
        /// Clear wipes the stored settings, and Render then resets every toggle from the cleared
        /// values so the page does not keep showing the old states.
        /// </summary>
        public void ClearPlayerPrefs() {
            StorageImpl.Instance.Clear();
            Render();
        }

        public void OnInnerBackButtonClick() {
            // SettingsBehaviour subscribes to this and swaps the layers back.
            onBackSubject.OnNext(Unit.Default);
        }
    }
}

/*
 * Runs the settings scene. Start shows the public layer, hides the developer layer and renders the
 * player passed in Args under PlayerEntityArgsKey. Clicking the version text swaps to the
 * developer layer, and that layer's back event swaps back. The back button loads the main scene.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Settings {
    public class SettingsBehaviour : BaseBehaviour {
        public const string PlayerEntityArgsKey = "__player_entity_key";

        [SerializeField]
        private PublicRootLayerBehaviour publicRootLayer = null;
        [SerializeField]
        private RootLayerBehaviour rootLayer = null;

        void OnEnable() {
            Initialize();
        }

        void Start() {
            GameObjects.Active(publicRootLayer.gameObject);
            GameObjects.NotActive(rootLayer.gameObject);
            // The player argument is optional; without it the public layer keeps its default
            // texts. Args is cleared only after a player was read, and Render gets a deep clone.
            if (Args.ObjectArgs.ContainsKeySafe(PlayerEntityArgsKey)) {
                var player = (PlayerEntity)Args.ObjectArgs[PlayerEntityArgsKey];
                publicRootLayer.Render(player.DeepClone());
                Args.Clear();
            }

            // Subscribe event from root layer behaviour
            rootLayer.BackReceiver.Subscribe(unit => {
                GameObjects.Active(publicRootLayer.gameObject);
                GameObjects.NotActive(rootLayer.gameObject);
            });
        }

        public void OnBackButtonClick() {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            LoadScene(typeof(Main.MainBehaviour));
        }

        public void OnInnerFacebookButtonClick() {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
        }

        public void OnInnerGameCenterButtonClick() {
        }

        public void OnVersionTextClick() {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            GameObjects.NotActive(publicRootLayer.gameObject);
            GameObjects.Active(rootLayer.gameObject);
        }
    }
}

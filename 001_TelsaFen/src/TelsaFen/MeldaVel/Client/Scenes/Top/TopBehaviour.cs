/*
 * Runs the poll scene. It initializes on enable, renders the root layer once in Start and then
 * clears Args; the back button plays a click and loads the main scene.
 */
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Top;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Top {
    public class TopBehaviour : BaseBehaviour {
        public const string PlayerEntityArgsKey = "__mf_player_entity_key";

        [SerializeField]
        private RootLayerBehaviour rootLayer = null;

        void OnEnable() {
            Initialize();
        }

        void Start() {
            rootLayer.Render();
            Args.Clear();
        }

        public void OnInnerRootBackButtonClick() {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            LoadScene(typeof(MainBehaviour));
        }
    }
}

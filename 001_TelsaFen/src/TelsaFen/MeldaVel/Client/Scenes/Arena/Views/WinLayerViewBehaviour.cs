/*
 * Fills in the victory screen. Render shows league progress from the player's battle experience
 * and attaches the effect object to the main camera. RenderEmpty fills in a fixed training result
 * with zero rewards and localized labels. A button handler forwards clicks to a subject that is
 * exposed as an observable.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Util.Sfs.Battle;
using TelsaFen.MeldaVel.Protocol.Encounters;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Queue;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena.Views
{
    public class WinLayerViewBehaviour : MonoBehaviour
    {
        [SerializeField] private Text playerText;
        [SerializeField] private Text leagueText;
        [SerializeField] private Slider progressSlider;
        [SerializeField] private Text progressText;
        [SerializeField] private Text energyValueText;
        [SerializeField] private Text energyNoticeText;
        [SerializeField] private Text battleExpValueText;
        [SerializeField] private Text battleExpNoticeText;
        [SerializeField] private Text resource1ValueText;
        [SerializeField] private Text resource1NoticeText;
        [SerializeField] private Button actionButton;
        [SerializeField] private Text actionText;
        [SerializeField] private GameObject effectObject;

        private readonly ISubject<Unit> onActionClickSubject = new Subject<Unit>();

        public void Render(PlayerEntity player, EncounterEntity encounter)
        {
            RenderLeagueProgress(player.BattleExp);
            // Parenting the effect to the main camera at zero local position and rotation makes it
            // follow the camera; with no main camera, the effect object is destroyed instead.
            if (Camera.main != null)
            {
                Transform t = Camera.main.transform;
                if (t)
                {
                    effectObject.transform.SetParent(t);
                    effectObject.transform.localPosition = Vector3.zero;
                    effectObject.transform.localEulerAngles = Vector3.zero;
                }
            }
            else
            {
                Destroy(effectObject);
            }
        }

        public void RenderEmpty()
        {
            // Labels go through the localization catalog, while the reward values are fixed
            // strings.
            var catalog = Messages.UnsafeInstance().Catalog;

            playerText.text = catalog.GetString("Training");
            leagueText.text = catalog.GetString("Training Camp");
            battleExpValueText.text = "+ 0";
            battleExpNoticeText.text = catalog.GetString("Battle Experience");
            resource1ValueText.text = "+ 0";
            resource1NoticeText.text = catalog.GetString("Gold");
            energyValueText.text = "- 0";
            energyNoticeText.text = catalog.GetString("Energy");
            progressText.text = string.Empty;
            progressSlider.value = 1.0f;
        }

        public void DisableEffects()
        {
            effectObject.SetActive(false);
        }

        /// <summary>
        /// Hooked to the action button; each click emits one Unit to OnActionClickReceiver
        /// subscribers.
        /// </summary>
        public void OnInnerActionClick()
        {
            onActionClickSubject.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnActionClickReceiver
        {
            get { return onActionClickSubject; }
        }

        /// <summary>
        /// With a next league, the slider shows progress within the current league band. With
        /// current 100, next 300 and points 150, the value is (150-100)/(300-100) = 0.25 and the
        /// text reads 150/300. At the top league, only the points are shown and the slider is full.
        /// </summary>
        private void RenderLeagueProgress(BattleExpEntity entity)
        {
            if (entity.Nxt != null)
            {
                int currentExp = entity.Current.BattleExp;
                int points = entity.Points;

                int maxExp = entity.Nxt.BattleExp;

                float range = maxExp - currentExp;
                float progress = points - currentExp;

                progressText.text = points + "/" + maxExp;

                progressSlider.value = progress/range;
            }
            else
            {
                progressText.text = entity.Points.ToString();
                progressSlider.value = 1.0f;
            }
        }

    }
}

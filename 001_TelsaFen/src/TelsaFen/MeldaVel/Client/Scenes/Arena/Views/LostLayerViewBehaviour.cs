/*
 * Fills a defeat screen: it shows league progress from the player's battle exp and moves an effect
 * object onto the main camera, or destroys it when Camera.main finds none. OnInnerActionClick
 * pushes a Unit into a subject that OnActionClickReceiver exposes as an observable for
 * subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Encounters;
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena.Views
{
    public class LostLayerViewBehaviour : MonoBehaviour
    {
        [SerializeField] private Text playerText;
        [SerializeField] private Text leagueText;
        
        [SerializeField] private Slider progressSlider;
        [SerializeField] private Text progressText;
        
        [SerializeField] private Text energyValueText;
        [SerializeField] private Text energyNoticeText;
        
        [SerializeField] private Text battleExpValueText;
        [SerializeField] private Text battleExpNoticeText;
        
        [SerializeField] private Button actionButton;
        [SerializeField] private Text actionText;

        [SerializeField] private GameObject effectObject;

        private readonly ISubject<Unit> onActionClickSubject = new Subject<Unit>();
        
        public void Render(PlayerEntity player, EncounterEntity encounter)
        {
            RenderLeagueProgress(player.BattleExp);
            // Camera.main returns the first enabled camera tagged MainCamera, or null when there
            // is none.
            if (Camera.main != null)
            {
                var cameraTransform = Camera.main.transform;

                if (cameraTransform)
                {
                    // Zero local position and rotation put the effect at the camera's origin, so
                    // it follows the view.
                    effectObject.transform.SetParent(cameraTransform);
                    effectObject.transform.localPosition = Vector3.zero;
                    effectObject.transform.localEulerAngles = Vector3.zero;
                }
            }
            else
            {
                Destroy(effectObject);
            }
        }
        
        public void DisableEffects()
        {
            effectObject.SetActive(false);
        }
       
        public void OnInnerActionClick()
        {
            onActionClickSubject.OnNext(Unit.Default);
        }
       
        public IObservable<Unit> OnActionClickReceiver
        {
            get { return onActionClickSubject; }
        }
        
        /// <summary>
        /// For example, current 100, next 300 and points 250 give a range of 200 and progress of
        /// 150, so the slider shows 0.75 and the text "250/300". With no next level the slider is
        /// full and only the raw points are shown.
        /// </summary>
        private void RenderLeagueProgress(BattleExpEntity entity)
        {
            if (entity.Nxt != null)
            {
                int current = entity.Current.BattleExp;
                int points = entity.Points;
                int next = entity.Nxt.BattleExp;
            
                // range and progress are floats so the slider fraction is not cut down by integer
                // division.
                float range = next - current;
                float progress = points - current;
            
                progressText.text = points + "/" + next;
                progressSlider.value = progress / range;
            }
            else
            {
                progressText.text = entity.Points.ToString();
                progressSlider.value = 1;
            }
        }
    }
}

/*
 * Shows a panel describing one reward, either one of two resources or an ability. Each Apply
 * method first calls Hide to switch off every image, the rank layer, the name and the root, then
 * turns on only what that reward needs, and finally calls Render to show the root again. For
 * abilities, RenderRankProgress places a slider between the current rank's and the next rank's
 * stack sizes and loads the fill sprite asynchronously.
 */
using System;
using TelsaFen.MeldaVel.Protocol.Abilities;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Models;
using UniRx;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases.Views {
    public class RewardInfoViewBehaviour : MonoBehaviour {
        [SerializeField]
        private GameObject root = null;

        [SerializeField]
        private Text nameText = null;
        [SerializeField]
        private GameObject mysticalImage = null;
        [SerializeField]
        private GameObject rareImage = null;
        [SerializeField]
        private GameObject commonImage = null;
        [SerializeField]
        private GameObject resource1Image = null;
        [SerializeField]
        private GameObject resource2Image = null;

        [SerializeField]
        private GameObject rankLayer = null;
        [SerializeField]
        private Slider rankSlider = null;
        [SerializeField]
        private Image rankSliderFillImage = null;
        [SerializeField]
        private Text rankSliderText = null;
        [SerializeField]
        private Text rankText = null;

        /// <summary>
        /// Also switches off the root, so the panel vanishes when this is called alone. The Apply
        /// methods rely on it to clear images and texts left by an earlier reward.
        /// </summary>
        public void Hide() {
            commonImage.SetActive(false);
            rareImage.SetActive(false);
            mysticalImage.SetActive(false);
            resource1Image.SetActive(false);
            resource2Image.SetActive(false);
            rankLayer.SetActive(false);
            nameText.gameObject.SetActive(false);
            root.SetActive(false);
        }

        /// <summary>
        /// count is not shown; only the resource icon appears, with no name and no rank layer.
        /// </summary>
        public void ApplyResource1(int count) {
            Hide();
            resource1Image.SetActive(true);
            Render();
        }

        public void ApplyResource2(int count) {
            Hide();
            resource2Image.SetActive(true);
            Render();
        }

        public void ApplyAbility(AbilityEntity entity, int count) {
            // Falls back to "???" when the title is null or empty. It is read before Hide, so
            // nothing on screen changes until the title is known.
            var title = string.IsNullOrEmpty(entity.Spec.Meta.Title) ? "???" : entity.Spec.Meta.Title;
            Hide();
            // R1 maps to the common image and R2 to the rare image; every other rarity id,
            // including any new one, shows the mystical image.
            switch (entity.RarityId) {
            case CardViewBehaviour.RarityIdR1:
                commonImage.SetActive(true);
                break;
            case CardViewBehaviour.RarityIdR2:
                rareImage.SetActive(true);
                break;
            default:
                mysticalImage.SetActive(true);
                break;
            }

            RenderRankProgress(entity);
            nameText.text = title;
            rankText.text = "Rank " + entity.CurrentRank.Rank;
            rankLayer.SetActive(true);

            nameText.gameObject.SetActive(true);
            Render();
        }
        
        private void Render() {
            root.SetActive(true);
        }

        private void RenderRankProgress(AbilityEntity entity) {
            var currentRankStackSize = entity.CurrentRank.StackSize;  // S0 - stack size at current rank (0 for starting rank)
            var entityStackSize = entity.StackSize;                   // S1 - available stack size (current state)
            // At max rank the slider is full and the text shows only the count, because there is
            // no target to show.
            if (null == entity.NextRank) {
                // Ability has reached max rank. There are no next ranks.
                rankSlider.value = 1f;
                rankSliderText.text = entityStackSize.ToString();
            } else {
                var nextRankStackSize = entity.NextRank.StackSize;    // S2 - necessary ability stack size to next rank

                // If the available stack size reaches the required amount, the slider
                // is filled with the final color.
                var isFinal = entityStackSize >= nextRankStackSize;

                // Total progress between current rank and next rank
                float rankProgress = nextRankStackSize - currentRankStackSize;    // SP - progress        = S2 - S0
                float totalProgress = entityStackSize - currentRankStackSize;     // ST - total progress  = S1 - S0

                // Gives the fraction of the way from the current rank to the next. Example: S0=10,
                // S1=20, S2=30 gives SP=20, ST=10 and a value of 0.5. With S1=35 the ratio is
                // 1.25, and Slider.value clamps it to the slider's maximum.
                rankSlider.value = totalProgress / rankProgress;

                // Shows absolute counts such as "20/30", not the offset from the current rank's
                // stack size.
                rankSliderText.text = entityStackSize + "/" + nextRankStackSize;
                Models.Abilities.LoadRankBarSprite(isFinal)
                    .Subscribe(s => {
                        // The sprite arrives later, so the Unity null check skips the assignment
                        // if the image was never assigned or has been destroyed meanwhile.
                        if (null != rankSliderFillImage) {
                            rankSliderFillImage.sprite = s;
                        }
                    });
            }
        }
    }
}

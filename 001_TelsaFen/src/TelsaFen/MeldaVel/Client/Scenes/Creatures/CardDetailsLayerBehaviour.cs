/*
 * Shows one ability card in a details panel and, in upgrade mode, lets the player buy the card's
 * next rank. Render fills the texts, picks the rarity layout and rebuilds the effect rows from the
 * ability's current spec, keeping the ability, the resource1 balance and the mode in fields.
 * OnInnerUpgradeButtonClick sends a PutAbilityRequest, then calls Render again with the returned
 * ability and the reduced balance and plays the panel Animation. On error it calls Render again
 * with the unchanged state. PlayUpgradeFx turns on the rank animator and the rarity's upgrade
 * effect, which Render turns off, so it has to follow a Render. BackReceiver reports back clicks
 * together with the mode.
 */
using System;
using System.Linq;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Creatures.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures
{
    public class CardDetailsLayerBehaviour : MonoBehaviour
    {
        [SerializeField] private Image r1BgImage;
        [SerializeField] private Image r2BgImage;
        [SerializeField] private Image r3BgImage;
        [SerializeField] private Text titleText;
        [SerializeField] private Text rankText;
        [SerializeField] private Text collectionPointsText;
        [SerializeField] private Text rarityTitleText;
        [SerializeField] private Text r1RarityText;
        [SerializeField] private Text r2RarityText;
        [SerializeField] private Text r3RarityText;
        [SerializeField] private Text typeTitleText;
        [SerializeField] private Text typeText;
        [SerializeField] private Text resourceCostText;
        [SerializeField] private Text resourceTitleText;
        [SerializeField] private Image castTimeImage;
        [SerializeField] private Text castTimeTitleText;

        [SerializeField] private Text upgradeNoticeText;
        [SerializeField] private Button upgradeButton;
        [SerializeField] private Text upgradePriceText;
        [SerializeField] private GameObject effectScrollViewContentLayout;

        [SerializeField] private GameObject r1CardBodyLayout;
        [SerializeField] private GameObject r2CardBodyLayout;
        [SerializeField] private GameObject r3CardBodyLayout;

        [SerializeField] private GameObject r1UpgradeEffect;
        [SerializeField] private GameObject r2UpgradeEffect;
        [SerializeField] private GameObject r3UpgradeEffect;

        [SerializeField] private Image cardIconImage;
        [SerializeField] private Image cardTypeImage;
        [SerializeField] private Text cardTitleText;

        /// <summary>
        /// Key in the NextRank diff dictionaries meaning the diff applies to every effect; when
        /// present it wins over a per-index entry.
        /// </summary>
        private const int AnyEffectId = -1;
        /// <summary>
        /// Set by each Render; it decides whether the upgrade section and the per-effect diffs are
        /// shown, and it is the value sent on a back click.
        /// </summary>
        private bool isUpgrade;
        /// <summary>
        /// Local copy of the resource1 balance, lowered after a successful upgrade so the next
        /// Render can judge whether the following rank is affordable.
        /// </summary>
        private int currentResource1;
        /// <summary>
        /// Upgrade effect of the layout chosen by the last Render; it stays null until the first
        /// Render, which PlayUpgradeFx checks for.
        /// </summary>
        private GameObject currentUpgradeEffect;
        private AbilityEntity currentAbility;

        private readonly ISubject<bool> onBackClickSubject =
            new Subject<bool>();

        /// <summary>
        /// Rebuilds the whole panel, so it can be called again on the same instance, and effect
        /// rows are destroyed and recreated each time. The rank animator is disabled and all three
        /// upgrade effects are hidden here, and they stay off until PlayUpgradeFx.
        /// </summary>
        public void Render(AbilityEntity ability, 
            int resource1, bool isUpgrade = false)
        {
            this.isUpgrade = isUpgrade;
            currentResource1 = resource1;
            currentAbility = ability;

            var animator = rankText.GetComponent<Animator>();
            animator.enabled = false;

            GameObjects.NotActive(r1UpgradeEffect, r2UpgradeEffect, r3UpgradeEffect);

            var catalog = Messages.UnsafeInstance().Catalog;

            var meta = ability.Spec.Root;
            var current = ability.Spec.Current;

            // Exactly one of the three rarity layouts is left active; any rarity id other than R1
            // or R2 falls through to the R3 layout.
            if (ability.RarityId == CardViewBehaviour.RarityIdR1)
            {
                GameObjects.Active(r1BgImage.gameObject, r1RarityText.gameObject,
                    r1CardBodyLayout);
                GameObjects.NotActive(r2BgImage.gameObject, r3BgImage.gameObject,
                    r2RarityText.gameObject, 
                    r3RarityText.gameObject, r2CardBodyLayout,
                    r3CardBodyLayout);

                currentUpgradeEffect = r1UpgradeEffect;
            }
            else if (ability.RarityId == CardViewBehaviour.RarityIdR2)
            {
                GameObjects.Active(r2BgImage.gameObject, r2RarityText.gameObject,
                    r2CardBodyLayout);
                GameObjects.NotActive(r1BgImage.gameObject, r3BgImage.gameObject,
                    r1RarityText.gameObject, 
                    r3RarityText.gameObject, r1CardBodyLayout, r3CardBodyLayout);

                currentUpgradeEffect = r2UpgradeEffect;
            }
            else
            {
                GameObjects.Active(r3BgImage.gameObject, r3RarityText.gameObject,
                    r3CardBodyLayout);
                GameObjects.NotActive(r1BgImage.gameObject, r2BgImage.gameObject,
                    r1RarityText.gameObject, 
                    r2RarityText.gameObject, r1CardBodyLayout, r2CardBodyLayout);

                currentUpgradeEffect = r3UpgradeEffect;
            }

            titleText.text = ability.Spec.Meta.Title;
            cardTitleText.text = ability.Spec.Meta.Title;
            // The rank number is appended to the localized label, e.g. "Rank 3" for rank 3.
            rankText.text = catalog.GetString("Rank") + " " + ability.CurrentRank.Rank;
            rarityTitleText.text = catalog.GetString("Rarity");
            typeTitleText.text = catalog.GetString("Type");
            typeText.text = Models.Abilities.TypeTextForType(meta.LocalMetaType(), catalog);

            resourceCostText.text = current.ResourceCost.ToString();
            resourceTitleText.text = catalog.GetString("Mana Cost");

            // speed
            var speed = Models.Abilities.SpeedTypeForCastTime(current.CastTime);
            // The sprite arrives through a subscription, so the image can show the previous sprite
            // until loading completes.
            Models.Abilities.LoadSpeedIcon(speed).Subscribe(r => { castTimeImage.sprite = r; });
            castTimeTitleText.text = Models.Abilities.SpeedTypeTitle(speed, catalog) + " " + catalog.GetString("Speed");

            // upgrade
            if (isUpgrade && ability.NextRank != null)
            {
                // The upgrade section is shown only in upgrade mode and when a next rank exists;
                // at the last rank it stays hidden even in upgrade mode.
                GameObjects.Active(collectionPointsText.gameObject, upgradeNoticeText.gameObject,
                    upgradeButton.gameObject);

                // Collection points gained by ranking up, e.g. a current rate of 10 and a next
                // rate of 15 show "+5 Collection Points".
                var collectionPointsDiff = ability.NextRank.CollectionRate - ability.CurrentRank.CollectionRate;
                collectionPointsText.text = "+" + collectionPointsDiff + " " + catalog.GetString("Collection Points");

                upgradePriceText.text = ability.NextRank.Resource1Uprank.ToString();

                // The price turns red and the button is disabled only when the balance is below
                // Resource1Uprank, so a balance of 200 against a price of 200 stays white and
                // highlighted.
                if (currentResource1 < ability.NextRank.Resource1Uprank)
                {
                    upgradePriceText.color = Color.red;

                    SelectableButtonBehaviour.ApplyState(upgradeButton,
                        SelectableButtonBehaviour.State.Disabled);
                }
                else
                {
                    upgradePriceText.color = Color.white;

                    SelectableButtonBehaviour.ApplyState(upgradeButton,
                        SelectableButtonBehaviour.State.Highlited);
                }
            }
            else
            {
                GameObjects.NotActive(collectionPointsText.gameObject, 
                    upgradeNoticeText.gameObject, upgradeButton.gameObject);
            }

            // body
            RichTransform.ClearUnsafe(effectScrollViewContentLayout.transform);

            // Effect rows are numbered from 1, so the first effect is titled "Effect #1"; with no
            // effects the list is left empty.
            if (!current.Effects.IsNullOrEmpty())
            {
                for (var i = 0; i < current.Effects.Count; i ++)
                {
                    var effect = current.Effects[i];
                    var title = catalog.GetString("Effect") + " #" + (i + 1);
                    var applyValueDiff = 0d;
                    var effectValueDiff = 0d;
                    var valueDiff = 0d;

                    // All diffs stay 0 outside upgrade mode or at the last rank. For each of apply
                    // time, effect time and value, an AnyEffectId entry is used for every effect,
                    // and the per-index entry keyed by i is read only when no AnyEffectId entry
                    // exists.
                    if (isUpgrade && ability.NextRank != null)
                    {
                        if (ability.NextRank.ApplyTimeDiff.ContainsKey(AnyEffectId))
                        {
                            var diff = ability.NextRank.ApplyTimeDiff[AnyEffectId];
                            applyValueDiff = diff.ValueDiffAbsolute(effect.ApplyTime);
                        } 
                        else if (ability.NextRank.ApplyTimeDiff.ContainsKey(i))
                        {
                            var diff = ability.NextRank.ApplyTimeDiff[i];
                            applyValueDiff = diff.ValueDiffAbsolute(effect.ApplyTime);
                        }

                        if (ability.NextRank.EffectTimeDiff.ContainsKey(AnyEffectId))
                        {
                            var diff = ability.NextRank.EffectTimeDiff[AnyEffectId];
                            effectValueDiff = diff.ValueDiffAbsolute(effect.EffectTime);
                        } 
                        else if (ability.NextRank.EffectTimeDiff.ContainsKey(i))
                        {
                            var diff = ability.NextRank.EffectTimeDiff[i];
                            effectValueDiff = diff.ValueDiffAbsolute(effect.EffectTime);
                        }

                        if (ability.NextRank.ValuesDiff.ContainsKey(AnyEffectId))
                        {
                            var diff = ability.NextRank.ValuesDiff[AnyEffectId];
                            valueDiff = diff.ValueDiffAbsolute(effect.Value);
                        }
                        else if (ability.NextRank.ValuesDiff.ContainsKey(i))
                        {
                            var diff = ability.NextRank.ValuesDiff[i];
                            valueDiff = diff.ValueDiffAbsolute(effect.Value);
                        }
                    }

                    var effectTransform = AbilityEffectViewBehaviour
                        .NewInstance(title, effect, applyValueDiff, effectValueDiff, valueDiff)
                        .transform;

                    // The world position is kept when reparenting, which can leave an inherited
                    // scale and depth. For that reason the scale is reset to one and the local z
                    // to 0, while x and y stay as they are.
                    effectTransform.SetParent(effectScrollViewContentLayout.transform, true);

                    effectTransform.localScale = Vector3.one;

                    var posX = effectTransform.localPosition.x;
                    var posY = effectTransform.localPosition.y;

                    effectTransform.localPosition = new Vector3(posX, posY, 0f);
                }
            }

            // general behavior
            Models.Abilities.LoadIcon(ability.TypeId).Subscribe(s => { cardIconImage.sprite = s; });

            // The icon and the type ribbon also load asynchronously and are assigned when their
            // observables emit.
            Models.Abilities.LoadMetaTypeRibbon(meta.LocalMetaType())
                .Subscribe(s => { cardTypeImage.sprite = s; });
        }

        public void OnInnerBackButtonClick()
        {
            // Subscribers get the mode the panel was last rendered in, which is true for upgrade
            // mode.
            onBackClickSubject.OnNext(isUpgrade);
        }

        public void OnInnerUpgradeButtonClick()
        {
            // Disabling the button first keeps a second click from sending another request while
            // this one is pending.
            SelectableButtonBehaviour.ApplyState(upgradeButton, SelectableButtonBehaviour.State.Disabled);

            Executor.Execute<AbilitiesListEntity>(new PutAbilityRequest(currentAbility.Id))
                .Subscribe(r =>
                {
                    // The price comes from the NextRank of the ability as it was before the
                    // upgrade, so it has to be subtracted before currentAbility is replaced; e.g.
                    // a balance of 500 and a price of 200 leave 300.
                    currentResource1 -= currentAbility.NextRank.Resource1Uprank;

                    // When the response has no abilities, the old entity is kept and rendered
                    // again with the balance already reduced.
                    if (r != null && !r.Abilities.IsNullOrEmpty())
                    {
                        currentAbility = r.Abilities.First(a => a.Id == currentAbility.Id);
                    }

                    // Rendering again in upgrade mode shows the following rank's price and diffs.
                    // The rank text is then hidden until PlayUpgradeFx shows it again.
                    Render(currentAbility, currentResource1, true);

                    rankText.gameObject.SetActive(false);
                    gameObject.GetComponent<Animation>().Play();
                }, HandleException);
            
        }

        public IObservable<bool> BackReceiver
        {
            get { return onBackClickSubject; }
        }

        /// <summary>
        /// Restarts the current rarity's upgrade effect by deactivating and reactivating it. It
        /// also re-enables the rank animator and the rank text that the upgrade click turned off.
        /// </summary>
        public void PlayUpgradeFx()
        {
            if (null != currentUpgradeEffect)
            {
                var animator = rankText.GetComponent<Animator>();
                animator.enabled = true;

                currentUpgradeEffect.SetActive(false);
                currentUpgradeEffect.SetActive(true);

                rankText.gameObject.SetActive(true);
            }
        }

        private void HandleException(Exception ex)
        {
            // Re-rendering with the unchanged state reapplies the button state from the balance,
            // so the button the click disabled becomes usable again when the price is affordable.
            Render(currentAbility, currentResource1, true);
        }
    }
}

/*
 * Fills a creature's details panel from a CreatureEntity's root spec and the viewing player's
 * rank. Render sets the localized titles and colors attack, speed and defence against their
 * neutral value. It shows the per-stat diff texts only once the player's rank id is above 1. The
 * help button opens a help layer, and the subscription made in Start hides that layer again when
 * it reports an action. BackReceiver emits once per back click.
 */
using System;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Scenes.Help;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Players;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures
{
    public class CreatureDetailsLayerBehaviour : MonoBehaviour
    {
        // ReSharper disable InconsistentNaming
        private static readonly Color32 WhiteColor = Color.white;
        private static readonly Color32 RedColor = Color.red;
        private static readonly Color32 GreenColor = Color.green;
        // ReSharper restore InconsistentNaming

        private const int AttackMidline = 100;
        /// <summary>
        /// Speed value treated as neutral; speed is shown as its distance from this value with the
        /// sign reversed.
        /// </summary>
        private const int SpeedMidline = 100;

        [SerializeField] private Text actionBarText;
        [SerializeField] private Text titleText;
        [SerializeField] private Text rankText;
        [SerializeField] private Text attributesTitleText;
        [SerializeField] private Text attackTitleText;
        [SerializeField] private Text attackValueText;
        [SerializeField] private Text attackDiffValueText;
        [SerializeField] private Text speedTitleText;
        [SerializeField] private Text speedValueText;
        [SerializeField] private Text speedDiffValueText;
        [SerializeField] private Text healthTitleText;
        [SerializeField] private Text healthValueText;
        [SerializeField] private Text healthDiffValueText;
        [SerializeField] private Text resourceTitleText;
        [SerializeField] private Text resourceValueText;
        [SerializeField] private Text resourceDiffValueText;
        [SerializeField] private Text defenceTitleText;
        [SerializeField] private Text defenceValueText;
        [SerializeField] private Text defenceDiffValueText;
        [SerializeField] private Text detailsTitleText;
        [SerializeField] private Text detailsValueText;
        [SerializeField] private HelpLayerBehaviour helpLayerBehaviour;

        private readonly ISubject<Unit> onBackClickSubject =
            new Subject<Unit>();

        private void Start()
        {
            // The help layer is hidden only if it is currently active.
            helpLayerBehaviour.ActionReceiver.Subscribe(unit =>
            {
                if (helpLayerBehaviour.gameObject.activeSelf)
                {
                    GameObjects.NotActive(helpLayerBehaviour.gameObject);
                }
            }); 
        }

        public void Render(CreatureEntity creature, PlayerEntity player)
        {
            var catalog = Util.Messages.UnsafeInstance().Catalog;

            actionBarText.text = catalog.GetString("Details");

            titleText.text = Models.Creatures.FetchNameByTypeId(creature.TypeId);
            // The rank shown here comes from the player, not from the creature.
            rankText.text = catalog.GetString("Rank") + " " + player.Rank.Current.RankId;
            attributesTitleText.text = catalog.GetString("Attributes");

            var spec = creature.Spec.Root;

            attackTitleText.text = catalog.GetString("ATTACK");
            // An Attack of 0 shows "100%" in white. A negative attack keeps its own minus sign in
            // red, e.g. -15 shows "-15%", and a positive one gets a plus in green, e.g. 20 shows
            // "+20%".
            if (spec.Attack == 0)
            {
                attackValueText.text = AttackMidline + "%";
                attackValueText.color = WhiteColor;
            }
            else if (spec.Attack < 0)
            {
                attackValueText.text = spec.Attack + "%";
                attackValueText.color = RedColor;
            }
            else
            {
                attackValueText.text = "+" + spec.Attack + "%";
                attackValueText.color = GreenColor;
            }

            speedTitleText.text = catalog.GetString("SPEED");
            // A higher Speed shows a minus in red and a lower one a plus in green, e.g. 120 shows
            // "-20%" and 80 shows "+20%"; exactly 100 shows "100%" in white.
            if (spec.Speed == SpeedMidline)
            {
                speedValueText.text = spec.Speed + "%";
                speedValueText.color = WhiteColor;
            }
            else if (spec.Speed > SpeedMidline)
            {
                speedValueText.text = "-" + (spec.Speed - SpeedMidline) + "%";
                speedValueText.color = RedColor;
            }
            else
            {
                speedValueText.text = "+" + (SpeedMidline - spec.Speed) + "%";
                speedValueText.color = GreenColor;
            }

            defenceTitleText.text = catalog.GetString("DEFENCE");
            defenceValueText.text = spec.Defence.ToString();
            // Defence follows the attack colors, but a value of 0 shows "0%".
            if (spec.Defence == 0)
            {
                defenceValueText.text = spec.Defence + "%";
                defenceValueText.color = WhiteColor;
            }
            else if (spec.Defence < 0)
            {
                defenceValueText.text = spec.Defence + "%";
                defenceValueText.color = RedColor;
            }
            else
            {
                defenceValueText.text = "+" + spec.Defence + "%";
                defenceValueText.color = GreenColor;
            }

            healthTitleText.text = catalog.GetString("HEALTH");
            healthValueText.text = spec.Health.ToString();

            resourceTitleText.text = catalog.GetString("MANA");
            resourceValueText.text = spec.Resource.ToString();

            // The diff texts are shown again first, so a diff hidden on an earlier render of the
            // same instance reappears once it is nonzero.
            if (player.Rank.Current.RankId > 1)
            {
                GameObjects.Active(attackDiffValueText.gameObject,
                    speedDiffValueText.gameObject,
                    healthDiffValueText.gameObject,
                    resourceDiffValueText.gameObject,
                    defenceDiffValueText.gameObject);
                // Attack, speed and defence diffs show the sign, a space and the absolute value,
                // e.g. -5 becomes "- 5%"; a zero diff hides the text.
                if (creature.Spec.Diff.Attack > 0)
                {
                    attackDiffValueText.text = "+ " + creature.Spec.Diff.Attack + "%";
                }
                else if (creature.Spec.Diff.Attack < 0)
                {
                    attackDiffValueText.text = "- " + Math.Abs(creature.Spec.Diff.Attack) + "%";
                }
                else
                {
                    GameObjects.NotActive(attackDiffValueText.gameObject);
                }

                if (creature.Spec.Diff.Speed > 0)
                {
                    speedDiffValueText.text = "+ " + creature.Spec.Diff.Speed + "%";
                }
                else if (creature.Spec.Diff.Speed < 0)
                {
                    speedDiffValueText.text = "- " + Math.Abs(creature.Spec.Diff.Speed) + "%";
                }
                else
                {
                    GameObjects.NotActive(speedDiffValueText.gameObject);
                }

                if (creature.Spec.Diff.Defence > 0)
                {
                    defenceDiffValueText.text = "+ " + creature.Spec.Diff.Defence + "%";
                }
                else if (creature.Spec.Diff.Defence < 0)
                {
                    defenceDiffValueText.text = "- " + Math.Abs(creature.Spec.Diff.Defence) + "%";
                }
                else
                {
                    GameObjects.NotActive(defenceDiffValueText.gameObject);
                }

                // Health and mana diffs have no percent sign and are shown only when positive;
                // zero and negative diffs are both hidden.
                if (creature.Spec.Diff.Health > 0)
                {
                    healthDiffValueText.text = "+ " + creature.Spec.Diff.Health;
                }
                else
                {
                    GameObjects.NotActive(healthDiffValueText.gameObject);
                }

                if (creature.Spec.Diff.Resource > 0)
                {
                    resourceDiffValueText.text = "+ " + creature.Spec.Diff.Resource;
                }
                else
                {
                    GameObjects.NotActive(resourceDiffValueText.gameObject);
                }
            }
            else
            {
                // At rank id 1 or below, no diff text is shown at all.
                GameObjects.NotActive(attackDiffValueText.gameObject,
                    speedDiffValueText.gameObject,
                    healthDiffValueText.gameObject,
                    resourceDiffValueText.gameObject,
                    defenceDiffValueText.gameObject);
            }

            detailsTitleText.text = catalog.GetString("Biography");
        }

        public void OnInnerBackButtonClick()
        {
            // The Unit carries no data, so subscribers only learn that back was clicked.
            onBackClickSubject.OnNext(Unit.Default);
        }

        public void OnInnerHelpButtonClick()
        {
            // The help text is rendered before the layer is activated, so the layer appears with
            // its content already set.
            helpLayerBehaviour.Render(HelpTexts.CreatureDetailsHelpText());
            GameObjects.Active(helpLayerBehaviour.gameObject);
        }

        public IObservable<Unit> BackReceiver
        {
            get { return onBackClickSubject; }
        }
    }
}

/*
 * Renders the collection rank list: the player's current rank first, then, if any exist, a heading
 * and every rank above it in ascending id order. A button opens a help overlay, and the overlay is
 * hidden again when it reports an action.
 */
using System;
using System.Linq;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Client.Scenes.Help;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities
{
    public class CollectionRanksLayerBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Button helpButton;

        [SerializeField]
        private GameObject scrollViewContentLayout;

        [SerializeField]
        private HelpLayerBehaviour helpLayerBehaviour;

        private void Start()
        {
            var catalog = Messages.UnsafeInstance().Catalog;

            titleText.text = catalog.GetString("Collection");

            // Any action from the help overlay closes it, but only while it is shown.
            helpLayerBehaviour.ActionReceiver.Subscribe(unit =>
            {
                if (helpLayerBehaviour.gameObject.activeSelf)
                {
                    GameObjects.NotActive(helpLayerBehaviour.gameObject);
                }
            });
        }

        public void Render(PlayerEntity player, CollectionListEntity ranks)
        {
            var catalog = Messages.UnsafeInstance().Catalog;

            var current = player.Rank.Current;
            // First throws if no rank in the list has the player's current rank id, so the server
            // data must include that rank.
            var currentCollectionRank = ranks.Ranks.First(r => r.RankLayer.RankId == current.RankId);
            // Keeps ranks with a higher id than the current one, e.g. current 3 with ids 1 to 5
            // gives 4 then 5; the query is lazy and is evaluated when it is checked and iterated
            // below.
            var nextCollectionRanks =
                ranks.Ranks.Where(r => r.RankLayer.RankId > current.RankId).OrderBy(r => r.RankLayer.RankId);

            // Cells from an earlier render are removed first, so repeated renders do not stack up.
            scrollViewContentLayout.transform.ClearUnsafe();

            var currentCollectionRankCell = CurrentCollectionRankCellBehaviour.NewInstance(player, currentCollectionRank);
            LayoutCell(currentCollectionRankCell.transform);

            // The "Next Ranks" heading is added only when at least one higher rank exists.
            if (!nextCollectionRanks.IsNullOrEmpty())
            {
                var nextCollectionRanksLabelCell = NextRanksCellBehaviour.NewInstance(catalog.GetString("Next Ranks"));
                LayoutCell(nextCollectionRanksLabelCell.transform);

                foreach (var rank in nextCollectionRanks)
                {
                    var collectionRankCell = CollectionRankCellBehaviour.NewInstance(rank);
                    LayoutCell(collectionRankCell.transform);
                }
            }
        }

        public void OnCollectionRanksHelpButtonClick()
        {
            helpLayerBehaviour.Render(HelpTexts.CollectionRanksHelpText());
            GameObjects.Active(helpLayerBehaviour.gameObject);
        }

        /// <summary>
        /// Reparents a freshly created cell under the scroll content while keeping its world
        /// position, then resets its scale to one and its z to zero so it lines up with the layout
        /// plane.
        /// </summary>
        private void LayoutCell(Transform t)
        {
            t.SetParent(scrollViewContentLayout.transform, true);
            t.localScale = Vector3.one;
            var position = t.localPosition;
            t.localPosition = new Vector3(position.x, position.y, 0);
        }
    }
}

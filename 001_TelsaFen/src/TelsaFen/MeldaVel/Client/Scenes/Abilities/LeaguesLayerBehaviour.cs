/*
 * Shows the leagues as cells in a scroll view, limited to ids up to MaxAvailableLeague, and opens
 * a help overlay from a button. The overlay is hidden again whenever it reports an action while
 * shown.
 */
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
    public class LeaguesLayerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Highest league id that gets a cell; leagues above it are not shown.
        /// </summary>
        private const int MaxAvailableLeague = 4;

        [SerializeField]
        private Text titleText;

        [SerializeField]
        private GameObject scrollViewContent;

        [SerializeField]
        private HelpLayerBehaviour helpLayerBehaviour;

        private void Start()
        {
            var catalog = Messages.UnsafeInstance().Catalog;

            titleText.text = catalog.GetString("Leagues");

            helpLayerBehaviour.ActionReceiver.Subscribe(unit =>
            {
                if (helpLayerBehaviour.gameObject.activeSelf)
                {
                    GameObjects.NotActive(helpLayerBehaviour.gameObject);
                }
            });
        }

        public void Render(PlayerEntity player, LeaguesListEntity leagues)
        {
            scrollViewContent.transform.ClearUnsafe();

            // A null list or one with no leagues leaves the scroll view empty, since it has
            // already been cleared.
            if (leagues != null && !leagues.Leagues.IsNullOrEmpty())
            {
                // After sorting by id, TakeWhile stops at the first id above the limit, e.g. ids
                // 6, 2, 4, 1, 5 become 1, 2, 4.
                var shownLeagues = leagues.Leagues.OrderBy(x => x.Id).TakeWhile(x => x.Id <= MaxAvailableLeague);

                foreach (var league in shownLeagues)
                {
                    var leagueCell = LeagueCellViewBehaviour.NewInstance(league);
                    // Keeps the world position when reparenting, then sets scale to one and z to
                    // zero so the cell sits flat in the scroll content.
                    leagueCell.transform.SetParent(scrollViewContent.transform, true);
                    leagueCell.transform.localScale = Vector3.one;
                    var localPosition = leagueCell.transform.localPosition;
                    leagueCell.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0);
                }
            }
        }

        public void OnLeaguesRankHelpButtonClick()
        {
            helpLayerBehaviour.Render(HelpTexts.LeaguesRanksHelpText());
            GameObjects.Active(helpLayerBehaviour.gameObject);
        }
    }
}

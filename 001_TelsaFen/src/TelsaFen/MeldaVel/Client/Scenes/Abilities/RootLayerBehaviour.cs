/*
 * Renders the main abilities view: the player's two resource counts and current rank id, then one
 * card per owned ability sorted by id, followed by one card per entry of NonExistentOpt. The same
 * layer switches to a progress indicator while requests run and to an alert on failure. The
 * alert's Cancel and Retry buttons destroy it and are reported through observables that the scene
 * behaviour subscribes to. Progress, content and error states work by toggling the same child
 * objects, so each render call decides which of them are visible.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Players;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities
{
    public class RootLayerBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Image collectionLayout;

        [SerializeField]
        private Text collectionRankText;

        [SerializeField]
        private GameObject scrollViewLayout;

        [SerializeField]
        private GameObject contentLayout;

        [SerializeField]
        private GameObject resource1Layout;

        [SerializeField]
        private GameObject resource2Layout;

        [SerializeField]
        private Text resource1Text;

        [SerializeField]
        private Text resource2Text;

        [SerializeField]
        private Button resource1Button;

        [SerializeField]
        private Button resource2Button;

        [SerializeField]
        private GameObject infProgressLayout;

        /// <summary>
        /// Each subject is exposed read-only through the matching receiver property below, and
        /// subscribers learn of alert button presses only through these.
        /// </summary>
        private readonly ISubject<Unit> retrySubject = new Subject<Unit>();

        private readonly ISubject<Unit> cancelSubject = new Subject<Unit>();

        private readonly ISubject<long> upgradeSubject = new Subject<long>();

        /// <summary>
        /// Alert created by the latest RenderError; checked before it is destroyed and the button
        /// event is raised.
        /// </summary>
        private GameObject currentAlertLayer;

        private void OnEnable()
        {
            var catalog = Messages.UnsafeInstance().Catalog;
            // Set on every enable rather than once, so the localized title is applied again
            // whenever the layer is shown.
            titleText.text = catalog.GetString("Collection");
        }

        public void Render(PlayerEntity player, AbilitiesListEntity abilities)
        {
            // Hides the progress indicator and shows the content parts that RenderProgress and
            // RenderError hide.
            GameObjects.NotActive(infProgressLayout);
            GameObjects.Active(collectionLayout.gameObject, contentLayout, resource1Layout, resource2Layout);

            resource1Text.text = player.Resource1.ToString();
            resource2Text.text = player.Resource2.ToString();
            collectionRankText.text = player.Rank.Current.RankId.ToString();

            // Cards from a previous render are removed before new ones are added.
            contentLayout.transform.ClearUnsafe();

            if (!abilities.Abilities.IsNullOrEmpty())
            {
                // Sorts the received list in place by id, so the caller's entity keeps the new
                // order.
                abilities.Abilities.Sort((a, b) => a.Id.CompareTo(b.Id));

                foreach (var ability in abilities.Abilities)
                {
                    // Owned abilities use the Ranked prefab; the entries of NonExistentOpt below
                    // use a different prefab and are added after all of these.
                    var cardLayout = CardViewBehaviour.NewInstance(ability, CardViewBehaviour.PrefabType.Ranked);
                    cardLayout.transform.SetParent(contentLayout.transform, true);
                    cardLayout.transform.localScale = Vector3.one;
                    var cardLayoutLocalPosition = cardLayout.transform.localPosition;
                    cardLayout.transform.localPosition = new Vector3(cardLayoutLocalPosition.x,
                        cardLayoutLocalPosition.y,
                        0);

                    var behaviour = cardLayout.GetComponent<CardViewBehaviour>();
                    // GetComponent returns null when the instance lacks the component, and then no
                    // click handler is attached.
                    if (null != behaviour)
                    {
                        behaviour.ClickReceiver.Subscribe(OnItemClick);
                    }
                }
            }
            if (!abilities.NonExistentOpt.IsNullOrEmpty())
            {
                foreach (var ability in abilities.NonExistentOpt)
                {
                    var cardLayout = CardViewBehaviour.NewInstance(ability, CardViewBehaviour.PrefabType.NotExistent);
                    cardLayout.transform.SetParent(contentLayout.transform, true);
                    cardLayout.transform.localScale = Vector3.one;
                    var cardLayoutLocalPosition = cardLayout.transform.localPosition;
                    cardLayout.transform.localPosition = new Vector3(cardLayoutLocalPosition.x,
                        cardLayoutLocalPosition.y,
                        0);

                    var behaviour = cardLayout.GetComponent<CardViewBehaviour>();
                    if (null != behaviour)
                    {
                        behaviour.ClickReceiver.Subscribe(OnItemClick);
                    }
                }
            }
        }

        public void RenderError(string message)
        {
            // Hides progress and content so that only the alert created below is visible.
            GameObjects.NotActive(infProgressLayout, collectionLayout.gameObject, contentLayout, resource1Layout, resource2Layout);

            var catalog = Messages.UnsafeInstance().Catalog;
            // Button labels are localized strings mapped to their handlers, with the label text as
            // the dictionary key.
            var alertActions = new Dictionary<string, System.Action>
            {
                { catalog.GetString("Cancel"), OnAlertCancelClick },
                { catalog.GetString("Retry"), OnAlertRetryClick }
            };

            currentAlertLayer = AlertLayerBehaviour.NewInstance();
            AlertLayerBehaviour.ApplyText(currentAlertLayer, message);
            AlertLayerBehaviour.ApplyActions(currentAlertLayer, alertActions);
        }

        public void RenderProgress()
        {
            GameObjects.Active(infProgressLayout);
            GameObjects.NotActive(collectionLayout.gameObject, contentLayout, resource1Layout, resource2Layout);
        }

        public IObservable<Unit> RetryReceiver
        {
            get { return retrySubject; }
        }

        public IObservable<Unit> CancelReceiver
        {
            get { return cancelSubject; }
        }

        public IObservable<long> UpgradeReceiver
        {
            get { return upgradeSubject; }
        }

        /// <summary>
        /// Card clicks only play a sound here; the clicked contents are not used.
        /// </summary>
        private void OnItemClick(CardViewBehaviour.ItemContents contents)
        {
            AudioPlayer.Instance.PlayPreloaded(Sounds.CardClick);
        }

        private void OnAlertCancelClick()
        {
            // The alert is destroyed before the event is raised, so a retry that fails again shows
            // a new alert from RenderError.
            if (null != currentAlertLayer)
            {
                Destroy(currentAlertLayer);
                cancelSubject.OnNext(Unit.Default);
            }
        }

        private void OnAlertRetryClick()
        {
            if (null != currentAlertLayer)
            {
                Destroy(currentAlertLayer);
                retrySubject.OnNext(Unit.Default);
            }
        }
    }
}

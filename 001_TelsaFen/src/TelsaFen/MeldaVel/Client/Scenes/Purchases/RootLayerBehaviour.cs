/*
 * Drives the shop's main layer: it wires three box cards to purchase clicks, shows the player's
 * two resource amounts, and switches between a progress view, the scrolling content and an error
 * alert. A box click shows progress, maps the card's box type to a rank id and sends a purchase
 * request. On success the purchase goes out on PurchaseReceiver with its rank id set. On failure
 * an alert opens, and its buttons report through CancelReceiver or RetryReceiver. Listeners on
 * these observables decide what happens next, for example calling Render or RenderProgress again;
 * the class does not retry by itself.
 */
using System;
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Purchases.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Purchases;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases
{
    public class RootLayerBehaviour : MonoBehaviour
    {
        [SerializeField] private Button backButton;
        [SerializeField] private Text titleText;
        [SerializeField] private GameObject scrollViewLayout;
        [SerializeField] private GameObject contentLayout;
        [SerializeField] private GameObject section1ContentLayout;
        // Resource1
        [SerializeField] private GameObject resource1Layout;
        [SerializeField] private GameObject resource2Layout;
        [SerializeField] private Text resource1Text;
        [SerializeField] private Text resource2Text;
        // Inf process
        [SerializeField] private GameObject infProgressLayout;
        private readonly ISubject<PurchaseEntity> onPurchaseListener = new Subject<PurchaseEntity>();
        private readonly ISubject<Unit> retrySubject = new Subject<Unit>();
        private readonly ISubject<Unit> cancelSubject = new Subject<Unit>();
        private GameObject currentAlertLayer;

        private void OnEnable()
        {
            var messages = Messages.UnsafeInstance();
            var catalog = messages.Catalog;
        }

        private void Start()
        {
            // The first three children are taken as the R3, R4 and R6 box cards, so the section
            // layout needs at least three children.
            var sectionChildren = section1ContentLayout.transform.GetChildren();
            var box1 = sectionChildren[0];
            var box2 = sectionChildren[1];
            var box3 = sectionChildren[2];
            // All three cards share one click handler, which tells them apart by their box type.
            var card1 = PurchaseCardViewBehaviour.ApplyContent(box1, PurchaseCardViewBehaviour.PurchaseType.Box,
                PurchaseCardViewBehaviour.BoxType.R3, 0);
            var card2 = PurchaseCardViewBehaviour.ApplyContent(box2, PurchaseCardViewBehaviour.PurchaseType.Box,
                PurchaseCardViewBehaviour.BoxType.R4, 0);
            var card3 = PurchaseCardViewBehaviour.ApplyContent(box3, PurchaseCardViewBehaviour.PurchaseType.Box,
                PurchaseCardViewBehaviour.BoxType.R6, 0);
            card1.ClickReceiver.Subscribe(this.OnSection1BoxClick);
            card2.ClickReceiver.Subscribe(this.OnSection1BoxClick);
            card3.ClickReceiver.Subscribe(this.OnSection1BoxClick);
        }

        public void Render(PlayerEntity player)
        {
            var messages = Messages.UnsafeInstance();
            var catalog = messages.Catalog;
            // Render and RenderProgress toggle the same layouts in opposite ways, so whichever ran
            // last decides whether the content or the spinner shows.
            GameObjects.NotActive(this.infProgressLayout);
            GameObjects.Active(this.scrollViewLayout, this.resource1Layout, this.resource2Layout);
            this.resource1Text.text = player.Resource1.ToString();
            this.resource2Text.text = player.Resource2.ToString();
        }

        public void RenderError(string message)
        {
            var catalog = Messages.UnsafeInstance().Catalog;
            GameObjects.NotActive(this.infProgressLayout, this.scrollViewLayout, this.resource1Layout, this.resource2Layout);
            // Maps the localized button labels to their handlers. Both handlers act only while
            // currentAlertLayer refers to an alert.
            var actions = new Dictionary<string, Action>
            {
                {catalog.GetString("Cancel"), this.OnAlertCancelClick },
                {catalog.GetString("Retry"), this.OnAlertRetryClick }
            };
            // The alert instance is remembered so that either button handler can destroy it.
            this.currentAlertLayer = AlertLayerBehaviour.NewInstance();
            AlertLayerBehaviour.ApplyText(this.currentAlertLayer, message);
            AlertLayerBehaviour.ApplyActions(this.currentAlertLayer, actions);
        }

        public void RenderProgress()
        {
            GameObjects.Active(this.infProgressLayout);
            GameObjects.NotActive(this.scrollViewLayout, this.resource1Layout, this.resource2Layout);
        }

        /// <summary>
        /// Progress is shown before the request is sent, so the content stays hidden while the
        /// request is pending.
        /// </summary>
        private void OnSection1BoxClick(PurchaseCardViewBehaviour behaviour)
        {
            this.RenderProgress();
            var gt = Messages.UnsafeInstance().Catalog;
            int rId;
            // R3 maps to rank id 4 and R4 to 5. Any other type, R6 included, falls through to 6.
            switch (behaviour.InnerBoxType)
            {
                case PurchaseCardViewBehaviour.BoxType.R3:
                    rId = 4;
                    break;
                case PurchaseCardViewBehaviour.BoxType.R4:
                    rId = 5;
                    break;
                default:
                    rId = 6;
                    break;
            }
            Executor.Execute<PurchaseEntity>(new PutPurchaseInnerBoxRequest(rId))
                .Subscribe(
                    purchase =>
                    {
                        // The rank id that was sent is copied onto the returned entity before it
                        // is published, so listeners can read which box was bought.
                        purchase.BoxRankId = rId;
                        this.onPurchaseListener.OnNext(purchase);
                    },
                    ex =>
                    {
                        // On failure the progress and content layouts are hidden and the alert
                        // takes their place.
                        this.RenderError(HttpException.DefaultMessage(ex, gt));
                    }
                );
        }

        /// <summary>
        /// Destroys the alert and then publishes cancel. If no alert is current, the click does
        /// nothing.
        /// </summary>
        private void OnAlertCancelClick()
        {
            if (null != currentAlertLayer)
            {
                Destroy(currentAlertLayer);
                this.cancelSubject.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Same as cancel, but publishes on the retry stream.
        /// </summary>
        private void OnAlertRetryClick()
        {
            if (null != currentAlertLayer)
            {
                Destroy(currentAlertLayer);
                this.retrySubject.OnNext(Unit.Default);
            }
        }

        public IObservable<Unit> RetryReceiver => this.retrySubject;

        public IObservable<Unit> CancelReceiver => this.cancelSubject;

        public IObservable<PurchaseEntity> PurchaseReceiver => this.onPurchaseListener;
    }
}

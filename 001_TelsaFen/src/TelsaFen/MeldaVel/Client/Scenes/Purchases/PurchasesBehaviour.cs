/*
 * Runs the purchases screen by switching between a root layer and a reward layer. Refresh shows
 * progress, loads the player through GetSelfRequest, and renders either the player or an error
 * message. A purchase from the root layer loads the chest prefab for its rank and shows it on the
 * reward layer; closing that layer returns to the root layer and refreshes again. Retry and cancel
 * from the root layer also refresh.
 */
using System;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Purchases;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases
{
    public class PurchasesBehaviour : BaseBehaviour
    {
        [SerializeField]
        private RootLayerBehaviour rootLayer;

        [SerializeField]
        private RewardLayerBehaviour rewardLayer;

        void OnEnable() {
            this.Initialize();
        }

        void Start()
        {
            this.Refresh();

            this.rootLayer.PurchaseReceiver.Subscribe(this.OnPurchaseReceive);
            this.rootLayer.RetryReceiver.Subscribe(u => this.Refresh());
            this.rootLayer.CancelReceiver.Subscribe(u => this.Refresh());
            this.rewardLayer.CloseReceiver.Subscribe(this.OnRewardLayerCloseClick);
        }

        private void Refresh()
        {
            this.rootLayer.RenderProgress();
            this.Execute<PlayerEntity>(new GetSelfRequest(), true).Subscribe(p =>
            {
                this.rootLayer.Render(p);
            }, this.HandleException);
        }

        public void OnBackButtonClick()
        {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            this.LoadScene(typeof(Main.MainBehaviour));
        }

        private void OnPurchaseReceive(PurchaseEntity purchase)
        {
            // The layers swap only once the prefab arrives, so the root layer stays visible while
            // it loads; the instance is created at the world origin.
            Meta.FetchChestPrefabForRankId(purchase.BoxRankId).Subscribe(r =>
            {
                GameObjects.NotActive(this.rootLayer.gameObject);
                GameObjects.Active(this.rewardLayer.gameObject);

                GameObject go = Instantiate(r, Vector3.zero, Quaternion.identity);
                this.rewardLayer.Render(purchase, go, false);
            });
        }

        private void OnRewardLayerCloseClick(Unit unit)
        {
            GameObjects.Active(this.rootLayer.gameObject);
            GameObjects.NotActive(this.rewardLayer.gameObject);

            this.Refresh();
        }

        /// <summary>
        /// Failures from Refresh end here, and the root layer's content is replaced with a readable
        /// message.
        /// </summary>
        private void HandleException(Exception ex)
        {
            String description = HttpException.DefaultMessage(ex, this.Catalog);
            this.rootLayer.RenderError(description);
        }
    }
}

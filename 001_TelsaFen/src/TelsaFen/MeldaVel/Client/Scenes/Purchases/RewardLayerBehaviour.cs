/*
 * Shows what an opened purchase box contained, one item at a time. Render adopts the chest object
 * as a child of the reward holder, starts the opening coroutine and turns the purchase's box
 * contents into a queue. Each OnChestClick then dequeues one item, fills the shared card view with
 * it and fires the box's Tap trigger. The click after the queue is empty signals CloseReceiver,
 * hides the card and reward info, and destroys the box. The box field is shared by Render, the
 * coroutine and the click handler, so a Render that passes a chest object must come first.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Scenes.Purchases.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Purchases;
using UnityEngine;
using TelsaFen.MeldaVel.Protocol.Battle;
using UnityEngine.UI;
using UniRx;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases
{
    public class RewardLayerBehaviour : MonoBehaviour
    {
        [SerializeField] private GameObject root;
        [SerializeField] private GameObject rewardHolder;
        [SerializeField] private GameObject card;
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private AudioClip startClip;
        [SerializeField] private GameObject tapClipPrefab;
        [SerializeField] private GameObject firstOpenClipPrefab;
        [SerializeField] private RewardInfoViewBehaviour rewardInfoViewBehaviour;
        [SerializeField] private Text energyDiffText;
        /// <summary>
        /// Set only when Render receives a chest object; otherwise any box from an earlier call
        /// stays in use.
        /// </summary>
        private FlipBoxViewBehaviour box;
        private readonly ISubject<Unit> onCloseSubject = new Subject<Unit>();
        /// <summary>
        /// Holds the items still to reveal, in the order MapContents enqueued them.
        /// </summary>
        private Queue<ContentItem> contentQueue = new Queue<ContentItem>();
        private bool renderAr;

        public void Render(PurchaseEntity entity, GameObject chestObject, bool arMode = false)
        {
            if (chestObject)
            {
                box = chestObject.GetComponent<FlipBoxViewBehaviour>();
                box.SetTransform(this.rewardHolder.transform);
            }
            // AnimateOpen reads this after its delay, not at the moment Render is called.
            this.renderAr = arMode;
            this.root.SetActive(true);
            this.StartCoroutine(this.AnimateOpen());
            // Replacing the queue discards any items left over from an earlier purchase.
            this.contentQueue = this.MapContents(entity);
            if (this.energyDiffText)
            {
                this.energyDiffText.text = entity.EnergyDiff.ToString();
            }
        }

        /// <summary>
        /// Plays the first-open sound, waits 0.8 s, then turns on the effect set for the current
        /// mode and plays the tap sound. Each sound object destroys itself after 3 s.
        /// </summary>
        private IEnumerator AnimateOpen()
        {
            var preSound = Instantiate(this.firstOpenClipPrefab, Camera.main.transform.position, Quaternion.identity);
            Destroy(preSound, 3f);
            yield return new WaitForSeconds(0.8f);
            box.Render(this.renderAr);
            var postSound = Instantiate(this.tapClipPrefab, Camera.main.transform.position, Quaternion.identity);
            Destroy(postSound, 3f);
        }

        public void HideLayer()
        {
            this.root.SetActive(false);
        }

        /// <summary>
        /// Each call reveals the next queued item, and the call after the last item closes the
        /// layer instead. For contents of 100 of resource 1 and two abilities, clicks one to three
        /// show the resource card and then each ability, and click four closes.
        /// </summary>
        public void OnChestClick()
        {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            if (this.contentQueue.IsNullOrEmpty())
            {
                this.onCloseSubject.OnNext(Unit.Default);
                this.card.SetActive(false);
                box.Destroy();
                this.rewardInfoViewBehaviour.Hide();
            }
            else
            {
                var item = this.contentQueue.Dequeue();
                if (item.RenderType == ContentItemRenderType.Resource1)
                {
                    FlipCardViewBehaviour.ApplyResource1(card, item.Count, this.rewardInfoViewBehaviour);
                } else if (item.RenderType == ContentItemRenderType.Resource2)
                {
                    FlipCardViewBehaviour.ApplyResource2(card, item.Count, this.rewardInfoViewBehaviour);
                }
                else
                {
                    FlipCardViewBehaviour.ApplyAbility(card, item.Ability, item.Count, this.rewardInfoViewBehaviour);
                }
                box.Animator.SetTrigger("Tap");
                // Switching the card off and on again re-runs its activation, so each item gets a
                // fresh reveal instead of only changed text.
                this.card.SetActive(false);
                this.card.SetActive(true);
                var clip = Instantiate(this.tapClipPrefab, Camera.main.transform.position, Quaternion.identity);
                Destroy(clip, 3f);
            }
        }

        public IObservable<Unit> CloseReceiver => this.onCloseSubject;

        private void PlayClip(AudioClip clip)
        {
            audioSource.Stop();
            audioSource.clip = clip;
            audioSource.Play();
        }

        /// <summary>
        /// Builds the reveal order: resource 1, then resource 2, then each ability in list order.
        /// Zero resource amounts and a null ability list add nothing. Null contents give an empty
        /// queue, so the first click closes the layer.
        /// </summary>
        private Queue<ContentItem> MapContents(PurchaseEntity purchase)
        {
            var queue = new Queue<ContentItem>();
            var content = purchase.BoxContents;
            if (content == null) return queue;
            if (content.Resource1 != 0)
            {
                queue.Enqueue(new ContentItem(ContentItemRenderType.Resource1, null, content.Resource1));
            }
            if (content.Resource2 != 0)
            {
                queue.Enqueue(new ContentItem(ContentItemRenderType.Resource2, null, content.Resource2));
            }
            if (content.Abilities != null)
            {
                foreach (var ability in content.Abilities)
                {
                    queue.Enqueue(new ContentItem(ContentItemRenderType.Ability, ability.Ability, ability.Count));
                }
            }
            return queue;
        }

        private enum ContentItemRenderType
        {
            Resource1,
            Resource2,
            Ability
        }

        /// <summary>
        /// Immutable record of one reveal. Ability is null for the two resource types.
        /// </summary>
        private class ContentItem
        {
            public ContentItem(ContentItemRenderType renderType, AbilityEntity ability, int count)
            {
                this.RenderType = renderType;
                this.Ability = ability;
                this.Count = count;
            }

            public ContentItemRenderType RenderType { get; private set; }
            public AbilityEntity Ability { get; private set; }
            public int Count { get; private set; }
        }
    }
}

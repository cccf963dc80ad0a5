/*
 * Turns one battle skill into an on-screen card and drives its visual states. NewInstance or
 * ApplyContent binds a card to a SkillEntity and a slot Transform, and Update then eases the
 * card's root toward that slot while followTarget is set. Callers switch the card between initial,
 * matched, dragged, combo, simple and used looks. They also update the no-resource overlay through
 * CheckResource. Pointer input is not handled here: it is pushed out through four Subjects, and
 * whoever subscribes decides what a press, release or hover means.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Protocol.Battle;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena {
    /// <summary>
    /// 戦闘における行動カードのコンポーネント
    /// </summary>
    public class ActiveCardBehaviour : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler {
        private const string PrefabPath = "Cards/Prefabs/ActiveCardPrefab";
        private const float UsedCardDestroyDelay = 2f;

        // Animation trigger name
        private const string StartAnimationTrigger = "Start";
        private const string MatchedAnimationTrigger = "Matched";
        public const string ComboAnimationTrigger = "Swipe";
        public const string SwipeAnimationTrigger = "Swipe";
        public const string UseFromDragAnimationTrigger = "UseFromDrag";
        
        private const float DragDeltaEuler = -8f;
        private const float DragScaleFactor = 1.1f;
        private const float ComboScaleFactor = 1.1f;
        
        [SerializeField] private Transform root;
        [SerializeField] private Animator animator;
        [SerializeField] private Image backgroundImage;
        [SerializeField] private Image matchedImage;
        [SerializeField] private Image skillImage;
        [SerializeField] private Image speedImage; 
        [SerializeField] private Text resourceCostText;
        [SerializeField] private GameObject noResourceOverlay;
        
        // Runtime data
        private Transform slotTransform;
        private SkillEntity specEntity;
        
        // Runtime state
        private bool isDragEnabled;
        private bool enoughResource;
        private bool isMatched;
        private bool isUsed;
        /// <summary>
        /// Starts true so a new card glides to its slot at once; a pointer press clears it and a
        /// pointer release sets it again.
        /// </summary>
        private bool followTarget = true;
        
        // Callback
        private ISubject<ActiveCardBehaviour> onPointerDownSubject = new Subject<ActiveCardBehaviour>();
        private ISubject<ActiveCardBehaviour> onEndDragSubject = new Subject<ActiveCardBehaviour>();
        private ISubject<GameObject> onHoverSubject = new Subject<GameObject>();
        private ISubject<ActiveCardBehaviour> onUseSubject = new Subject<ActiveCardBehaviour>();

        
        public Transform Root { get { return root; } }
        public Transform SlotTransform { get { return slotTransform; } }
        public bool EnoughResource { get { return enoughResource; } }
        public SkillEntity SpecEntity { get { return specEntity; } }

        public IObservable<ActiveCardBehaviour> OnPressReciever { get { return onPointerDownSubject; } }
        public IObservable<ActiveCardBehaviour> OnEndDragReciever { get { return onEndDragSubject; } }
        public IObservable<GameObject> OnHoverReciever { get { return onHoverSubject; } }
        public IObservable<ActiveCardBehaviour> OnUseReciever { get { return onUseSubject; } }
        

        /// <summary>
        /// Returns null when the prefab cannot be loaded or instantiated. Otherwise it fills the
        /// new instance through ApplyContent before returning it.
        /// </summary>
        public static GameObject NewInstance(SkillEntity entity, Transform slot) {
            var prefab = Resources.Load(PrefabPath) as GameObject;
            if(prefab != null) {
                var instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                if(instance != null) {
                    ApplyContent(instance, slot, entity);
                    return instance;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Does nothing when the layout has no ActiveCardBehaviour in its children or when entity
        /// is null. The sprites arrive through observables, so an image may update after this
        /// method returns.
        /// </summary>
        public static void ApplyContent(GameObject layout, Transform slot, SkillEntity entity) {
            var card = layout.GetComponentInChildren<ActiveCardBehaviour>();

            if(card != null && entity != null) {
                // herein set-up runtime data
                card.slotTransform = slot;
                card.specEntity = entity;
                var skillMetaType = entity.LocalMetaType();
                var resourceCost = entity.ResourceCost;
                var skillId = entity.Id;

                // play-back eigth card content ( visual component )
                card.slotTransform = slot;
                card.specEntity = entity;
                card.resourceCostText.text = resourceCost.ToString();

                var castTime = entity.CastTime;
                var speed = Models.Abilities.Speed.Slow;
                // Picks the speed icon from entity.CastTime. Below 1000 is Fast, 1000 to 1999 is
                // Normal, and 2000 or more is Slow; for example, 1500 passes the first test only
                // and ends as Normal.
                if(castTime < 2000) speed = Models.Abilities.Speed.Normal;
                if(castTime < 1000) speed = Models.Abilities.Speed.Fast;
                
                Models.Abilities.LoadSpeedIcon(speed).Subscribe(s => {
                    card.speedImage.sprite = s;    
                });
                
                Models.Abilities.LoadMatchedShineForType(skillMetaType).Subscribe(s =>  {
                    card.matchedImage.sprite = s;
                });
                Models.Abilities.LoadSmallBackgroundForType(skillMetaType).Subscribe(s => {
                    card.backgroundImage.sprite = s;
                });
                Models.Abilities.LoadIcon(skillId).Subscribe(s => {
                    if(card.skillImage != null) {
                        card.skillImage.sprite = s;
                    }
                });
            }
        }

        private void Update() {
            if(followTarget && slotTransform != null) {
                // Moves a fraction of the remaining distance each frame instead of snapping. At 60
                // fps, Time.deltaTime*10 is about 0.17, so the card covers roughly a sixth of the
                // gap per frame and slows as it nears the slot.
                root.position = Vector3.Lerp(root.position, slotTransform.position, Time.deltaTime*10);
            }
        }
        
        public void BlockAnimations(bool value) {
            animator.enabled = !value; 
        }

        /// <summary>
        /// Marks the card used, which makes RenderSimpleState a no-op from then on. It also stops
        /// slot-following and turns off raycasts so the card can no longer be pressed. The particle
        /// coroutine waits 0.3 s, well before the root is destroyed at 2 s.
        /// </summary>
        public void RenderUse(string animationTrigger) {
            isUsed = true;
            animator.enabled = true;
            followTarget = false;
            animator.SetTrigger(animationTrigger);
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            matchedImage.gameObject.SetActive(false);

            StartCoroutine(RenderUseParticle());
            
            // Automatically make it destroyed
            Destroy(root.gameObject, UsedCardDestroyDelay);
        }
        
        /// <summary>
        /// Needs slotTransform to be set (ApplyContent does this). It snaps the root onto the slot
        /// rather than letting Update ease it there.
        /// </summary>
        public void RenderInitialState() {
            Root.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            Root.position = slotTransform.position;
            animator.enabled = true;
            animator.SetTrigger(StartAnimationTrigger);
        }
        
        public void RenderMatchedState(bool matched) {
            isMatched = matched;

            matchedImage.gameObject.SetActive(matched);
            if(matched) {
                animator.enabled = true;
                animator.SetTrigger(MatchedAnimationTrigger);
            }
        }

        public void SetEndDrag() {
            isDragEnabled = false;
        }
        
        public void RenderComboState() {
            animator.enabled = false;
            transform.localScale = new Vector3(ComboScaleFactor, ComboScaleFactor, ComboScaleFactor);
        }
        
        /// <summary>
        /// Resets scale, rotation and local offset left by the dragged or combo state. The animator
        /// is turned off first, but RenderMatchedState turns it back on and replays Matched if the
        /// card is still matched. Raycasts come back only after SetEndDrag has cleared
        /// isDragEnabled.
        /// </summary>
        public void RenderSimpleState() {
            if(!isUsed) {
                // stop animation
                animator.enabled = false;
                RenderMatchedState(isMatched);
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;
                transform.localEulerAngles = Vector3.zero;
                
                if(!isDragEnabled) {
                    GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }
        }

        /// <summary>
        /// Enlarges the card by 1.1 and tilts it by -8 degrees. SetAsLastSibling draws the root
        /// above its siblings. Raycasts are turned off so pointer events under the dragged card
        /// reach other objects, such as the OnPointerEnter hover of another card.
        /// </summary>
        public void RenderDraggedState() {
            isDragEnabled = true;
            BlockAnimations(true); // ここに書くのはあるべき姿ではないが、まぁどっちでもいい感ある
            transform.localScale = new Vector3(DragScaleFactor, DragScaleFactor, DragScaleFactor);
            transform.localEulerAngles = new Vector3(0, 0, DragDeltaEuler);
            Root.SetAsLastSibling();
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        public void CheckResource(int currentResource) {
            // The check uses strict less-than, so a resource equal to the cost counts as enough;
            // with cost 3, a resource of 3 hides the overlay.
            if(currentResource < specEntity.ResourceCost) {
                enoughResource = false;
            }
            else {
                enoughResource = true;
            }

            noResourceOverlay.SetActive(!enoughResource);
        }
        
        public void OnPointerDown(PointerEventData eventData)
        {
            // Stops Update from pulling the card back to its slot while it is held.
            followTarget = false;
            onPointerDownSubject.OnNext(this);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            followTarget = true;
            // Every release is reported as an end of drag, even if the pointer never moved.
            onEndDragSubject.OnNext(this);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Sends the object the pointer entered, not this card, so subscribers can tell what is
            // under the pointer.
            onHoverSubject.OnNext(eventData.pointerEnter);
        }

        private IEnumerator RenderUseParticle() {
            yield return new WaitForSecondsRealtime(0.3f); // waiting casting time
            // The effect is spawned at this card's position and removes itself 3 s later.
            Models.Abilities.FetchSkillUseEffectPrefabForMetaType(specEntity.LocalMetaType()).Subscribe(r => {
                var particle = Instantiate(r, transform.position, Quaternion.identity);
                Destroy(particle, 3f);
            });
        }
    }
}

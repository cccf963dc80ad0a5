/*
 * Turns pointer gestures on a row of skill cards into cast requests and refills the row from a
 * weighted draw pool. A press records the pointer and starts a 0.2 s hold timer. Holding still
 * starts a drag that follows the pointer, a tap or an upward swipe uses the card, and a sideways
 * swipe starts a combo that collects hovered cards of the pressed card's type. An accepted use
 * publishes a skill id or a combo size through the two observables and sets isCasting, which
 * blocks further casts until IsCasting is set false from outside. Whenever a card is added, moved
 * or removed, UpdateMatchedCards regroups neighbouring cards by type, and those groups decide
 * which cards may join a combo.
 */
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Battle;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class CardsPanelBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Pixel threshold shared by the tap, swipe and hold-to-drag tests; each axis is checked on
        /// its own, so a move of 20 px right and 20 px up still counts as staying still.
        /// </summary>
        private const float DragEnablePixelsDelta = 30f;
        private const float DragDelay = 200f;
        /// <summary>
        /// Fraction of screen height that a drag must be released above to cast; mouse y grows from
        /// the bottom, so on a 1080 px screen the release must be above 270 px.
        /// </summary>
        private const float UseFromDragScreenPercentage = 0.25f;
        private const int MinimumComboCount = 2;

        #region Serialize Fields

        [SerializeField]
        private Camera renderCamera;
        [SerializeField]
        private List<Transform> cardSlots;
        [SerializeField]
        private Transform usedCardsTransform;
        [SerializeField]
        private Transform deckTransform;
        [SerializeField]
        private GameObject dropEffect;

        #endregion Serialize Fields

        #region Private Fields

        /// <summary>
        /// Card currently pressed, dragged or leading a combo; Update does nothing while it is
        /// null, and every single-card use sets it back to null.
        /// </summary>
        private ActiveCardBehaviour activeCardBehaviour;
        private List<ActiveCardBehaviour> activeCardsList = new List<ActiveCardBehaviour>();

        /// <summary>
        /// Keyed by the int of a card's LocalMetaType; each list holds every card of that type that
        /// sits next to another card of the same type, and it is rebuilt by UpdateMatchedCards.
        /// </summary>
        private Dictionary<int, List<ActiveCardBehaviour>> matchedLists = new Dictionary<int, List<ActiveCardBehaviour>>();
        private List<ActiveCardBehaviour> currentComboList = new List<ActiveCardBehaviour>();
        private List<SkillEntity> currentSkills = new List<SkillEntity>();
        private List<SkillEntity> currentCombos = new List<SkillEntity>();
        /// <summary>
        /// Draw pool of skill ids, seeded with one entry per skill by InitPanel and only added to
        /// after that.
        /// </summary>
        private List<int> stackSkillsIds = new List<int>();
        private bool dragEnabled;
        private bool swipeChekEnabled;
        private bool comboCheckEnabled;
        private bool isCasting;
        /// <summary>
        /// Pointer position at press time; Vector3.zero marks that no swipe is pending, which is
        /// why every branch that ends the swipe test resets it.
        /// </summary>
        private Vector3 lastMouseposition = Vector3.zero;
        /// <summary>
        /// Last resource value from UpdatePanel, checked only against combo costs; single cards
        /// rely on their own EnoughResource.
        /// </summary>
        private int currentResource = 0;

        #endregion Private Fields

        #region Subjects

        private ISubject<int> onTryUseSkillIdSubject = new Subject<int>();
        private ISubject<int> onTryUseComboSubject = new Subject<int>();

        #endregion Subjects

        #region Monobehaviour methods

        /// <summary>
        /// The drag and swipe branches exclude each other by their flags, and whichever branch ends
        /// a gesture also clears its flag so that it fires only once.
        /// </summary>
        void Update()
        {
            if (null == activeCardBehaviour)
                return;
            if (dragEnabled)
            {
                // While dragging, the swipe test is dropped so that releasing the dragged card
                // can't also count as a tap.
                swipeChekEnabled = false;
                lastMouseposition = Vector3.zero;

                if (activeCardBehaviour)
                {
                    var mousePos = renderCamera.ScreenToWorldPoint(Input.mousePosition);
                    activeCardBehaviour.Root.position = new Vector3(mousePos.x, mousePos.y, activeCardBehaviour.Root.position.z);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    OnActiveCardEndDrag(activeCardBehaviour);
                }
            }
            else if (swipeChekEnabled)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // A release within 30 px of the press on both axes is a tap, and it uses the
                    // card just as an upward swipe does.
                    if (Mathf.Abs(lastMouseposition.x - Input.mousePosition.x) < DragEnablePixelsDelta)
                    {
                        if (Mathf.Abs(lastMouseposition.y - Input.mousePosition.y) < DragEnablePixelsDelta)
                        {
                            swipeChekEnabled = false;
                            lastMouseposition = Vector3.zero;
                            StopCoroutine("ActionCheck");
                            OnActiveCardUse(activeCardBehaviour, ActiveCardBehaviour.SwipeAnimationTrigger);
                        }
                    }
                }
                // Checked every frame, not only on release, so a swipe fires as soon as the
                // pointer passes 30 px, and the hold timer is stopped before it can start a drag.
                if (lastMouseposition != Vector3.zero)
                {
                    // Vertical movement must dominate and go upward; a downward swipe matches
                    // neither branch and leaves the test running.
                    if (Mathf.Abs(lastMouseposition.x - Input.mousePosition.x) <= Mathf.Abs(lastMouseposition.y - Input.mousePosition.y)
                        && Input.mousePosition.y - lastMouseposition.y > DragEnablePixelsDelta)
                    {
                        swipeChekEnabled = false;
                        lastMouseposition = Vector3.zero;
                        StopCoroutine("ActionCheck");
                        OnActiveCardUse(activeCardBehaviour, ActiveCardBehaviour.SwipeAnimationTrigger);
                    }
                    // Mostly horizontal and more than 30 px sideways starts the combo, so a jitter
                    // of a pixel or two still ends as a tap.
                    else if (Mathf.Abs(lastMouseposition.x - Input.mousePosition.x) > Mathf.Abs(lastMouseposition.y - Input.mousePosition.y)
                        && Mathf.Abs(lastMouseposition.x - Input.mousePosition.x) > DragEnablePixelsDelta)
                    {
                        swipeChekEnabled = false;
                        lastMouseposition = Vector3.zero;
                        StopCoroutine("ActionCheck");
                        BeginComboCheck();
                    }
                }
            }
            // A combo ends on any release, wherever the pointer is; OnComboUse clears the flag so
            // this runs only once.
            if (comboCheckEnabled && Input.GetMouseButtonUp(0))
            {
                OnComboUse();
            }
        }

        #endregion Monobehaviour methods

        #region Init

        /// <summary>
        /// Resets the panel for a new skill set: every skill id enters the draw pool once, then
        /// each slot is filled by a random draw. The combo specs are kept so that OnComboUse can
        /// look up a cost by combo size.
        /// </summary>
        public void InitPanel(List<SkillEntity> skillSpecs, List<SkillEntity> comboSpecs)
        {
            currentSkills.Clear();
            currentSkills.AddRange(skillSpecs);
            currentCombos.Clear();
            currentCombos.AddRange(comboSpecs);

            activeCardsList.Clear();
            stackSkillsIds.Clear();
            for (int i = 0; i < skillSpecs.Count; ++i)
            {
                stackSkillsIds.Add(skillSpecs[i].Id);
            }
            foreach (var emptySlot in cardSlots)
            {
                PutRandomCardToPanel(emptySlot);
            }
        }

        /// <summary>
        /// Caches the resource for combo checks and has each card re-check whether it is affordable
        /// against the same value.
        /// </summary>
        public void UpdatePanel(LocalCharacter character)
        {
            currentResource = character.Current.Resource;
            foreach (var activeCard in activeCardsList)
            {
                activeCard.CheckResource(character.Current.Resource);
            }
        }

        public void RenderStartPanel()
        {
            foreach (var activeCard in activeCardsList)
            {
                activeCard.RenderInitialState();
            }
            UpdateMatchedCards();
        }
        #endregion Init

        #region OnCardAction

        /// <summary>
        /// Starts the swipe test and the hold timer together, and whichever succeeds first wins,
        /// because each success path shuts off the other. Turning off blocksRaycasts lets hover
        /// events reach the cards under the pressed one, which OnCardHover needs for reordering and
        /// combos.
        /// </summary>
        private void OnActiveCardPress(ActiveCardBehaviour activeCard)
        {
            comboCheckEnabled = false;
            dragEnabled = false;
            swipeChekEnabled = false;
            activeCardBehaviour = activeCard;
            activeCard.GetComponent<CanvasGroup>().blocksRaycasts = false;
            BeginSwipeCheck(activeCard);
            BeginDragCheck(activeCard);
        }

        /// <summary>
        /// Only a drag released above the bottom quarter of the screen casts; a lower release just
        /// drops the card back.
        /// </summary>
        private void OnActiveCardEndDrag(ActiveCardBehaviour activeCard)
        {
            if (dragEnabled)
            {
                CancelDrag(activeCard);
                if (Input.mousePosition.y > Screen.height * UseFromDragScreenPercentage)
                {
                    OnActiveCardUse(activeCard, ActiveCardBehaviour.UseFromDragAnimationTrigger);
                }
            }
            else if (comboCheckEnabled)
            {
                OnComboUse();
            }
        }

        /// <summary>
        /// Every call ends the gesture. The card is used only if no cast is pending and it is
        /// affordable; otherwise it goes back to its plain look. On use, the slot is read before
        /// the card is moved under usedCardsTransform, then refilled with a new draw, and the skill
        /// id is added once more to the draw pool.
        /// </summary>
        private void OnActiveCardUse(ActiveCardBehaviour activeCard, string animationTrigger)
        {
            activeCardBehaviour = null;
            dragEnabled = false;
            
            if (!isCasting && activeCard.EnoughResource)
            {
                AudioPlayer.Instance.PlayPreloaded(Sounds.SwipeCard);
                isCasting = true;
                onTryUseSkillIdSubject.OnNext(activeCard.SpecEntity.Id);
                activeCard.RenderUse(animationTrigger);
                activeCardsList.Remove(activeCard);
                var emptySlot = activeCard.SlotTransform;
                activeCard.Root.SetParent(usedCardsTransform);
                PutRandomCardToPanel(emptySlot);
                stackSkillsIds.Add(activeCard.SpecEntity.Id);
            }
            else
            {
                activeCard.RenderSimpleState();
            }
        }

        /// <summary>
        /// Does the same removal and refill as OnActiveCardUse but skips the sound, the cast flag
        /// and the resource check, which OnComboUse does once for the whole combo.
        /// </summary>
        private void OnActiveCardUseInCombo(ActiveCardBehaviour activeCard, string animationTrigger)
        {
            activeCardBehaviour = null;
            dragEnabled = false;
            activeCard.RenderUse(animationTrigger);
            activeCardsList.Remove(activeCard);
            var emptySlot = activeCard.SlotTransform;
            activeCard.Root.SetParent(usedCardsTransform);
            PutRandomCardToPanel(emptySlot);
            stackSkillsIds.Add(activeCard.SpecEntity.Id);
        }

        /// <summary>
        /// The combo cost is read from currentCombos by combo size, so a 3-card combo uses
        /// currentCombos[2] and checks it against the cached resource. One emit of the card count
        /// stands for the whole combo. A list with fewer than two cards holds only the pressed
        /// card, so only that card is reset.
        /// </summary>
        private void OnComboUse()
        {
            comboCheckEnabled = false;
            if (currentComboList.Count >= MinimumComboCount)
            {
                if (!isCasting && currentResource >= currentCombos[currentComboList.Count - 1].ResourceCost)
                {
                    isCasting = true;
                    onTryUseComboSubject.OnNext(currentComboList.Count);
                    AudioPlayer.Instance.PlayPreloaded(Sounds.SwipeCard);
                    foreach (var comboCard in currentComboList)
                    {
                        OnActiveCardUseInCombo(comboCard, ActiveCardBehaviour.ComboAnimationTrigger);
                    }
                    // Each refill already regroups the matches, but this last call runs after
                    // every combo card has left the row.
                    UpdateMatchedCards();
                }
                else
                {
                    foreach (var comboCard in currentComboList)
                    {
                        comboCard.RenderSimpleState();
                    }
                }
            }
            else
            {
                activeCardBehaviour.RenderSimpleState();
            }
            currentComboList.Clear();
        }

        /// <summary>
        /// During a drag, hovering moves the dragged card's slot to the hovered card's sibling
        /// position, which reorders the row. During a combo, a hovered card joins only if it is in
        /// the matched group of the pressed card's type; being in that group is enough, and it need
        /// not touch the card picked last.
        /// </summary>
        private void OnCardHover(GameObject hovered)
        {
            Debug.Log(hovered.name);
            var cardBehaviour = hovered.GetComponent<ActiveCardBehaviour>();
            if (cardBehaviour && activeCardBehaviour)
            {
                if (dragEnabled)
                {
                    activeCardBehaviour.SlotTransform.SetSiblingIndex(cardBehaviour.SlotTransform.GetSiblingIndex());
                    UpdateMatchedCards();
                }
                if (comboCheckEnabled)
                {
                    var activeType = RichSkillEntity.LocalMetaType(activeCardBehaviour.SpecEntity);
                    if (matchedLists.ContainsKey((int)activeType))
                    {
                        var comboList = matchedLists.First(o => o.Key == (int)activeType);
                        
                        if (!currentComboList.Contains(cardBehaviour) && comboList.Value.Contains(cardBehaviour))
                        {
                            currentComboList.Add(cardBehaviour);
                            cardBehaviour.RenderComboState();
                        }
                    }
                }
            }

        }
        #endregion OnCardAction

        #region Card methods

        /// <summary>
        /// Clears the look of the previous groups, then tests every ordered pair of cards. Cards
        /// whose slots have sibling indices one apart and that share a type are added once to that
        /// type's list and highlighted. Separate runs are not kept apart: with types A A B A A at
        /// indices 0 to 4, the A list holds the cards at 0, 1, 3 and 4, and B gets no list.
        /// </summary>
        public void UpdateMatchedCards()
        {
            foreach (var item in matchedLists)
            {
                foreach (var card in item.Value)
                {
                    card.RenderMatchedState(false);
                    card.RenderSimpleState();
                }
            }
            matchedLists.Clear();
            for (int i = 0; i < activeCardsList.Count; i++)
            {
                activeCardsList[i].RenderMatchedState(false);
                var currIndex = activeCardsList[i].SlotTransform.GetSiblingIndex();
                var skillType = (int)RichSkillEntity.LocalMetaType(activeCardsList[i].SpecEntity);
                for (int j = 0; j < activeCardsList.Count; j++)
                {
                    var otherIndex = activeCardsList[j].SlotTransform.GetSiblingIndex();
                    if (Mathf.Abs(currIndex - otherIndex) == 1)
                    {
                        var otherType = (int)RichSkillEntity.LocalMetaType(activeCardsList[j].SpecEntity);
                        if (skillType == otherType)
                        {
                            if (!matchedLists.ContainsKey(skillType))
                            {
                                matchedLists.Add(skillType, new List<ActiveCardBehaviour>());
                            }
                            if (!matchedLists[skillType].Contains(activeCardsList[j]))
                            {
                                matchedLists[skillType].Add(activeCardsList[j]);
                            }
                            if (!matchedLists[skillType].Contains(activeCardsList[i]))
                            {
                                matchedLists[skillType].Add(activeCardsList[i]);
                            }
                            activeCardsList[j].RenderMatchedState(true);
                            activeCardsList[i].RenderMatchedState(true);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// The drawn card is created in the given slot, wired to the gesture handlers and its root
        /// moved under deckTransform, and then the matches are regrouped.
        /// </summary>
        private void PutRandomCardToPanel(Transform emptySlot)
        {
            // Picks a random index into stackSkillsIds, appended ids included, so used skills are
            // drawn more often.
            var specIndex = Random.Range(0, stackSkillsIds.Count);
            var spec = currentSkills.Find((SkillEntity skill) => skill.Id == stackSkillsIds[specIndex]);
            var activeCardGO = ActiveCardBehaviour.NewInstance(spec, emptySlot);
            var newActiveCard = activeCardGO.GetComponentInChildren<ActiveCardBehaviour>();
            SubscribeNewInstance(newActiveCard);
            activeCardsList.Add(newActiveCard);
            newActiveCard.Root.SetParent(deckTransform);
            newActiveCard.RenderInitialState();
            UpdateMatchedCards();
        }

        private void SubscribeNewInstance(ActiveCardBehaviour activeCard)
        {
            activeCard.OnPressReciever.Subscribe(OnActiveCardPress);
            activeCard.OnEndDragReciever.Subscribe(OnActiveCardEndDrag);
            activeCard.OnHoverReciever.Subscribe(OnCardHover);
        }
        #endregion Card methods

        #region Gestures

        /// <summary>
        /// Started by name so that StopCoroutine with the same string in Update and CancelDrag can
        /// stop it; Unity stops a coroutine by string only when it was started by string.
        /// </summary>
        private void BeginDragCheck(ActiveCardBehaviour activeCard)
        {
            StartCoroutine("ActionCheck", activeCard);
        }

        private void BeginSwipeCheck(ActiveCardBehaviour activeCard)
        {
            swipeChekEnabled = true;
            lastMouseposition = Input.mousePosition;
        }

        /// <summary>
        /// The pressed card is always the first combo member, so one more hovered card brings the
        /// combo to MinimumComboCount.
        /// </summary>
        private void BeginComboCheck()
        {
            comboCheckEnabled = true;
            currentComboList.Clear();
            currentComboList.Add(activeCardBehaviour);
            activeCardBehaviour.RenderComboState();
        }

        private void OnDragBegun(ActiveCardBehaviour activeCard)
        {
            activeCardBehaviour = activeCard;
            dragEnabled = true;
            activeCard.RenderDraggedState();
        }

        /// <summary>
        /// Stops a hold timer that may still be pending, then drops the card back and spawns the
        /// drop effect at its slot, destroying the effect after 2 seconds.
        /// </summary>
        private void CancelDrag(ActiveCardBehaviour activeCard)
        {
            StopCoroutine("ActionCheck");
            dragEnabled = false;
            activeCard.SetEndDrag();
            activeCard.RenderSimpleState();
            var dropGO = Instantiate(dropEffect, activeCard.SlotTransform.position, Quaternion.identity);
            Destroy(dropGO, 2f);
        }

        /// <summary>
        /// Hold-to-drag test: the pointer is sampled at start and again after 0.2 s of real time,
        /// so Time.timeScale does not stretch the wait. If it moved less than 30 px on each axis,
        /// the drag begins. A swipe during the wait stops this coroutine first.
        /// </summary>
        private IEnumerator ActionCheck(ActiveCardBehaviour activeCard)
        {
            var mousepos = Input.mousePosition;
            yield return new WaitForSecondsRealtime(0.2f);
            if (Mathf.Abs(mousepos.x - Input.mousePosition.x) < DragEnablePixelsDelta)
            {
                if (Mathf.Abs(mousepos.y - Input.mousePosition.y) < DragEnablePixelsDelta)
                {
                    OnDragBegun(activeCard);
                }
            }
        }

        #endregion Gestures

        #region Properties

        /// <summary>
        /// Every accepted cast sets this true; only this setter ever sets it false, so the owner
        /// has to clear it before another skill or combo can be used.
        /// </summary>
        public bool IsCasting
        {
            set
            {
                isCasting = value;
            }
            get
            {
                return isCasting;
            }
        }
        
        /// <summary>
        /// Emits the skill id of each accepted single-card use.
        /// </summary>
        public IObservable<int> OnTryCastReciever { get { return onTryUseSkillIdSubject; } }

        /// <summary>
        /// Emits the number of cards in each accepted combo.
        /// </summary>
        public IObservable<int> OnTryComboReciever { get { return onTryUseComboSubject; } }
        #endregion

    }
}

/*
 * Runs an edit screen where the player picks which of their abilities fill a creature's limited
 * deck slots. Refresh loads the creature and then its abilities over HTTP. Render then builds the
 * collection of pickable cards and, on a full render, the deck row of selected cards padded with
 * empty slots. The handlers share three pieces of state: currentSelection, currentAbilities and
 * the floating picked card. Whether a card is picked decides if a tap on a deck card swaps it or
 * opens upgrade or details. Edits rebuild only the collection through a local render, and Back
 * saves the selection with a PUT before signalling BackReceiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Client.Scenes.Creatures.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Creatures;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures {
    /// <summary>
    /// Refresh must run before any card handler fires, since the handlers read currentCreature and
    /// currentAbilities.
    /// </summary>
    public class EditLayerBehaviour : MonoBehaviour {
        /// <summary>
        /// Padding id for empty deck slots; it relies on no real ability id being -1.
        /// </summary>
        private const long UnselectedAbilityId = -1;

        [SerializeField] private Text titleText;
        [SerializeField] private Button noticeButton;
        [SerializeField] private Text noticeText;
        [SerializeField] private Text deckNameText;
        [SerializeField] private GameObject currentDeckLayout;
        [SerializeField] private Text collectionDeckNoticeText;
        [SerializeField] private GameObject collectionDeckLayout;
        [SerializeField] private GameObject contentScrollViewLayout;
        [SerializeField] private GameObject innerContentScrollViewLayout;
        [SerializeField] private SelectedCardViewBehaviour preSelectedCardBehaviour;
        [SerializeField] private GameObject infProgressLayout;
        [SerializeField] private GameObject scrollViewOverflowEffect;

        /// <summary>
        /// Last creature passed to Refresh; its Id decides whether the selection survives a
        /// refresh, and it is the base that is cloned when saving.
        /// </summary>
        private CreatureEntity currentCreature;
        private AbilitiesListEntity currentAbilities;
        private GameObject currentAlertLayer;
        /// <summary>
        /// Floating copy of the picked collection card; null means nothing is picked. In replace
        /// mode it is hidden rather than destroyed, so deck taps still see the pick.
        /// </summary>
        private CardViewBehaviour currentCollectionItemSelectedPrefab;
        /// <summary>
        /// Ability ids in deck order, sent as ActiveAbilities on save; it may hold fewer ids than
        /// maxAbilities.
        /// </summary>
        private List<long> currentSelection = new List<long>();

        private readonly ISubject<Unit> onBackSubject = new Subject<Unit>();
        private readonly ISubject<AbilityEntity> onDetailsSubject = new Subject<AbilityEntity>();
        private readonly ISubject<AbilityEntity> onUpgradeSubject = new Subject<AbilityEntity>();

        /// <summary>
        /// Deck slot count read from the creature spec; RenderSelected pads the selection up to it.
        /// </summary>
        private int maxAbilities = 0;
        /// <summary>
        /// Set while a save is sent, so Retry after a failed save sends it again.
        /// </summary>
        private bool isSaving = false;

        /// <summary>
        /// The localized title is set again on each enable.
        /// </summary>
        void OnEnable() {
            NGettext.ICatalog messages = Util.Messages.UnsafeInstance().Catalog;
            titleText.text = messages.GetString("Edit");
        }

        void Start() {
            // Subscribed once, although the layer is enabled again each time it is shown.
            preSelectedCardBehaviour.OnClickReceiver.Subscribe(OnPreSelectedCardClick);
        }

        /// <summary>
        /// Loads the player's creatures and continues with the one whose Id matches; if none
        /// matches, the progress view stays up and nothing else happens.
        /// </summary>
        public void Refresh(long creatureId) {
            RenderProgress();
            
            Executor.Execute<CreaturesListEntity>(new GetSelfCreaturesRequest()).Subscribe(r => {
                var current = r.Creatures.Where(c => c.Id == creatureId);
                if (!current.IsNullOrEmpty()) {
                    Refresh(current.First());
                }
            }, HandleException);
        }

        /// <summary>
        /// Reloads the current creature by its id; does nothing before the first Refresh.
        /// </summary>
        public void TryRefreshUnsafe() {
            if (null != currentCreature) {
                Refresh(currentCreature.Id);
            }
        }
        
        public void Refresh(CreatureEntity creature) {
            isSaving = false;
            // Another creature's selection is dropped; for the same creature an empty or null
            // ability list keeps the previous selection instead of clearing it.
            if (null == currentCreature || currentCreature.Id != creature.Id) {
                currentSelection = new List<long>();
            }
            currentCreature = creature;
            maxAbilities = creature.Spec.Root.MaxSkills;
            if (null != creature.ActiveAbilities && creature.ActiveAbilities.Count > 0) {
                currentSelection = new List<long>(creature.ActiveAbilities);
            }

            RenderProgress();

            // The response goes to a full Render; a failure goes to the alert, where Retry calls
            // Refresh(currentCreature) again.
            Executor.Execute<AbilitiesListEntity>(new GetSelfAbilitiesRequest()).Subscribe(a => { Render(a); }, HandleException);
        }

        public void RenderProgress() {
            Util.GameObjects.Active(infProgressLayout);
            Util.GameObjects.NotActive(contentScrollViewLayout);
        }

        /// <summary>
        /// Hides both progress and content, so only the alert is left until Cancel or Retry is
        /// chosen.
        /// </summary>
        public void RenderError(string message) {
            Util.GameObjects.NotActive(infProgressLayout, contentScrollViewLayout);

            NGettext.ICatalog messages = Util.Messages.UnsafeInstance().Catalog;
            Dictionary<string, System.Action> actions =
                new Dictionary<string, System.Action>
                {
                    { messages.GetString("Cancel"), OnAlertCancelClick },
                    { messages.GetString("Retry"), OnAlertRetryClick }
                };

            currentAlertLayer = AlertLayerBehaviour.NewInstance();
            AlertLayerBehaviour.ApplyText(currentAlertLayer, message);
            AlertLayerBehaviour.ApplyActions(currentAlertLayer, actions);
        }

        /// <summary>
        /// Rebuilds the collection from a deep copy of abilities, sorted by Id. It leaves out ids
        /// already selected and abilities whose TypeId the creature spec lists as invalid. A full
        /// render also rebuilds the deck row, while a local render keeps the deck row as the
        /// handlers edited it and only stops its animations. Any picked card is destroyed either
        /// way, so the pick is dropped.
        /// </summary>
        private void Render(AbilitiesListEntity abilities, bool isLocalRefresh = false) {
            currentAbilities = abilities.DeepClone();

            Util.GameObjects.NotActive(infProgressLayout, preSelectedCardBehaviour.gameObject);
            Util.GameObjects.Active(contentScrollViewLayout, 
                                    collectionDeckLayout, 
                                    collectionDeckNoticeText.gameObject,
                                    scrollViewOverflowEffect);
            if (null != currentCollectionItemSelectedPrefab) {
                Destroy(currentCollectionItemSelectedPrefab.gameObject);
                currentCollectionItemSelectedPrefab = null;
            }

            NGettext.ICatalog messages = Util.Messages.UnsafeInstance().Catalog;
            noticeText.text = messages.GetString("Tap to change title");
            
            if (!isLocalRefresh) {
                currentDeckLayout.transform.ClearUnsafe();
            }
            
            collectionDeckLayout.transform.ClearUnsafe();

            List<int> invalid = currentCreature.Spec.Root.InvalidSkills;
            // With a null or empty list nothing is built; on a full render the deck row then stays
            // empty, without empty slots either.
            if (!currentAbilities.Abilities.IsNullOrEmpty()) {
                currentAbilities.Abilities.Sort((a, b) => { return a.Id.CompareTo(b.Id); });
                foreach (var ability in currentAbilities.Abilities) {
                    if (!currentSelection.Contains(ability.Id) && !invalid.Contains(ability.TypeId)) {
                        var prefab = CardViewBehaviour.NewInstance(ability, CardViewBehaviour.PrefabType.Ranked);
                        prefab.transform.SetParent(collectionDeckLayout.transform);
                        prefab.transform.localScale = Vector3.one;
                        // SetParent keeps the world position by default, so scale is reset to one
                        // and local z is zeroed to put the card on the layout's plane.
                        prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);

                        var behaviour = CardViewBehaviour.GetBehaviour(prefab);
                        if (null != behaviour) {
                            behaviour.ClickReceiver.Subscribe(OnSelectCollectionItemClick);
                        }
                    }
                }

                // With no card left to pick the collection is hidden together with its notice and
                // overflow effect.
                if (currentAbilities.Abilities.All(a => currentSelection.Contains(a.Id) || invalid.Contains(a.TypeId))) {
                    Util.GameObjects.NotActive(collectionDeckLayout,
                                               scrollViewOverflowEffect,
                                               collectionDeckNoticeText.gameObject);
                }

                if (!isLocalRefresh) {
                    RenderSelected(currentSelection, currentAbilities.Abilities);
                } else {
                    CurrentDeckAnimationActive(false);
                }
            }
        }

        /// <summary>
        /// Lays out the deck row: selected cards in selection order, then empty slots up to
        /// maxAbilities. Each selected id must be present in abilities, since First throws when
        /// nothing matches.
        /// </summary>
        private void RenderSelected(List<long> current, List<AbilityEntity> abilities) {
            var complete = CompleteAsUnselected(current, maxAbilities);
            foreach (long abilityId in complete) {
                if (abilityId == UnselectedAbilityId) {
                    var prefab = EmptyCardViewBehaviour.NewInstance();
                    prefab.transform.SetParent(currentDeckLayout.transform);
                    prefab.transform.localScale = Vector3.one;
                    prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);

                    var behaviour = prefab.GetComponent<EmptyCardViewBehaviour>();
                    if (null != behaviour) {
                        behaviour.OnClickReceiver.Subscribe(OnEmptySlotCardItemClick);
                    }
                } else {
                    var ability = abilities.First(x => x.Id == abilityId);
                    var prefab = SelectedCardViewBehaviour.NewInstance(ability);
                    prefab.transform.SetParent(currentDeckLayout.transform);
                    prefab.transform.localScale = Vector3.one;
                    prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);
                    
                    var behaviour = prefab.GetComponent<SelectedCardViewBehaviour>();
                    if (null != behaviour) {
                        behaviour.OnClickReceiver.Subscribe(OnCurrentDeckCardItemClick);
                    }
                }
            }
        }

        /// <summary>
        /// Turns any request failure into a localized message for RenderError.
        /// </summary>
        private void HandleException(Exception ex) {
            RenderError(HttpException.DefaultMessage(ex, Util.Messages.UnsafeInstance().Catalog));
        }

        public IObservable<Unit> BackReceiver {
            get { return onBackSubject; }
        }

        public IObservable<AbilityEntity> DetailsReceiver {
            get {
                return onDetailsSubject;
            }
        }

        public IObservable<AbilityEntity> UpgradeReceiver {
            get {
                return onUpgradeSubject;
            }
        }
        
        /// <summary>
        /// Saves a clone of the creature carrying the current selection, and only a successful PUT
        /// signals BackReceiver. isSaving stays set until the next Refresh(creature), which is how
        /// Retry knows to resend.
        /// </summary>
        public void OnBackButtonClick() {
            RenderProgress();
            isSaving = true;

            CreatureEntity entity = currentCreature.DeepClone();
            entity.ActiveAbilities = new List<long>(currentSelection);
            Executor.Execute<CreatureEntity>(new PutCreatureRequest(entity.Id, entity)).Subscribe(
                r => { onBackSubject.OnNext(Unit.Default); }, HandleException);
        }

        /// <summary>
        /// Fills an empty slot with the picked card, at the slot's position. Without a pick, or
        /// when the picked id is already selected, the tap is ignored.
        /// </summary>
        private void OnEmptySlotCardItemClick(GameObject cell) {
            if (null != currentCollectionItemSelectedPrefab && !currentSelection.Contains(currentCollectionItemSelectedPrefab.Ability.Id)) {
                int position = cell.transform.GetSiblingIndex();
                Destroy(cell);

                var prefab = SelectedCardViewBehaviour.NewInstance(currentCollectionItemSelectedPrefab.Ability);
                prefab.transform.SetParent(currentDeckLayout.transform);
                prefab.transform.localScale = Vector3.one;
                prefab.transform.SetSiblingIndex(position);
                prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);
                
                var behaviour = prefab.GetComponent<SelectedCardViewBehaviour>();
                if (null != behaviour) {
                    behaviour.OnClickReceiver.Subscribe(OnCurrentDeckCardItemClick);
                }

                // The id is appended, so the selection follows the order in which slots were
                // filled.
                currentSelection.Add(currentCollectionItemSelectedPrefab.Ability.Id);
                // Drops the floating pick; the local render then removes the newly selected card
                // from the collection.
                OnSelectCollectionItemClick(null);
                Render(currentAbilities, true);
            }
        }

        /// <summary>
        /// With a pick, the tapped deck card is swapped for it unless the picked id is already in
        /// the deck. Without a pick the tap opens upgrade once the next rank's stack size is
        /// reached, and details otherwise. For example, StackSize 3 with NextRank.StackSize 3
        /// upgrades, while StackSize 2 shows details.
        /// </summary>
        private void OnCurrentDeckCardItemClick(SelectedCardViewBehaviour behaviour) {
            if (null != currentCollectionItemSelectedPrefab) {
                if (!currentSelection.Contains(currentCollectionItemSelectedPrefab.Ability.Id)) {
                    int position = behaviour.gameObject.transform.GetSiblingIndex();

                    // Swapping replaces the tapped card: the picked id takes its place in the
                    // selection, so the saved order is the order shown.
                    int index = currentSelection.IndexOf(behaviour.CurrentAbility.Id);
                    currentSelection.RemoveAt(index);
                    Destroy(behaviour.gameObject);

                    var prefab = SelectedCardViewBehaviour.NewInstance(currentCollectionItemSelectedPrefab.Ability);
                    prefab.transform.SetParent(currentDeckLayout.transform);
                    prefab.transform.localScale = Vector3.one;
                    prefab.transform.SetSiblingIndex(position);
                    prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);
                
                    var pbehaviour = prefab.GetComponent<SelectedCardViewBehaviour>();
                    if (null != pbehaviour) {
                        pbehaviour.OnClickReceiver.Subscribe(OnCurrentDeckCardItemClick);
                    }
                    
                    currentSelection.Insert(index, currentCollectionItemSelectedPrefab.Ability.Id);
                    OnSelectCollectionItemClick(null);
                    Render(currentAbilities, true);
                }
            } else {
                var ability = behaviour.CurrentAbility;
                var canBeUpgraded = null != ability.NextRank && ability.StackSize >= ability.NextRank.StackSize;
                if (canBeUpgraded) {
                    onUpgradeSubject.OnNext(ability);
                } else {
                    onDetailsSubject.OnNext(ability);
                }
            }
        }

        [SuppressMessage("ReSharper", "TailRecursiveCall")]
        private void OnSelectCollectionItemClick(CardViewBehaviour.ItemContents contents) {
            AudioPlayer.Instance.PlayPreloaded(Sounds.CardClick);

            if (null == contents && null != currentCollectionItemSelectedPrefab) {
                Destroy(currentCollectionItemSelectedPrefab.gameObject);
                currentCollectionItemSelectedPrefab = null;
            } else if (null != contents) {
                if (null == currentCollectionItemSelectedPrefab) {
                    // The copy is placed under the inner scroll content at the tapped card's world
                    // position, then its local z is zeroed.
                    float contentX = contents.Behaviour.gameObject.transform.position.x;
                    float contentY = contents.Behaviour.gameObject.transform.position.y ;
                    float contentZ = contents.Behaviour.gameObject.transform.position.z;

                    Vector3 position = new Vector3(contentX, contentY, contentZ);
                    var prefab = CardViewBehaviour.NewInstance(contents.Ability, CardViewBehaviour.PrefabType.Selected);
                    prefab.transform.SetParent(innerContentScrollViewLayout.transform);
                    prefab.transform.localScale = Vector3.one;
                    prefab.transform.position = position;
                    prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);

                    currentCollectionItemSelectedPrefab = CardViewBehaviour.GetBehaviour(prefab);
                    currentCollectionItemSelectedPrefab.ClickReceiver.Subscribe(OnSelectCollectionItemClick);
                    currentCollectionItemSelectedPrefab.ActionClickReceiver.Subscribe(OnCollectionItemActionClick);
                    currentCollectionItemSelectedPrefab.DetailsClickReceiver.Subscribe(OnCollectionItemDetailsClick);
                    currentCollectionItemSelectedPrefab.UpgradeClickReceiver.Subscribe(OnCollectionItemUpgradeClick);
                } else if (currentCollectionItemSelectedPrefab.Ability.Id != contents.Ability.Id) {
                    OnSelectCollectionItemClick(null);
                    OnSelectCollectionItemClick(contents);
                } else {
                    OnSelectCollectionItemClick(null);
                }
            }
        }

        /// <summary>
        /// Enters replace mode. The collection and the picked copy are hidden, the picked ability
        /// is shown in the pre-selected card with its animation off, the deck cards animate, and
        /// the inner scroll content is moved back to y 0. The copy is only hidden, so a following
        /// deck tap swaps in the picked card.
        /// </summary>
        private void OnCollectionItemActionClick(CardViewBehaviour.ItemContents contents) {
            Util.GameObjects.NotActive(collectionDeckLayout,
                                       collectionDeckNoticeText.gameObject,
                                       currentCollectionItemSelectedPrefab.gameObject,
                                       scrollViewOverflowEffect);
            Util.GameObjects.Active(preSelectedCardBehaviour.gameObject);

            CurrentDeckAnimationActive(true);
            SelectedCardViewBehaviour.ApplyContent(preSelectedCardBehaviour.gameObject, contents.Ability);
            preSelectedCardBehaviour.Animator.enabled = false;

            var messages = Util.Messages.UnsafeInstance().Catalog;

            RectTransform rect = innerContentScrollViewLayout.GetComponent<RectTransform>();
            noticeText.text = messages.GetString("Select card to replace");
            if (null != rect) {
                var x = rect.transform.localPosition.x;
                rect.transform.localPosition = new Vector3(x, 0, 0);
            }
        }

        private void OnCollectionItemDetailsClick(CardViewBehaviour.ItemContents contents) {
            onDetailsSubject.OnNext(contents.Ability);
        }

        private void OnCollectionItemUpgradeClick(CardViewBehaviour.ItemContents contents) {
            onUpgradeSubject.OnNext(contents.Ability);
        }

        /// <summary>
        /// Leaves replace mode; the local render destroys the hidden pick, rebuilds the collection
        /// and stops the deck animations.
        /// </summary>
        private void OnPreSelectedCardClick(SelectedCardViewBehaviour behaviour) {
            Util.GameObjects.NotActive(preSelectedCardBehaviour.gameObject);
            Render(currentAbilities, true);
        }
        
        /// <summary>
        /// Signals BackReceiver without saving, after a failed load as well as after a failed save.
        /// </summary>
        private void OnAlertCancelClick() {
            if (null != currentAlertLayer) {
                Destroy(currentAlertLayer);
                onBackSubject.OnNext(Unit.Default);
            }
        }

        private void OnAlertRetryClick() {
            if (null != currentAlertLayer) {
                Destroy(currentAlertLayer);
                // Retry sends a failed save again; otherwise it reloads the abilities for the last
                // known creature, which it assumes has already been loaded.
                if (isSaving) {
                    OnBackButtonClick();
                } else {
                    Refresh(currentCreature);
                }
            }
        }

        /// <summary>
        /// Only deck children with a SelectedCardViewBehaviour are touched, so empty slots never
        /// animate. Stopping resets the rotation so a card halted mid-animation does not keep its
        /// angle.
        /// </summary>
        private void CurrentDeckAnimationActive(bool isActive) {
            List<GameObject> children = currentDeckLayout.transform.GetChildren();
            if (!children.IsNullOrEmpty()) {
                foreach (GameObject go in children) {
                    SelectedCardViewBehaviour behaviour = go.GetComponent<SelectedCardViewBehaviour>();
                    if (null != behaviour) {
                        behaviour.Animator.enabled = isActive;
                        if (!isActive) {
                            behaviour.gameObject.transform.localRotation = Quaternion.identity;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the selection and appends UnselectedAbilityId until the copy holds max ids; for
        /// example, selection [5, 9] with max 4 gives [5, 9, -1, -1]. A selection already at or
        /// over max comes back as an unpadded copy and is never trimmed.
        /// </summary>
        private List<long> CompleteAsUnselected(List<long> selection, int max) {
            List<long> complete = new List<long>(selection);

            int difference = max - complete.CountSafe();
            if (difference > 0) {
                for (int i = 0; i < difference; i++) {
                    complete.Add(UnselectedAbilityId);
                }
            }

            return complete;
        }
    }
}

/*
 * Holds one character model's animation and effect hooks. It gives the character its own copy of
 * the animator controller, hands out clip lists by attack id and anchor transforms by bolt target
 * type, and switches groups of scene objects on and off for ultimate, win, death and until-apply
 * moments. Each group is gated by its use flag, so a prefab without that feature ignores the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class CharacterPrefabBehaviour : MonoBehaviour
    {
        #region SerializeFields
        
        [SerializeField]
        private RuntimeAnimatorController runtimeAnimC;
        [SerializeField]
        private Animator runtimeAnimator;
        [SerializeField]
        private List<AnimationClip> attack1Clips;
        [SerializeField]
        private List<AnimationClip> attack2Clips;
        [SerializeField]
        private List<AnimationClip> debuff1Clips;
        [SerializeField]
        private List<AnimationClip> ultimate1Clips;
        [SerializeField]
        private AnimationClip comboClip;
        [SerializeField]
        private Transform damageTarget;
        [SerializeField]
        private Transform feetTransform;
        [SerializeField]
        private Transform castTransform;
        [SerializeField]
        private Transform ultimateTransform;

        [SerializeField]
        private bool useUltimateItems;
        [SerializeField]
        private bool useWinItems;
        [SerializeField]
        private bool useDeathItems;
        [SerializeField]
        private bool useUntilApplyItems;

        [SerializeField]
        private GameObject[] ultimateItemsToEnable;
        [SerializeField]
        private GameObject[] ultimateItemsToDisable;
        [SerializeField]
        private GameObject[] untilApplyToDisable;
        [SerializeField]
        private GameObject[] deathItems;
        [SerializeField]
        private GameObject[] winItems;
        [SerializeField]
        private GameObject[] disableWinItems;

        #endregion SerializeFields
        #region Monobehaviour methods

        /// <summary>
        /// Instantiating the controller gives this character its own copy, so changes made through
        /// RuntimeAnimator's controller don't reach the shared asset or other characters.
        /// </summary>
        private void Start()
        {
            runtimeAnimator.runtimeAnimatorController = Instantiate(runtimeAnimC);
        }

        #endregion Monobehaviour methods

        #region Public methods

        /// <summary>
        /// Maps a bolt target type to an anchor; any type without its own case, including unknown
        /// values, resolves to the feet.
        /// </summary>
        public Transform GetTargetTransform(MagicBoltDriver.TargetType targetType)
        {
            switch (targetType)
            {
                case MagicBoltDriver.TargetType.Cast:
                    return castTransform;
                case MagicBoltDriver.TargetType.Damage:
                    return damageTarget;
                case MagicBoltDriver.TargetType.Ultimate:
                    // Unity's overridden == also sees a destroyed ultimateTransform, which ?? would
                    // still return.
                    return ultimateTransform != null ? ultimateTransform : castTransform;
                default:
                    return feetTransform;
            }
        }

        /// <summary>
        /// Ids 1 to 4 select the attack 1, attack 2, debuff and ultimate clip lists; any other id
        /// logs an error and falls back to the attack 1 list, so callers still receive clips.
        /// </summary>
        public List<AnimationClip> GetClipsInfoById(int id)
        {
            switch (id)
            {
                case 1: return attack1Clips;
                case 2: return attack2Clips;
                case 3: return debuff1Clips;
                case 4: return ultimate1Clips;
                default:
                    Debug.LogError($"No Clip with {id} id!!");
                    return attack1Clips;
            }
        }

        /// <summary>
        /// Hides the until-apply objects for the given number of seconds, and does nothing unless
        /// useUntilApplyItems is on.
        /// </summary>
        public void ExecuteUntilApply(float time)
        {
            if (!useUntilApplyItems)
                return;
            StartCoroutine(HideUntilApply(time));
        }

        public void UltimateItemsStart()
        {
            if (useUltimateItems)
            {
                foreach (var item in ultimateItemsToEnable)
                {
                    item.SetActive(true);
                }
                foreach (var item in ultimateItemsToDisable)
                {
                    item.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Exactly reverses UltimateItemsStart, so the two calls are meant to come in pairs.
        /// </summary>
        public void UltimateItemsEnd()
        {
            if (useUltimateItems)
            {
                foreach (var item in ultimateItemsToEnable)
                {
                    item.SetActive(false);
                }
                foreach (var item in ultimateItemsToDisable)
                {
                    item.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Only enables the death objects; nothing in this class hides them again.
        /// </summary>
        public void DeathItemsStart()
        {
            if (useDeathItems)
            {
                foreach (var item in deathItems)
                {
                    item.SetActive(true);
                }
            }
        }

        /// <summary>
        /// winItems is iterated without a null check, so it has to be set whenever useWinItems is
        /// on, while disableWinItems may be left null.
        /// </summary>
        public void WinItemsStart()
        {
            if (useWinItems)
            {
                foreach (var item in winItems)
                {
                    item.SetActive(true);
                }
                if (disableWinItems != null)
                {
                    foreach (var item in disableWinItems)
                    {
                        item.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// WaitForSeconds runs on scaled time, so a slowed or paused game delays the objects'
        /// return. A second call while one is still running hides them again, and the first
        /// coroutine to finish shows them.
        /// </summary>
        private IEnumerator HideUntilApply(float time)
        {
            foreach (var item in untilApplyToDisable)
            {
                item.SetActive(false);
            }
            yield return new WaitForSeconds(time);
            foreach (var item in untilApplyToDisable)
            {
                item.SetActive(true);
            }
        }
        #endregion Public methods
        #region Properties

        public Animator RuntimeAnimator
        {
            get { return runtimeAnimator; }
        }

        public AnimationClip ComboClip { get { return comboClip; } }
        #endregion Properties
    }
}

/*
 * Controls a reward box model: it reparents the box under a given transform, shows one of two sets
 * of effect objects depending on a mode flag, exposes its Animator so callers can fire triggers,
 * and destroys its own game object on request.
 */
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases
{
    public class FlipBoxViewBehaviour : MonoBehaviour
    {
        [SerializeField] private Animator animator;
        [SerializeField] private GameObject[] arEffects;
        [SerializeField] private GameObject[] rewardEffects;

        public Animator Animator => this.animator;

        /// <summary>
        /// Scale, rotation and position are reset after SetParent, so the box sits at the parent's
        /// origin at unit scale whatever its previous world pose was.
        /// </summary>
        public void SetTransform(Transform t)
        {
            transform.SetParent(t);
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The two effect sets are exclusive: the unchosen set is switched off first, then the
        /// chosen set is switched on.
        /// </summary>
        public void Render(bool arMode)
        {
            if (arMode)
            {
                RenderArEffects();
            }
            else
            {
                RenderRewardEffects();
            }
        }

        private void RenderArEffects()
        {
            EffectsActive(this.rewardEffects, false);
            EffectsActive(this.arEffects, true);
        }

        private void RenderRewardEffects()
        {
            EffectsActive(this.arEffects, false);
            EffectsActive(this.rewardEffects, true);
        }
        private void EffectsActive(GameObject[] effects, bool isActive)
        {
            foreach (var e in effects)
            {
                e.SetActive(isActive);
            }
        }

        public void Destroy()
        {
            Destroy(this.gameObject);
        }
    }
}

/*
 * Exposes a canvas object and fires a named animator trigger; the name must match a trigger
 * parameter in the animator's controller.
 */
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class PopUp3DViewBehaviour : MonoBehaviour
    {
        [SerializeField] private GameObject canvas;
        [SerializeField] private Animator animator;

        public void SetAnimation(string animation)
        {
            animator.SetTrigger(animation);
        }

        public GameObject CanvasObject
        {
            get { return canvas; }
        }
    }
}

using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Util
{
    /// <summary>
    /// Turns a placed AR model to face the camera.
    /// </summary>
    public class LookAtControll : MonoBehaviour
    {
        [SerializeField] private Transform target;

        /// <summary>
        /// Turns about the vertical axis only, so the model stays upright on the floor.
        /// </summary>
        public void CorrectRotation()
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
    }
}

using UnityEngine;
using Random = UnityEngine.Random;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    /// <summary>
    /// Shakes this object, the arena camera, about its resting place for a moment after a hit.
    /// </summary>
    public class CameraShakeBehaviour : MonoBehaviour
    {
        private const float ShakeSeconds = 0.3f;
        private const float AmplitudePerPoint = 0.002f;

        private Vector3 restPosition;
        private float timeLeft;
        private float amplitude;

        /// <summary>
        /// The shake grows with the magnitude, e.g. 35 damage shakes 0.07 units each way. A new
        /// shake during one restarts it from the same resting place.
        /// </summary>
        public void RenderShake(int magnitude)
        {
            if (timeLeft <= 0f)
            {
                restPosition = transform.localPosition;
            }

            timeLeft = ShakeSeconds;
            amplitude = magnitude * AmplitudePerPoint;
        }

        private void Update()
        {
            if (timeLeft <= 0f)
            {
                return;
            }

            timeLeft -= Time.deltaTime;
            transform.localPosition = timeLeft > 0f
                ? restPosition + new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0f)
                : restPosition;
        }
    }
}

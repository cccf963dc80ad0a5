/*
 * Mirrors the tracked camera-to-marker pose onto a separate render rig on every frame. LateUpdate
 * offsets adapterCamera from adapterTarget by the scaled vector from kudanTarget to kudanCamera.
 * It then sets adapterTarget's rotation from the sum of both Euler angles. renderCamera is shown
 * only while markerless tracking reports that it is tracking. DistKoeffModifier is write-only and
 * divides the distance scale.
 */
using UnityEngine;
using Kudan.AR;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class SlamAdapterBehaviour : MonoBehaviour
    {
        [SerializeField, Tooltip("Set Kudat Camera transform here")]
        private Transform kudanCamera;

        [SerializeField, Tooltip("Set Kudan MarkerChild here")]
        private Transform kudanTarget;

        [Tooltip("Camera for rendering arena")]
        [SerializeField]
        private Transform adapterCamera;

        [SerializeField]
        private Camera renderCamera;

        [SerializeField]
        private TrackingMethodBase markerlessTracking;

        [SerializeField]
        private Transform adapterTarget;

        /// <summary>
        /// At the default of 1 the camera offset is scaled by 5, and a value of 2 scales it by 2.5.
        /// </summary>
        private float distKoeffModifier = 1.0f;

        public float DistKoeffModifier
        {
            set { distKoeffModifier = value; }
        }

        void Start()
        {
        }


        private Vector3 CameraWorldCenterToMarkerWorldCenterPosition(Vector3 cameraGlobalPosition, Vector3 markerGlobalPosition, float modifier)
        {
            // With the camera at (0,1,-2), the marker at the origin and a modifier of 5, the
            // offset (0,5,-10) is added to adapterTarget's position.
            Vector3 cameraOffset = cameraGlobalPosition - markerGlobalPosition;

            cameraOffset = new Vector3(cameraOffset.x * modifier, 
                                       cameraOffset.y * modifier, 
                                       cameraOffset.z * modifier);

            Vector3 globalAdapterPosition = adapterTarget.position + cameraOffset;

            return globalAdapterPosition;
        }

        private Vector3 CameraWorldCenterToMarkerWorldCenterEuler(Vector3 cameraGlobalEuler, Vector3 markerGlobalEuler)
        {
            // Adds the angles per axis rather than composing them as rotations.
            Vector3 sumEuler = cameraGlobalEuler + markerGlobalEuler;

            return sumEuler;
        }

        /// <summary>
        /// Runs after every Update of the frame, placing the camera before it rotates the target.
        /// </summary>
        void LateUpdate()
        {
            adapterCamera.position = CameraWorldCenterToMarkerWorldCenterPosition(kudanCamera.position, kudanTarget.position, 5f / distKoeffModifier);

            adapterTarget.eulerAngles = CameraWorldCenterToMarkerWorldCenterEuler(kudanCamera.eulerAngles, kudanTarget.eulerAngles);

            // The enabled checks avoid reassigning the flag when it already matches the tracking
            // state.
            if (markerlessTracking._kudanTracker.ArbiTrackIsTracking() && renderCamera.enabled != true)
            {
                renderCamera.enabled = true;
            }
            else if (!markerlessTracking._kudanTracker.ArbiTrackIsTracking() && renderCamera.enabled != false)
            {
                renderCamera.enabled = false;
            }
        }
 
    }
}

// Stand-in for Kudan AR (a device SDK): tracking starts at the floor pose ahead of the tracker and reports that it tracks.
using UnityEngine;

namespace Kudan.AR
{
    public class KudanTracker : MonoBehaviour
    {
        /// <summary>Distance ahead of the tracker at which the floor is placed.</summary>
        public float floorDepth = 1f;
        private bool arbiTracking;

        public void ChangeTrackingMethod(TrackingMethodBase method)
        {
            method._kudanTracker = this;
        }

        public void FloorPlaceGetPose(out Vector3 position, out Quaternion orientation)
        {
            position = transform.position + transform.forward * floorDepth;
            orientation = transform.rotation;
        }

        public void ArbiTrackStart(Vector3 position, Quaternion orientation)
        {
            arbiTracking = true;
        }

        public bool ArbiTrackIsTracking()
        {
            return arbiTracking;
        }

        public void StopTracking()
        {
            arbiTracking = false;
        }
    }

    public class TrackingMethodBase : MonoBehaviour
    {
        public KudanTracker _kudanTracker;
    }

    public class TrackingMethodMarkerless : TrackingMethodBase
    {
    }
}

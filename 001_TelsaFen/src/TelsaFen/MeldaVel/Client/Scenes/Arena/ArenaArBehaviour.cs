/*
 * Places the arena in the camera view through Kudan markerless tracking and switches the tap and
 * correct buttons to match. The tracker is set to markerless in Start. StartTracking then anchors
 * ArbiTrack at the floor pose, and after half a second it corrects the rotation, scales the SLAM
 * adapter and turns on the layer camera. isTracked is the shared flag that Update, the delayed
 * coroutine and EndTracking all use. Disabling the component stops tracking and turns off the
 * gyroscope.
 */
using System.Collections;
using Kudan.AR;
using TelsaFen.MeldaVel.Client.Scenes.Map;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UnityEngine.Assertions;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena {
    public class ArenaArBehaviour : MonoBehaviour {
        [SerializeField] private KudanTracker kudanTracker;
        [SerializeField] private TrackingMethodMarkerless markerlessTracking;
        [SerializeField] private Transform kudanCamera;
        [SerializeField] private LookAtControll lookAtControl;
        [SerializeField] private AugmentedLayerBehaviour layer;
        [SerializeField] private Transform kudanTarget;
        [SerializeField] private GameObject kudanDriver;
        [SerializeField] private SlamAdapterBehaviour slamAdapter;
        
        private bool isTracked;

        private void OnEnable() {
            // The gyroscope is needed only for the gravity check in UpdateImpl, so it is turned on
            // here and turned off again in OnDisable.
            if(SystemInfo.supportsGyroscope) {
                Input.gyro.enabled = true;
            }
        }

        private void Start() {
            StartImpl();
        }

        private void Update() {
            UpdateImpl();
        }

        private void OnDisable() {
            if(SystemInfo.supportsGyroscope) {
                Input.gyro.enabled = false;
            }
            EndTrackingImpl();
        }

        public void StartTracking() {
            Debug.Log("StartTracking");
            StartTrackingImpl();
        }

        public void EndTracking() {
            EndTrackingImpl();
        }

        private IEnumerator EnableTarget() {
            yield return new WaitForSeconds(0.5f);
            // Tracking may have ended during the delay.
            if(!isTracked) {
                yield break;
            }
            lookAtControl.CorrectRotation();
            // Passes the camera-to-target distance measured at placement time to the SLAM adapter.
            slamAdapter.DistKoeffModifier = Vector3.Distance(kudanCamera.position, kudanTarget.position);
            layer.SetCameraEnabled(true);
        }

        private void StartImpl() {
            kudanTracker.ChangeTrackingMethod(markerlessTracking);
        }

        private void UpdateImpl() {
            if(!isTracked) {
                if(SystemInfo.supportsGyroscope) {
                    var g = Input.gyro.gravity;
                    // The tap button shows only while gravity's z component is strictly between
                    // -0.8 and -0.3. For example, -0.5 shows it and -0.9 hides it; devices without
                    // a gyroscope always show it.
                    if(g.z > -0.8f && g.z < -0.3f) {
                        layer.ShowTapButton();    
                    }
                    else {
                        layer.HideTapButton();
                    }
                }
                else {
                    layer.ShowTapButton();
                }
                layer.HideCorrectButton();
                
            }
            else {
                layer.HideTapButton();
                layer.ShowCorrectButton();
            }
        }

        private void StartTrackingImpl() {
            isTracked = true; 
            Vector3 pos;
            Quaternion rot;
            // The floor pose is read first and becomes the anchor that ArbiTrack starts from.
            kudanTracker.FloorPlaceGetPose(out pos, out rot);
            kudanTracker.ArbiTrackStart(pos, rot);
            StartCoroutine(EnableTarget());
        }

        private void EndTrackingImpl() {
            isTracked = false;
            kudanTracker.StopTracking();
        }
        
        
    }
}

/*
 * Starts the device location service and publishes readings through a replaying observable. Start
 * waits for initialization, emits one reading on success and an error otherwise. It stops the
 * service afterwards unless continuous mode is set, and OnDestroy completes the stream if the
 * service is still running.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class LocationBehaviour : MonoBehaviour
    {
        [SerializeField] private bool runContiniously = false;
        [SerializeField] private float accuracyMeters = 8.0f;
        [SerializeField] private int timeOutSeconds = 8;
        [SerializeField] private int replayBufferSize = 4;
        /// <summary>
        /// Receiver returns this subject, so subscribers get up to replayBufferSize past readings
        /// or the terminal error, even if they subscribe late.
        /// </summary>
        private ISubject<LocationInfo> subject;

        private void OnEnable()
        {
            // A fresh subject is created on every enable, so a Receiver obtained before a disable
            // and re-enable keeps pointing at the old stream.
            subject = new ReplaySubject<LocationInfo>(replayBufferSize);
        }

        private IEnumerator Start()
        {
            // First, check if user has location service enabled
            if (!Input.location.isEnabledByUser)
            {
                subject.OnError(new Exception("Location service is disabled."));
                yield break;
            }

            // Start service before querying location
            Input.location.Start(accuracyMeters, accuracyMeters);

            // Wait until service initializes
            int timeOut = timeOutSeconds;
            // With timeOutSeconds of 8, this polls at most eight times, one second apart.
            while (Input.location.status == LocationServiceStatus.Initializing && timeOut > 0)
            {
                yield return new WaitForSeconds(1);
                timeOut--;
            }

            // Service didn't initialize in time
            if (timeOut < 1)
            {
                subject.OnError(new Exception("Location service is timed out."));
                yield break;
            }

            // Connection has failed
            if (Input.location.status == LocationServiceStatus.Failed)
            {
                subject.OnError(new Exception("Unable to determine location."));
                yield break;
            }

            subject.OnNext(Input.location.lastData);
            // In continuous mode only this single reading is emitted here. The service and stream
            // stay open until OnDestroy completes the stream.
            if (!runContiniously)
            {
                subject.OnCompleted();
                Input.location.Stop();
            }
        }

        private void OnDestroy()
        {
            if (Input.location.status == LocationServiceStatus.Running)
            {
                subject.OnCompleted();
                Input.location.Stop();
            }
        }

        public IObservable<LocationInfo> Receiver
        {
            get { return subject; }
        }
    }
}

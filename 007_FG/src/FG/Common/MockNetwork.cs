using System.Collections;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Provides a class that can be used to create and manage request and notification coroutines with a failure and latency simulation.
    /// </summary>
    public class MockNetwork : MonoBehaviour
    {
        // Private serialized fields
        #region Private Serialized Fields
        [SerializeField] private float LatencySeconds = 0.05f;
        [SerializeField] private bool LogRequests = false;
        [SerializeField] private bool LogNotifies = false;
        #endregion

        // Public methods
        #region Public Methods
        // Sends a request from the client to the server. This method uses the failure chance to see if the request will succeed.
        public void SendRequestToServer(string dummyRequestData, VoidFunction OnSuccess, VoidFunction OnFailure, float failureChance = 0.1f)
        {
            // Fails when Random.value is at or below failureChance. Values of 0 or less never
            // fail, and values of 1 or more always fail.
            StartCoroutine(_HandleRequest(dummyRequestData, OnSuccess, OnFailure, failureChance, LogRequests));
        }

        // Sends a request from the client to the server. This method does not use a failure chance and will always succeed.
        public void SendRequestToServerNoFailure(string requestData, VoidFunction OnSuccess, VoidFunction OnFailure)
        {
            StartCoroutine(_HandleRequest(requestData, OnSuccess, OnFailure, 0f, LogRequests));
        }

        // Notifies the server. This method uses the fail chance to see if the notification occurs/sucessfully sends.
        public void NotifyServer(string notificationData, VoidFunction OnFailure, float failureChance = 0.1f)
        {
            // Notifications have no success callback, so an empty delegate is passed to keep
            // Invoke from hitting null.
            StartCoroutine(_HandleRequest(notificationData, () => { }, OnFailure, failureChance, LogNotifies));
        }

        // Notifies the server. This method does not use the fail chance and will always succeed.
        public void NotifyServerNoFailure(string notificationData, VoidFunction OnFailure)
        {
            StartCoroutine(_HandleRequest(notificationData, () => { }, OnFailure, 0f, LogNotifies));
        }
        #endregion

        // Private methods
        #region Private Methods
        // This method is used as a coroutine to simulate a request and provides optional logging.
        private IEnumerator _HandleRequest(string requestData, VoidFunction OnSuccess, VoidFunction OnFailure, float failureChance, bool doLog)
        {
            if (doLog) Debug.LogFormat("Sending server request \"{0}\"", requestData);

            // Pooled wait objects are reused for each latency value.
            yield return CoroutineUtils.WaitForSeconds.Get(LatencySeconds);

            // Random.value ranges over [0, 1], so with 0.1 about 10% of requests fail.
            if (Random.value > failureChance)
            {
                if (doLog) Debug.LogFormat("Server replied to request \"{0}\" with SUCCESS", requestData);
                // A null callback throws here, after the delay.
                OnSuccess.Invoke();
            }
            else
            {
                if (doLog) Debug.LogFormat("Server replied to request \"{0}\" with FAILURE", requestData);
                OnFailure.Invoke();
            }
        }
        #endregion

        // Public classes 
        #region Public Classes
        // Creates and gives a name to a void method that takes no parameters and does not return a value.
        public delegate void VoidFunction();
        #endregion
    }
}

using System;
using System.Collections.Generic;
using FG.Common.Audio;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// This class will be used per player, allowing to apply speed boost multiplier onto a character for certain amount of time
    /// </summary>
    public sealed class SpeedBoostManager
    {
        private FallGuysCharacterController _characterController;

        // holds all required info about current speed boost parameters -> calculated server-side and synced across clients
        private SpeedBoostInstance _currentSpeedBoost = new SpeedBoostInstance();

        /// <summary>
        /// Authoritative means this side's boosts are final and resent to clients; otherwise each
        /// boost is also queued as a request to the server.
        /// </summary>
        private bool _isAuthoritative = false;            // client and server will have this set

        private readonly List<ActivationRequest> _pendingSpeedBoostRequestsToServer;
        
        private bool        _resyncToClients  = false;    // only server does this step
        
        public SpeedBoostManager(bool isAuthoritative = false)
        {
            _isAuthoritative = isAuthoritative;
            _currentSpeedBoost.Reset();
            _pendingSpeedBoostRequestsToServer = new List<ActivationRequest>();
        }

        public void SetAuthority(bool isAuthoritative)
        {
            _isAuthoritative = isAuthoritative;
        }

        public void SetCharacterController(FallGuysCharacterController characterController)
        {
            _characterController = characterController;
        }

        public bool IsSpeedBoostActive(float simulationTime)
        {
            return _currentSpeedBoost.IsActive(simulationTime);
        }

        public bool GetCurrentActiveSpeedBoost(float simulationTime, out SpeedBoostInstance currentSpeedBoost)
        {
            currentSpeedBoost = _currentSpeedBoost;
            return _currentSpeedBoost.IsActive(simulationTime);
        }
        
        // Sends requests to server
        private void CreateActivationRequest(JointTargetDescription activationTarget, float activationTime)
        {
            // add activation request AKA cache it; wait for framework to package & send it to the server
            ActivationRequest request = new ActivationRequest(activationTarget, activationTime);
            _pendingSpeedBoostRequestsToServer.Add(request);
        }

        /// <summary>
        /// Applies speed boost modifiers onto a character
        /// </summary>
        public void AddSpeedBoost(SpeedBoostData speedBoostData, JointTargetDescription applier, float simulationTime, bool playSFX = false)
        {
            if (playSFX)
            {
                // The combo sound is raised before combining, and only when the caller asks for
                // it.
                AudioMixing.Instance.IncreaseSpeedBoostCombo(_characterController);
            }

            _currentSpeedBoost.CombineBoost(speedBoostData, simulationTime);

            // If we are on the server (not client's simulation) create a mirror request and give it back to the client
            if (_isAuthoritative)
            {
                // The server marks its own boost verified right away so the confirmation timeout
                // never expires it there.
                _currentSpeedBoost.VerifyOnServer();
                _resyncToClients = true;
            }
            else
            {
                // The request carries the client's start time so the server can match it to the
                // client's simulation.
                CreateActivationRequest(applier, _currentSpeedBoost.GetStartedTime());
            }
        }

        private void RemoveSpeedBoost()
        {
            // If we are on the server (not client's simulation) notify client about the change
            if (_isAuthoritative)
            {
                // Expiry on the server is also resent, so clients clear their copy.
                _resyncToClients = true;
            }

            _currentSpeedBoost.Reset();
        }

        public void ClearSpeedBoost()
        {
            _currentSpeedBoost.Reset();
            
            if (_characterController != null)
            {
                // Unlike RemoveSpeedBoost, this does not set a resync, so clients are not told by
                // snapshot.
                _characterController.FXController.ResetSpeedBoost(true);
            }
            
            AudioMixing.Instance.ResetSpeedBoostForCharacter(_characterController, false);
        }

        /// <summary>
        /// Runs only on the client side and only once per update tick. It should be run after ClientUpdate and before 'OnManagedUpdate'.
        /// Sends ActivationRequests from 'Hit's.
        /// </summary>
        public void GetChangesAndReconsiderImportanceLevel(ActivationRequestCollection activationRequests, ref SnapshotChange currentImportance, bool overrideExistingData = true)
        {
            // see if we have any pending requests and update the importance level
            SnapshotChange localImportance = _pendingSpeedBoostRequestsToServer.Count > 0 ? SnapshotChange.Important : SnapshotChange.None;
            // Importance is only ever raised, never lowered, because other systems share the same
            // value.
            if (localImportance > currentImportance)
            {
                currentImportance = localImportance;
            }

            // build the collection of requests
            activationRequests.AddDataToCollection(_pendingSpeedBoostRequestsToServer, overrideExistingData);

            // clear the pending requests list
            _pendingSpeedBoostRequestsToServer.Clear();
        }

        /// <summary>
        /// Called on the server only, it copies data for the snapshot
        /// </summary>
        public void CopyChangesToSpeedBoostSnapshot(SpeedBoostSnapshot snapshot, bool isRemoteReplication)
        {
            // Starts invalid each time so a reused snapshot never carries stale boost data.
            snapshot.IsValid = false;

            // only send the data if we should be resyncing (done for the final response back to the activator,
            //  so he can update his clone to use the server's time/boost data)
            if (!isRemoteReplication)
            {
                if (_resyncToClients)
                {
                    snapshot.IsValid                    = true;
                    SpeedBoostInstance boostInstance    = _currentSpeedBoost;
                    boostInstance.CopyTo(snapshot.speedBoost);
                    // The flag clears after one write, so each change is sent in a single
                    // snapshot.
                    _resyncToClients                    = false;
                }
            }
        }
        
        public void CopyChangesFromSpeedBoostSnapshot(SpeedBoostSnapshot speedBoostSnapshot)
        {
            if (speedBoostSnapshot.IsValid)
            {
                // The authority never overwrites its own state with snapshot data.
                if (_isAuthoritative)
                {
                    return;
                }

                _currentSpeedBoost.CopyFrom(speedBoostSnapshot.speedBoost);
            }
        }

        public void OnManagedUpdate(float simulationTime)
        {
            // An inactive boost, whether expired, unconfirmed or too short, is reset here.
            CleanupRecursive(simulationTime);
        }

        private void CleanupRecursive(float simulationTime)
        {
            if (_currentSpeedBoost.IsValid())
            {
                if (_currentSpeedBoost.IsActive(simulationTime) == false)
                {
                    RemoveSpeedBoost();
                }
            }
        }

    }
}

using System;
using System.Collections;
using FG.Common.Network.Exceptions;
using UniRx;
using UnityEngine;

namespace FG.Common.Network
{
    /// <summary>
    /// Base class to interact to an MMS Websocket using JSON serialized messages
    /// The concrete class is expected to get the MMS endpoint from its children or configure it
    /// </summary>
    public abstract class FNMMSRemoteServiceBase : IDisposable
    {
        protected const string IgnoredMessageFormat = "Received Message of type {0} but it was ignored.";
        protected const int ExternalDisconnectionReasonWaitSeconds = 5;
        
        protected string _mmsEndpoint;
        protected string _authToken;
        protected WebSocketClient _websocketClient;
        
        protected bool _isDisposed;
        
        protected CompositeDisposable _subscriptions = new CompositeDisposable();

        public FNMMSRemoteServiceBase()
        {
            
        }

        /// <summary>
        /// Connect to the web socket and subscribe to its message queue
        /// </summary>
        protected void ConnectToWebsocket()
        {
            // Cleared here so a later Dispose runs the teardown again for this connection.
            _isDisposed = false;
            
            // The endpoint must be an absolute URI. Otherwise no client is created and the failure
            // is reported through OnConnectionFailed before this method returns.
            if (Uri.IsWellFormedUriString(_mmsEndpoint, UriKind.Absolute))
            {
                // two consecutive calls to the connect method are not expected
                _websocketClient = new WebSocketClient(_mmsEndpoint, _authToken);
                
                // Subscribe to disconnections before connecting. A failed or timed-out connect
                // reports through this event, and the subject does not replay past values.
                var disconnectSubscription = _websocketClient.DisconectedEvent.Subscribe(OnWebSocketDisconnectedEvent);
                _subscriptions.Add(disconnectSubscription);

                // ConnectAsync is cold, so the connection attempt only starts with this Subscribe.
                var connectSubscription =  _websocketClient.ConnectAsync().Subscribe(OnConnectionSucceeded, OnConnectionFailed);
                _subscriptions.Add(connectSubscription);
            }
            else
            {
                Exception ex = new UriFormatException("[FNMMSRemoteServiceBase] Not a valid MMS Endpoint was returned");
                OnConnectionFailed(ex);
            }
        }

        protected virtual void OnConnectionSucceeded(Unit u)
        {
            Debug.Log("[FNMMSRemoteServiceBase] FNMMS Websocket connection succeeded. Listening for messages...");
            IDisposable messageReceivedSub = _websocketClient.MessageReceivedEvent.Subscribe(OnMessageReceived);
            _subscriptions.Add(messageReceivedSub);
        }
        
        protected virtual void OnConnectionFailed(Exception ex)
        {
            
        }

        protected void OnMessageReceived(string jsonMessage)
        {
            // Exceptions from subclass message handling are routed to OnMessageReceivedFailed.
            // They do not propagate out of the subscription callback.
            try
            {
                ProcessMessageReceived(jsonMessage);
            }
            catch (Exception ex)
            {
                OnMessageReceivedFailed(ex);
            }
        }

        /// <summary>
        /// Manual and remote closes are expected endings and never reach ProcessError. Every other
        /// exception does.
        /// </summary>
        protected virtual void OnWebSocketDisconnectedEvent(Exception e)
        {
            //If we disconnected our side, then return
            if(e is ManuallyClosedConnection || e is OtherPartyDisconnectedException)
            {
                // Just in case it's a remote disconnection reason (just in case)
                if(e is OtherPartyDisconnectedException)
                {
                    Debug.Log("[FNMMSClientRemoteService] Remote disconnection received. waiting " + ExternalDisconnectionReasonWaitSeconds + "s until we close our side");
                    // The base routine only yields one frame. The subscription is kept so that
                    // Disconnect also stops the wait.
                    var waitForDisconnectReasonObservable = Observable.FromCoroutine(WaitForDisconnectReasonRoutine, false);
                    var waitForDisconnectReasonSubscription = waitForDisconnectReasonObservable.Subscribe();
                    _subscriptions.Add(waitForDisconnectReasonSubscription);
                }
                return;
            }
            ProcessError(e);
        }

        protected virtual IEnumerator WaitForDisconnectReasonRoutine()
        {
            yield return null;
        }

        protected virtual void OnMessageReceivedFailed(Exception e)
        {
            
        }

        protected virtual void ProcessMessageReceived(string jsonMessage)
        {
            
        }

        public virtual void Dispose()
        {
            Dispose(true);
            // Remove this instance from the GC queue for finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by _isDisposed, so repeated Dispose calls run Disconnect only once per
        /// connection.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            // If disposing is equal to true, dispose all managed
            // and unmanaged resources.
            if (disposing)
            {
                Disconnect();
            }
            
            _isDisposed = true;
        }

        /// <summary>
        /// The client is disposed before the subscriptions, which tears down the socket and its
        /// loops first.
        /// </summary>
        protected virtual void Disconnect()
        {
            if (_websocketClient != null)
            {
                _websocketClient.Dispose();
            }
            
            Debug.Log("[FNMMSRemoteServiceBase] Disposed");
            _subscriptions?.Clear();
        }
        
        
        protected virtual void ProcessError(Exception e)
        {
            
        }
    }
}

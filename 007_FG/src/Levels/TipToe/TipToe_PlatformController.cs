/*
 * Relays tile events over the network. Awake gives each listed platform its list index, and
 * RegisterRemoteMethods records a registration index for each of five remote methods. A platform
 * on the server calls a ServerTrigger method, which passes that registration index and the
 * arguments to InvokeMethodEverywhere. The matching private Trigger method then runs on the
 * receivers and forwards the call to the platform at platformIndex. This relies on the list having
 * the same order on every peer.
 */
using System.Collections.Generic;
using FG.Common.Network;
using UnityEngine;

namespace Levels.TipToe
{
    public class TipToe_PlatformController : RMIBehaviour
    {
        [SerializeField]
        private List<TipToe_Platform> _tipToePlatform;

        /// <summary>
        /// Each field holds the handle returned by RegisterRemoteMethod, and the matching
        /// ServerTrigger method uses it to pick the remote call.
        /// </summary>
        private int _indexOnFakePlatformWithNudge;
        private int _indexOnFakePlatformNoNudge;
        private int _indexOnFakePlatformShake;
        
        private int _indexOnRealPlatformLightOn;
        private int _indexOnRealPlatformLightOff;

        protected override void Awake()
        {
            base.Awake();
            SetTipToePlatformData();
        }

        protected override void RegisterRemoteMethods()
        {
            // RPC parameters have to be registered in the same order as the method signature parameters.
            _indexOnFakePlatformWithNudge = RegisterRemoteMethod("TriggerFakePlatformSteppedOnWithNudge",
                typeof(System.Action<int, string, float, float, float, float, float, float>));
            _indexOnFakePlatformNoNudge = RegisterRemoteMethod("TriggerFakePlatformSteppedOn",
                typeof(System.Action<int>));
            _indexOnFakePlatformShake = RegisterRemoteMethod("TriggerFakePlatformShake", typeof(System.Action<int>));
            
            _indexOnRealPlatformLightOn = RegisterRemoteMethod("TriggerRealPlatformLightOn", typeof(System.Action<int>));
            _indexOnRealPlatformLightOff = RegisterRemoteMethod("TriggerRealPlatformLightOff", typeof(System.Action<int>));
        }

        /// <summary>
        /// Each platform learns its position in this list, which it later sends back as
        /// platformIndex.
        /// </summary>
        private void SetTipToePlatformData()
        {
            for (int i = 0; i < _tipToePlatform.Count; i++)
            {
                _tipToePlatform[i].SetData(this, i);
            }
        }

        /// <summary>
        /// The received arguments are passed on unchanged, in the same order as in the registered
        /// Action type.
        /// </summary>
        private void TriggerFakePlatformSteppedOnWithNudge(int platformIndex, string stringNetID, float contactNormalX, float contactNormalY,
            float contactNormalZ, float contactPointX, float contactPointY, float contactPointZ)
        {
            _tipToePlatform[platformIndex].OnFakePlatformSteppedOnWithPlayerNudge(stringNetID, contactNormalX, contactNormalY, contactNormalZ, contactPointX, contactPointY, contactPointZ);
        }
        
        private void TriggerFakePlatformSteppedOn(int platformIndex)
        {
            _tipToePlatform[platformIndex].OnFakePlatformSteppedOn();
        }
        
        private void TriggerFakePlatformShake(int platformIndex)
        {
            _tipToePlatform[platformIndex].OnFakePlatformShake();
        }

        private void TriggerRealPlatformLightOn(int platformIndex)
        {
            _tipToePlatform[platformIndex].OnRealPlatformLightOn();
        }
        
        private void TriggerRealPlatformLightOff(int platformIndex)
        {
            _tipToePlatform[platformIndex].OnRealPlatformLightOff();
        }

        /// <summary>
        /// The tile is identified only by its index, so no push data is sent.
        /// </summary>
        public void ServerTriggerFakePlatformSteppedOn(int platformIndex)
        {
            InvokeMethodEverywhere(_indexOnFakePlatformNoNudge, platformIndex);
        }
        
        public void ServerTriggerFakePlatformSteppedOnWithNudge(int platformIndex, string stringNetID, float contactNormalX, float contactNormalY,
            float contactNormalZ, float contactPointX, float contactPointY, float contactPointZ)
        {
            InvokeMethodEverywhere(_indexOnFakePlatformWithNudge, platformIndex, stringNetID, contactNormalX, contactNormalY, contactNormalZ, contactPointX, contactPointY, contactPointZ);
        }

        public void ServerTriggerPlatformShake(int platformIndex)
        {
            InvokeMethodEverywhere(_indexOnFakePlatformShake, platformIndex);
        }

        public void ServerTriggerRealPlatformLightOn(int platformIndex)
        {
            InvokeMethodEverywhere(_indexOnRealPlatformLightOn, platformIndex);
        }

        public void ServerTriggerRealPlatformLightOff(int platformIndex)
        {
            InvokeMethodEverywhere(_indexOnRealPlatformLightOff, platformIndex);
        }
    }
}

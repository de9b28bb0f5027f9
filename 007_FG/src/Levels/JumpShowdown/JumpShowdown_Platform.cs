/*
 * A platform that shakes and then drops, driven over the network. The server calls the two Raise
 * methods, which run OnPlatformShake and OnPlatformFall on every peer through the remote methods
 * registered here. Shaking starts a rumble sound and a long position shake, once; falling stops
 * both, plays a fall sound and tweens the platform down, also once.
 */
using System;
using DG.Tweening;
using FG.Common;
using FG.Common.Network;
using FMOD.Studio;
using UnityEngine;

namespace Levels.JumpShowdown
{
    public class JumpShowdown_Platform : RMIBehaviour
    {
        /// <summary>
        /// Makes OnPlatformFall run its effects only once.
        /// </summary>
        private bool _hasTriggered;
        private int _playersStoodOn;
        private EventInstance _shakeEvt;
        private Tweener _shakeTweener;
        [SerializeField, Header("Shake")]
        private float _shakeStrength = 1f;
        [SerializeField]
        private Vector3 _shakeDirection = Vector3.forward;
        [SerializeField]
        private int _shakeVibrato = 20;
        [SerializeField]
        private int _shakeRandomness = 90;
        [SerializeField, Header("Fall")]
        private float _fallTime = 5f;
        [SerializeField]
        private float _fallDistance = 100f;

        private int _indexOnPlatformFall;
        private int _indexOnPlatformShake;

        public bool IsShaking { get; private set; }
        public float ShakeStrength
        {
            get => _shakeStrength;
        }

        /// <summary>
        /// The returned indices are what the Raise methods pass to InvokeMethodEverywhere, so each
        /// name must match a public method here.
        /// </summary>
        protected override void RegisterRemoteMethods()
        {
            _indexOnPlatformFall = RegisterRemoteMethod("OnPlatformFall", typeof(Action));
            _indexOnPlatformShake = RegisterRemoteMethod("OnPlatformShake", typeof(Action));
        }

        public void RaisePlatformFallNetworkAction()
        {
            // Only the server may broadcast; other callers return without invoking anything.
            MIVAREX.Utility.GDbg.assert(GameState.IsGameServer);
            if (!GameState.IsGameServer)
                return;

            InvokeMethodEverywhere(_indexOnPlatformFall);
        }

        public void RaiseShakeNetworkAction()
        {
            MIVAREX.Utility.GDbg.assert(GameState.IsGameServer);
            if (!GameState.IsGameServer)
                return;

            InvokeMethodEverywhere(_indexOnPlatformShake);
        }

        private void OnDisable()
        {
            // The rumble is stopped only if the audio manager still exists.
            if (MIVAREX.Utility.Singleton<AudioManager>.HasInstance)
            {
                AudioManager.StopAudioEvent(ref _shakeEvt, true);
            }
        }

        public void OnPlatformFall()
        {
            if (!_hasTriggered)
            {
                AudioManager.StopAudioEvent(ref _shakeEvt, false);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.JumpShowdownPlatformFall, transform.position);

                // Kill(true) completes the shake before killing it, so the drop tween does not run
                // alongside the shake.
                _shakeTweener.Kill(true);
                CachedTransform.DOMoveY(CachedTransform.localPosition.y - _fallDistance, _fallTime);
                _hasTriggered = true;
            }
        }

        public void OnPlatformShake()
        {
            DOShake(_shakeDirection * _shakeStrength, _shakeVibrato, _shakeRandomness);
        }

        private void DOShake(Vector3 strength, int vibrato, float randomness)
        {
            if (IsShaking)
                return;

            IsShaking = true;
            // This local hides the field; the event is copied into the field and started only when
            // creation returned a value, otherwise the field stays as it was.
            var _shakeEvt = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.JumpShowdownPlatformRumble, transform.position);
            if (_shakeEvt.HasValue == true)
            {
                this._shakeEvt = _shakeEvt.Value;
                this._shakeEvt.start();
            }
            // The 99-second duration keeps the shake running until OnPlatformFall kills it.
            _shakeTweener = CachedTransform.DOShakePosition(duration: 99f, strength, vibrato, randomness, false, false);
        }
    }
}

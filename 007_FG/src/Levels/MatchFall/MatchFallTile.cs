/*
 * Drives a single floor tile whose image surface can be turned on, revealed with a shake, vanished
 * or reset, with its VFX objects toggled to match. SetTileImageOffsets, SetTileImageActive,
 * ResetTile, RevealTile and VanishTile are registered as remote methods, and their registration
 * indices are exposed so other code can invoke them by index. Reveal and vanish first shake the
 * tile, then apply their change once the shake duration has passed. Static audio flags shared by
 * every tile reduce a burst of simultaneous tile changes to a single sound.
 */
using System;
using FG.Common.Network;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Assertions;

namespace Levels.MatchFall
{
    public class MatchFallTile : RMIBehaviour
    {
        [SerializeField] private TextureUVImageRenderer _tileImageRenderer;
        [SerializeField] private GameObject _tileSurfaceOnObject;
        [SerializeField] private GameObject _tileSurfaceOffObject;
        [SerializeField] private GameObject _tileHolderObject;
        
        [SerializeField] private float _postResetShowTileDelay = 1.0f;
        [SerializeField] private float _postResetHideHiddenVFXDelay = 0.5f;
        
        [Header("Shake")]
        [SerializeField] private float _shakeDuration = 0.25f;
        [SerializeField] private float _shakeStrength = 1f;
        [SerializeField] private Vector3 _shakeDirection = Vector3.forward;
        [SerializeField] private int _shakeVibrato = 20;
        [SerializeField] private int _shakeRandomness = 90;
        
        [SerializeField] private GameObject _spawnVFXObject;
        [SerializeField] private GameObject _despawnVFXObject;
        [SerializeField] private GameObject _hiddenVFXObject;
        
        private bool _isShaking = false;
        /// <summary>
        /// Static, so shared by all tiles. Every tile's Update clears both flags, which lets a
        /// batch of tiles changing between Updates play one appear/disappear or vanish sound
        /// instead of one per tile.
        /// </summary>
        private static bool _fruitAudioPlayedThisFrame = false;
        private static bool _vanishAudioPlayedThisFrame = false;

        /// <summary>
        /// Filled by RegisterRemoteMethods; each holds the registration index of the method with
        /// the matching name.
        /// </summary>
        private int _indexSetTileImageOffsets;
        private int _indexSetTileImageActive;
        private int _indexResetTile;
        private int _indexRevealTile;
        private int _indexVanishTile;

        public int IndexSetTileImageOffsets => _indexSetTileImageOffsets;
        public int IndexSetTileImageActive => _indexSetTileImageActive;
        public int IndexResetTile => _indexResetTile;
        public int IndexRevealTile => _indexRevealTile;
        public int IndexVanishTile => _indexVanishTile;

        protected override void Awake()
        {
            base.Awake();
            // All VFX start hidden and the surface starts in its off state.
            _spawnVFXObject.SetActive(false);
            _despawnVFXObject.SetActive(false);
            _hiddenVFXObject.SetActive(false);

            InitTileImageActive();
        }

        protected override void RegisterRemoteMethods()
        {
            // Each Action type must match its target method's parameters: two floats, then a bool,
            // a bool, none and a bool.
            _indexSetTileImageOffsets = RegisterRemoteMethod(nameof(SetTileImageOffsets), typeof(Action<float, float>));
            _indexSetTileImageActive = RegisterRemoteMethod(nameof(SetTileImageActive), typeof(Action<bool>));
            _indexResetTile = RegisterRemoteMethod(nameof(ResetTile), typeof(Action<bool>));
            _indexRevealTile = RegisterRemoteMethod(nameof(RevealTile), typeof(Action));
            _indexVanishTile = RegisterRemoteMethod(nameof(VanishTile), typeof(Action<bool>));
        }

        private void Update()
        {
            _fruitAudioPlayedThisFrame = false;
            _vanishAudioPlayedThisFrame = false;
        }

        public void SetTileImage(TextureUVImageData imageData)
        {
            _tileImageRenderer.SetImage(imageData);
        }
        
        public void SetTileImageOffsets(float offsetX, float offsetY)
        {
            _tileImageRenderer.SetImage(offsetX, offsetY);
        }

        private void InitTileImageActive()
        {
            _tileSurfaceOnObject.SetActive(false);
            _tileSurfaceOffObject.SetActive(true);
        }

        public void SetTileImageActive(bool isActive)
        {
            // The sound depends on isActive (appear or disappear) and plays only while the game is
            // playing. The flag is set even when it is not playing, which still silences other
            // tiles for this frame.
            if (_fruitAudioPlayedThisFrame == false)
            {
                _fruitAudioPlayedThisFrame = true;
	            if(GameState.IsGamePlaying)
	            {
	                AudioManager.PlayOneShot(isActive ? AudioManager.EventMasterData.MatchFallFruitAppear : AudioManager.EventMasterData.MatchFallFruitDisappear);
	            }
            }
            
            _tileSurfaceOnObject.SetActive(isActive);
            _tileSurfaceOffObject.SetActive(!isActive);
        }

        public void VanishTile(bool showHiddenVFX)
        {
            // If a shake is already running this one is skipped, but the delayed vanish below is
            // still scheduled.
            DOShake(_shakeDuration, _shakeDirection * _shakeStrength, _shakeVibrato, _shakeRandomness);
            Invoke(() =>
            {
                _tileHolderObject.SetActive(false);
                _despawnVFXObject.SetActive(true);
                _hiddenVFXObject.SetActive(showHiddenVFX);
                _spawnVFXObject.SetActive(false);

                if (_vanishAudioPlayedThisFrame == false)
                {
                    _vanishAudioPlayedThisFrame = true;
                    if (GameState.IsGamePlaying)
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchFallFloorDisappear);
                    }
                }
            }, _shakeDuration);
        }
        
        public void RevealTile()
        {
            DOShake(_shakeDuration, _shakeDirection * _shakeStrength, _shakeVibrato, _shakeRandomness);
            Invoke(() =>
            {
                SetTileImageActive(true);
            }, _shakeDuration);
        }

        private void DOShake(float duration, Vector3 strength, int vibrato, float randomness)
        {
            // Prevents shakes from stacking; the flag clears in the tween's onComplete.
            if (_isShaking)
                return;
            
            _isShaking = true;
            transform.DOShakePosition(duration, strength, vibrato, randomness)
                .onComplete += () => { _isShaking = false; };
        }

        public void ResetTile(bool fullReset)
        {
            // A full reset shows the spawn VFX at once, hides the hidden VFX after
            // _postResetHideHiddenVFXDelay (0.5 s by default) and brings the tile holder back
            // after _postResetShowTileDelay (1 s), undoing VanishTile. Either way the surface is
            // switched off, which may play the disappear sound.
            if (fullReset)
            {
                _spawnVFXObject.SetActive(true);
                _despawnVFXObject.SetActive(false);
                Invoke(() => _tileHolderObject.SetActive(true), _postResetShowTileDelay);
                Invoke(() => _hiddenVFXObject.SetActive(false), _postResetHideHiddenVFXDelay);
            }

            SetTileImageActive(false);
        }
    }
}

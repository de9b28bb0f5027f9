/*
 * Ice tile, driven by the server, that cracks through a series of stages while players stand on it
 * and disappears after the last stage. The server gets trigger enter and stay events from a
 * ColliderEvents and checks game state, the crack cooldown and whether the contact is above the
 * tile. It then raises the crack count and calls HandleCrackStart on every peer through a
 * registered remote method. Each peer shows that stage's visuals and effects. At the final stage
 * it shakes, waits, plays the effects and deactivates the tile.
 */
using System.Collections;
using DG.Tweening;
using static Rennelor.Tools.Utils.CoroutineUtils;
using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_BreakableIceTile : RMIBehaviour
    {
        /// <summary>
        /// Index 0 is the intact look applied in Start and the last entry is the breaking stage; at
        /// least one entry is needed because index 0 is read.
        /// </summary>
        [SerializeField] private BreakableIceStageData[] _breakableIceStages;
        [SerializeField][Space(10)] private ColliderEvents _collider;
        [SerializeField] private MeshRenderer _visualsMeshRend;
        [SerializeField] private MeshFilter _visualsMeshFilter;
		
        // Cracking
        [SerializeField] private float _crackTime = 0.8f;
        /// <summary>
        /// Holds per-renderer rim and normal-map overrides so the shared material is not changed.
        /// </summary>
        private MaterialPropertyBlock _matPropBlock;
        
        private int _currentCrackCount;
        private float _crackCooldown;
        private int _cracksToBreak;
        /// <summary>
        /// Set on every peer when the final sequence starts; after that the server ignores
        /// triggers.
        /// </summary>
        private bool _breakSequenceStarted;
        
        private bool _isShaking;
        /// <summary>
        /// Compared with the dot product of an unnormalised offset and transform.up, so it acts as
        /// a minimum height above the tile pivot. A bounds centre 0.5 above passes; one 0.1 above
        /// fails.
        /// </summary>
        private const float UpAngleDeviationAllowance = 0.16f;

        [Header("Final Shake Sequence")]
        [SerializeField] private float _shakeDuration = 0.8f;
        [SerializeField] private float _shakeStrength = 1f;
        [SerializeField] private Vector3 _shakeDirection = Vector3.forward;
        [SerializeField] private int _shakeVibrato = 20;
        [SerializeField] private int _shakeRandomness = 90;
        
        protected void Start()
        {
            InitialiseVisuals();
            // Example: 4 stages give 3 cracks; cracks 1 and 2 play a crack sequence and crack 3
            // starts the final sequence.
            _cracksToBreak = _breakableIceStages.Length - 1;
        }

        private int _indexHandleCrackStart;
        protected override void RegisterRemoteMethods()
        {
            // The returned index is what InvokeMethodEverywhere uses; the string must match the
            // public method HandleCrackStart.
            _indexHandleCrackStart = RegisterRemoteMethod("HandleCrackStart", typeof(System.Action<int>));
        }
        
        private void InitialiseVisuals()
        {
            _matPropBlock = new MaterialPropertyBlock();
            // The existing block is read first so overrides already on the renderer are kept.
            _visualsMeshRend.GetPropertyBlock(_matPropBlock);
            SetTileMeshVisuals(_breakableIceStages[0]);
        }
        
        private void OnEnable()
        {
            // Enter and Stay share one handler, so a player standing still keeps cracking the tile
            // each time the cooldown runs out.
            _collider.OnTriggerStayAction += OnTriggerLogic;
            _collider.OnTriggerEnterAction += OnTriggerLogic;
        }

        private void OnDisable()
        {
            _collider.OnTriggerStayAction -= OnTriggerLogic;
            _collider.OnTriggerEnterAction -= OnTriggerLogic;
        }

        private void FixedUpdate()
        {
            if (GameState.IsGameServer)
            {
                // Only the server counts down, because only the server decides when the tile
                // cracks.
                _crackCooldown -= GameState.SimulationFixedDeltaTime;
            }
        }
        
        private void OnTriggerLogic(Collider col)
        {
			// only do anything if we are on the server
			if ( !GameState.IsGameServer )
				return;
			
			// dont do anything if not in playing state
			if ( !GameState.IsGamePlaying )
				return;
			
            // Objects whose ObstacleInteraction disables ice-tile interaction never crack it.
            if(ObstacleInteraction.TryGetObstacleInteraction(col.gameObject, out var io) && io.DisableBreakableIceTileInteraction)
                return;

            if (GameState.IsGameServer && !_breakSequenceStarted)
            {
                HandleStoodOnPlatformServer(col);
            }
        }

        private void HandleStoodOnPlatformServer(Collider col)
        {
            //we are still cooling down from the last crack, dont crack this time
            if (_crackCooldown > 0f)
                return;

            //See if player is standing on this Ice Tile
            var angle = (col.bounds.center - transform.position);
            if (IsContactApproximatelyOnTop(angle))
            {
                IncrementCrack();
            }
        }

        private bool IsContactApproximatelyOnTop(Vector3 angleVector)
        {
            return Vector3.Dot(angleVector, transform.up) > UpAngleDeviationAllowance;
        }
        
        private void IncrementCrack()
        {
            // The cap keeps the count from passing the final stage, so contacts or explosions
            // after the break do nothing.
            if (_currentCrackCount >= _cracksToBreak)
            {
                return;
            }
            // Example with 4 stages and the default 0.8 s: a player who stays on the tile cracks
            // it at 0 s, 0.8 s and 1.6 s, and the tile vanishes after the 0.8 s shake, at about
            // 2.4 s.
            _crackCooldown = _crackTime;
            _currentCrackCount++;
            // The new count doubles as the stage index on every receiving peer.
            InvokeMethodEverywhere(_indexHandleCrackStart, _currentCrackCount);
        }
        
        public void HandleCrackStart(int crackCount)
        {
            BreakableIceStageData iceStage = _breakableIceStages[crackCount];
            if (crackCount < _cracksToBreak)
            {
                PlayCrackSequence(iceStage);
                return;
            }
            
            // If we're totally cracked
            StartCoroutine(StartFinalCrackSequence(iceStage));
        }

        private IEnumerator StartFinalCrackSequence(BreakableIceStageData finalStage)
        {
            // Set on every peer, including the server, where it blocks further trigger cracking.
            _breakSequenceStarted = true;
            SetTileMeshVisuals(finalStage);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.BreakableIceRumble, transform.position);
            // Play FX animation
            DOShake(_shakeDuration, _shakeDirection * _shakeStrength, _shakeVibrato, _shakeRandomness);
            // The wait equals the shake duration so the break effects play as the shake ends.
            yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(_shakeDuration);
            
            PlayCrackAudioAndVFX(finalStage);
            // Deactivating runs OnDisable, which unsubscribes the trigger handlers.
            gameObject.SetActive(false);
        }
        
        private void PlayCrackSequence(BreakableIceStageData iceStage)
        {
            SetTileMeshVisuals(iceStage);
			PlayCrackAudioAndVFX(iceStage);
        }

        private void SetTileMeshVisuals(BreakableIceStageData iceStage)
        {
            // Rim power is always set; the normal map changes only when the stage supplies one,
            // otherwise the previous one stays.
            _matPropBlock.SetFloat("_RimPower", iceStage.rimPower);

            if (iceStage.normalTexture != null)
            {
                _matPropBlock.SetTexture("_NormalMap", iceStage.normalTexture);
            }
            _visualsMeshRend.SetPropertyBlock(_matPropBlock);

            var tileMeshes = iceStage.tileMeshes;
            int totalVariations = tileMeshes.Length;
            if (totalVariations > 0)
            {
                // Each peer picks the mesh variant locally with its own Random, so peers may show
                // different variants of the same stage.
                _visualsMeshFilter.mesh = tileMeshes[Random.Range(0, totalVariations)];
            }
        }

        private void PlayCrackAudioAndVFX(BreakableIceStageData iceStage)
        {
            if (!string.IsNullOrEmpty(iceStage.crackAudioKey))
            {
                AudioManager.PlayOneShot(iceStage.crackAudioKey, transform.position);
            }
            if (iceStage.crackVFXPool != null)
            {
                // The VFX spawns 1.2 units above the tile along world Y, not along the tile's up
                // axis.
                Vector3 pos = new Vector3(transform.position.x, transform.position.y + 1.2f, transform.position.z);
                ObjectPoolManager.Instance.PlayOneShotAndReturn(iceStage.crackVFXPool, pos, Quaternion.identity, FG.Common.LODs.LodLevel.High);
            }
        }
        
        private void DOShake(float duration, Vector3 strength, int vibrato, float randomness)
        {
            // Requests made while a shake is running are ignored until onComplete clears the flag.
            if (_isShaking) return;

            _isShaking = true;
            transform
                .DOShakePosition(duration, strength, vibrato, randomness)
                .onComplete += () =>
                {
                    _isShaking = false;
                };
        }

        /// <summary>
        /// Entry point for explosions. It skips the cooldown and the on-top check but is still
        /// capped by IncrementCrack, and it runs only on the server.
        /// </summary>
        public void IncrementCrackFromExplosion()
        {
            if (GameState.IsGameServer)
            {
                IncrementCrack();
            }
        }

    }
}

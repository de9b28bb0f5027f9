/*
 * Runs a floor tile through a cycle of states: Primed, Despawning, Broken, Tell, Respawning, then
 * Primed again. Stepping on a Primed tile starts a despawn once the game is playing, and stepping
 * on it during Tell or Respawning queues a despawn that runs when it next becomes Primed. After
 * the despawn, only the server waits out the scaled broken time and then asks the controller to
 * respawn the tile by its index, which leads to OnTriggerRespawnRoutine. Each animated phase
 * drives colour, emission and local Y height from curves over simulation time through a shared
 * MaterialPropertyBlock. AI listeners are told of navigability whenever the state changes.
 */
using System;
using System.Collections;
using FG.Common;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_RespawningTile : FGBehaviour, IAINavigationObstacle
    {
        [Tooltip("Duration of how long the despawning animation takes")]
        [SerializeField] private float _despawnDuration;
        [Tooltip("Duration of how long the tile remains broken before starting to tell when it's respawning")]
        [SerializeField] private float _brokenDuration;
        [Tooltip("Duration of how long the tell of the tile is before it starts to respawn")]
        [SerializeField] private float _tellDuration;
        [Tooltip("Duration of how long the tile takes to respawn back to idle")]
        [SerializeField] private float _respawnDuration;
        [SerializeField] private MeshRenderer _outerRingMeshRenderer;
        [SerializeField] private MeshRenderer _meshRenderer;
        [SerializeField] private ColliderEvents _colliderEvents;
        [SerializeField] private GameObject _colliderObject;
        [SerializeField] private GameObject _visualsForRespawn;
        [SerializeField] private GameObject _outerRingObject;
        
        [ColorUsage(true, true)]
        [SerializeField] private Color _outerRingColour = Color.white;
        [ColorUsage(true, true)]
        [SerializeField] private Color _outerRingEmissionColour = Color.black;
        [ColorUsage(true, true)]
        [SerializeField] private Color _visualsColour = Color.white;
        [ColorUsage(true, true)]
        [SerializeField] private Color _visualsEmissionColour = Color.black;
        [SerializeField] private bool _debugDisplayEmission = false;

        [Header("Despawn State Visual Modification Variables")]
        [SerializeField] private bool _enableDespawnVisualModifications;
        [ShowIf(nameof(_enableDespawnVisualModifications))]
        [SerializeField] private AnimationCurve _despawnStateYPositionCurve;
        [SerializeField, ShowIf(nameof(_enableDespawnVisualModifications))] private AnimationCurve _despawnStateColourFadeCurve;
        [ShowIf(nameof(_enableDespawnVisualModifications))]
        [SerializeField] private Color _despawnTargetColour;
        [ShowIf(nameof(_enableDespawnVisualModifications))]
        [SerializeField] private AnimationCurve _despawnStateEmissionFadeOutCurve;

        [Header("Tell State Visual Modification  Variables")]
        [SerializeField] private bool _enableTellVisualModifications;
        [SerializeField, ShowIf(nameof(_enableTellVisualModifications))] private AnimationCurve _tellStateYPositionCurve;
        [SerializeField, ShowIf(nameof(_enableTellVisualModifications))] private AnimationCurve _tellStateColourFadeCurve;
        [SerializeField, ShowIf(nameof(_enableTellVisualModifications))] private Color _tellTargetColour;
        [SerializeField, ShowIf(nameof(_enableTellVisualModifications))] private AnimationCurve _tellStateEmissionFadeCurve;
        
        [Header("Respawn State Visual Modification  Variables")]
        [SerializeField] private bool _enableRespawnVisualModifications;
        [SerializeField, ShowIf(nameof(_enableRespawnVisualModifications))] private AnimationCurve _respawnStateYPositionCurve;
        [SerializeField, ShowIf(nameof(_enableRespawnVisualModifications))] private AnimationCurve _respawnFadeInCurve;
        [ShowIf(nameof(_enableRespawnVisualModifications))]
        [SerializeField] private Color _respawnTargetColour;
        [SerializeField, ShowIf(nameof(_enableRespawnVisualModifications))] private AnimationCurve _respawnEmissionFadeInCurve;

        [Space]
        [SerializeField] private COMMON_RoundProgressValueScaler _brokenStateTimeScaler;
        
        /// <summary>
        /// The setter raises AINavigationAllowed only when the value actually changes, so setting
        /// the same state again is silent.
        /// </summary>
        public RespawningTileState TileState
        {
            get => _tileState;
            private set
            {
                if (_tileState != value)
                {
                    _tileState = value;
                    
                    AINavigationAllowed?.Invoke(AllowsAINavigation);
                }
            }
        }

        public event Action<bool> AINavigationAllowed;
        /// <summary>
        /// AI may path over the tile except while it is gone (Broken) or still rebuilding (Tell).
        /// </summary>
        public bool AllowsAINavigation => TileState is not (RespawningTileState.Broken or RespawningTileState.Tell);
        
        /// <summary>
        /// Set when a despawn begins and cleared in CleanUpAfterRoutines only if no despawn is
        /// queued, because a queued despawn continues the same cycle.
        /// </summary>
        private bool _hasDespawnStarted = false;
        private bool _hasRespawnStarted = false;
        /// <summary>
        /// Set while a queued despawn is waiting or running, and cleared once the despawn animation
        /// has finished.
        /// </summary>
        private bool _hasQueuedUpDespawn = false;
        
        /// <summary>
        /// True when no despawn has started yet, or when the tile is in Tell or Respawning with no
        /// despawn already queued.
        /// </summary>
        private bool _shouldSendRMI => !_hasDespawnStarted
                                       || (!_hasQueuedUpDespawn && (TileState == RespawningTileState.Respawning || TileState == RespawningTileState.Tell));

        private RespawningTileController _respawningTileController;

        private int _tileIndex;
        private RespawningTileState _tileState;
        private MaterialPropertyBlock _outerRingMaterialPropertyBlock;
        private MaterialPropertyBlock _visualsMaterialPropertyBlock;
        
        /// <summary>
        /// Shader property IDs are looked up once per instance instead of by string on every colour
        /// update.
        /// </summary>
        private readonly int ShaderColorId = Shader.PropertyToID("_Color");
        private readonly int ShaderEmissionColorId = Shader.PropertyToID("_EmissionColor");

        private Vector3 _originalLocalPos;

        /// <summary>
        /// The index is stored so ElapseBrokenDurationAndTriggerRespawn can pass it back to the
        /// controller.
        /// </summary>
        public void SetData(RespawningTileController respawningTileController, int tileIndex)
        {
            _respawningTileController = respawningTileController;
            _tileIndex = tileIndex;
            // Setting Primed here fires AINavigationAllowed(true) when the tile starts in any
            // other state.
            TileState = RespawningTileState.Primed;
        }

        /// <summary>
        /// The debug emission flag is forced off, so the runtime base emission is black. The
        /// original local position is recorded before any animation moves the visuals, and
        /// ReapplyMaterialPropertyBlocks creates the property blocks that the state routines later
        /// reuse.
        /// </summary>
        protected void Start()
        {
            _debugDisplayEmission = false;

            _originalLocalPos = _visualsForRespawn.transform.localPosition;
            ReapplyMaterialPropertyBlocks();
        }

        /// <summary>
        /// Steps while the tile is Despawning or Broken are ignored.
        /// </summary>
        public void OnPlatformSteppedOn()
        {
            if (TileState == RespawningTileState.Primed)
            {
                HandleTileTriggerDespawning();
            }
            else if (TileState == RespawningTileState.Respawning || TileState == RespawningTileState.Tell)
            {
                HandleTileQueueUpDespawning();
            }
        }

        private void HandleTileTriggerDespawning()
        {
            // Guards against repeated step events starting more than one despawn coroutine.
            if (!_hasDespawnStarted)
            {
                _hasDespawnStarted = true;
                StartCoroutine(TriggerPlatformWhenGameHasStarted());
            }
        }

        private void HandleTileQueueUpDespawning()
        {
            if (!_hasQueuedUpDespawn)
            {
                _hasQueuedUpDespawn = true;
                StartCoroutine(WaitForPrimedStateBeforeDespawn());
            }
        }

        /// <summary>
        /// Moving from Broken to Tell still raises AINavigationAllowed with false, because both
        /// states block navigation.
        /// </summary>
        public void OnTriggerRespawnRoutine()
        {
            if (TileState == RespawningTileState.Broken && !_hasRespawnStarted)
            {
                _hasRespawnStarted = true;
                TileState = RespawningTileState.Tell;
                
                StartCoroutine(TriggerRespawn());
            }
        }

        private IEnumerator TriggerPlatformWhenGameHasStarted()
        {
            // We are still prepping before the game starts
            if (!GameState.IsGamePlaying)
            {
                IEnumerator waitTillGameStarted = CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
                yield return waitTillGameStarted;
            }

            yield return DespawnTileRoutine();
        }

        private IEnumerator TriggerRespawn()
        {
            // We are still prepping before the game starts
            if (!GameState.IsGamePlaying)
            {
                IEnumerator waitTillGameStarted = CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
                yield return waitTillGameStarted;
            }

            yield return RespawnTileRoutine();
        }

        private IEnumerator WaitForPrimedStateBeforeDespawn()
        {
            // We are still prepping before the game starts
            if (!GameState.IsGamePlaying)
            {
                IEnumerator waitTillGameStarted = CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
                yield return waitTillGameStarted;
            }

            // This waits for CleanUpAfterRoutines to set Primed at the end of the current respawn.
            if (TileState != RespawningTileState.Primed)
            {
                IEnumerator waitTillStateUpdated = CoroutineUtils.WaitUntil(() => TileState == RespawningTileState.Primed);
                yield return waitTillStateUpdated;
            }
            
            yield return  DespawnTileRoutine();
        }
        
        /// <summary>
        /// The state is set to Broken only after the visuals and collider are switched off. Clients
        /// stay Broken until OnTriggerRespawnRoutine is called on them.
        /// </summary>
        private IEnumerator DespawnTileRoutine()
        {
            TileState = RespawningTileState.Despawning;
            yield return DespawningStateRoutine();
            
            // Making sure Vis and Response Systems were set to inActive before allowing tile to queue up a new despawn
            _hasQueuedUpDespawn = false; 
            
            TileState = RespawningTileState.Broken;
            if (GameState.IsGameServer)
            {
                yield return ElapseBrokenDurationAndTriggerRespawn();
            }
        }

        /// <summary>
        /// If despawn visuals are enabled, colour lerps from _visualsColour to
        /// _despawnTargetColour, emission lerps from black toward _visualsEmissionColour, and the
        /// curve sets an absolute local Y. For example, a duration of 0.5 with 0.25 elapsed gives a
        /// normalised time of 0.5. The loop stops once the elapsed time reaches the duration, so
        /// the curves' values at exactly 1 may never be applied.
        /// </summary>
        private IEnumerator DespawningStateRoutine()
        {
            Transform visualsTransform = _visualsForRespawn.transform;
            
            if (_enableDespawnVisualModifications)
            {
                // Loads the renderer's current block values before the colour and emission are
                // overwritten.
                _meshRenderer.GetPropertyBlock(_visualsMaterialPropertyBlock);

                UpdateVisualsMaterialPropertyBlock(_visualsColour, Color.black);
                
                // A zero duration is replaced permanently in the field with 0.01 to avoid dividing
                // by zero below.
                if (_despawnDuration == 0) _despawnDuration = 0.01f;

                float startTime = GameState.SimulationFixedTime;
                AudioManager.PlayOneShot(AudioManager.EventMasterData.RespawnableHexDespawn, visualsTransform.position);
                while (GameState.SimulationFixedTime < startTime + _despawnDuration)
                {
                    float normalizedTime = (GameState.SimulationFixedTime - startTime) / _despawnDuration;

                    Color changingColour = Color.Lerp(_visualsColour, _despawnTargetColour,
                        _despawnStateColourFadeCurve.Evaluate(normalizedTime));

                    Color changingEmission = Color.Lerp(Color.black, _visualsEmissionColour,
                        _despawnStateEmissionFadeOutCurve.Evaluate(normalizedTime));

                    UpdateVisualsMaterialPropertyBlock(changingColour, changingEmission);

                    visualsTransform.localPosition = new Vector3(visualsTransform.localPosition.x,
                        _despawnStateYPositionCurve.Evaluate(normalizedTime), visualsTransform.localPosition.z);

                    yield return null;
                }
            }
            else
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.RespawnableHexDespawn, visualsTransform.position);
                yield return CoroutineUtils.WaitForSeconds.Get(_despawnDuration);
            }

            // The ring is shown and the collider and visuals are hidden, then the position is
            // reset so the next Tell starts from the original height.
            _outerRingObject?.SetActive(true);
            _colliderObject.SetActive(false);
            _visualsForRespawn.gameObject.SetActive(false);
            visualsTransform.localPosition = _originalLocalPos;
        }

        private IEnumerator ElapseBrokenDurationAndTriggerRespawn()
        {
            // With a broken duration of 3 and an enabled scaler reporting 0.5, the wait is 1.5
            // seconds; with no scaler, or a disabled one, the wait is 3 seconds.
            float multiplier = _brokenStateTimeScaler != null && _brokenStateTimeScaler.enabled
                ? _brokenStateTimeScaler.FixedUpdateScalar
                : 1f;
            yield return CoroutineUtils.WaitForSeconds.Get(_brokenDuration * multiplier);
            
            // Without a controller the tile stays Broken, because nothing else here starts the
            // respawn.
            if (_respawningTileController != null)
            {
                _respawningTileController.ServerTriggerTileRespawnRoutine(_tileIndex);
            }
        }
        
        private IEnumerator RespawnTileRoutine()
        {
            yield return TellStateRoutine(_visualsForRespawn.transform);
            
            TileState = RespawningTileState.Respawning;
            yield return RespawningStateRoutine(_visualsForRespawn.transform);
            
            // Cleanup runs only after both phases finish, so the tile never reads Primed while the
            // visuals are still rebuilding.
            CleanUpAfterRoutines();
        }

        /// <summary>
        /// The outer ring is hidden and the visuals are shown, but the collider stays off, so the
        /// tile is visible yet cannot be stood on during Tell.
        /// </summary>
        private IEnumerator TellStateRoutine(Transform visualsTransform)
        {
            _outerRingObject?.SetActive(false);
            _visualsForRespawn.gameObject.SetActive(true);

            if (_enableTellVisualModifications)
            {
                if (_tellDuration == 0) _tellDuration = 0.01f;
                
                // The start colour comes from the shared material rather than the property block,
                // and on the first update the emission is set to that same colour.
                Color startingColour = _meshRenderer.sharedMaterial.color;
                Color changingEmission = startingColour;
                _meshRenderer.GetPropertyBlock(_visualsMaterialPropertyBlock);
                UpdateVisualsMaterialPropertyBlock(startingColour, changingEmission);

                float startTime = GameState.SimulationFixedTime;
                while (GameState.SimulationFixedTime < startTime + _tellDuration)
                {
                    float normalizedTime = (GameState.SimulationFixedTime - startTime) / _tellDuration;

                    Color changingColour = Color.Lerp(startingColour, _tellTargetColour,
                        _tellStateColourFadeCurve.Evaluate(normalizedTime));

                    changingEmission = Color.Lerp(Color.black, _visualsEmissionColour,
                        _tellStateEmissionFadeCurve.Evaluate(normalizedTime));

                    UpdateVisualsMaterialPropertyBlock(changingColour, changingEmission);

                    visualsTransform.localPosition = new Vector3(visualsTransform.localPosition.x,
                        _tellStateYPositionCurve.Evaluate(normalizedTime), visualsTransform.localPosition.z);

                    yield return null;
                }
                // After the loop the colour snaps to _tellTargetColour, because the last frame may
                // have stopped short of the curve's end. The emission keeps its last lerped value.
                UpdateVisualsMaterialPropertyBlock(_tellTargetColour, changingEmission);
            }
            else
            {
                yield return CoroutineUtils.WaitForSeconds.Get(_tellDuration);
            }
        }
        
        private IEnumerator RespawningStateRoutine(Transform visualsTransform)
        {
            // The collider is enabled before the animation, so players can land on the tile during
            // Respawning, and doing so queues a despawn.
            _colliderObject.SetActive(true);
            
            if (_enableRespawnVisualModifications)
            {
                if (_respawnDuration == 0) _respawnDuration = 0.01f;
                
                Color startingColour = _meshRenderer.sharedMaterial.color;
                Color changingEmission = startingColour;
                _meshRenderer.GetPropertyBlock(_visualsMaterialPropertyBlock);
                UpdateVisualsMaterialPropertyBlock(startingColour, changingEmission);

                float startTime = GameState.SimulationFixedTime;
                AudioManager.PlayOneShot(AudioManager.EventMasterData.RespawnableHexSpawn, visualsTransform.position);
                while (GameState.SimulationFixedTime < startTime + _respawnDuration)
                {
                    float normalizedTime = (GameState.SimulationFixedTime - startTime) / _respawnDuration;

                    Color changingColor = Color.Lerp(startingColour, _respawnTargetColour,
                        _respawnFadeInCurve.Evaluate(normalizedTime));

                    changingEmission = Color.Lerp(Color.black, _visualsEmissionColour,
                        _respawnEmissionFadeInCurve.Evaluate(normalizedTime));

                    UpdateVisualsMaterialPropertyBlock(changingColor, changingEmission);

                    visualsTransform.localPosition = new Vector3(visualsTransform.localPosition.x,
                        _respawnStateYPositionCurve.Evaluate(normalizedTime), visualsTransform.localPosition.z);

                    yield return null;
                }

                // The position is restored only in this branch, because the other branch never
                // moves the visuals.
                visualsTransform.localPosition = _originalLocalPos;
            }
            else
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.RespawnableHexSpawn, visualsTransform.position);
                yield return CoroutineUtils.WaitForSeconds.Get(_respawnDuration);
            }
        }

        private void UpdateVisualsMaterialPropertyBlock(Color changingColor, Color changingEmissionColor)
        {
            _visualsMaterialPropertyBlock.SetColor(ShaderColorId, changingColor);
            _visualsMaterialPropertyBlock.SetColor(ShaderEmissionColorId, changingEmissionColor);
            _meshRenderer.SetPropertyBlock(_visualsMaterialPropertyBlock);
        }

        private void UpdateOuterRingMaterialPropertyBlock(Color changingColor, Color changingEmissionColor)
        {
            _outerRingMaterialPropertyBlock.SetColor(ShaderColorId, changingColor);
            _outerRingMaterialPropertyBlock.SetColor(ShaderEmissionColorId, changingEmissionColor);
            _outerRingMeshRenderer.SetPropertyBlock(_outerRingMaterialPropertyBlock);
        }

        /// <summary>
        /// Setting Primed releases any WaitForPrimedStateBeforeDespawn coroutine that is waiting.
        /// Reapplying the blocks overwrites the animated colours with the base colours.
        /// </summary>
        private void CleanUpAfterRoutines()
        {
            // If a despawn is queued, _hasDespawnStarted stays true so a fresh step cannot start a
            // second despawn alongside the queued one.
            if (!_hasQueuedUpDespawn)
            {
                _hasDespawnStarted = false;
            }

            _hasRespawnStarted = false;
            TileState = RespawningTileState.Primed;
            
            ReapplyMaterialPropertyBlocks();
        }

        public bool HasVisualsMeshRendererAndSharedMaterial()
        {
            return _meshRenderer != null && _meshRenderer.sharedMaterial != null;
        }

        public bool HasOuterRingMeshRendererAndSharedMaterial()
        {
            return _outerRingMeshRenderer != null && _outerRingMeshRenderer.sharedMaterial != null;
        }
        
        /// <summary>
        /// Falls back to white when there is no visuals renderer or shared material.
        /// </summary>
        public Color GetSharedMaterialColor()
        {
            if (HasVisualsMeshRendererAndSharedMaterial())
            {
                return _meshRenderer.sharedMaterial.color;
            }
            return Color.white;
        }

        /// <summary>
        /// Each block is created on first use, and only when its renderer has a shared material.
        /// The visuals emission stays black unless the debug flag is set.
        /// </summary>
        public void ReapplyMaterialPropertyBlocks()
        {
            if (HasOuterRingMeshRendererAndSharedMaterial())
            {
                _outerRingMaterialPropertyBlock ??= new MaterialPropertyBlock();
                UpdateOuterRingMaterialPropertyBlock(_outerRingColour, _outerRingEmissionColour);
            }

            if (HasVisualsMeshRendererAndSharedMaterial())
            {
                _visualsMaterialPropertyBlock ??= new MaterialPropertyBlock();
                UpdateVisualsMaterialPropertyBlock(_visualsColour, _debugDisplayEmission ? _visualsEmissionColour : Color.black);
            }
        }
    }
}

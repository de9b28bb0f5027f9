/*
 * Ice tile that cracks through staged visuals while something touches its trigger, then breaks and
 * later respawns. Entering cracks it at once, and staying cracks it again every _crackTime
 * seconds. The crack count selects the stage, and reaching the last stage runs a shake coroutine
 * that hides the mesh and collider and marks the tile broken. FixedUpdate then counts toward the
 * respawn delay and calls ResetTile. The breakable, respawn and delay parameters arrive through
 * the interface setters.
 */
using System.Collections;
using DG.Tweening;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LODs;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using BreakableIceStageData = Levels.Obstacles.BreakableIceStageData;

public class LevelEditorBreakableTile : LevelEditorActiveObjectBase,
    IParameterBreakable,
    IParameterRespawn,
    IParameterRespawnDelay
{
    [SerializeField] private BreakableIceStageData[] _breakableStages;

    [SerializeField] private float _crackTime = 0.8f;

    [Space]
    [SerializeField] private ColliderEvents _triggerColliderEvents;
    [SerializeField] private GameObject _colliderObject;
    [SerializeField] private MeshRenderer _visualsMeshRend;
    [SerializeField] private MeshFilter _visualsMeshFilter;

    [Header("Final Shake Sequence")]
    [SerializeField] private float _shakeDuration = 0.8f;
    [SerializeField] private float _shakeStrength = 1f;
    [SerializeField] private Vector3 _shakeDirection = Vector3.forward;
    [SerializeField] private int _shakeVibrato = 20;
    [SerializeField] private int _shakeRandomness = 90;

    private MaterialPropertyBlock _matPropBlock;
    private int _currentCrackCount;
    /// <summary>
    /// Equals the stage count minus one. With 4 stages, cracks 1 and 2 show intermediate stages and
    /// crack 3 starts the final break.
    /// </summary>
    private int _cracksToBreak;
    private bool _breakSequenceStarted;
    private bool _isShaking;
    private float _crackTimer;

    private bool _breakable = true;
    private bool _broken = false;
    private bool _respawn = true;
    /// <summary>
    /// Seconds, compared against simulation fixed-delta time added up in FixedUpdate.
    /// </summary>
    private int _respawnTimeMax = 5;
    private float _respawnTimer = 0f;

    private bool _meshRendererFound = true;

    private static readonly int _rimPowerShaderID = Shader.PropertyToID("_RimPower");
    private static readonly int _normalMapShaderID = Shader.PropertyToID("_NormalMap");

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);

        // Starting the object clears leftover cracks from earlier play and shows stage 0 again.
        if (_currentCrackCount > 0)
        {
            _currentCrackCount = 0;
            InitialiseVisuals();
        }
    }

    public override void ResetActiveObject()
    {
        base.ResetActiveObject();

        // Restores the whole tile to stage 0, so at least one stage must exist.
        ResetTile(_breakableStages[0]);
    }

    protected override void Awake()
    {
        base.Awake();
        if (!_visualsMeshRend)
        {
            GDbg.DebugLogWarning("Breakable tile mesh renderer is not assigned, looking for mesh renderer within children instead.");
            _visualsMeshRend = GetComponentInChildren<MeshRenderer>();

            if (!_visualsMeshRend)
            {
                GDbg.DebugLogError("Breakable tile mesh renderer is not assigned, and no renderer found.");
                _meshRendererFound = false;
            }
        }

        if (_breakableStages.Length == 0)
        {
            GDbg.DebugLogError("Breakable stages in LevelEditorBreakableTile.cs are empty!");
        }
        else
        {
            _cracksToBreak = _breakableStages.Length - 1;
        }

        // The trigger collider reports through a separate ColliderEvents component, so this tile
        // subscribes its own handlers to it.
        _triggerColliderEvents.OnTriggerStayAction += OnTriggerStay;
        _triggerColliderEvents.OnTriggerEnterAction += OnTriggerEnter;
        InitialiseVisuals();
    }

    private void InitialiseVisuals()
    {
        if (_meshRendererFound)
        {
            // The renderer's current values are copied into a new block first, so properties this
            // class never sets are kept when it is written back.
            _matPropBlock = new MaterialPropertyBlock();
            _visualsMeshRend.GetPropertyBlock(_matPropBlock);
            SetTileMeshVisuals(_breakableStages[0]);
        }
    }

    private void SetTileMeshVisuals(BreakableIceStageData iceStage)
    {
        if (_meshRendererFound)
        {
            _matPropBlock.SetFloat(_rimPowerShaderID, iceStage.rimPower);

            if (iceStage.normalTexture != null)
            {
                _matPropBlock.SetTexture(_normalMapShaderID, iceStage.normalTexture);
            }

            _visualsMeshRend.SetPropertyBlock(_matPropBlock);

            Mesh[] meshes = iceStage.tileMeshes;
            int len = meshes.Length;
            if (len > 0)
            {
                // Each stage can list several mesh variants, and one is picked at random.
                _visualsMeshFilter.mesh = meshes[Random.Range(0, len)];
            }
        }
    }

    private void FixedUpdate()
    {
        // The timer runs only when the tile is broken, breakable and set to respawn. With respawn
        // off, it stays broken until it is reset.
        if (_broken && _respawn && _breakable)
        {
            if (_respawnTimer < _respawnTimeMax)
            {
                _respawnTimer += GameState.SimulationFixedDeltaTime;
            }
            else
            {
                ResetTile(_breakableStages[0]);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Cracking happens only in the editor's play state while the object is active and the game
        // is playing. Contact is ignored once the final sequence has begun.
        if (IsObjectCurrentlyActiveAndGamePlaying()
            && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor
            && LevelEditorManager.Instance.IsInPlayState()
            && !_breakSequenceStarted)
        {
            // Entering cracks at once and resets the timer, so the next crack from standing comes
            // a full _crackTime later.
            _crackTimer = 0f;
            CrackTile();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (IsObjectCurrentlyActiveAndGamePlaying()
            && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor
            && LevelEditorManager.Instance.IsInPlayState()
            && !_breakSequenceStarted)
        {
            // Physics calls this once per fixed step. With _crackTime 0.8 and a 0.02 step,
            // standing cracks the tile about every 40 steps.
            _crackTimer += GameState.SimulationFixedDeltaTime;
            if (_crackTimer >= _crackTime)
            {
                _crackTimer = 0f;
                CrackTile();
            }
        }
    }

    private void CrackTile()
    {
        if (_breakable)
        {
            // The count stops at _cracksToBreak, and reaching it makes HandleTileBreak start the
            // final sequence.
            if (_currentCrackCount < _cracksToBreak)
            {
                _currentCrackCount++;
            }

            HandleTileBreak(_currentCrackCount);
        }
    }

    public void HandleTileBreak(int crackCount)
    {
        BreakableIceStageData breakableIceStage;

        // Counts beyond the array fall back to the last stage.
        if (crackCount < _breakableStages.Length)
        {
            breakableIceStage = _breakableStages[crackCount];
        }
        else
        {
            breakableIceStage = _breakableStages[^1];
        }

        if (crackCount < _cracksToBreak)
        {
            PlayCrackSequence(breakableIceStage);
        }
        else
        {
            // Runs as a coroutine so the shake can play out before the tile disappears.
            StartCoroutine(StartFinalCrackSequence(breakableIceStage));
        }
    }

    private void PlayCrackSequence(BreakableIceStageData stage)
    {
        SetTileMeshVisuals(stage);
        PlayCrackAudioAndVFX(stage);
    }

    private void PlayCrackAudioAndVFX(BreakableIceStageData iceStage)
    {
        if (!string.IsNullOrEmpty(iceStage.crackAudioKey))
        {
            AudioManager.PlayOneShot(iceStage.crackAudioKey, transform.position);
        }

        if (iceStage.crackVFXPool != null)
        {
            // The crack effect spawns 1.2 units above the tile's position.
            Vector3 vfxSpawnPos = new Vector3(transform.position.x, transform.position.y + 1.2f, transform.position.z);
            Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(iceStage.crackVFXPool, vfxSpawnPos, Quaternion.identity, LodLevel.Low);
        }
    }

    private void DOShake(float duration, Vector3 strength, int vibrato, float randomness)
    {
        // A shake already running blocks a new one, and the tween's completion clears the flag.
        if (_isShaking) return;
        _isShaking = true;

        transform.DOShakePosition(duration, strength, vibrato, randomness)
            .onComplete += () =>
        {
            _isShaking = false;
        };
    }

    private IEnumerator StartFinalCrackSequence(BreakableIceStageData finalStage)
    {
        // Set first so no further contact cracks the tile during the shake.
        _breakSequenceStarted = true;

        SetTileMeshVisuals(finalStage);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.BreakableIceRumble, transform.position);

        DOShake(_shakeDuration, _shakeDirection * _shakeStrength, _shakeVibrato, _shakeRandomness);
        yield return new WaitForSeconds(_shakeDuration);

        PlayCrackAudioAndVFX(finalStage);

        SetObjectsActive(false);

        _broken = true;
    }

    private void SetObjectsActive(bool active)
    {
        if (_meshRendererFound)
        {
            _visualsMeshRend.gameObject.SetActive(active);
            _colliderObject.SetActive(active);
        }
    }

    private void ResetTile(BreakableIceStageData initialStage)
    {
        _breakSequenceStarted = false;

        SetTileMeshVisuals(initialStage);
        SetObjectsActive(true);

        if (_breakableStages.Length == 0)
        {
            GDbg.DebugLogError("Breakable stages in LevelEditorBreakableTile.cs are empty!");
        }
        else
        {
            _cracksToBreak = _breakableStages.Length - 1;
        }

        _currentCrackCount = 0;

        _respawnTimer = 0f;
        _broken = false;

        // Stops a pending final sequence, so a reset during the shake does not hide the tile
        // afterwards.
        StopAllCoroutines();
    }

    public void SetBreakable(bool breakable)
    {
        _breakable = breakable;
    }

    public void SetRespawn(bool respawn)
    {
        _respawn = respawn;
    }

    public void SetRespawnDelay(int time)
    {
        _respawnTimeMax = time;
    }
}

/*
 * Drives a networked hoop that players pass through. The server places it, slides it up and down
 * over set times, and reports trigger enters, exits and claims through callbacks, while the gold
 * look and the pass-through flashes reach other machines through registered remote methods.
 * PlayEnter and PlayExit set a target height, a speed and a time left, and FixedUpdate on the
 * server spends that time moving the rigidbody. NetSerialise writes the gold flag and
 * NetDeserialise reads it; on clients NetDeserialise also creates the property blocks that
 * UpdateVisuals and both VFX methods write into. CurrentState goes from Inactive after Setup to
 * Active in PlayEnter, then Exiting in PlayExit, then back to Inactive after the reset delay.
 */
using System;
using DG.Tweening;
using FG.Common;
using FG.Common.LODs;
using Levels;
using Levels.Obstacles;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

public class COMMON_Hoop : COMMON_NetworkTriggerVolume, INetworkedSerialisableComponent
{
    /// <summary>
    /// ShowTeamVFX indexes this array and _teamEmissiveColours by team ID, so both need an entry
    /// for every non-negative team ID that PlayExit can receive.
    /// </summary>
    [SerializeField] private ParticleSystemPool[] _teamColourVFXPools;
    [SerializeField] private ParticleSystemPool _soloColourVFXPool;
    [SerializeField] private ParticleSystemPool _goldColourVFXPool;
    [SerializeField] private Vector3 _rotateSpeedIfGold;
    [SerializeField] private GameObject _normalObject;
    [SerializeField] private GameObject _goldObject;
    [SerializeField] private COMMON_Rotator _rotator;
    [SerializeField] private COMMON_Bumper _bumper;
    [SerializeField] private Rigidbody _rigidbody;
    [SerializeField] public Transform Root;
    [SerializeField] private Transform _vfxSpawnPointForward;
    [SerializeField] private Transform _vfxSpawnPointBackward;
    [SerializeField, AudioEvent] private string _audioOnHoopGet;
    
    [SerializeField, ColorUsageAttribute(false, true), Header("Teams Colors")] 
    private Color[] _teamEmissiveColours;
    [SerializeField, ColorUsageAttribute(false, true), Header("Solo Colors")] 
    private Color _soloEmissiveColour;
    [SerializeField, ColorUsageAttribute(false, true)] private Color _goldEmissiveColour;
    [SerializeField, ColorUsageAttribute(false, true)] private Color _defaultColor;
    
    /// <summary>
    /// The height added above the target at the start of a non-first entry, and added above the
    /// current height when the exit rise is computed.
    /// </summary>
    [SerializeField] private float _exitOffsetY = 100f;
    /// <summary>
    /// Tween state shared by PlayEnter, PlayExit and FixedUpdate: the height to reach, the seconds
    /// left, and the per-second speed that reaches that height when the time runs out.
    /// </summary>
    [Header("Tweens")]
    private float _targetY;
    private float _tweenTimeLeft = 0f;
    private float _yMoveSpeed;

    public Renderer goldMat;
    public Renderer normalMat;
    /// <summary>
    /// Both VFX methods use these to tween the emissive power from 0 to maxEmissivePower over
    /// emissiveFlashDuration seconds, shaped by flashCurve.
    /// </summary>
    public float maxEmissivePower = 8f;
    public float emissiveFlashDuration = 1f;
    public AnimationCurve flashCurve;
    
    public State CurrentState;
    /// <summary>
    /// Kept out of Unity serialisation; PlayEnter sets it and NetSerialise sends it.
    /// </summary>
    [NonSerialized] public bool IsGold;

    public NASType ComponentType => NASType.Hoop;

    // Hoop
    public event Action<COMMON_Hoop, GameObject> OnClaimedByPlayer;
    /// <summary>
    /// Assigned in Setup and invoked by the sensor handlers only on a networked server.
    /// </summary>
    public Action<COMMON_Hoop, FallGuysCharacterController, int> OnPlayerReachedPlayerObjectTrigger;
    public Action<COMMON_Hoop, FallGuysCharacterController, int> OnPlayerExitedPlayerObjectTrigger;

    /// <summary>
    /// On the server these stay null, because only clients create them in NetDeserialise;
    /// UpdateVisuals touches them only when not the server.
    /// </summary>
    private MaterialPropertyBlock _normalMaterialPropertyBlock;
    private MaterialPropertyBlock _goldMaterialPropertyBlock;
    
    /// <summary>
    /// These are the indices returned by registration, which pick the method for each invoke call.
    /// </summary>
    private int _indexUpdateVisuals;
    private int _indexShowTeamVFX;
    private int _indexShowSoloVFX;
    
    /// <summary>
    /// Each registered name and delegate type must match the parameters of UpdateVisuals,
    /// ShowTeamVFX and ShowSoloVFX.
    /// </summary>
    protected override void RegisterRemoteMethods()
    {
        _indexUpdateVisuals = RegisterRemoteMethod("UpdateVisuals", typeof(Action<bool>));
        _indexShowTeamVFX = RegisterRemoteMethod("ShowTeamVFX", typeof(Action<int, bool>));
        _indexShowSoloVFX = RegisterRemoteMethod("ShowSoloVFX", typeof(Action<bool>));
    }

    /// <summary>
    /// Because the override is empty, the base class Start does not run for this component.
    /// </summary>
    protected override void Start()
    {
    }

    private void FixedUpdate()
    {
        // Only the server moves the hoop. The step that takes the time left to zero or below snaps
        // y to the target instead of adding speed, which drops any overshoot. Example: target 10,
        // start 110 and 2 s give a speed of -50, so y is 85 after 0.5 s.
        if (GameState.IsGameServer && _tweenTimeLeft > 0)
        {
            _tweenTimeLeft -= GameState.SimulationFixedDeltaTime;

            Vector3 position = _rigidbody.position;
            if (_tweenTimeLeft <= 0f)
            {
                position.y = _targetY;
                _tweenTimeLeft = 0;
            }
            else
            {
                position.y += _yMoveSpeed * GameState.SimulationFixedDeltaTime;
            }
            
            _rigidbody.position = position;
        }
    }

    public void Setup(
        Action<COMMON_Hoop, FallGuysCharacterController, int> onPlayerReachedPlayerObjectTrigger,
        Action<COMMON_Hoop, FallGuysCharacterController, int> onPlayerExitedPlayerObjectTrigger)
    {
        OnPlayerReachedPlayerObjectTrigger = onPlayerReachedPlayerObjectTrigger;
        OnPlayerExitedPlayerObjectTrigger = onPlayerExitedPlayerObjectTrigger;
        CurrentState = State.Inactive;
    }

    /// <summary>
    /// With firstRun the hoop appears at pos at once. Otherwise it starts _exitOffsetY higher and
    /// drops over timeToEnter: pos.y 10, offset 100 and 2 s give a start of 110 and a speed of -50.
    /// That path divides by timeToEnter and is the only one that sends UpdateVisuals.
    /// </summary>
    public void PlayEnter(bool isGold, float timeToEnter, Vector3 pos, Quaternion rotation, bool firstRun)
    {
        CurrentState = State.Active;
        IsGold = isGold;

        Root.rotation = rotation;
        // Gold hoops spin at _rotateSpeedIfGold; other hoops do not spin.
        _rotator.SetRotationSpeed(IsGold ? _rotateSpeedIfGold : Vector3.zero);

        _targetY = pos.y;

        if (firstRun)
        {
            _rigidbody.position = pos;
            _yMoveSpeed = 0f;
            _tweenTimeLeft = 0f;
        }
        else
        {
            pos.y += _exitOffsetY;
            _rigidbody.position = pos;
            _yMoveSpeed = (_targetY - pos.y) / timeToEnter;
            _tweenTimeLeft = timeToEnter;
            
            InvokeMethodEverywhere(_indexUpdateVisuals, IsGold);
        }
    }

    /// <summary>
    /// Switches which model is shown. On clients it also resets that model's emissive to
    /// _defaultColor at power 0, which needs the blocks created in NetDeserialise.
    /// </summary>
    public void UpdateVisuals(bool isGold)
    {
        _normalObject.SetActive(!isGold);
        _goldObject.SetActive(isGold);
            
        if (!GameState.IsGameServer)
        {
            Renderer mat = isGold ? goldMat : normalMat;
            MaterialPropertyBlock mpb = isGold ? _goldMaterialPropertyBlock : _normalMaterialPropertyBlock;
            mpb.SetColor("_EmissiveColor", _defaultColor);
            mpb.SetFloat("_EmissivePower", 0f);
            mat.SetPropertyBlock(mpb);
        }
    }

    /// <summary>
    /// A negative teamID selects the solo flash. The rise and the return to Inactive are separate
    /// delayed actions, both timed from this call, so the reset does not wait for the rise to
    /// finish.
    /// </summary>
    public void PlayExit(int teamID, float exitDelay, float timeToExit, float resetDelay, bool enteredForward)
    {
        var hasTeam = teamID >= 0;
        
        CurrentState = State.Exiting;
        ActionsUtils.PerformAction(this, exitDelay, () =>
        {
            // This runs after exitDelay, so the rise starts from wherever the hoop is at that
            // moment; an offset of 100 over 0.5 s gives 200 per second.
            _targetY = _rigidbody.position.y + _exitOffsetY;
            _yMoveSpeed = (_targetY - _rigidbody.position.y) / timeToExit;
            _tweenTimeLeft = timeToExit;
        });
        ActionsUtils.PerformAction(this, resetDelay, () =>
        {
            CurrentState = State.Inactive;
        });

        if (hasTeam)
        {
            InvokeMethodRemotely(_indexShowTeamVFX, teamID, enteredForward);
        }
        else
        {
            InvokeMethodRemotely(_indexShowSoloVFX, enteredForward);
        }
    }

    /// <summary>
    /// Picks the renderer from whichever model is active and sets the team colour at power 0. It
    /// then tweens the power, re-applying the block on each step so the renderer receives every
    /// value.
    /// </summary>
    public void ShowTeamVFX(int teamID, bool enteredForward)
    {
        AudioManager.PlayOneShotAttached(_audioOnHoopGet, _rigidbody.gameObject);

        var goldActive = _goldObject.activeSelf;
        Renderer mat = goldActive ? goldMat : normalMat;
        MaterialPropertyBlock mpb = goldActive ? _goldMaterialPropertyBlock : _normalMaterialPropertyBlock;
        mpb.SetColor("_EmissiveColor", _teamEmissiveColours[teamID]);
        mpb.SetFloat("_EmissivePower", 0f);
        mat.SetPropertyBlock(mpb);
        
        DOTween.To(() => 0f, x => { mpb.SetFloat("_EmissivePower", x); mat.SetPropertyBlock(mpb); },
                maxEmissivePower, emissiveFlashDuration)
            .SetEase(flashCurve);

        // Entering forward plays the burst at the backward point, and entering backward plays it
        // at the forward point.
        Transform vfxSpawn = enteredForward ? _vfxSpawnPointBackward : _vfxSpawnPointForward;
        Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(
            _teamColourVFXPools[teamID], 
            vfxSpawn.position, 
            vfxSpawn.rotation, 
            LodLevel.Low
        );
    }

    /// <summary>
    /// Plays the same flash as ShowTeamVFX, but the colour and pool come from the gold pair when
    /// the gold model is active and from the solo pair otherwise.
    /// </summary>
    public void ShowSoloVFX(bool enteredForward)
    {
        AudioManager.PlayOneShotAttached(_audioOnHoopGet, _rigidbody.gameObject);
        
        var goldActive = _goldObject.activeSelf;
        Renderer mat = goldActive ? goldMat : normalMat;
        MaterialPropertyBlock mpb = goldActive ? _goldMaterialPropertyBlock : _normalMaterialPropertyBlock;
        mpb.SetColor("_EmissiveColor", goldActive ? _goldEmissiveColour : _soloEmissiveColour);
        mpb.SetFloat("_EmissivePower", 0f);
        mat.SetPropertyBlock(mpb);

        DOTween.To(() => 0f, x => { mpb.SetFloat("_EmissivePower", x); mat.SetPropertyBlock(mpb); },
                maxEmissivePower, emissiveFlashDuration)
            .SetEase(flashCurve);

        Transform vfxSpawn = enteredForward ? _vfxSpawnPointBackward : _vfxSpawnPointForward;
        Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(
            goldActive ? _goldColourVFXPool : _soloColourVFXPool, 
            vfxSpawn.position,
            vfxSpawn.rotation,
            LodLevel.Low);
    }

    /// <summary>
    /// Only Fall Guy objects are reported, and only on a networked server; the callback receives
    /// their controller's team ID.
    /// </summary>
    protected override void OnEnterSensor(SensorData sensorData)
    {
        if (GameState.IsGameServer && GameState.IsNetworkedGame)
        {
            GameObject netObject = sensorData.netObject.CachedGameObject;
            if (netObject != null && sensorData.netObject.IsFallGuy)
            {
                OnPlayerReachedPlayerObjectTrigger?.Invoke(this,
                    sensorData.netObject.FGCharacterController,
                    sensorData.netObject.FGCharacterController.TeamID);
            }
        }
    }

    protected override void OnExitSensor(SensorData sensorData)
    {
        if (GameState.IsGameServer && GameState.IsNetworkedGame)
        {
            GameObject netObject = sensorData.netObject.CachedGameObject;
            if (netObject != null && sensorData.netObject.IsFallGuy)
            {
                OnPlayerExitedPlayerObjectTrigger?.Invoke(this,
                    sensorData.netObject.FGCharacterController,
                    sensorData.netObject.FGCharacterController.TeamID);
            }
        }
    }

    /// <summary>
    /// Outside a networked server this call does nothing.
    /// </summary>
    public void ValidateClaim(GameObject player)
    {
        if (GameState.IsGameServer && GameState.IsNetworkedGame)
        {
            OnClaimedByPlayer?.Invoke(this, player);
        }
    }

    /// <summary>
    /// Writes a single boolean, which NetDeserialise reads back in the same order.
    /// </summary>
    public void NetSerialise(NetworkWriter writer)
    {
        writer.Write(IsGold);
    }

    /// <summary>
    /// The blocks are created before UpdateVisuals so that its client path has blocks to write
    /// into; each call replaces them with new ones.
    /// </summary>
    public void NetDeserialise(NetworkReader reader)
    {
        if (!GameState.IsGameServer)
        {
            _normalMaterialPropertyBlock = new MaterialPropertyBlock();
            _goldMaterialPropertyBlock = new MaterialPropertyBlock();
        }
        
        bool isGold = reader.ReadBoolean();
        UpdateVisuals(isGold);
    }

    public enum State
    {
        Inactive,
        Active,
        Exiting,
    }
}

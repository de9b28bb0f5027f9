/*
 * Runs a snow mound that the server switches off when a COMMON_Scaleable enters its trigger. On
 * that hit it scales the object, awards points and starts a respawn countdown. The countdown runs
 * only while no scaleable is inside and the mound is off; when it reaches zero the mound switches
 * back on. Each state change is sent through InvokeMethodEverywhere to UpdateComponentsCommon,
 * which swaps the on and off visual sets. Peers that have a game client also play the vanish sound
 * and VFX, except on the first local run from Awake.
 */
using FG.Common;
using FG.Common.LODs;
using FG.Common.Network;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.SnowyScrap
{
    public class COMMON_SnowMound : RMIBehaviour
    {
        [SerializeField]
        private ColliderEvents _trigger;
        [SerializeField]
        private float _respawnDelay;
        [SerializeField]
        private GameObject[] _onVisuals;
        [SerializeField]
        private GameObject[] _offVisuals;
        [SerializeField]
        private GameObject _onVisualsHolder;
        [SerializeField]
        private GameObject _offVisualsHolder;
        [SerializeField]
        private Transform _vfxParent;
        [SerializeField]
        private ParticleSystemPool _vFXPool;
        [SerializeField]
        private ScoreAwarder _scoreAwarder;
        /// <summary>
        /// Seconds left before respawn. It is set to _respawnDelay on each hit and only decreases
        /// while the mound is off and empty.
        /// </summary>
        private float _currentRespawnCountdown;
        
        //Used to track if there is more than one object entering/exiting/staying
        private int _numberOfObjectsCurrentlyOnTile = 0;
        
        public enum State
        {
            On,
            Off
        }

        /// <summary>
        /// Starts On, and Awake shows the on visuals to match. Only the server code paths below
        /// change this value.
        /// </summary>
        State _state = State.On;

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps a disabled mound from reacting to
        /// trigger events, and avoids adding the handlers twice when it is re-enabled.
        /// </summary>
        private void OnEnable()
        {
            _trigger.OnTriggerEnterAction += OnTriggerEnter;
            _trigger.OnTriggerExitAction += OnTriggerExit;
        }

        private void OnDisable()
        {
            _trigger.OnTriggerEnterAction -= OnTriggerEnter;
            _trigger.OnTriggerExitAction -= OnTriggerExit;
        }

        protected override void Awake()
        {
            base.Awake();

            // Runs locally on every peer, not as a remote call. firstRun is true, so no sound or
            // VFX plays at load.
            UpdateComponentsCommon(true, true);
        }

        private int _indexUpdateComponentsCommon;
        protected override void RegisterRemoteMethods()
        {
            // The registered signature Action<bool, bool> must match UpdateComponentsCommon's
            // parameters, and the stored index is the one passed on every InvokeMethodEverywhere
            // below.
            _indexUpdateComponentsCommon = RegisterRemoteMethod(nameof(UpdateComponentsCommon), typeof(System.Action<bool, bool>));
        }

        private void FixedUpdate()
        {
            CheckAndUpdateRespawnCountdown();
        }

        private void CheckAndUpdateRespawnCountdown()
        {
            if(!GameState.IsGamePlaying || !GameState.IsGameServer)
            {
                return;
            }

            // A scaleable standing on the mound pauses the countdown without resetting it. With a
            // delay of 2 and a fixed step of 0.02, the mound needs 100 empty fixed steps in total
            // before it turns back on.
            if (_state == State.Off && _numberOfObjectsCurrentlyOnTile == 0)
            {
                _currentRespawnCountdown -= GameState.SimulationFixedDeltaTime;

                if (_currentRespawnCountdown <= 0)
                {
                    _state = State.On;
                    // firstRun is false, so clients also play the vanish sound and VFX when the
                    // mound reappears.
                    InvokeMethodEverywhere(_indexUpdateComponentsCommon, new object[] { _state == State.On, false });
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(!GameState.IsGamePlaying || !GameState.IsGameServer)
            {
                return;
            }

            if (other.gameObject.TryGetComponent(out COMMON_Scaleable soc))
            {
                HandleCollisionServer(soc);
            }
        }

        private void HandleCollisionServer(COMMON_Scaleable soc)
        {
            // The counter goes up even while the mound is off, so that the decrement in
            // OnTriggerExit keeps it balanced.
            _numberOfObjectsCurrentlyOnTile++;

            if(_state == State.Off)
            {
                return;
            }

            // The scaling amount comes from the score awarder's default points, so the scale
            // change and the awarded points use one value.
            soc.TryScaling(_scoreAwarder.DefaultPointsAmount);
            _scoreAwarder.AwardPoints(soc.gameObject);

            // Starts a fresh countdown on each hit. It does not start ticking until every
            // scaleable has left.
            _currentRespawnCountdown = _respawnDelay;

            _state = State.Off;
            InvokeMethodEverywhere(_indexUpdateComponentsCommon, new object[] { _state == State.On, false });
        }

        //NOTE: This must stay as public for the RMI system to work
        public void UpdateComponentsCommon(bool enabled, bool firstRun = false)
        {
            // true shows one random on-variant and false shows one random off-variant; the
            // opposite holder is hidden either way.
            if (enabled)
            {
                SetVisualsForOnState();
            }
            else
            {
                SetVisualsForOffState();
            }

            //NOTE: Standardised, because scaleables will mostly only be effected locally, save on rmi calls
            if (GameState.HasGameClient)
            {
                // firstRun suppresses effects so the initial Awake setup is silent; state changes
                // from the server always pass false.
                if (!firstRun)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.SnowMoundVanish, transform.position);
                    // The VFX is spawned at the local origin of _vfxParent and parented to it.
                    ObjectPoolManager.Instance.PlayOneShotAndReturn(_vFXPool, Vector3.zero, Quaternion.identity, _vfxParent, true, true, LodLevel.Low);
                }
            }
        }

        private void SetVisualsForOnState()
        {
            // Every variant is hidden first so exactly one stays active. Random.Range with ints
            // excludes the upper bound, so any index is valid, but the array must not be empty.
            foreach (var visual in _onVisuals)
            {
                visual.SetActive(false);
            }

            _onVisuals[Random.Range(0, _onVisuals.Length)].SetActive(true);
            _onVisualsHolder.SetActive(true);
            _offVisualsHolder.SetActive(false);
        }

        private void SetVisualsForOffState()
        {
            foreach (var visual in _offVisuals)
            {
                visual.SetActive(false);
            }

            _offVisuals[Random.Range(0, _offVisuals.Length)].SetActive(true);
            _offVisualsHolder.SetActive(true);
            _onVisualsHolder.SetActive(false);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!GameState.IsGamePlaying || !GameState.IsGameServer)
            {
                return;
            }

            if (other.gameObject.TryGetComponent(out COMMON_Scaleable soc))
            {
                // Only scaleables decrement, matching the increment in HandleCollisionServer, so
                // other colliders never unbalance the count.
                _numberOfObjectsCurrentlyOnTile--;
            }
        }
    }
}

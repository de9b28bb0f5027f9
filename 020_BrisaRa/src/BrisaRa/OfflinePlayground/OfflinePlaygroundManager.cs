/*
 * Runs a local-only playground around a character placed in the scene. Awake marks the character
 * as local and locally controlled, and sets high LOD. Start blocks its input, applies the player's
 * saved outfit, starts the intro cameras, registers the character with a disabled update manager
 * and announces the local player. When the intro cameras finish, the close camera follows the
 * character, the intro-end event is broadcast, the Default input map is activated, input is
 * accepted and the update manager is told the game is starting. Each frame, a character below y =
 * -75 is teleported back to the start transform.
 */
using UnityEngine;
using Rewired;
using MIVAREX.Utility;
using FG.Common.LODs;
using FG.Common;
using Events;

namespace BrisaRa.OfflinePlayground
{
    public class OfflinePlaygroundManager : MonoBehaviour
    {
        [SerializeField] private FallGuysCharacterController _fallGuysCharacter;
        [SerializeField] private CameraDirector _cameraDirector;
        [SerializeField] private Transform _initialPositionTransform;

        private FallGuysCharacterControllerInput _playerInput;
        private CustomController _customController;
        private ClientPlayerUpdateManager _playerUpdateManager;

        private void Awake()
        {
            GDbg.assert(_fallGuysCharacter != null);
            GDbg.assert(_cameraDirector != null);
            GDbg.assert(_initialPositionTransform != null);

            _fallGuysCharacter.IsControlledLocally = true;
            _fallGuysCharacter.IsLocalPlayer = true;
            _fallGuysCharacter.SetLod(LodLevel.High);
        }

        private void OnDisable()
        {
            Singleton<RewiredManager>.Instance.SetActiveMap(RewiredConsts.Category.Menu, 0, false);
        }

        private void Start()
        {
            _playerInput = _fallGuysCharacter.GetComponentInChildren<FallGuysCharacterControllerInput>();
            // Input stays off until the intro camera sequence has finished.
            _playerInput.AcceptInput = false;

            ApplyOutfit();

            _cameraDirector.UseIntroCameras(OnIntroCamerasComplete, 1f);

            SetupPlayerUpdateManagerAndRegister(_fallGuysCharacter, true);

            // The character is announced with id 0, matching the player index 0 used when input is
            // enabled.
            Broadcaster.Instance.Broadcast<OnLocalPlayerInitialized>(new OnLocalPlayerInitialized(_fallGuysCharacter, 0u));
        }

        private void Update()
        {
            CheckOutOfBounds();
        }

        private void SetupPlayerUpdateManagerAndRegister(FallGuysCharacterController fgcc, bool isLocalPlayer)
        {
            // The manager is created once, on first registration, and starts disabled.
            // GameIsStarting is called on it after the intro.
            if (_playerUpdateManager == null)
            {
                _playerUpdateManager = new GameObject("_ClientPlayerUpdateManager").AddComponent<ClientPlayerUpdateManager>();
                _playerUpdateManager.enabled = false;
            }

            _playerUpdateManager.RegisterPlayer(fgcc, isLocalPlayer);
        }

        private void CheckOutOfBounds()
        {
            if(_fallGuysCharacter != null)
            {
                var pos = _fallGuysCharacter.CachedTransform.position;
                if(pos.y < -75f)
                {
                    //reset position
                    _fallGuysCharacter.TeleportMotorFunction.RequestTeleport(_initialPositionTransform.position, _initialPositionTransform.rotation);
                }
            }
        }

        private void OnIntroCamerasComplete()
        {
            _cameraDirector.AddCloseCameraTarget(_fallGuysCharacter.CachedGameObject, true);
            _cameraDirector.UseCloseShot();

            Events.Broadcaster.Instance.Broadcast(new GameStateEvents.IntroCameraSequenceEndedEvent());

            // No countdown runs here: the end of the intro goes straight to the start-of-play
            // step.
            OnCountdownFinished();
        }

        private void OnCountdownFinished()
        {
            Singleton<RewiredManager>.Instance.SetActiveMap(RewiredConsts.Category.Default, 0, false);
            // Player 0 is used both for the active map and for the input component.
            _playerInput.SetPlayerIndex(0);
            _playerInput.AcceptInput = true;

            _playerUpdateManager.GameIsStarting();
        }

        private void ApplyOutfit()
        {
            Singleton<CustomisationManager>.Instance.ApplyCustomisationsToFallGuy(_fallGuysCharacter.CachedGameObject, Singleton<GlobalGameStateClient>.Instance.PlayerProfile.CustomisationSelections, -1);
        }
    }
}

/*
 * Drives a test client through carry rounds: after an optional countdown read from the command
 * line, it picks a random carry object that nobody is carrying, teleports just behind it, turns
 * toward it, and walks forward with grab held until the carry motor function turns on or about
 * five seconds pass. MatchBehaviour runs the countdown and then the grab routine. The flags
 * _carryCycleStarted, _wasGrabbed and _allCarryObjectsAvailable, and the chosen _carryObject,
 * persist across calls, so later calls skip the countdown and reuse the same object. Once the
 * client is grabbed while carrying, it waits for the carry to end and the object to settle, then
 * teleports 15 units back and 5 up.
 */
using System;
using System.Collections;
using UnityEngine;
using FG.Common;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using BrisaRa;

public class AutomatedClientCarryBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    private const string _actionCountdownArg = "-actionCountdown";
    /// <summary>
    /// Seconds taken from -actionCountdown. It stays null when the flag is absent or its value does
    /// not parse. WaitForActionCountdown waits twice this value.
    /// </summary>
    private float? _actionCountdownSetting = null;
    private bool _carryCycleStarted = false;
    private bool _allCarryObjectsAvailable;
    private bool _wasGrabbed = false;
    private FG.Common.CarryObject _carryObject;
    /// <summary>
    /// Counts random picks that landed on an already carried object, summed over every call; Init
    /// does not reset it. Reaching _maxPickAttempts clears _allCarryObjectsAvailable for good.
    /// </summary>
    private int _pickAttempt = 0;
    private int _maxPickAttempts = 30;

    public void Init(AutomatedClient client)
    {
        _client = client;
        _actionCountdownSetting = LoadCountdownSetting();
        _carryCycleStarted = false;
        _wasGrabbed = false;
        _allCarryObjectsAvailable = true;
    }

    /// <summary>
    /// Scans every argument, so when -actionCountdown appears more than once the last parseable
    /// value wins; the value is the argument right after the flag.
    /// </summary>
    private float? LoadCountdownSetting()
    {
        float? arg = null;
        var args = Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == _actionCountdownArg)
            {
                var val = args[i + 1];
                float tempArg = -1;
                if (float.TryParse(val, out tempArg))
                {
                    arg = tempArg;
                }
            }
        }
        return arg;
    }

    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    public IEnumerator MatchBehaviour()
    {
        // System doesn't seem to start beginning of the round so theres two seconds before the round actually starts
        yield return WaitForActionCountdown();

        yield return GrabACarryObjectAndHoldIt();
    }

    private IEnumerator WaitForActionCountdown()
    {
        // Without the argument the cycle starts at once.
        if (!_carryCycleStarted)
        {
            // The setting is doubled, so -actionCountdown 3 waits about 6 seconds, counted down by
            // Time.deltaTime one frame per yield.
            float waitTimer = (_actionCountdownSetting ?? 0f) * 2;
            while (waitTimer > 0f)
            {
                waitTimer -= Time.deltaTime;
                yield return null;
            }
            _carryCycleStarted = true;
        }
    }

    private IEnumerator GrabACarryObjectAndHoldIt()
    {
        if (_carryCycleStarted && !IsCarryStateActive() && !_wasGrabbed)
        {
            // Pick a carry object
            if (_carryObject == null && _allCarryObjectsAvailable)
            {
                _carryObject = PickACarryObject();
            }

            if (_carryObject != null)
            {
                // Use its width for the distance it should be from the carry object
                float grabDistance = _carryObject.GetComponentInChildren<Collider>().bounds.size.x;
                // The offset uses world axes, not the object's own: with a collider 1.5 wide, the
                // player lands 1.5 units along world -Z and 0.2 above the object's pivot.
                Vector3 positionOffset = Vector3.back * grabDistance + Vector3.up * 0.2f;
                Vector3 teleportPos = _carryObject.transform.position + positionOffset;
                AutomatedClient.RequestTeleportPlayer(_client.FallGuysCharacterController.NetObject, teleportPos);

                yield return new WaitForSeconds(1f);

                // Grab is held before turning and walking, so contact during the forward walk can
                // start the carry.
                _client.CharacterController.ToggleGrab(true);
                _client.FallGuysCharacterController.SetDesiredRotation(Quaternion.LookRotation(_carryObject.transform.position - teleportPos, Vector3.up),  _client.FallGuysCharacterController.Data.normalTurnSpeed);

                yield return new WaitForSeconds(1f);
                // Input stays forward until WaitUntilGrabbingItem returns, then is zeroed so the
                // character stops.
                _client.CharacterController.SetInputDirection(Vector3.forward);

                yield return WaitUntilGrabbingItem();
                _client.CharacterController.SetInputDirection(Vector3.zero);


                yield return null;
            }
        }

        // This is checked even on a call where the grab branch above just ran; it needs both the
        // carry function and MotorFunctionBeingGrabbed to be active.
        if (IsCarryStateActive() && _client.FallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>().IsActive)
        {
            // We've been grabbed
            _wasGrabbed = true;
            // Setting _wasGrabbed first keeps the grab branch from running again. The teleport
            // waits for the carry to end and then for the object's Rigidbody speed to drop under
            // 0.1.
            yield return Rennelor.Tools.Utils.CoroutineUtils.WaitUntil(() => !_client.FallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionCarry>().IsActive);
            yield return Rennelor.Tools.Utils.CoroutineUtils.WaitUntil(() => _carryObject.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);

            AutomatedClient.RequestTeleportPlayer(_client.FallGuysCharacterController.NetObject, _client.FallGuysCharacterController.transform.position + Vector3.back * 15f + Vector3.up * 5); // Away
        }
    }

    private IEnumerator WaitUntilGrabbingItem()
    {
        // Polls once per second, at most five times, so the wait lasts about five seconds at most
        // and ends as soon as carrying starts.
        int waitTime = 5;
        while (waitTime > 0)
        {
            if (IsCarryStateActive())
            {
                break;
            }
            waitTime--;
            yield return new WaitForSeconds(1);
        }
    }

    // Find and pick a carry object that isn't being carried by another client
    private FG.Common.CarryObject PickACarryObject()
    {
        // Each recursive retry searches the scene again and makes one random pick. After
        // _maxPickAttempts misses it returns null, and GrabACarryObjectAndHoldIt stops calling it
        // because _allCarryObjectsAvailable is now false.
        var carryObjects = UnityEngine.Object.FindObjectsOfType<CarryObject>();
        if (_pickAttempt < _maxPickAttempts)
        {
            var carryObject = carryObjects[UnityEngine.Random.Range(0, carryObjects.Length)];
            if (!carryObject.IsBeingCarried)
            {
                return carryObject;
            }
            _pickAttempt++;

            // If the carry object is already being carried, pick another one
            return PickACarryObject();
        }

        _allCarryObjectsAvailable = false;
        return null;
    }

    /// <summary>
    /// Reads the carry motor function of this client's own character.
    /// </summary>
    private bool IsCarryStateActive()
    {
        return _client.FallGuysCharacterController.MotorAgent.GetMotorFunction<MotorFunctionCarry>().IsActive;
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {

    }
}

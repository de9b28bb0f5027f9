/*
 * Makes a test client grab a swinging trapeze at a chosen point in its swing. On the first match
 * call, MatchBehaviour caches the controllers and raises the swing auto-drop time to 120, locally
 * and through a server request. It then waits an optional -actionCountdown, and while the swing
 * function is inactive, it picks a trapeze, computes a teleport point once, waits for the
 * backswing, teleports, turns toward the bar or a slot and holds grab. The trapeze choice prefers
 * one that already holds a player, and otherwise takes the first trapeze whose slot count covers
 * every character and is not filtered for the scene. Slot count, occupancy and slot positions come
 * from non-public trapeze members read through reflection.
 */
using System;
using System.Collections;
using System.Reflection;
using Cinemachine;
using FG.Common;
using FG.Common.Character.MotorSystem;
using FG.Common.Messages;
using BrisaRa;
using Levels.Obstacles;
using Rennelor.Automation.FG.Utility;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutomatedClientGrabTrapezeBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    private const string _actionCountdownArg = "-actionCountdown";
    private const string _aimForDifferentTrapezeSlotArg = "-grabTrapezeSlot";

    private float? _actionCountdownSetting = null;
    /// <summary>
    /// Slot from -grabTrapezeSlot. When it is set, the teleport and look-at points use that slot's
    /// grab position instead of the trapeze origin.
    /// </summary>
    private int? _trapezeSlotToGrab = null;
    private bool _grabCycleStarted = false;

    private FallGuysCharacterController _fallGuysCharacterController;
    private AutomationCharacterController _automationCharacterController;
    /// <summary>
    /// Vector3.zero means not yet computed. Once computed, the point is reused for every later
    /// grab, even if a different trapeze is picked.
    /// </summary>
    private Vector3 _teleportPosition;

    public void Init(AutomatedClient client)
    {
        _client = client;
        _actionCountdownSetting = LoadCountdownSetting();
        _trapezeSlotToGrab = LoadTrapezeSlot();
        _grabCycleStarted = false;

        _teleportPosition = Vector3.zero;
    }

    /// <summary>
    /// The last parseable -actionCountdown occurrence wins, and its value is the argument right
    /// after the flag.
    /// </summary>
    private float? LoadCountdownSetting()
    {
        float? arg = null;
        var cmlArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < cmlArgs.Length; i++)
        {
            if (cmlArgs[i] == _actionCountdownArg)
            {
                var val = cmlArgs[i + 1];
                float tempArg = -1;
                if (float.TryParse(val, out tempArg))
                {
                    arg = tempArg;
                }
            }
        }
        return arg;
    }

    /// <summary>
    /// The parsed slot is stored as given, so "-grabTrapezeSlot 0" yields 0; the stored value is
    /// what later slot lookups use.
    /// </summary>
    private int? LoadTrapezeSlot()
    {
        int? arg = null;
        var cmlArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < cmlArgs.Length; i++)
        {
            if (cmlArgs[i] == _aimForDifferentTrapezeSlotArg)
            {
                var val = cmlArgs[i + 1];
                int tempArg = -1;
                if (int.TryParse(val, out tempArg))
                {
                    // Force the use of the slot based swing point as well as set the starting slot 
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
        // Both controllers are cached on the first match call, and Init does not clear them.
        if (_fallGuysCharacterController == null)
        {
            _fallGuysCharacterController = _client.StresstestCharacterController.fallGuysCharacterController;
        }

        if (_automationCharacterController == null)
        {
            _automationCharacterController = _client.CharacterController;

            // Make the trapeze swing a long time
            _fallGuysCharacterController.Data.swingAutoDropAfter = 120;
            // This runs only once, when the automation controller is first cached; the local data
            // and the server request both get 120.
            RequestTrapezeAutoDropTimerChange(_fallGuysCharacterController.NetObject, 120);
        }

        // Round start, take a few seconds
        if (!_grabCycleStarted)
        {
            // Here the countdown is used as given, not doubled, so -actionCountdown 3 waits about
            // 3 seconds.
            float waitTimer = _actionCountdownSetting ?? 0f;
            while (waitTimer > 0f)
            {
                waitTimer -= Time.deltaTime;
                yield return null;
            }
            _grabCycleStarted = true;
        }

        // Let round start animation play out
        if (_grabCycleStarted)
        {
            // This one-second wait runs on every call once the countdown is done, including calls
            // where the client is already swinging.
            yield return new UnityEngine.WaitForSeconds(1f);

            // Acts only while not swinging; otherwise the call ends after the wait above.
            if (!_fallGuysCharacterController.MotorAgent.GetMotorFunction<FG.Common.Character.MotorFunctionSwing>().IsActive)
            {
                // Pick a trapeze to grab
                var targetTrapeze = FindTrapezeWithOccupiedSlots();
                // Falls back to PickTrapezeInLevel only when no trapeze has an occupied slot.
                if (targetTrapeze == null)
                {
                    targetTrapeze = PickTrapezeInLevel();
                }

                // We want to teleport in right before the grab, but only calculate the teleport spot once
                if (_teleportPosition == Vector3.zero)
                {
                    // Where the trapeze/bar would end up after this phase (can be 0 - 1)
                    float playPhase = 0.9f;
                    // The teleport point is taken once the phase first reaches 0.9, using the
                    // trapeze transform at that moment, and is kept for later grabs.
                    yield return CoroutineUtils.WaitUntil(() => targetTrapeze.GetComponent<COMMON_NewPendulum>().CurrentSwingPhase >= playPhase);
                    // An index of -1 gives the bar position with a backward offset; a given slot
                    // gives that slot's grab position.
                    _teleportPosition = _trapezeSlotToGrab.HasValue ? CalculateTeleportPosition(targetTrapeze, _trapezeSlotToGrab.Value) : CalculateTeleportPosition(targetTrapeze, -1);
                }

                // Wait until we're close to grabbing it before looking and teleporting
                yield return CoroutineUtils.WaitUntil(() => targetTrapeze.GetComponent<COMMON_NewPendulum>().CurrentSwingPhase >= 0.3f && targetTrapeze.IsOnBackswing);
                // The wait above needs a phase of at least 0.3 and IsOnBackswing together. The
                // look target is the slot position when a slot was given, otherwise the trapeze
                // origin.
                var lookAtTarget = _trapezeSlotToGrab.HasValue ? GetTrapezeSlotPosition(targetTrapeze, _trapezeSlotToGrab.Value) : targetTrapeze.transform.position;

                RequestTeleportPlayer(_fallGuysCharacterController.NetObject, _teleportPosition);

                yield return new WaitForSeconds(.1f); //A small wait seems needed for the rotation to be applied when we grab straight away

                // Look towards the trapeze
                var trapezeYPos = targetTrapeze.transform.position.y;
                var yoffset = trapezeYPos - _teleportPosition.y; // Adjust for changes in height, so the height doesn't alter the swing characteristics
                // yoffset cancels the height difference, so the look point sits at the teleport
                // height. For example, a trapeze at y 10 and a teleport at y 12 give a yoffset of
                // -2 and a look y of 12, so the rotation has no pitch.
                var trapezeLookAtVector = new Vector3(lookAtTarget.x, trapezeYPos - yoffset, lookAtTarget.z);
                _fallGuysCharacterController.SetDesiredRotation(Quaternion.LookRotation(trapezeLookAtVector - _teleportPosition, Vector3.up), _fallGuysCharacterController.Data.normalTurnSpeed); // Look towards the trapeze

                yield return null;
                // Grab is toggled one frame after the rotation request.
                _automationCharacterController.ToggleGrab(true);
            }
        }
    }

    private COMMON_Trapeze PickTrapezeInLevel()
    {
        var trapezes = UnityEngine.Object.FindObjectsOfType<COMMON_Trapeze>();
        // Defaults to the first trapeze found when none passes both checks; otherwise the scan
        // stops at the first trapeze that does.
        var targetTrapeze = trapezes[0];
        var fallGuys = UnityEngine.Object.FindObjectsOfType<FallGuysCharacterController>();
        for (int i = 0; i < trapezes.Length; i++)
        {
            // Passes when the count of every character controller found in the scene is at most
            // the trapeze's slot count.
            var support = CanTrapezeSupportAllFallGuysInLevel(trapezes[i], fallGuys.Length);
            var filtered = IsTrapezeFiltered(trapezes[i]);
            if (support && !filtered)
            {
                targetTrapeze = trapezes[i];
                break;
            }
        }
        return targetTrapeze;
    }

    private bool IsTrapezeFiltered(COMMON_Trapeze trapeze)
    {
        bool result = false;
        // The id list is rebuilt on every call.
        var filteredTrapezeIds = GetIdsOfFilteredTrapezeInLevel();

        for (int i = 0; i < filteredTrapezeIds.Length; i++)
        {
            if (trapeze.UniqueId == filteredTrapezeIds[i])
            {
                result = true;
                break;
            }
        }

        return result;
    }

    // Pick out some bad trapezes that will not support the full number of fall guys here (for levels that use this test client)
    private int[] GetIdsOfFilteredTrapezeInLevel()
    {
        var sceneName = SceneManager.GetActiveScene().name;
        int[] filteredTrapezeIds = new int[0];
        // Matches a substring of the active scene name; any other scene filters nothing.
        if (sceneName.Contains("Gauntlet_08"))
        {
            filteredTrapezeIds = new int[] { 20 };
        }

        return filteredTrapezeIds;
    }

    private bool CanTrapezeSupportAllFallGuysInLevel(COMMON_Trapeze trapeze, int numberOfFallGuys)
    {
        var numberOfSlotsOnTrapeze = GetNumberOfSlotsOnTrapeze(trapeze);
        return numberOfFallGuys <= numberOfSlotsOnTrapeze;
    }

    private uint GetNumberOfSlotsOnTrapeze(COMMON_Trapeze trapeze)
    {
        // Unboxing requires the _slotsAmount field to hold exactly a uint.
        return (uint)GetInstanceFieldValue(typeof(COMMON_Trapeze), trapeze, "_slotsAmount");
    }

    private COMMON_Trapeze FindTrapezeWithOccupiedSlots()
    {
        COMMON_Trapeze trapeze = null;
        var trapezes = UnityEngine.Object.FindObjectsOfType<COMMON_Trapeze>();
        for (int i = 0; i < trapezes.Length; i++)
        {
            var trapezeItr = trapezes[i];
            // Any slot entry other than MIVAREXNetID.Invalid counts as occupied.
            var slotsArray = (MIVAREXNetID[])GetInstanceFieldValue(typeof(COMMON_Trapeze), trapezeItr, "_slotsOccupiedByPlayers");
            for (int j = 0; j < slotsArray.Length; j++)
            {
                if (slotsArray[j] != MIVAREXNetID.Invalid)
                {
                    trapeze = trapezeItr;
                    // This break exits only the slot loop, so the scan continues and the last
                    // trapeze with an occupied slot is returned.
                    break;
                }
            }
        }
        return trapeze;
    }

    // Teleport position
    private Vector3 CalculateTeleportPosition(COMMON_Trapeze targetTrapeze, int slotIndex = -1)
    {
        Vector3 teleportPosition = targetTrapeze.transform.position;
        Vector3 offset = Vector3.zero;
        Collider[] colliders = targetTrapeze.GetComponentsInChildren<Collider>();

        // Any negative index keeps the trapeze origin; only -1 also gets the backward offset
        // below.
        if (slotIndex != -1 && slotIndex >= 0)
        {
            teleportPosition = GetTrapezeSlotPosition(targetTrapeze, slotIndex);
        }

        // With no colliders, the base position is returned unchanged.
        if (colliders.Length > 0)
        {
            // Merges all child collider bounds into one box.
            Bounds bounds = colliders[0].bounds;
            for (int i = 1; i < colliders.Length; i++)
            {
                bounds.Encapsulate(colliders[i].bounds);
            }

            // Normal trapeze gets put in front of the bar
            if (slotIndex == -1)
            {
                // For example, combined extents.y of 0.5 puts the bar point 0.5 along -forward;
                // both cases then add 1.25 to y.
                offset = -bounds.extents.y * targetTrapeze.transform.forward;
            }
            offset.y += bounds.extents.y * 2.5f;
            teleportPosition = teleportPosition + offset;
        }
        return teleportPosition;
    }

    private Vector3 GetTrapezeSlotPosition(COMMON_Trapeze trapeze, int slotIndex)
    {
        // Stays Vector3.zero when the trapeze has no slots or the index is negative or too large;
        // only the last case logs an error.
        Vector3 slotPosition = Vector3.zero;
        Type type = typeof(COMMON_Trapeze);
        BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        // SlotGrabPosition and LocalGrabStartPosition are looked up by name. The method is invoked
        // with the local grab start position and the slot index.
        MethodInfo method = type.GetMethod("SlotGrabPosition", bindingAttr);
        PropertyInfo property = type.GetProperty("LocalGrabStartPosition", bindingAttr);

        var numberOfSlotsOnTrapeze = GetNumberOfSlotsOnTrapeze(trapeze);
        Vector3 localGrabStartPosition = (Vector3)property.GetValue(trapeze);
        if (numberOfSlotsOnTrapeze > 0 && slotIndex >= 0)
        {
            if (slotIndex < numberOfSlotsOnTrapeze)
            {
                slotPosition = (Vector3)method.Invoke(trapeze, new object[] { localGrabStartPosition, slotIndex });
            }
            else
            {
                Debug.LogError(string.Format("[Automation] Slot Index ({0}) requested is higher than number of slots on trapeze ({1})", slotIndex, numberOfSlotsOnTrapeze));
            }
        }

        return slotPosition;
    }

    private object GetInstanceFieldValue(Type type, object instance, string fieldName)
    {
        // Static is included, so static fields are found too; for those, GetValue ignores the
        // instance.
        BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        FieldInfo field = null;
        field = type.GetField(fieldName, bindingAttr);
        // A missing field logs an error and returns null instead of throwing.
        if (field == null)
        {
            Debug.LogError(string.Format("[Automation] Field {0} could not be retrived via reflection - check this field exists in type {1}", fieldName, type));
            return null;
        }

        return field.GetValue(instance);
    }

    public static void RequestTrapezeAutoDropTimerChange(MIVAREXNetObject playerObject, float time)
    {
        // Built as a generic match request: IntParam1 selects the action, and FloatParam1 carries
        // the new time.
        GameMessageClientRequestGeneric msg = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        msg.Type = GameMessageClientRequestGeneric.RequestType.MatchRequest;
        msg.Data.IntParam1 = 10; // Debug Grab, Changes how long a client can stay on a trapeze before auto drop
        msg.Data.StrParam1 = playerObject.NetID.ToString(); // PlayerNetId but not used
        msg.Data.FloatParam1 = time;
        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(msg);
    }

    public static void RequestTeleportPlayer(MIVAREXNetObject playerObject, Vector3 newPosition)
    {
        // JsonUtility serialises the vector as text of the form {"x":1.0,"y":2.0,"z":3.0}, which
        // goes in StrParam2.
        string positionData = JsonUtility.ToJson(newPosition);
        GameMessageClientRequestGeneric msg = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        msg.Type = GameMessageClientRequestGeneric.RequestType.MatchRequest;
        msg.Data.IntParam1 = 2; // Debug Carry Teleport PlayerObject, Teleports client owned carried object
        msg.Data.StrParam1 = playerObject.NetID.ToString(); // PlayerNetId but not used
        msg.Data.StrParam2 = positionData;
        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(msg);
    }
    
    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {
        
    }
}

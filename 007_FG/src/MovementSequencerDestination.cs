/*
 * Marks a point in the scene that a movement sequence can move to, and picks a random next point
 * from arrays handed in through SetDestinationData. That call has to come first: it stores every
 * other destination and the valid next ones, and maps each valid one to its array index so that
 * exclusion lists can become index sets. Each pick is made by RandomUtils with a seed drawn from a
 * generator built in Awake from GameState.RoundRandomSeed. Each instance also carries a hidden
 * pole-shaped marker that ToggleDebugVisibility shows or hides.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using Events;
using MIVAREX.Utility;

public class MovementSequencerDestination : FGBehaviour
{
    /// <summary>
    /// Maps each valid next destination to its index in _validNextDestinations. Only
    /// GetExcludedDestinationIndices reads it, so exclusions only affect picks from the valid-next
    /// list.
    /// </summary>
    private Dictionary<MovementSequencerDestination, int> _validDestinationIndices = new Dictionary<MovementSequencerDestination, int>();

    private MovementSequencerDestination[] _allOtherDestinations;

    private MovementSequencerDestination[] _validNextDestinations;

    private string _name;

    public Vector3 Position
    {
        get => transform.position;
    }

    private FGRandom _fgRandom;

    private GameObject _debugMarkerObject;

    void Awake()
    {
        _name = name;
        // Each destination builds its own generator in Awake, all of them from the same round
        // seed.
        _fgRandom = FGRandom.Create((uint)GameState.RoundRandomSeed, 0);
        CreateDebugMarkerObject();
    }

    public void SetDestinationData(MovementSequencerDestination[] allDestinations, MovementSequencerDestination[] validDestinations)
    {
        // Both arrays are kept by reference, so later changes the caller makes to them show up
        // here.
        _allOtherDestinations = allDestinations;
        _validNextDestinations = validDestinations;

        // Entries must be distinct. Dictionary.Add throws on a duplicate key, and the map is never
        // cleared, so this includes keys left over from an earlier call.
        for (int i = 0; i < _validNextDestinations.Length; i++)
        {
            _validDestinationIndices.Add(_validNextDestinations[i], i);
        }
    }

    private HashSet<int> GetExcludedDestinationIndices(List<MovementSequencerDestination> exclusions)
    {
        // A null result means no exclusions, and the count check in TryGetRandomDestination then
        // skips.
        if(exclusions == null)
            return null;

        // NB - Use a hashset to avoid duplicate exclusions
        HashSet<int> excludedDestinationIndices = new HashSet<int>();
        foreach(MovementSequencerDestination exclusion in exclusions)
        {
            if(exclusion == null)
                continue;

            int exclusionIndex;
            // Exclusions that are not in the valid-next list are ignored and null entries are
            // skipped. Duplicates collapse in the set, so the count never exceeds the number of
            // valid destinations.
            if(_validDestinationIndices.TryGetValue(exclusion, out exclusionIndex))
                excludedDestinationIndices.Add(exclusionIndex);
        }

        return excludedDestinationIndices;
    }

    private bool TryGetRandomDestination(MovementSequencerDestination[] arr, out MovementSequencerDestination destination, List<MovementSequencerDestination> exclusions = null)
    {
        if (arr == null || arr.Length == 0)
        {
            destination = null;
            GDbg.DebugLog($"[MovementSequencerDestination][TryGetRandomDestination] No valid destinations from object {name}.");
            return false;
        }

        // Randomise index selection, skipping excluded destinations
        HashSet<int> excludedDestinationIndices = GetExcludedDestinationIndices(exclusions);
        // For example, with 3 destinations and exclusions naming 3 distinct valid ones, nothing is
        // left to pick and the method returns false before drawing.
        if(excludedDestinationIndices != null && excludedDestinationIndices.Count >= arr.Length)
        {
            GDbg.DebugLog($"[MovementSequencerDestination][TryGetRandomDestination] All destinations excluded.");
            destination = null;
            return false;
        }

        // Asks for one unique index between 0 and Length - 1, skipping the excluded ones. Its seed
        // is _fgRandom.value scaled by uint.MaxValue, so every call advances this destination's
        // generator.
        int[] randomValidDestinationIndices = RandomUtils.GetRandomUniqueIntsInRange(1, 0, arr.Length - 1, excludedDestinationIndices, (uint)(_fgRandom.value * uint.MaxValue));
        destination = arr[randomValidDestinationIndices[0]];

        // A null slot in the array can be picked. In that case destination is null and the method
        // returns false.
        if (destination == null)
        {
            GDbg.DebugLog($"[MovementSequencerDestination][TryGetRandomDestination] Selected destination from object {_name} is null.");
            return false;
        }

        return true;
    }

    public bool TryGetRandomDestination(out MovementSequencerDestination destination)
    {
        // The full list is searched without exclusions, because exclusion indices only map into
        // the valid-next list.
        return TryGetRandomDestination(_allOtherDestinations, out destination);
    }

    public bool TryGetRandomValidNextDestination(out MovementSequencerDestination validDestination, List<MovementSequencerDestination> exclusions = null)
    {
        return TryGetRandomDestination(_validNextDestinations, out validDestination, exclusions);
    }


    private void CreateDebugMarkerObject()
    {
        // The marker is a thin capsule 20 units tall, centred on this destination and hidden until
        // toggled on.
        _debugMarkerObject = GameObject.CreatePrimitive(PrimitiveType.Capsule);
        _debugMarkerObject.transform.parent = transform;
        _debugMarkerObject.transform.localPosition = Vector3.zero;
        _debugMarkerObject.transform.localScale = new Vector3(0.2f, 20.0f, 0.2f);
        _debugMarkerObject.SetActive(false);

        // The collider is removed so the marker takes no part in physics. Destroy takes effect at
        // the end of the frame.
        Destroy(_debugMarkerObject.GetComponent<CapsuleCollider>());
        MeshRenderer meshRenderer = _debugMarkerObject.GetComponent<MeshRenderer>();
        meshRenderer.material = null;
    }

    public void ToggleDebugVisibility(bool visible)
    {
        _debugMarkerObject.SetActive(visible);
    }
}

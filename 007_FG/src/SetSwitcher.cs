/*
 * Chooses which of several scene object sets is shown, using weights from CMS data. Init copies
 * each CMS weighting onto the scene mapping with the same key. After that, RandomlySelectSeededSet
 * makes a weighted pick from a seeded random source, or a caller activates a set directly by index
 * or key. Activation turns on the chosen holder and records its key in ChosenKey.
 */
using System;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class SetSwitcher : FGBehaviour
{
    [Serializable]
    public class SwitchableSetMapping : IWeightedEntry
    {
        public string CMSKey;
        public GameObject SwitchableSetHolder;
        /// <summary>
        /// Filled by Init from the CMS AdjustedWeighting; a mapping whose key is absent from the
        /// CMS data keeps whatever value it already had.
        /// </summary>
        [HideInInspector]
        public float weight;

        public float Weight
        {
            get => weight;
        }
    }

    [SerializeField]
    private SwitchableSetMapping[] _switchableSetMappings;

    public SwitchableSetMapping[] SwitchableSetMappings
    {
        get => _switchableSetMappings;
    }

    public bool Initialised { get; private set; }

    public GameObject ActivatedSet
    {
        // Returns the first holder that exists and is itself active, or null when there is none.
        // Because activeSelf is used, the parent's activity is not considered.
        get => Array.Find(Array.ConvertAll(_switchableSetMappings, (mapping) => mapping.SwitchableSetHolder),
            (gameObject) => gameObject != null && gameObject.activeSelf);
    }

    public string ChosenKey { get; private set; }

    private const string SetSwitcherOffKey = "off";

    private string _cmsKey;
    private MIVAREXNetObjectPossessable[] _possessables = null;

    /// <summary>
    /// Stops at the first CMS key that has no matching scene mapping, leaving Initialised false;
    /// weights copied before that point stay applied.
    /// </summary>
    public void Init(FG.Common.CMS.SetSwitcher setSwitcher)
    {
        _cmsKey = setSwitcher.Key;

        GDbg.assert(setSwitcher.Weightings.Length == _switchableSetMappings.Length, $"[SetSwitcher] switchable sets count for {setSwitcher.Key} defined in CMS does not match count defined in scene!");

        foreach (FG.Common.CMS.SetWeighting setWeighting in setSwitcher.Weightings)
        {
            bool validKeyFound = false;
            foreach (SwitchableSetMapping mapping in _switchableSetMappings)
            {
                if (setWeighting.Key == mapping.CMSKey)
                {
                    mapping.weight = setWeighting.AdjustedWeighting;
                    validKeyFound = true;
                    break;
                }
            }
            GDbg.assert(validKeyFound, $"[SetSwitcher] no switchable set mapping found in scene for key {setWeighting.Key}!");

            if (!validKeyFound)
                return;
        }

        Initialised = true;
    }
    
    /// <summary>
    /// Weighted pick: with weights 1 and 3 the total is 4. A random value of 2.5 passes the first
    /// mapping at a running total of 1 and selects index 1 at 4. A zero-weight mapping adds nothing
    /// to the running total, so it wins only when the value lands exactly on the previous total.
    /// </summary>
    public void RandomlySelectSeededSet(FGRandom random)
    {
        float totalWeighting = 0.0f;
        foreach (SwitchableSetMapping mapping in _switchableSetMappings)
        {
            totalWeighting += mapping.Weight;
        }

        bool reachedEndOfRanges = false;

        // With no weight at all a random range cannot be drawn, so the first mapping is used
        // instead.
        if (totalWeighting == 0.0f)
        {
            GDbg.DebugLogWarning($"[SetSwitcher] All variation keys have adjusted weights of zero for {_cmsKey}; selecting first key.");
            ActivateSet(0);
            reachedEndOfRanges = true;
        }
        else
        {
            float randomValue = random.Range(0.0f, totalWeighting);

            float accumulatedTotal = 0.0f;
            for (int i = 0; i < _switchableSetMappings.Length; ++i)
            {
                accumulatedTotal += _switchableSetMappings[i].Weight;
                if (accumulatedTotal >= randomValue)
                {
                    ActivateSet(i);
                    reachedEndOfRanges = true;
                    break;
                }
            }
        }

        GDbg.assert(reachedEndOfRanges, "[RandomlySelectSeededSet] ran out of choices - input data was wrong!");
    }

    public void ActivateSet(int selectedIndex)
    {
        SwitchableSetMapping selectedSet = _switchableSetMappings[selectedIndex];
        ActivateSelectedSet(selectedSet);
    }

    public void ActivateSet(string cmsKey)
    {

        // The key match is exact and case-sensitive; an unknown key logs an error and leaves
        // ChosenKey unchanged.
        SwitchableSetMapping selectedSet = Array.Find(_switchableSetMappings, (mapping) => mapping.CMSKey == cmsKey);
        if(selectedSet == null)
        {
            GDbg.DebugLogError("[SetSwitcher] Set Switcher has no set with with given Key: " + cmsKey);
            return;
        }
        ActivateSelectedSet(selectedSet);

    }

    /// <summary>
    /// Only switches the chosen holder on and touches no other holder. A missing holder is accepted
    /// silently for the key "off" in any letter case, and ChosenKey is recorded either way.
    /// </summary>
    private void ActivateSelectedSet(SwitchableSetMapping selectedSet)
    {
        if (selectedSet.SwitchableSetHolder != null)
        {
            GDbg.DebugLog($"[SetSwitcher] Set Switcher with Key: {_cmsKey}, has activated the set with key: {selectedSet.CMSKey}.");
            selectedSet.SwitchableSetHolder.SetActive(true);
        }
        else if (!selectedSet.CMSKey.ToLower().Equals(SetSwitcherOffKey))
        {
            GDbg.DebugLogWarning($"[SetSwitcher] Set Switcher with Key: {_cmsKey} has activated the set with key: {selectedSet.CMSKey}. The holder object is null. Change set key to Off if this is intentional.");
        }

        ChosenKey = selectedSet.CMSKey;
    }

    /// <summary>
    /// Searches the children, inactive ones included, on the first call and returns the cached
    /// array afterwards, so children added later are not picked up.
    /// </summary>
    public MIVAREXNetObjectPossessable[] GetPossessables()
    {
        if (_possessables == null)
        {
            _possessables = GetComponentsInChildren<MIVAREXNetObjectPossessable>(true);
        }
        return _possessables;
    }
}

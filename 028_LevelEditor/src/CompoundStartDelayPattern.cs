/*
 * Applies the chosen start-delay pattern to child responders, grouped by OrderWeight. The weights
 * that have active responders are sorted and ranked 0, 1, 2 and so on, and the rank sets the
 * delay. Synchronized gives zero, Wave gives rank times _waveDelta, Alternating gives 0 or
 * _alternatingDelta, and Random draws one value per weight. The responder array and weight groups
 * are built on the first refresh and reused afterwards, but active state is checked again on every
 * refresh.
 */
using FG.Common.LevelEditor.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

public class CompoundStartDelayPattern : CompoundEnumAggregateBehaviour<CompoundDelayPatternEnum>
{
    #region PUBLIC 

    [SerializeField]
    private string _parameterName = "StartDelayCompoundPattern";

    [SerializeField]
    private float _minRandomDelay = 0f;

    [SerializeField]
    private float _maxRandomDelay = 5f;

    [SerializeField]
    private float _waveDelta = 0.5f;

    [SerializeField]
    private float _alternatingDelta = 3f;

    protected override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] GetSpecializedParameterEntries()
    {
        // No menu entry is offered when the group's first range parameter has an ObstacleIndex of
        // 0.
        if(_compound.RangeParams[0].ObstacleIndex == 0) 
        {
            return null;
        }

        return ParameterUtils.CreateSingleStringEntryArray(
          GetEditorSettingNameID,
          GetSettingIndex(),
          GetSettingNames(),
          ParameterWrapMode.Wrap,
          (index) => { SetSettingByIndex(index); },
          null,
          false,
          true,
          1f
          );
    }

    /// <summary>
    /// Any value not listed here maps to the literal "None".
    /// </summary>
    public override string GetNameForValue(CompoundDelayPatternEnum value)
    {
        switch(value)
        {
            case CompoundDelayPatternEnum.Random:
                return "wle_param_08";
            case CompoundDelayPatternEnum.Synchronized:
                return "wle_param_65";
            case CompoundDelayPatternEnum.Wave:
                return "wle_param_64";
            case CompoundDelayPatternEnum.Alternating:
                return "wle_param_58";
            default:
                return "None";
        }
    }

    public override string GetSettingParameterName()
    {
        return _parameterName;
    }

    #endregion PUBLIC 

    #region PRIVATE

    private CompoundStartDelayResponder[] _responders;
    private Dictionary<int, List<CompoundStartDelayResponder>> _priorityList = null;

    /// <summary>
    /// Responders that share a weight land in one list, and they later receive the same delay.
    /// </summary>
    private void InitializePriorityList()
    {
        _priorityList = new Dictionary<int, List<CompoundStartDelayResponder>>();
        foreach(var responder in _responders)
        {
            if(!_priorityList.ContainsKey(responder.OrderWeight))
            {
                _priorityList[responder.OrderWeight] = new List<CompoundStartDelayResponder>();
            }
            _priorityList[responder.OrderWeight].Add(responder);
        }
    }

    /// <summary>
    /// Ranks only the weights that have at least one responder active in the hierarchy. For
    /// example, active weights 10, 3 and 7 become 3→0, 7→1 and 10→2, so inactive groups leave no
    /// gaps in the ranks.
    /// </summary>
    private Dictionary<int, int> GetEnabledWeightDictionary()
    {
        var enabledWeightList = new Dictionary<int, int>();

        var enabledKeys = new List<int>();
        foreach(var weight in _priorityList.Keys)
        {
            var responders = _priorityList[weight];
            foreach(var responder in responders)
            {
                if(responder.gameObject.activeInHierarchy)
                {
                    enabledKeys.Add(responder.OrderWeight);
                    // Stops at the first active responder, so each weight is added only once.
                    break;
                }
            }
        }

        enabledKeys.Sort();

        for(int i = 0; i < enabledKeys.Count; i++)
        {
            enabledWeightList[enabledKeys[i]] = i;
        }

        return enabledWeightList;
    }

    public override void RefreshSettings()
    {
        base.RefreshSettings();

        if(_responders.IsNull())
        {
            _responders = GetComponentsInChildren<CompoundStartDelayResponder>(true);
        }

        if(_priorityList.IsNull())
        {
            InitializePriorityList();
        }

        var enabledPriorityList = GetEnabledWeightDictionary();
        
        // One draw per weight, between _minRandomDelay and _maxRandomDelay, so all responders with
        // the same weight start together.
        var randomDelays = new Dictionary<int, float>();
        if(Setting == CompoundDelayPatternEnum.Random)
        {
            foreach(var idx in enabledPriorityList.Keys)
            {
                randomDelays[idx] = Random.Range(_minRandomDelay, _maxRandomDelay);
            }
        }

        //Loop through all the responders, and assign them an appropriate delay
        foreach(var responder in _responders)
        {
            if (!responder.gameObject.activeInHierarchy)
            {
                continue;
            }

            // Every active responder's weight is in the ranking, because the ranking includes any
            // weight that has an active responder.
            var index = enabledPriorityList[responder.OrderWeight];

            switch (Setting)
            {
                case CompoundDelayPatternEnum.Random:
                  responder.SetStartDelay(randomDelays[responder.OrderWeight]);           
                  break;
                case CompoundDelayPatternEnum.Synchronized:             
                  responder.SetStartDelay(0f);                    
                  break;
                case CompoundDelayPatternEnum.Alternating:             
                  // Even ranks start at once and odd ranks wait. With the default of 3, ranks 0, 1
                  // and 2 get delays of 0, 3 and 0.
                  responder.SetStartDelay((index % 2 == 0) ? 0 : _alternatingDelta);
                  break;
                case CompoundDelayPatternEnum.Wave:                  
                  // With the default of 0.5, ranks 0, 1 and 2 get delays of 0, 0.5 and 1.0.
                  responder.SetStartDelay(index * _waveDelta);
                  break;
            }
        }
    }

  public override void RestoreFromParameters()
  {
    // Restoring is skipped until _hasStarted is set.
    if (!_hasStarted)
    {
      return;
    }

    base.RestoreFromParameters();
  }

  #endregion PRIVATE 
}

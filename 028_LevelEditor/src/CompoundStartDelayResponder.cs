/*
 * Passes a start delay on to every IParameterStartDelayResponder beneath this object, including
 * inactive ones. OrderWeight sets this responder's group and its place in the pattern.
 */
using FG.Common.LevelEditor.Serialization;
using UnityEngine;

public class CompoundStartDelayResponder : MonoBehaviour
{
    #region PUBLIC

    [SerializeField]
    private int _orderWeight;

    public int OrderWeight => _orderWeight;

    private void Initialise()
    {
        _responders = GetComponentsInChildren<IParameterStartDelayResponder>(true);
    }

    public void SetStartDelay(float val)
    {
        // The child responders are collected on the first call and reused after that.
        if(_responders == null) 
        {
            Initialise();
        }

        foreach(var responder in _responders) 
        {
        responder.SetStartDelay(val);
        }
    }

    #endregion PUBLIC 

    #region PRIVATE 

    private IParameterStartDelayResponder[] _responders;

    #endregion PRIVATE
}

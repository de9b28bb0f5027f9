/*
 * Base component for switches that take an on/off state through SetState.
 */
using UnityEngine;

namespace RewiredCustom
{
    public abstract class StateSwitch : MonoBehaviour, IStateSwitch
    {
        public abstract void SetState(bool state);
    }

}

/*
 * Maps string keys set in the inspector to sequences, so callers such as UnityEvents can start a
 * sequence by name.
 */
using FG.Common;
using Levels.Obstacles;
using UnityEngine;

namespace Levels
{
    public class MultipleSequenceTrigger : FGBehaviour
    {
        #region Private Variables

        [System.Serializable]
        private class SequenceRefData
        {
            public string Key;
            public COMMON_Sequence Value;
        }
        [SerializeField] SequenceRefData[] _sequences;

        #endregion // Private Variables

        #region Public Interface

        /// <summary>
        /// Linear search that stops at the first match, so with duplicate keys only the earliest
        /// entry runs; an unknown key logs an error.
        /// </summary>
        public void TriggerSequence(string key)
        {
            foreach (SequenceRefData d in _sequences)
            {
                if (d.Key == key)
                {
                    d.Value.ActivateTrigger();
                    return;
                }
            }

            Debug.LogError($"[MultipleSequenceTrigger]: Tried to play sequence with key [{key}] but it does not exist.", this);
        }

        #endregion // Public Interface
    }
}

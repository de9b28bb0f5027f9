using FG.Common.Character;
using System;

using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Keeps a fixed-size history of transform snapshots, assumed to be pushed in non-decreasing
    /// time order.
    /// </summary>
    public class MIVAREXNetStateHistory
    {
        #region Public Members

        //stores the state history of a given start point and desired number of changes
        public MIVAREXNetStateHistory(int historySize)
        {
            _pastStates = new Ringbuffer<MIVAREXNetTransformSnapshot>(historySize);
        }

        #endregion Public Members

        public MIVAREXNetTransformSnapshot GetLatestSnapshot
        {
            get
            {
                return _pastStates.Last;
            }
        }

        //
        // Stores State in History Buffer
        //
        public void StoreState(ref MIVAREXNetTransformSnapshot state)
        {
            if (_pastStates.Count != 0)
            {
                //check to make sure this state is not older than the last one received
                bool older = state._timestamp.IsOlderThan(_pastStates.Last._timestamp);
                // In debug builds this asserts that states never go back in time. GetStateAt
                // relies on that order.
                GDbg.assert(older == false);
            }

            _pastStates.Push(state);
        }

        //
        // Returns Closest State to a Query Time
        //
        public bool GetStateAt(float querySimulationTime, out MIVAREXNetTransformSnapshot state)
        {
            // The search runs from newest to oldest and returns the newest state at or before the
            // query time. It returns false when every state is newer or the history is empty.
            for (int i = (int)_pastStates.Count - 1; i >= 0; i--)
            {
                state = _pastStates[i];

                if (state._timestamp._timestamp <= querySimulationTime)
                {
                    return true;
                }
            }

            state = default(MIVAREXNetTransformSnapshot);
            return false;
        }

        #region Private Members

        //this is a ring buffer of states 
        //
        private readonly Ringbuffer<MIVAREXNetTransformSnapshot> _pastStates;

        #endregion
    }
}

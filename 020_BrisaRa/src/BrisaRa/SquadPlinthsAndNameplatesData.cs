using System;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Where one squadmate stands on a victory animation prop.
    /// </summary>
    [Serializable]
    public class SquadPlinthsAndNameplatesData
    {
        public Transform PlinthPosition;
    }
}

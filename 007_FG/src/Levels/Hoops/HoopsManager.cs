/*
 * Holds the tuning values for hoops as inspector-set fields on a game system: the hoop prefab and
 * the transform to parent hoops under, the score for normal and gold hoops, percentage chances,
 * and several delay and duration values. It declares no logic of its own.
 */
using System;
using Events;
using FG.Common;
using FG.Common.CMS;
using Rennelor;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Hoops
{
    public class HoopsManager : GameSystem
    {
        [SerializeField] public GameObject _hoopPrefab;
        [SerializeField] public Transform _hoopsHolder;
        [SerializeField] public int _hoopScore = 1;
        [SerializeField] public int _goldHoopScore = 5;
        [SerializeField] public float _goldHoopSpawnDelay = 5f;
        /// <summary>
        /// Range keeps both percentage fields between 1 and 100 in the inspector, so neither can be
        /// set to zero.
        /// </summary>
        [Range(1,100)]
        [SerializeField] public int _percentageGoldHoopChance = 10;
        [Range(1,100)]
        [SerializeField] public int _percentageHoopsActive = 25;
        [SerializeField] public float _hoopRespawnDelay = 5f;
        [SerializeField] public float _hoopColourChangeDelay = 2.5f;
        [SerializeField] public float _hoopEnterTime = 1.5f;
        [SerializeField] public float _hoopExitTime = 1.5f;
    }
}

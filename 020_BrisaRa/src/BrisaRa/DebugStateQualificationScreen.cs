/*
 * Runs the qualification screen without a server by building random player metadata and round
 * results in Start. The screen gets a null state machine and a default ClientGameStateData, so it
 * relies on DEBUG_RUN_WITH_DUMMY_DATA being set before Initialise. Update then forwards each
 * frame's delta time to the screen.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using MIVAREX.Utility;

using FG.Common;

namespace BrisaRa 
{
    public class DebugStateQualificationScreen : MIVAREXMonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;

        [SerializeField]
        private ColourOption[] _colors;
        [SerializeField]
        private SkinPatternOption[] _patterns;
        [SerializeField]
        private CostumeOption[] _topCostumes;
        [SerializeField]
        private CostumeOption[] _bottomCostumes;

        /// <summary>
        /// Must be at least one: with zero players the results list is empty, Random.Range(0, 0)
        /// returns 0, and results[0] throws. Each of the four option arrays must also be non-empty
        /// for the same reason.
        /// </summary>
        [SerializeField]
        private int _numPlayers = 100;

        private StateQualificationScreen _screen;

        void Start()
        {
            var players = new Dictionary<uint, PlayerMetadata>();
            for (var i = 0; i < _numPlayers; ++i)
            {
                var selections = new CustomisationSelections(
                    _colors[Random.Range(0, _colors.Length)].ItemId,
                    _patterns[Random.Range(0, _patterns.Length)].ItemId,
                    _topCostumes[Random.Range(0, _topCostumes.Length)].ItemId,
                    _bottomCostumes[Random.Range(0, _bottomCostumes.Length)].ItemId
                );
                // The integer Random.Range excludes its upper bound, so names run from FallGuy1000
                // to FallGuy9999, and two players can get the same name.
                var player = $"FallGuy{Random.Range(1000, 10000).ToString()}";
                var data = new PlayerMetadata(selections, -1, player, ClientBuildDetails.Platform, false);
                // Keys are 0 to _numPlayers - 1. For example, 100 players give keys 0 to 99.
                players.Add((uint)i, data);
            }

            var results = new List<RoundResult>();
            for (var p = 0; p < _numPlayers; ++p)
            {
                var r = new RoundResult();
                // The same key is used as both the network object id and the player id, so each
                // result points back at its metadata entry.
                r.netObjectID = players.Keys.ElementAt(p);
                r.playerID = players.Keys.ElementAt(p);
                // Random.Range(0, 2) yields 0 or 1, so about half the players are marked as
                // qualified.
                r.wasSuccessful = Random.Range(0, 2) == 0;
                results.Add(r);
            }

            var displayTimeMs = 0;
            // One randomly chosen result supplies the local player id. A display time of 0 and the
            // null arguments keep the screen on dummy data.
            _screen = new StateQualificationScreen(null, new ClientGameStateData(), players, results, results[Random.Range(0, results.Count)].playerID, displayTimeMs, null, null);
            _screen.DEBUG_RUN_WITH_DUMMY_DATA = true;
            _screen.Initialise();
        }

        void Update()
        {
            _screen.Update(Time.deltaTime);
        }
    }
}

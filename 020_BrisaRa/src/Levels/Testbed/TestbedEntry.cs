/*
 * Holds one testbed's spawn points grouped into sections, plus a cursor of section and spawn index
 * that steps forward and back with wrap-around. Each move returns the world position of the point
 * it lands on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using MIVAREX.Utility;

namespace Levels.Testbed {
    public class TestbedEntry : FGBehaviour {
        [Serializable]
        public class SpawnSection {
            public List<Transform> SpawnPoints;
        }

        [SerializeField]
        private TestbedSO.TestbedEnum _id;

        [SerializeField]
        private List<SpawnSection> _spawnSections;

        private int _currentSectionIndex = 0;
        private int _currentSpawnIndex = 0;

        public TestbedSO.TestbedEnum ID { get { return _id; } }

        public void ResetValues() {
            _currentSectionIndex = 0;
            _currentSpawnIndex = 0;
        }

        /// <summary>
        /// Wraps within the current section: with 3 points, index 2 goes to 0. Each section needs
        /// at least one point, since a count of zero makes the modulo throw.
        /// </summary>
        public Vector3 GetNextStepPosition() {
            _currentSpawnIndex += 1;
            _currentSpawnIndex %= _spawnSections[_currentSectionIndex].SpawnPoints.Count;
            return GetTeleportPosition();
        }

        /// <summary>
        /// From index 0 with 3 points, -1 becomes 2.
        /// </summary>
        public Vector3 GetPreviousStepPosition() {
            _currentSpawnIndex -= 1;
            if (_currentSpawnIndex < 0) { _currentSpawnIndex += _spawnSections[_currentSectionIndex].SpawnPoints.Count; }

            return GetTeleportPosition();
        }

        /// <summary>
        /// Sections wrap like spawn points. The spawn index is kept but clamped to the new section,
        /// so index 4 entering a 3-point section becomes 2.
        /// </summary>
        public Vector3 GetNextSectionPosition() {
            _currentSectionIndex += 1;
            _currentSectionIndex %= _spawnSections.Count;
            _currentSpawnIndex = Mathf.Clamp(_currentSpawnIndex, 0,
                _spawnSections[_currentSectionIndex].SpawnPoints.Count - 1);
            return GetTeleportPosition();
        }

        public Vector3 GetPreviousSectionPosition() {
            _currentSectionIndex -= 1;
            if (_currentSectionIndex < 0) { _currentSectionIndex += _spawnSections.Count; }

            _currentSpawnIndex = Mathf.Clamp(_currentSpawnIndex, 0,
                _spawnSections[_currentSectionIndex].SpawnPoints.Count - 1);
            return GetTeleportPosition();
        }

        /// <summary>
        /// Out-of-range input logs an error and returns Vector3.zero, leaving the cursor unchanged.
        /// </summary>
        public Vector3 GetSpecificStepPosition(int section, int spawnIndex) {
            if (section < 0 || section >= _spawnSections.Count || spawnIndex < 0 ||
                spawnIndex >= _spawnSections[section].SpawnPoints.Count) {
                GDbg.DebugLogError("[TestbedManager] Section or spawn index doesn't exist at the current level.");
                return Vector3.zero;
            }

            _currentSectionIndex = section;
            _currentSpawnIndex = spawnIndex;
            return GetTeleportPosition();
        }

        public Vector3 GetTeleportPosition() {
            return _spawnSections[_currentSectionIndex].SpawnPoints[_currentSpawnIndex].position;
        }
    }
}

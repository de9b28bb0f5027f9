/*
 * Picks one small, one medium and one large path ring per room from three ring libraries using a
 * seeded random source. Each room then builds its path from those rings, and the rooms' wormholes
 * are linked into a chain. HandleRandomisation checks the libraries and hands off to PrepareRooms,
 * which visits rooms in array order, so every pick and every draw made inside a room comes from
 * one stream in a fixed sequence. Wrong exits lead back to the previous room's entrance, or to the
 * room's own entrance for the first room. The correct exit leads to the next room or, from the
 * last room, to the finish line, and the returned text logs the chosen ring indices.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using Levels.Wormholes;
using Levels.Lava;
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Text;

namespace Levels.FollowTheLine
{
    public class FollowTheLineLevelManager : GameSystem, ISeededRandomisable
    {
        [SerializeField] COMMON_Wormhole _finishLineWormhole;
        [SerializeField] Lava_LavaController _lavaController;

        [SerializeField] FollowTheLinePathRingLibraryScriptableObject _pathRingSmallLibrary;
        [SerializeField] FollowTheLinePathRingLibraryScriptableObject _pathRingMediumLibrary;
        [SerializeField] FollowTheLinePathRingLibraryScriptableObject _pathRingLargeLibrary;
        
        [SerializeField] FollowTheLineRoom[] _rooms;

        /// <summary>
        /// Asserts that all three libraries hold rings, since PrepareRooms indexes into them
        /// without further checks, and returns PrepareRooms' selection log.
        /// </summary>
        public string HandleRandomisation(FGRandom rand)
        {
            GDbg.assert(!_pathRingSmallLibrary.PathRings.IsNullOrEmpty(), "Small Path Rings Library has no rings assigned. Please assign some.", _pathRingSmallLibrary);
            GDbg.assert(!_pathRingMediumLibrary.PathRings.IsNullOrEmpty(), "Medium Path Rings Library has no rings assigned. Please assign some.", _pathRingMediumLibrary);
            GDbg.assert(!_pathRingLargeLibrary.PathRings.IsNullOrEmpty(), "Large Path Rings Library has no rings assigned. Please assign some.", _pathRingLargeLibrary);

            return PrepareRooms(ref rand);
        }

        /// <summary>
        /// For each room the draws run small, medium, large, then whatever GeneratePath draws, so
        /// reordering them changes every later pick for the same seed. With editorTriggered set,
        /// rings are built but no wormhole targets are changed.
        /// </summary>
        public string PrepareRooms(ref FGRandom rand, bool editorTriggered = false)
        {
            List<FollowTheLinePathRing> pathRingSmallList = _pathRingSmallLibrary.PathRings;
            List<FollowTheLinePathRing> pathRingMediumList = _pathRingMediumLibrary.PathRings;
            List<FollowTheLinePathRing> pathRingLargeList = _pathRingLargeLibrary.PathRings;

            StringBuilder info = new StringBuilder("[FollowTheLineLevelManager] Seeded random ring path selection:");

            // With no rooms, the log carries the error and nothing is selected or generated.
            if (_rooms.IsNullOrEmpty())
            {
                string roomsNullString = "No Rooms assigned to Level Manager, cannot progress with ring path selection, please assign FollowTheLineRoom to Rooms";
                info.Append(roomsNullString);
                GDbg.DebugLogError(roomsNullString, this);
                return info.ToString();
            }

            int randomTrueSelectionIndex;
            FollowTheLinePathRing selectedSmallPathRing;
            FollowTheLinePathRing selectedMediumPathRing;
            FollowTheLinePathRing selectedLargePathRing;
            for (int roomIndex = 0; roomIndex < _rooms.Length; roomIndex++)
            {
                // A null entry is logged and skipped, and the remaining rooms are still processed.
                if (_rooms[roomIndex] == null)
                {
                    string roomIsNullString = $"Room is null at index {roomIndex}, please assign a room or remove the null reference";
                    GDbg.DebugLogError(roomIsNullString, this);
                    info.Append(roomIsNullString);
                    continue;
                }

                info.Append($"\nRoom index {roomIndex} path ring selections:\n");

                // select random ring per ring size type floor path
                randomTrueSelectionIndex = rand.Range(0, pathRingSmallList.Count);
                selectedSmallPathRing = pathRingSmallList[randomTrueSelectionIndex];
                info.Append($"Small {randomTrueSelectionIndex}, ");

                randomTrueSelectionIndex = rand.Range(0, pathRingMediumList.Count);
                selectedMediumPathRing = pathRingMediumList[randomTrueSelectionIndex];
                info.Append($"Medium {randomTrueSelectionIndex}, ");

                randomTrueSelectionIndex = rand.Range(0, pathRingLargeList.Count);
                selectedLargePathRing = pathRingLargeList[randomTrueSelectionIndex];
                info.Append($"Large {randomTrueSelectionIndex}.");

                // GeneratePath chooses the room's correct exit, which both wormhole handlers below
                // depend on, so it has to run first.
                _rooms[roomIndex].GeneratePath(ref rand, selectedSmallPathRing, selectedMediumPathRing, selectedLargePathRing, editorTriggered);

                // Do not connect wormholes if editor triggered, we only want to keep the path rings for dev
                if (!editorTriggered)
                {
                    HandleIncorrectWormholes(_rooms[roomIndex], roomIndex);
                    HandleCorrectWormholes(_rooms[roomIndex], roomIndex);
                }
            }
            return info.ToString();
        }

        /// <summary>
        /// Example: a wrong exit in room 2 targets room 1's entrance, while in room 0 the
        /// no-argument call sends the player back to room 0's own entrance.
        /// </summary>
        private void HandleIncorrectWormholes(FollowTheLineRoom room, int roomIndex)
        {
            if (roomIndex == 0)
            {
                room.ConnectIncorrectWormholes();
                return;
            }

            room.ConnectIncorrectWormholes(_rooms[roomIndex - 1].EntranceWormhole);
        }
        
        private void HandleCorrectWormholes(FollowTheLineRoom room, int roomIndex)
        {
            // Example with three rooms: room 0 leads to room 1, room 1 to room 2, and room 2, the
            // last index, to the finish line wormhole.
            if (roomIndex < _rooms.Length - 1)
            {
                room.CorrectWormhole.ClearExistingAndAddNewTarget(_rooms[roomIndex + 1].EntranceWormhole);
            }
            else if (roomIndex == _rooms.Length - 1)
            {
                room.CorrectWormhole.ClearExistingAndAddNewTarget(_finishLineWormhole);
            }
        }
    }
}

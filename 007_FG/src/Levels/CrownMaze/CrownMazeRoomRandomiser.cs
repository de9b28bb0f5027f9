/*
 * Fills maze slots by seeded randomisation. Each child of the holders parent receives one
 * shuffled, variation-enabled room moved in at zero offset. Slots beyond the pool get an instance
 * of the default prefab. Every room not placed, whether disabled or surplus, is destroyed. It
 * returns a summary carrying the success flag.
 */
using System.Collections.Generic;
using System.Linq;
using SRF;
using UnityEngine;
using FG.Common;

namespace Levels.CrownMaze
{
    public class CrownMazeRoomRandomiser : SeededRandomisable
    {
        [SerializeField] private Transform _holdersParent;
        [SerializeField] private Transform _mazeRoomsParent;
        
        [SerializeField] private GameObject _defaultMazeRoomPrefab;

        public override string HandleRandomisation(FGRandom rand)
        {
            List<Transform> containers = _holdersParent.GetChildren().ToList();
            
            // Passing true includes inactive rooms, so disabled ones are collected for destruction
            // too.
            List<CrownMazeRoom> mazeRoomList = _mazeRoomsParent.GetComponentsInChildren<CrownMazeRoom>(true).ToList();
            List<CrownMazeRoom> activeRoomsPool = mazeRoomList.Where(room => room.IsRoomEnabledThroughVariation).ToList();
            List<CrownMazeRoom> roomsToDestroy = new List<CrownMazeRoom>(mazeRoomList);
            
            Debug.Log(string.Format("Active Room Pool Count: {0}", activeRoomsPool.Count));
            
            // The order comes from the supplied random source, which decides which room lands in
            // each slot.
            rand.Shuffle(activeRoomsPool);

            bool successfull = true;
            // Example: 5 slots and 3 enabled rooms place 3 rooms, add 2 default rooms and report
            // failure. With 7 enabled rooms, 5 are placed and 2 are destroyed.
            for(int i = 0; i < containers.Count; ++i)
            {
                Transform container = containers[i];
                if (i < activeRoomsPool.Count)
                {
                    CrownMazeRoom pooledRoom = activeRoomsPool[i];
                    Transform t = pooledRoom.transform;
                    t.SetParent(container);
                    t.localPosition = Vector3.zero;
                    
                    // Activated here because inactive rooms are part of the collected list.
                    pooledRoom.gameObject.SetActive(true);
                    
                    roomsToDestroy.Remove(pooledRoom);
                }
                else
                {
                    successfull = false;
                    Instantiate(_defaultMazeRoomPrefab, container, false);
                }
            }
            foreach(CrownMazeRoom destroyedRoom in roomsToDestroy)
            {
                Destroy(destroyedRoom.gameObject);
            }
            
            if(successfull == false)
            {
                Debug.LogError("CrownMazeRoomRandomiser:HandleRandomisation - not enough active gauntlets to fill maze! Fix Setup in scene and on CMS! ");
            }
            return $"{nameof(CrownMazeRoomRandomiser)}:{nameof(HandleRandomisation)} - random setup finished with success = {successfull}";
        }
    }
}

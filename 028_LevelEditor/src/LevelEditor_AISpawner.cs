/*
 * Each time the component is enabled, spawns one copy of _prefab at each multiplayer starting
 * position. Each copy gets a NavMeshAgent and a LevelEditorAI initialised with that agent, and is
 * named by index, such as "AI_FallGuy_0". Nothing happens while _spawnPositions is null.
 */
using BrisaRa;
using UnityEngine;
using UnityEngine.AI;
using MIVAREX.Utility;
using FG.Common;

public class LevelEditor_AISpawner : MonoBehaviour
{
    [SerializeField] private GameObject _prefab;
    private MultiplayerStartingPosition[] _spawnPositions;

    private void OnEnable()
    {
        if (_spawnPositions == null)
        {
            return;
        }

        Vector3 startPos;

        for (int i = 0; i < _spawnPositions.Length; i++)
        {
            startPos = _spawnPositions[i].transform.position;
            GameObject LE_Ai = GameObject.Instantiate(_prefab);
            LE_Ai.transform.position = startPos;
            // The agent is added before LevelEditorAI, so GetComponent can find it and pass it to
            // Init.
            LE_Ai.AddComponent<NavMeshAgent>();
            LE_Ai.AddComponent<LevelEditorAI>().Init(LE_Ai.GetComponent<NavMeshAgent>());
            LE_Ai.name = "AI_FallGuy_" + i.ToString();
        }
    }
}

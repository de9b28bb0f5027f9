/*
 * Stress setup that spawns 100 copies of a character prefab, marks each copy as locally
 * controlled, and places the copies at the scene's starting positions. The first copy keeps its
 * input and is added to the camera director as a close target. Every other copy has its input
 * component destroyed and a SimpleAI component added.
 */
using UnityEngine;

namespace FG.Common
{
    public class PerformanceTest : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;

        void Start()
        {
            bool isRagdoll = false;

            var startingPositions = FindObjectsOfType<MultiplayerStartingPosition>();

            for (int i = 0; i < 100; ++i)
            {
                GameObject go = Instantiate(prefab);
                go.GetComponentInChildren<FallGuysCharacterController>(true).IsControlledLocally = true;

                if (i > 0)
                {
                    // Destroy input so they don't move
                    Destroy(go.GetComponentInChildren<FallGuysCharacterControllerInput>());

                    if (isRagdoll)
                    {
                        go.GetComponentInChildren<FallGuysCharacterController>(true).InitiateUnpinnedRagdollTaskLocalPlayerOnly();
                    }

                    go.AddComponent<AI.SimpleAI>();
                }
                else
                {
                    var cameraDirector = FindObjectOfType<CameraDirector>();
                    if (cameraDirector != null)
                    {
                        cameraDirector.AddCloseCameraTarget(go, true);
                    }
                }

                // Cycles through the starting positions; with 8 positions, copy 10 goes to
                // position 2.
                go.transform.position = startingPositions[i % startingPositions.Length].transform.position;
            }
        }
    }
}

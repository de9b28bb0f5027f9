/*
 * Holds two scene transforms that mark where a character and an animation spawn.
 */
using UnityEngine;

namespace BrisaRa
{
    public class VictoryScreen3DReferencesHandler : MonoBehaviour
    {
        [SerializeField]
        public Transform FallguySpawnPosition;

        [SerializeField]
        public Transform AnimationSpawnPosition;

    }
}

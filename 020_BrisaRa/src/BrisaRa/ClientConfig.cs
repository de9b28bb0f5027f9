/*
 * Creatable settings asset that holds the default matchmaking environment and logs it whenever
 * Unity enables the asset.
 */
using FG.Common;
using UnityEngine;

namespace BrisaRa
{
    [CreateAssetMenu]
    public class ClientConfig : ScriptableObject
    {
        public MatchmakingEnvironment defaultMatchEnvironment;

        private void OnEnable()
        {
            Debug.Log($"Matchmaking Environment: {defaultMatchEnvironment}");
        }
    }
}

using FG.Common;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Sits on the environment selection screen: the chosen matchmaking environment is saved and
    /// the selection state moves on to the main menu.
    /// </summary>
    public class EnvironmentSelectionHandler : MonoBehaviour
    {
        public void SelectedEnv(MatchmakingEnvironment environment)
        {
            GlobalGameStateClient.Instance.SetMatchmakingEnvironment(environment);
        }
    }
}

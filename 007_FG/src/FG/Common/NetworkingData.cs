namespace FG.Common
{
    /// <summary>
    /// What the debug overlays know of this process's networking: it counts as connected while
    /// the game state view reports a networked game (one with a network manager).
    /// </summary>
    public class NetworkingData
    {
        public static NetworkingData Instance { get; } = new NetworkingData();

        public bool IsConnected => GameStateView.Instance != null && GameStateView.Instance.IsNetworkedGame;
    }
}

using Rennelor.Tools.MVVM;

namespace BrisaRa.UI
{
    /// <summary>
    /// Leaderboard panel of a timed lap round, shown during the run and at its end; it reads the
    /// round's entries from the client game manager it is started with.
    /// </summary>
    public class TimeAttackLeaderboardViewModel : ViewModel
    {
        private ClientGameManager _clientGameManager;

        public void Init(ClientGameManager clientGameManager)
        {
            _clientGameManager = clientGameManager;
        }
    }
}

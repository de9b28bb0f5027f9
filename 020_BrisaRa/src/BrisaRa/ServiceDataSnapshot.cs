using FallGuys.Player.Protocol.Client.PlayerLevel;
using FallGuys.Player.Protocol.Client.Wallet;
using BrisaRa.CatapultServices;
using BrisaRa.LiveEvents;

namespace BrisaRa
{
    /// <summary>
    /// Keeps only the crown count, detached from the level object it was read from.
    /// </summary>
    public readonly struct PlayerLevelSnapshot
    {
        public int EarnedCrowns { get; }

        public PlayerLevelSnapshot(PlayerLevelDto playerlevel)
        {
            EarnedCrowns = playerlevel.EarnedCrowns;
        }
    }

    /// <summary>
    /// Point-in-time view of wallet, level, live event and challenges. Debug snapshots fill only
    /// one member and leave the others at their defaults.
    /// </summary>
    public class ServiceDataSnapshot
    {
        public WalletDto Wallet { get; private set; }

        public PlayerLevelSnapshot PlayerLevelSnapshot { get; private set; }

        public LiveEventData LiveEvent { get; set; }

        public BrisaRa.Challenges.ChallengesData ChallengesData { get; set; }

        /// <summary>
        /// Creates a snapshot of the current state of the profile services. Relies on
        /// all the services having been initialised up front.
        /// </summary>
        static public ServiceDataSnapshot CreateSnapshot()
        {
            ServiceDataSnapshot snapshot = new ServiceDataSnapshot();

            CatapultServices.CatapultServices services = CatapultServices.CatapultServices.Instance;

            // The wallet is copied, so later wallet updates do not change this snapshot.
            snapshot.Wallet = ((IWalletProvider)services.PlayerWalletService).Wallet.GetCopy();
            snapshot.PlayerLevelSnapshot = new PlayerLevelSnapshot(((IPlayerLevelProvider)services.PlayerLevelService).PlayerLevel);
            snapshot.LiveEvent = LiveEventsManager.Instance.GetActiveLiveEvent();
            // The active challenges object is kept as a reference, not a copy.
            snapshot.ChallengesData = Challenges.ChallengesManager.Instance.ActiveChallenges;

            return snapshot;
        }

        /// <summary>
        /// Debug mode of usage for creating a snapshot with an active 
        /// live event instead of using the real server data. 
        /// </summary>
        static public ServiceDataSnapshot CreateDebugLiveEventsSnapshot()
        {
            ServiceDataSnapshot snapshot = new ServiceDataSnapshot();
            // The return value is ignored; whatever the out value holds, null included, is stored.
            LiveEventsManager.Instance.TryToCreateCurrentLiveEventData(out var data);
            snapshot.LiveEvent = data;
            return snapshot;
        }

        /// <summary>
        /// Debug mode of usage for creating a snapshot with an active 
        /// challenges instead of using the real server data. 
        /// </summary>
        static public ServiceDataSnapshot CreateDebugChallengesSnapshot()
        {
            ServiceDataSnapshot snapshot = new ServiceDataSnapshot();
            Challenges.ChallengesManager.Instance.TryToCreateCurrentChallengesData(out var data);
            snapshot.ChallengesData = data;
            return snapshot;
        }
    }
}

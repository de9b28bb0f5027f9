/*
 * Owns the client's remote game services and drives their lifecycle in a fixed order.
 * CreateServices builds every service, passing shared ones such as the reward, wallet and season
 * services into those that depend on them. It wraps the season and level services in cheat
 * decorators and sets up both store services with their payment processors. RegisterServices then
 * attaches each service to a network connection, and LoadServices runs the startup loads one after
 * another. Both rely on CreateServices having run first, since the properties stay null until
 * then. The static Instance points at the most recently constructed object.
 */
using System;
using Catapult.Network.Gateway;
using Catapult.Network.RemoteServices;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using BrisaRa;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class CatapultServices : IGameServicesLoader, IDisposable
    {
        public static CatapultServices Instance { get; private set; }

        public IPlayerReportService PlayerReportService { get; private set; }
        public IPlayerProfileService PlayerProfileService { get; private set; }
        public IPlayerCosmeticsService PlayerCosmeticsService { get; private set; }
        public IPlayerDisconnectedService PlayerDisconnectedService { get; private set; }
        public IPlayerWalletService PlayerWalletService { get; private set; }
        public IPlayerSeasonService PlayerSeasonService { get; private set; }
        public IRewardService RewardService { get; private set; }
        public IEpisodeService EpisodeService { get; private set; }
        public IMatchmakingService MatchmakingService { get; private set; }
        public IMetricsService MetricsService { get; private set; }
        public IAchievementsService AchievementsService { get; private set; }
        public IPlayerLevelService PlayerLevelService { get; private set; }
        public IIdentityService IdentityService { get; private set; }
        public ILobbyService LobbyService { get; private set; }
        public IChallengesService ChallengesService { get; private set; }
        public ILiveEventsService LiveEventsService { get; private set; }
        public ISkillScoreService SkillScoreService { get; private set; }
        public IPlayerTargetService PlayerTargetService { get; private set; }
        public AbilityPointsService AbilityPointsService { get; private set; }
        public UGCLevelService UGCLevelService { get; private set; }
        /// <summary>
        /// The store remote services stay private: they are only registered on the connection and
        /// loaded through LoadStoreService and LoadSymphonyStoreService, while callers use the
        /// StoreService and SymphonyStoreService wrappers.
        /// </summary>
        private IStoreRemoteService _storeRemoteService;
        private ISymphonyStoreRemoteService _symphonyStoreRemoteService;

        public StoreService StoreService { get; private set; }
        public SymphonyStoreService SymphonyStoreService { get; private set; }
        public UnclaimedRewardsManager UnclaimedEpisodeRewardsManager { get; private set; }

        /// <summary>
        /// Not built in CreateServices; it is taken from the connection the first time
        /// RegisterServices runs.
        /// </summary>
        public Catapult.Network.Time.ITimeRemoteService TimeService { get; private set; }
        
        /// <summary>
        /// Private, and first in every sequence: created first, registered first and loaded first
        /// in LoadServices.
        /// </summary>
        private IPlayerBootService _playerBootService;
        
        public CatapultServices()
        {
            Instance = this;
        }

        public void CreateServices()
        {
            // Order matters where constructors take other services: RewardService must exist
            // before PlayerLevelService and EpisodeService, and PlayerProfileService before
            // LobbyService.
            _playerBootService = new PlayerBootService();
            PlayerProfileService = new PlayerProfileService();
            PlayerReportService = new PlayerReportService();
            PlayerCosmeticsService = new PlayerCosmeticsService();
            PlayerDisconnectedService = new PlayerDisconnectedService();
            PlayerWalletService = new PlayerWalletService();
            PlayerSeasonService = CreateSeasonService();
            RewardService = new RewardService();
            PlayerLevelService = CreatePlayerLevelService(RewardService);
            EpisodeService = new EpisodeRemoteService(PlayerWalletService, PlayerSeasonService, RewardService, PlayerLevelService);
            MatchmakingService = new MatchmakingService();
            MetricsService = new MetricsService();
            AchievementsService = new AchievementsService();
            IdentityService = new IdentityService();
            LobbyService = new LobbyService(PlayerProfileService);
            ChallengesService = new ChallengesService();
            LiveEventsService = new LiveEventsService();
            SkillScoreService = new SkillScoreService();
            PlayerTargetService = new PlayerTargetService(PlayerTargetSettings.ContentIdList);
            AbilityPointsService = new AbilityPointsService();
            UGCLevelService = new UGCLevelService();

            // Built after RewardService, because both store remote services and the
            // unclaimed-rewards manager take it as a dependency.
            CreateStoreService();
            UnclaimedEpisodeRewardsManager = new UnclaimedRewardsManager(RewardService);

            // Broadcast only after every service property has been assigned, so listeners reacting
            // to the event see them all set.
            Events.Broadcaster.Instance.Broadcast(new InitializeCatapultServicesEvent());
        }

        /// <summary>
        /// Wraps the plain season service in PlayerSeasonServiceCheatDecorator; the decorator, not
        /// the plain service, is what gets stored, registered and loaded.
        /// </summary>
        private IPlayerSeasonService CreateSeasonService()
        {
            IPlayerSeasonService playerSeasonService = new PlayerSeasonService();

            // decorate with cheat support
            playerSeasonService = new PlayerSeasonServiceCheatDecorator(playerSeasonService);

            return playerSeasonService;
        }

        /// <summary>
        /// Payment processors are keyed by payment DTO type. The two NoPaymentDto types come from
        /// different namespaces, which is why each is fully qualified.
        /// </summary>
        private void CreateStoreService()
        {
            _storeRemoteService = new EGSStoreRemoteService("primary", "kudos_top_ups", RewardService);

            _symphonyStoreRemoteService = new EGSSymphonyStoreRemoteService(RewardService);
            
            StoreService = new StoreService(_storeRemoteService);
            
            StoreService.RegisterProcessor(typeof(ItemPaymentDto), new ItemPaymentTransactionProcessor());
            StoreService.RegisterProcessor(typeof(FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto), new NoPaymentTransactionProcessor());
            
            SymphonyStoreService = new SymphonyStoreService(_symphonyStoreRemoteService);

            SymphonyStoreService.RegisterProcessor(typeof(ItemPurchaseDto), new SymphonyItemPaymentTransactionProcessor());
            SymphonyStoreService.RegisterProcessor(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto), new SymphonyNoPaymentTransactionProcessor());
        }

        /// <summary>
        /// Same decoration as the season service, applied to a level service built on the given
        /// reward service.
        /// </summary>
        private IPlayerLevelService CreatePlayerLevelService(IRewardService rewardService)
        {
            IPlayerLevelService playerLevelService = new PlayerLevelService(rewardService);

            // decorate with cheat support
            playerLevelService =  new PlayerLevelServiceCheatDecorator(playerLevelService);

            return playerLevelService;
        }

        /// <summary>
        /// ContinueWith subscribes to each next observable only after the previous one completes,
        /// and an error in any step ends the chain with that error. Each Load() method is invoked
        /// while the chain is built, but its observable is subscribed only in turn. The trailing
        /// ReturnUnit makes the sequence finish with a single Unit. Store services are not part of
        /// this chain.
        /// </summary>
        public IObservable<UniRx.Unit> LoadServices()
        {
            return  _playerBootService.Load()
                .ContinueWith(PlayerProfileService.Load())
                .ContinueWith(PlayerTargetService.Load())
                .ContinueWith(PlayerCosmeticsService.Load())
                .ContinueWith(PlayerWalletService.Load())
                .ContinueWith(PlayerSeasonService.Load())
                .ContinueWith(RewardService.Load())
                .ContinueWith(AchievementsService.Load())
                .ContinueWith(PlayerLevelService.Load())
                .ContinueWith(LobbyService.Load())
                .ContinueWith(ChallengesService.Load())
                .ContinueWith(LiveEventsService.Load())
                .ContinueWith(Observable.ReturnUnit());
        }

        /// <summary>
        /// Returns the store remote service's own load observable, which is kept separate from
        /// LoadServices.
        /// </summary>
        public IObservable<Catapult.Protocol.Message> LoadStoreService()
        {
            return _storeRemoteService.Load();
        }

        public IObservable<Catapult.Protocol.Message> LoadSymphonyStoreService()
        {
            return _symphonyStoreRemoteService.Load();
        }

        /// <summary>
        /// Registers every service created in CreateServices, including the private boot and store
        /// remote services; before CreateServices runs, these are all still null.
        /// </summary>
        public void RegisterServices(Catapult.Network.Connections.Decorator.NetConnectionDecorator connection)
        {
            connection.RegisterService(_playerBootService);
            connection.RegisterService(PlayerProfileService);
            connection.RegisterService(PlayerTargetService);
            connection.RegisterService(PlayerReportService);
            connection.RegisterService(PlayerCosmeticsService);
            connection.RegisterService(PlayerDisconnectedService);
            connection.RegisterService(PlayerWalletService);
            connection.RegisterService(PlayerSeasonService);
            connection.RegisterService(RewardService);
            connection.RegisterService(_storeRemoteService);
            connection.RegisterService(_symphonyStoreRemoteService);
            connection.RegisterService(EpisodeService);
            connection.RegisterService(MatchmakingService);
            connection.RegisterService(MetricsService);
            connection.RegisterService(AchievementsService);
            connection.RegisterService(PlayerLevelService);
            connection.RegisterService(LobbyService);
            connection.RegisterService(IdentityService);
            connection.RegisterService(ChallengesService);
            connection.RegisterService(LiveEventsService);
            connection.RegisterService(SkillScoreService);
            connection.RegisterService(AbilityPointsService);
            connection.RegisterService(UGCLevelService);

            // Fetched only on the first call; later calls with another connection keep the time
            // service from the first connection.
            if (TimeService == null)
            {
                TimeService = connection.GetService<Catapult.Network.Time.ITimeRemoteService>();
            }
        }

        /// <summary>
        /// Only the unclaimed-rewards manager is disposed; the null check covers Dispose being
        /// called before CreateServices.
        /// </summary>
        public void Dispose()
        {
            UnclaimedEpisodeRewardsManager?.Dispose();
        }
    }
}

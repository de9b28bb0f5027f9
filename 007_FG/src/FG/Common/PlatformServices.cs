/*
 * Holds the game's platform service implementations on a ScriptableObject asset. Init stores the
 * supplied services, initialises some of them and then publishes the instance through Current.
 * Several instance getters fall back to a default implementation created on first read when
 * nothing was supplied. Party and voice services live in static fields, so they are shared by
 * every instance; the setters store them and the static Retrieve methods hand them, defaulted
 * where needed, to an accessor object.
 */
using MIVAREX.Utility;
using System;
using UnityEngine;
using EvsaRa.Common;

namespace FG.Common
{
    // Some services need to be initialised so we do that at startup/here
    [CreateAssetMenu]
    public class PlatformServices : ScriptableObject
    {
        /// <summary>
        /// Success is 0 and Failure is 1, so a default-constructed result reads as Success with a
        /// null Message.
        /// </summary>
        public struct AsyncOperationResult
        {
            public enum ResultType
            {
                Success = 0,
                Failure
            }

            public ResultType Result;
            public string Message;
        }

        /// <summary>
        /// RetrievePartyPlatformServices calls these three methods in order: core party, invite
        /// hook, then native. The native service it passes may be null.
        /// </summary>
        public interface IPartyPlatformServiceAccessor
        {
            void RetrieveCorePartyPlatformService(PartyPlatformServiceBase partyPlatformService);
            
            void RetrieveCorePartyInviteHookService(ICorePartyInviteHookService corePartyInviteHookService);

            void RetrieveNativePartyPlatformService(PartyPlatformServiceBase partyPlatformService);
        }

        public interface IService
        {
            void Shutdown();
        }
        
        public interface IVoicePlatformServiceAccessor
        {
            void RetrieveCoreVoicePlatformService(IVoicePartyManager partyPlatformService);
        }

        /// <summary>
        /// Static, so values set through any instance are what the static Retrieve methods later
        /// hand out, even when Current is unset.
        /// </summary>
        private static PartyPlatformServiceBase _corePartyService;
        private static PartyPlatformServiceBase _nativePartyService;
        private static ICorePartyInviteHookService _corePartyInviteHookService;
        private static IVoicePartyManager _coreVoicePartyManager;

        /// <summary>
        /// Null until Init runs or a lazy getter below fills them in.
        /// </summary>
        private IIdentityProvider _identityProvider;
        private IAchievements _achievements;
        private IAntiCheatClientService _antiCheatClientService;
        private IRichPresence _richPresence;
        private ISanitiserService _sanitiserService;
        private IPlayerDetailsService _playerDetailsService;
        private IStatPlatformService _statPlatformService;
        private IPlatformInterface _platformInterfaceProvider;

        /// <summary>
        /// Reads the static field directly without a default, so it is null until
        /// SetCoreVoiceChatService or RetrieveVoicePlatformServices has run.
        /// </summary>
        public IVoicePartyManager VoicePartyManager => _coreVoicePartyManager;

        /// <summary>
        /// Assigned only as the last step of Init.
        /// </summary>
        public static PlatformServices Current { get; private set; }

        /// <summary>
        /// Creates a default provider on first read when none is set. Init passing null also lands
        /// here on the next read. The default is not given an Initialize call.
        /// </summary>
        public IIdentityProvider IdentityProvider
        {
            get
            {
                if (_identityProvider == null)
                {
                    _identityProvider = new DefaultIdentityProvider();
                }

                return _identityProvider;
            }
        }

        public IAchievements Achievements
        {
            get
            {
                if (_achievements == null)
                {
                    _achievements = new DefaultAchievements();
                }

                return _achievements;
            }
        }

        public IAntiCheatClientService AntiCheatClient
        {
            get
            {
                if (_antiCheatClientService == null)
                {
                    _antiCheatClientService = new DefaultAntiCheatClientService();
                }

                return _antiCheatClientService;
            }
        }

        public IRichPresence RichPresence
        {
            get
            {
                if (_richPresence == null)
                {
                    _richPresence = new DefaultRichPresence();
                }

                return _richPresence;
            }
        }

        /// <summary>
        /// No default: null until Init has run.
        /// </summary>
        public ISanitiserService SanitiserService => _sanitiserService;

        public IPlayerDetailsService PlayerDetailsService => _playerDetailsService;

        public IStatPlatformService StatPlatformService
        {
            get
            {
                if (_statPlatformService == null)
                {
                    _statPlatformService = new DefaultStatPlatformService();
                }

                return _statPlatformService;
            }
        }

        /// <summary>
        /// Set only by Init, and may be null there, so callers need a null check.
        /// </summary>
        public INativeStore NativeStore { get; private set; }

        public IPlatformInterface PlatformInterfaceProvider
        {
            get
            {
                if (_platformInterfaceProvider == null)
                {
                    _platformInterfaceProvider = new DefaultPlatformInterface();
                }

                return _platformInterfaceProvider;
            }
        }

        /// <summary>
        /// Returns false unless Init receives a non-null delegate. The delegate is run again on
        /// every read of SkipSplash rather than cached.
        /// </summary>
        private Func<bool> _shouldSkipSplash = () => false;
        public bool SkipSplash => _shouldSkipSplash();

        /// <summary>
        /// achievements and statPlatformService have Initialize called on them without a null
        /// check, so they must be non-null. nativeStore and platformInterfaceProvider may be null.
        /// Current is set last, so if any Initialize throws, Current keeps its previous value.
        /// </summary>
        public void Init(
            IIdentityProvider identityProvider,
            IAchievements achievements,
            INativeStore nativeStore,
            IRichPresence richPresence,
            IStatPlatformService statPlatformService,
            ISanitiserService sanitiserService,
            IPlatformInterface platformInterfaceProvider,
            Func<bool> skipSplash = null)
        {
            _identityProvider = identityProvider;
            _achievements = achievements;
            _achievements.Initialize();
            _richPresence = richPresence;
            _sanitiserService = sanitiserService;
            // Built from the same sanitiser, which may be null. Each Init creates a new one, and
            // its constructor registers debug event handlers again.
            _playerDetailsService = new PlayerDetailsService(sanitiserService);

            _statPlatformService = statPlatformService;
            _statPlatformService.Initialize();
            NativeStore = nativeStore;
            NativeStore?.Initialize();
            _platformInterfaceProvider = platformInterfaceProvider;
            _platformInterfaceProvider?.Initialize();

            if (skipSplash != null)
            {
                _shouldSkipSplash = skipSplash;
            }

            Current = this;
        }

        public void SetCorePartyService(PartyPlatformServiceBase partyService)
        {
            _corePartyService = partyService;
        }
        
        public void SetCoreVoiceChatService(IVoicePartyManager voicePartyManager)
        {
            _coreVoicePartyManager = voicePartyManager;
        }

        public void SetNativePartyService(PartyPlatformServiceBase partyService)
        {
            _nativePartyService = partyService;
        }

        public void SetCorePartyInviteHookService(ICorePartyInviteHookService corePartyInviteHookService)
        {
            _corePartyInviteHookService = corePartyInviteHookService;
        }

        /// <summary>
        /// Any previous service is shut down before it is replaced, including a default created by
        /// the AntiCheatClient getter. The new service must be non-null because Init is called on
        /// it.
        /// </summary>
        public void SetAntiCheatClientService(IAntiCheatClientService antiCheatClientService)
        {
            _antiCheatClientService?.Shutdown();
            _antiCheatClientService = antiCheatClientService;
            _antiCheatClientService.Init();
        }

        /// <summary>
        /// Only these three services are shut down. Reading the fields rather than the getters
        /// means no default is created just to be shut down.
        /// </summary>
        public void OnApplicationQuit()
        {
            _antiCheatClientService?.Shutdown();
            _identityProvider?.Shutdown();
            _statPlatformService?.Shutdown();
        }

        /// <summary>
        /// Defaults are created for the core party and invite hook services when unset and then
        /// kept in the static fields. The native service gets no default and can reach the accessor
        /// as null.
        /// </summary>
        public static void RetrievePartyPlatformServices(IPartyPlatformServiceAccessor accessor)
        {
            if (_corePartyService == null)
            {
                _corePartyService = new DefaultPartyPlatformService();
            }

            if (_corePartyInviteHookService == null)
            {
                _corePartyInviteHookService = new DefaultCorePartyInviteHookService();
            }

            accessor.RetrieveCorePartyPlatformService(_corePartyService);
            accessor.RetrieveCorePartyInviteHookService(_corePartyInviteHookService);
            accessor.RetrieveNativePartyPlatformService(_nativePartyService);
        }
        
        /// <summary>
        /// The default voice manager is stored, so later reads of VoicePartyManager return it too.
        /// </summary>
        public static void RetrieveVoicePlatformServices(IVoicePlatformServiceAccessor accessor)
        {
            if (_coreVoicePartyManager == null)
            {
                _coreVoicePartyManager = new DefaultVoicePartyManager();
            }

            accessor.RetrieveCoreVoicePlatformService(_coreVoicePartyManager);
        }

        public static string GetPlatformDevice()
        {
            return "PC";
        }
    }
}

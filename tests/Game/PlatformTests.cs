/*
 * Tests of the game's platform layer: sign-in to the platform and the credential handed to the
 * game-services login, friends and presence, party data, the native store and an unpaid purchase,
 * achievement unlocks, the debug menu manager, and remote images with their texture cache. Several
 * tests go through StartedPlatform, which starts the platform services and the platform manager,
 * signs in with a fresh developer credential, and puts the process-wide platform back on dispose.
 * The tests share process-wide singletons such as EOSManager.Instance, CMSLoader.Instance and
 * RemoteImagesManager.Instance, and several save what they change and restore it in a finally
 * block, often by reflection. Engine frames are advanced with EngineLoop.RunFrames or with
 * RunFramesUntil from ServicesSession, so asynchronous answers arrive before the assertions read
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using Catapult.Protocol;
using FG.Common;
using GameServices;
using PlayEveryWare.EpicOnlineServices;
using UniRx;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    /// <summary>The platform parts: sign-in through the platform, remote images and their cache.</summary>
    public class PlatformTests
    {
        /// <summary>The game's side of the game-services client: no content to fetch, no services of its own.</summary>
        private sealed class NoServices : IGameServicesLoader, IContentService
        {
            public void CreateServices() { }
            public void RegisterServices(NetConnectionDecorator connection) { }
            /// <summary>
            /// Both observables emit a single unit and complete at once, so the client's loading
            /// and content steps finish without any work.
            /// </summary>
            public IObservable<Unit> LoadServices() => Observable.ReturnUnit();
            public IObservable<Unit> DownloadContent(string url, string contentVersion, CancellationToken token = default) => Observable.ReturnUnit();
            public void Dispose() { }
        }

        /// <summary>A store launcher's sign-in that came without its exchange code.</summary>
        private sealed class ExchangeCodeWithoutCode : IIdentityProvider
        {
            /// <summary>
            /// Stays null until OnEOSLoginError is called, so the test can tell whether a failure
            /// was reported back to the identity provider, and with which result.
            /// </summary>
            public Epic.OnlineServices.Result? LoginError;
            public string DisplayName { get; set; }
            public LoginCredential.ICredentialProvider CreateCredentialProvider() => new EvsaRa.FGCommon.EOSBasicCredentialProvider(null);
            /// <summary>
            /// Emits one exchange-code credential whose token is empty; this is the input the
            /// sign-in is expected to refuse.
            /// </summary>
            public IObservable<Epic.OnlineServices.Auth.Credentials> GetNativeCredentials() =>
                Observable.Return(new Epic.OnlineServices.Auth.Credentials { Type = Epic.OnlineServices.Auth.LoginCredentialType.ExchangeCode, Token = "" });
            public void OnEOSLoginError(Epic.OnlineServices.Result result) => LoginError = result;
            public void Shutdown() { }
        }

        [Fact]
        public void AnExchangeCodeSignInWithoutItsCodeIsRefusedBeforeThePlatformIsAsked()
        {
            // Any user left signed in by an earlier test is logged out first, so the final
            // not-logged-in assertion reflects this attempt only.
            var signedIn = EOSManager.Instance.GetLocalUserId();
            if (signedIn != null)
            {
                var logout = new Epic.OnlineServices.Auth.LogoutOptions { LocalUserId = signedIn };
                EOSManager.Instance.GetEOSAuthInterface().Logout(ref logout, null, null);
            }
            var identity = new ExchangeCodeWithoutCode();
            Exception error = null;
            // Only the error callback records anything; if RunFramesUntil gives up before an error
            // arrives, the assertion below fails.
            EpicAccountsHelper.CreateEpicAccountsHelper(new CatapultGatewayConnection.Config(), identity).CheckEpicAccountStatus().Subscribe(_ => { }, e => error = e);

            Assert.True(RunFramesUntil(() => error != null));
            // The refusal reaches the subscriber as EOSNoExchangeCodeException and is also
            // reported to the identity provider as UnexpectedError.
            Assert.IsType<EvsaRa.FGCommon.EOSNoExchangeCodeException>(error);
            Assert.Equal(Epic.OnlineServices.Result.UnexpectedError, identity.LoginError);
            Assert.False(EOSUtils.IsLocalPlayerLoggedIn());
        }

        [Fact]
        public void PlatformSignInFromTheIdentityProviderIsTheCredentialTheGameServicesLoginUses()
        {
            using var session = new ServicesSession();
            var services = new NoServices();
            // The credential provider the game's login uses: it signs in to the platform through the identity
            // provider's native credentials, then hands on the platform's token.
            EpicAuthCredentialProvider credentialProvider = null;
            // The factory handed to StartSignIn stores the provider it builds, so the test can
            // later ask that same instance for the credential it would send.
            session.StartSignIn(services, services, config => credentialProvider = new EpicAuthCredentialProvider(config, new DefaultIdentityProvider()));
            // Waiting for Connected lets the platform sign-in finish before its token is read
            // below.
            Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected));

            Assert.True(EOSUtils.IsLocalPlayerLoggedIn());
            Assert.True(Gateway.TryGetAccountId(out string accountId));
            // The platform's access token for the local user is the value the sent credential must
            // carry.
            string platformToken = EOSManager.Instance.GetUserAuthTokenForAccountId(EOSManager.Instance.GetLocalUserId()).Value.AccessToken;
            LoginCredential sent = null;
            // The assertions read sent immediately after subscribing, so the credential must be
            // delivered synchronously for them to pass.
            credentialProvider.GetCredential().Subscribe(c => sent = c);
            Assert.Equal(EpicAccountsHelper.EOSCredentialTypeId, sent.CredentialTypeId);
            Assert.Equal(platformToken, sent.Value);
        }

        /// <summary>
        /// Used only by the debug menu test, to note when ImGui's native library cannot be loaded.
        /// </summary>
        private readonly ITestOutputHelper _output;

        public PlatformTests(ITestOutputHelper output) => _output = output;

        /// <summary>
        /// The start's platform layer (the platform services with the PC platform's pieces, and the platform manager's
        /// scene object), signed in to the platform: the party service set up as the party manager sets it up, then the
        /// sign-in and its end told as EpicAccountsHelper tells them (the gateway test above takes that path). Disposing
        /// puts the process's platform back.
        /// </summary>
        internal sealed class StartedPlatform : IDisposable, PlatformServices.IPartyPlatformServiceAccessor
        {
            /// <summary>
            /// Field initialisers run in declaration order, so the previous platform is captured
            /// before StartPlatform replaces it; Dispose writes it back.
            /// </summary>
            private readonly PlatformServices _previous = PlatformServices.Current;
            /// <summary>
            /// Initialisers run before the constructor body, so the platform is started and the
            /// manager instance read before the party service is retrieved.
            /// </summary>
            public readonly PlatformServices Services = Start.BootScene.StartPlatform();
            public readonly EOSManagerFG Manager = EOSManagerFG.Instance;

            public StartedPlatform()
            {
                // This object is the accessor, so the platform services call back into the
                // explicit interface methods below; only the core party service is kept.
                PlatformServices.RetrievePartyPlatformServices(this);
                // One frame runs so newly created scene objects get their start-up before login
                // begins.
                EngineLoop.RunFrames(1);
                // The developer token is unique per instance, built from a new GUID, so each
                // started platform signs in as a distinct player.
                var login = new Epic.OnlineServices.Auth.LoginOptions
                {
                    Credentials = new Epic.OnlineServices.Auth.Credentials { Type = Epic.OnlineServices.Auth.LoginCredentialType.Developer, Token = "player-" + Guid.NewGuid().ToString("N") },
                };
                // The login callback is ignored; completion is detected by polling the manager's
                // ids below.
                EOSManager.Instance.StartLoginWithLoginOptions(login, _ => { });
                // The login-completed event is broadcast by hand so the game's platform manager
                // reacts to this sign-in.
                Events.Broadcaster.Instance.Broadcast(new OnEOSLoginCompleted());
                // Waits until the manager's account id and product user id both match the
                // platform's local user, so the manager has taken up this sign-in and not an
                // earlier one.
                Assert.True(RunFramesUntil(() => EOSManagerFG.AccountID == EOSManager.Instance.GetLocalUserId() && EOSManagerFG.UserID != null && EOSManagerFG.UserID == EOSManager.Instance.GetProductUserId()));
            }

            private PartyPlatformServiceBase _party;
            public PartyPlatformServiceBase Party => _party;

            /// <summary>
            /// The core party service is stored and set up with null arguments; Dispose calls
            /// Shutdown on it, so Dispose relies on this callback having run.
            /// </summary>
            void PlatformServices.IPartyPlatformServiceAccessor.RetrieveCorePartyPlatformService(PartyPlatformServiceBase party) => (_party = party).Setup(null, null);
            /// <summary>
            /// The invite hook and the native party service are not kept.
            /// </summary>
            void PlatformServices.IPartyPlatformServiceAccessor.RetrieveCorePartyInviteHookService(ICorePartyInviteHookService hook) { }
            void PlatformServices.IPartyPlatformServiceAccessor.RetrieveNativePartyPlatformService(PartyPlatformServiceBase party) { }

            /// <summary>
            /// Shuts down the store and party service, clears the party, invite hook and voice chat
            /// services, writes the previous platform back through the Current property by
            /// reflection, then destroys the manager's object and clears its singleton so the next
            /// StartedPlatform builds a new one.
            /// </summary>
            public void Dispose()
            {
                Services.NativeStore.Shutdown();
                _party.Shutdown();
                Services.SetCorePartyService(null);
                Services.SetCorePartyInviteHookService(null);
                Services.SetCoreVoiceChatService(null);
                typeof(PlatformServices).GetProperty("Current").SetValue(null, _previous);
                UnityEngine.Object.DestroyImmediate(Manager.gameObject);
                EOSManagerFG.Instance = null;
            }
        }

        [Fact]
        public void FriendsAndTheirPresenceComeThroughTheFriendsService()
        {
            // Friends and presence are seeded on the platform before the platform is started; each
            // id is made unique with a GUID so runs do not collide.
            var friends = EOSManager.Instance.GetEOSFriendsInterface();
            var presence = EOSManager.Instance.GetEOSPresenceInterface();
            var ally = new Epic.OnlineServices.EpicAccountId("epic-ally-" + Guid.NewGuid().ToString("N"));
            var bo = new Epic.OnlineServices.EpicAccountId("epic-bo-" + Guid.NewGuid().ToString("N"));
            friends.AddFriend(null, ally, "Ally");
            friends.AddFriend(null, bo, "Bo");
            // Only Ally gets a presence here; Bo has none yet.
            presence.SetPresenceOf(ally, Epic.OnlineServices.Presence.Status.Online);

            using (var platform = new StartedPlatform())
            {
                var manager = platform.Manager;
                // The title screen tells of the game-services login; the online list is built from the friends service.
                Events.Broadcaster.Instance.Broadcast(new LoginSuccessfulEvent("account", false));
                var service = EOSFriendsService.Instance;
                // Waits until Bo, the second seeded friend, has its product user id resolved
                // before reading the list.
                Assert.True(RunFramesUntil(() => service.TryGetFriendByEpicAccountId(bo, out var f) && f.ProductUserId.Value != null));
                Assert.True(service.TryGetFriendByEpicAccountId(ally, out var allyData));
                Assert.Equal("Ally", (string)allyData.UserInfoData.DisplayName);
                bool known = false;
                // known is asserted right away, so for a friend already listed the answer comes
                // synchronously.
                service.IsKnownFriend(allyData.ProductUserId.Value).Subscribe(k => known = k);
                Assert.True(known);

                var online = manager.OnlineFriends;
                Assert.True(RunFramesUntil(() => online.AllFriends != null && online.AllFriends.ContainsKey(bo)));
                // Only Ally is Online, so the online list holds exactly one name and the count is
                // 1.
                Assert.Equal(new[] { "Ally" }, online.OnlineFriends.Select(f => f.DisplayName));
                Assert.Equal(1, online.OnlineFriendCount);

                // A friend made during the session comes through the friends service's update.
                var cy = new Epic.OnlineServices.EpicAccountId("epic-cy-" + Guid.NewGuid().ToString("N"));
                presence.SetPresenceOf(cy, Epic.OnlineServices.Presence.Status.Away);
                // Unlike the seeded friends, Cy is added for the local user, after sign-in.
                friends.AddFriend(EOSManager.Instance.GetLocalUserId(), cy, "Cy");
                EngineLoop.RunFrames(1); // its user info, asked for as it is added, answers as the platform ticks
                // Asked while its product id is still being looked up, the service waits for the lookup's answer
                // and then finds the friend by it.
                var mapping = new Epic.OnlineServices.Connect.GetExternalAccountMappingsOptions { AccountIdType = Epic.OnlineServices.ExternalAccountType.Epic, TargetExternalUserId = cy.ToString() };
                bool? cyKnown = null;
                // The product id passed in is whatever the platform's external account mapping for
                // Cy returns at this moment.
                service.IsKnownFriend(EOSManager.Instance.GetEOSConnectInterface().GetExternalAccountMapping(ref mapping)).Subscribe(k => cyKnown = k);
                Assert.Null(cyKnown);
                Assert.True(RunFramesUntil(() => cyKnown != null));
                Assert.True(cyKnown);
                // Cy's Away presence counts as online: Ally and Cy make the count 2.
                Assert.True(RunFramesUntil(() => online.OnlineFriendCount == 2));
                Assert.True(service.TryGetFriendByEpicAccountId(cy, out _));

                // A friend coming online joins the list once ready for invites.
                presence.SetPresenceOf(bo, Epic.OnlineServices.Presence.Status.Online, new Dictionary<string, string> { [EOSFriendPresence.IsReadyForInviteRecordKey] = "true" });
                // No frame runs after the presence change, so it must reach the online list
                // synchronously: Ally, Cy and Bo make 3.
                Assert.Equal(3, online.OnlineFriendCount);
                Assert.True(online.AllFriends[bo].IsReadyForInvites);
                presence.SetPresenceOf(ally, Epic.OnlineServices.Presence.Status.Offline);
                // With Ally offline the list holds Cy then Bo, in that order.
                Assert.Equal(new[] { "Cy", "Bo" }, online.OnlineFriends.Select(f => f.DisplayName));
            }
        }

        [Fact]
        public void PartyDataReadOutsideAPartyIsTheDefaultAskedFor()
        {
            using (var platform = new StartedPlatform())
            {
                // Signed in, in no party yet.
                var party = platform.Party;
                // Outside a party each read returns the default the caller passes: null for the
                // lobby code, 7 for GameMode, 0 for the member's GameState.
                Assert.Null(party.CurrentPartyId);
                Assert.Null(party.GetStringPartyData("PrivateLobbyCode"));
                Assert.Equal(7, party.GetIntPartyData("GameMode", 7));
                Assert.Equal(0, party.GetIntPartyMemberData(party.GetLocalPlayerId(), "GameState", 0));
            }
        }

        [Fact]
        public void ALinkedAccountsProfileKeepsItsPostalCodeAsSent()
        {
            foreach (string code in new[] { "SW1A 1AA", "02134" })
            {
                // A code with letters and a space and one with a leading zero must both come back
                // unchanged as text, so the zero of 02134 is not lost to a number.
                var profile = Newtonsoft.Json.JsonConvert.DeserializeObject<Amazon.PrimeGaming.UserProfileResponse>($"{{\"user_id\":\"user-1\",\"postal_code\":\"{code}\"}}");
                Assert.Equal(code, profile.PostalCode.ToString());
            }
        }

        /// <summary>Records every call the store's remote service gets.</summary>
        public class RemoteCalls : DispatchProxy
        {
            /// <summary>
            /// Method names in call order, shared by every interface method the proxy serves.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                Calls.Add(targetMethod.Name);
                // Returns a default instance for value-type results and null for void or reference
                // types, so any call returns without doing work.
                return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
            }
        }

        /// <summary>
        /// Discards every parser warning and error, ThrowException included, so parsing problems do
        /// not stop the test.
        /// </summary>
        private sealed class NoLog : Rennelor.Tools.ParsingUtils.ILogger
        {
            public void Warning(object message) { }
            public void WarningFormat(string format, params object[] args) { }
            public void Error(object message) { }
            public void ErrorFormat(string format, params object[] args) { }
            public void ThrowException(Exception exception) { }
        }

        public class IapContent
        {
            /// <summary>
            /// Receives the iaps entry of the test dictionary when the parser fills this object.
            /// </summary>
            public FG.Common.CMS.IapsData Iaps;
        }

        [Fact]
        public void NativeStoreListsThePlatformsOffersAndAnUnpaidPurchaseGrantsNothing()
        {
            // The content names each in-game purchase's offer on the platform store.
            Rennelor.Tools.ParsingUtils.ParsingUtils.Init(new NoLog(), new Rennelor.Tools.ParsingUtils.Unity3dParsingUtilsAssert());
            // Content in the parser's dictionary form: one purchase, coins_500, whose store entry
            // names the platform offer offer-500.
            var json = new Dictionary<string, object> { ["iaps"] = new Dictionary<string, object> { ["coins_500"] = new Dictionary<string, object> { ["egs"] = new Dictionary<string, object> { ["product_id"] = "offer-500" } } } };
            var content = new IapContent();
            var cache = new Rennelor.Tools.ParsingUtils.CMSReferenceCache();
            Rennelor.Tools.ParsingUtils.Parsing.ParseDictionariesParallel(content, json, cache, () => Rennelor.Tools.ParsingUtils.Parsing.CrossReferenceAll(content, cache));
            var loaderObject = new GameObject("cms");
            // The loader's object is inactive before the component is added, so its start-up code
            // does not run; its data and singleton are then set by reflection.
            loaderObject.SetActive(false);
            var loader = loaderObject.AddComponent<FG.Common.CMS.CMSLoader>();
            typeof(FG.Common.CMS.CMSLoader).GetProperty("CMSData").SetValue(loader, new FG.Common.CMS.FallGuysCMSData { Iaps = content.Iaps });
            typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, loader);

            var ecom = EOSManager.Instance.GetEOSEcomInterface();
            // A price of 499 with two decimal places is expected to be formatted as 4.99.
            ecom.AddOffer(new Epic.OnlineServices.Ecom.CatalogOffer { Id = "offer-500", TitleText = "500 coins", CurrencyCode = "USD", CurrentPrice64 = 499, DecimalPoint = 2 });
            // Started after the offer is added; it is disposed in finally together with the loader
            // singleton.
            var platform = new StartedPlatform();
            var store = (EGSNativeStore)platform.Services.NativeStore;
            try
            {
                // Waits until the store can format a USD price before prices are requested.
                Assert.True(RunFramesUntil(() => store.TryGetFormattedCurrencyPrice("USD", 1f, out _)));
                store.RequestIapProductPricesFromPlatform();
                Assert.True(store.IapProductPricesLoaded);
                Assert.True(store.TryGetIapProductPrice("coins_500", out string price));
                Assert.Contains("4.99", price);
                Assert.Equal("USD", store.ISOCurrencyCode);

                // The pass purchase goes through the platform's checkout, which nobody paid.
                var remote = DispatchProxy.Create<BrisaRa.CatapultServices.ISymphonyStoreRemoteService, RemoteCalls>();
                var symphony = new BrisaRa.CatapultServices.SymphonyStoreService(remote);
                // Purchases of the in-game purchase type are routed to the native store's
                // transaction processor.
                symphony.RegisterProcessor(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto), store.SymphonyIapTransactionProcessor);
                var product = new BrisaRa.CatapultServices.SymphonyFGProduct("store", "front", "section", "slot", "bundle",
                    new FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto { IapId = "coins_500" }, "coins_500");
                Exception error = null;
                int completed = 0;
                // completed counts emitted values; the unpaid checkout must end in
                // TransactionCancelledException and emit none.
                symphony.BeginPassTransaction(product, 0).Subscribe(_ => completed++, e => error = e);
                Assert.True(RunFramesUntil(() => error != null));
                Assert.IsType<BrisaRa.CatapultServices.Exceptions.TransactionCancelledException>(error);
                Assert.Equal(0, completed);
                // Neither an entitlement sync nor a purchase reached the game services.
                Assert.Empty(((RemoteCalls)(object)remote).Calls);
            }
            finally
            {
                // The platform is disposed first, then the loader singleton is cleared and its
                // object destroyed, so later tests do not see this content.
                platform.Dispose();
                typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, null);
                UnityEngine.Object.DestroyImmediate(loaderObject);
            }
        }

        // An achievement the content keeps out of custom games is still unlocked on the platform in a public game.
        [Fact]
        public void AchievementKeptOutOfCustomGamesIsUnlockedInAPublicGame()
        {
            // The static achievements flag and the shows manager's selected mode are saved here,
            // overwritten below, and restored in finally.
            PropertyInfo enabled = typeof(BrisaRa.PlayerTargetSettings).GetProperty("AchievementsEnabled");
            bool wasEnabled = (bool)enabled.GetValue(null);
            PropertyInfo mode = typeof(BrisaRa.ShowsManager).GetProperty("SelectedGameMode");
            object previousMode = mode.GetValue(BrisaRa.ShowsManager.Instance);
            var achievement = new FG.Common.CMS.Achievement();
            // With the achievement kept out of custom games, a Public game mode is what the unlock
            // depends on.
            typeof(FG.Common.CMS.Achievement).GetProperty("EnabledInCustomGames").SetValue(achievement, false);
            var achievements = ScriptableObject.CreateInstance<FG.Common.Definition.AchievementsSO>();
            achievements.Init(new FG.Common.CMS.AchievementsData { ["win_a_round"] = achievement });
            var managerObject = new GameObject("achievements");
            // The object stays inactive so the manager's start-up code does not run before its
            // private fields are set.
            managerObject.SetActive(false);
            var manager = managerObject.AddComponent<AchievementManager>();
            Tests.UI.Fields.Set(manager, "_services", ScriptableObject.CreateInstance<PlatformServices>());
            Tests.UI.Fields.Set(manager, "_achievements", achievements);
            var unlocked = new List<FG.Common.CMS.Achievement>();
            // Each unlock appends the achievement, so the list shows both whether and how often it
            // was unlocked.
            manager.OnAchievementUnlocked += unlocked.Add;
            try
            {
                enabled.SetValue(null, true);
                mode.SetValue(BrisaRa.ShowsManager.Instance, BrisaRa.ShowsManager.GameMode.Public);

                // The parameter type array picks the private overload that takes the achievement's
                // key.
                typeof(AchievementManager).GetMethod("TryAwardAchievement", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                    .Invoke(manager, new object[] { "win_a_round" });

                Assert.Equal(new[] { achievement }, unlocked);
            }
            finally
            {
                enabled.SetValue(null, wasEnabled);
                mode.SetValue(BrisaRa.ShowsManager.Instance, previousMode);
                UnityEngine.Object.DestroyImmediate(managerObject);
                UnityEngine.Object.DestroyImmediate(achievements);
            }
        }

        [Fact]
        public void DebugMenuManagerRegistersTheMenusAndAKeyComboOpensOne()
        {
            bool drawable;
            // GetVersion calls into the native library; a DllNotFoundException marks drawing as
            // unavailable, and the test then checks only registration and opening.
            try { ImGuiNET.ImGui.GetVersion(); drawable = true; }
            catch (DllNotFoundException e) { drawable = false; _output.WriteLine($"ImGui's native library does not load on {System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture} ({e.Message}): the menus are registered and opened, their drawing is skipped."); }

            var debug = new GameObject("debug menus");
            // The object stays inactive while components and triggers are set, so the manager
            // first runs with its trigger list in place; ImGui starts disabled so the test can see
            // an open menu turn it on.
            debug.SetActive(false);
            var imgui = debug.AddComponent<ImGuiNET.Unity.DearImGui>();
            imgui.enabled = false;
            var manager = debug.AddComponent<DebugImguiMenuManager>();
            var replay = debug.AddComponent<DebugImguiReplayMenu>();
            var mobile = debug.AddComponent<DebugImguiMobileMenu>();
            // The scene's trigger list: Ctrl+R opens the replay menu, Ctrl+M the network one.
            var triggerType = typeof(DebugImguiMenuManager).GetNestedType("MenuTrigger", BindingFlags.NonPublic);
            var triggers = Array.CreateInstance(triggerType, 2);
            // Index 0 pairs Left Control with R for the replay menu, index 1 pairs Left Control
            // with M for the mobile menu.
            foreach (var (i, menu, key) in new[] { (0, (DebugImguiMenuBase)replay, KeyCode.R), (1, mobile, KeyCode.M) })
            {
                object trigger = Activator.CreateInstance(triggerType);
                triggerType.GetField("DebugMenu").SetValue(trigger, menu);
                triggerType.GetField("KeyCodeA").SetValue(trigger, KeyCode.LeftControl);
                triggerType.GetField("KeyCodeB").SetValue(trigger, key);
                triggers.SetValue(trigger, i);
            }
            typeof(DebugImguiMenuManager).GetField("_menuTriggers", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, triggers);
            var camera = new GameObject("main camera").AddComponent<Camera>();
            // The manager places ImGui over the main camera, so one tagged MainCamera has to
            // exist.
            camera.tag = "MainCamera";
            debug.SetActive(true);
            try
            {
                EngineLoop.RunFrames(1);
                // The registered list is static; the same reference is checked again after a menu
                // is disabled.
                var registered = (List<DebugImguiMenuBase>)typeof(DebugImguiMenuManager).GetField("_existingDebugMenus", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Contains(replay, registered);
                Assert.Contains(mobile, registered);
                Assert.False(replay.IsVisible);

                // The game had locked the cursor.
                Cursor.lockState = CursorLockMode.Locked;
                var keyboard = Rewired.ReInput.controllers.Keyboard;
                int ctrl = keyboard.ElementIdentifiers.First(e => e.name == "Left Control").id;
                int r = keyboard.ElementIdentifiers.First(e => e.name == "R").id;
                // Control is held across frames while R is tapped: pressed for one frame, then
                // released, so the combo is seen as one press.
                keyboard.SetValue(ctrl, 1f);
                EngineLoop.RunFrames(1);
                void TapR() { keyboard.SetValue(r, 1f); EngineLoop.RunFrames(1); keyboard.SetValue(r, 0f); }
                TapR();
                Assert.True(replay.IsVisible);
                Assert.False(mobile.IsVisible);
                // An open menu turns ImGui on over the main camera and frees the cursor.
                Assert.True(imgui.enabled);
                Assert.Equal(CursorLockMode.None, Cursor.lockState);
                if (drawable)
                {
                    // Two frames let ImGui draw; a rendered window count above zero shows the open
                    // menu was drawn.
                    EngineLoop.RunFrames(2);
                    Assert.True(ImGuiNET.ImGui.GetIO().MetricsRenderWindows > 0);
                }

                // The menu stays open until the combo is pressed again; with none open, ImGui is off and the cursor locked again.
                EngineLoop.RunFrames(2);
                Assert.True(replay.IsVisible);
                TapR();
                Assert.False(replay.IsVisible);
                Assert.False(imgui.enabled);
                Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
                keyboard.SetValue(ctrl, 0f);

                // A disabled menu leaves the manager's list.
                mobile.enabled = false;
                // No frame runs after disabling, so the menu must leave the static list at once.
                Assert.DoesNotContain(mobile, registered);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(debug);
                UnityEngine.Object.DestroyImmediate(camera.gameObject);
                // The cursor is left unlocked and visible whatever state the menu manager last
                // set.
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }

        [Fact]
        public void RemoteImageIsDownloadedOnceThenServedFromTheCacheAndAFailedDownloadCachesNothing()
        {
            // The image host is this machine: a loopback listener on a free port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string host = $"http://127.0.0.1:{port}/";
            byte[] image = { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 };
            int requests = 0;
            using var listener = new HttpListener();
            listener.Prefixes.Add(host);
            listener.Start();
            // The server loop runs on a pool thread, one request at a time; GetContext throws once
            // the listener stops, which ends the loop.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    // Interlocked is used because the server thread increments the count while the
                    // test thread reads it.
                    Interlocked.Increment(ref requests);
                    // Only /avatar.png returns bytes; every other path gets 404, which produces
                    // the failed download.
                    if (ctx.Request.Url.AbsolutePath == "/avatar.png") ctx.Response.OutputStream.Write(image, 0, image.Length);
                    else ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            });

            var manager = RemoteImagesManager.Instance;
            Texture2D first = null;
            bool firstDone = false;
            var handle = manager.GetTexture(host + "avatar.png", t => { first = t; firstDone = true; });
            // The first request starts a download rather than answering at once, so IsDownloading
            // is already true.
            Assert.True(manager.IsDownloading);
            Assert.True(RunFramesUntil(() => firstDone));
            Assert.NotNull(first);
            Assert.Equal(image, first.EncodeToJPG());
            Assert.Equal(1, manager.TextureCache.CachedTextureCount);

            // The second request is answered at once from the cache, without another download.
            Texture2D second = null;
            var handle2 = manager.GetTexture(host + "avatar.png", t => second = t);
            // second is checked with no frame run, so the cached answer came inside GetTexture,
            // and the server still counts a single request.
            Assert.Same(first, second);
            Assert.Equal(1, requests);

            // A failed download hands every waiting image null and caches nothing.
            Texture2D missing = first;
            bool missingDone = false;
            var handle3 = manager.GetTexture(host + "missing.png", t => { missing = t; missingDone = true; });
            Assert.True(RunFramesUntil(() => missingDone));
            Assert.Null(missing);
            Assert.Equal(1, manager.TextureCache.CachedTextureCount);
            Assert.False(manager.IsDownloading);

            // Each handle is deregistered so the shared manager keeps no callbacks from this test.
            manager.DeregisterHandle(handle);
            manager.DeregisterHandle(handle2);
            manager.DeregisterHandle(handle3);
            listener.Stop();
        }
    

        [Fact]
        public void UnusedTexturesAreEvictedOldestFirstOverTheLimitAndTexturesInUseNever()
        {
            // With both limits at 2: a and b are saved, then b is marked unused before a, so b is
            // the oldest unused; saving c brings the count to 3, one over, and b alone is evicted,
            // leaving a unused.
            var cache = new RuntimeMemoryTextureCache(new TextureCacheSettings { MaxCachedTextureCount = 2, MaxUnusedTextureCount = 2 });
            var a = new Texture2D(1, 1);
            cache.SaveToCache("a", a);
            cache.SaveToCache("b", new Texture2D(1, 1));
            cache.MarkTextureAsUnused("b");
            cache.MarkTextureAsUnused("a");
            Assert.Equal(2, cache.CachedTextureCount);

            // Over the limit: the texture unused longest goes first, and only until the limit holds.
            cache.SaveToCache("c", new Texture2D(1, 1));
            Assert.False(cache.TryGetFromCache("b", out _));
            Assert.Equal(new[] { "a" }, cache.NotUsedTextures);

            // A cache hit takes a texture back into use, and textures in use are never evicted,
            // even over the limit.
            Assert.True(cache.TryGetFromCache("a", out var hit));
            Assert.Same(a, hit);
            cache.SaveToCache("d", new Texture2D(1, 1));
            Assert.Equal(3, cache.CachedTextureCount);
            Assert.Empty(cache.NotUsedTextures);

            // Marked unused while over the limit, a texture goes at once.
            cache.MarkTextureAsUnused("c");
            Assert.False(cache.TryGetFromCache("c", out _));
            Assert.True(cache.TryGetFromCache("a", out _));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Epic.OnlineServices;
using FG.Common;
using FG.Common.CMS;
using PlayEveryWare.EpicOnlineServices;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;
using static Tests.UI.Fields;

namespace Tests.Game
{
    /// <summary>The party panel of the start's main menu (the sign-in and services of MatchmakingPartyTests).</summary>
    public sealed partial class MatchmakingPartyTests
    {
        [Fact]
        public void TheStartsPartyPanelInvitesAFriendWhoJoinsThenTheLocalPlayerLeavesForAPartyOfOne()
        {
            // The level scene's managers the party's figures' customisation handlers ask for (and the game's state view), kept
            // for the process: made before this test's singletons are noted, so that they do not go with them.
            MotorTests.MakeScene();
            MonoBehaviour[] singletons = Singletons();
            _server.TargetsMet.Add("settings_global.parties_enabled");
            _ = CatapultServicesManager.Instance;
            SignIn();
            // A friend of the player's, played by the test's own calls on the platform's stand-in.
            var friend = new EpicAccountId("epic-friend-" + Guid.NewGuid().ToString("N"));
            var friendProduct = new ProductUserId("puid-" + friend);
            EOSManager.Instance.GetEOSFriendsInterface().AddFriend(null, friend, "Friend");
            // The start's platform layer, the boot's party, name, customisation and sprite managers (the profile's audio settings loaded), input and the main menu's screens.
            PlatformServices previousPlatform = PlatformServices.Current;
            PlatformServices platform = Start.BootScene.StartPlatform();
            PlayerProfile previousProfile = GlobalGameStateClient.Instance.PlayerProfile;
            Set(GlobalGameStateClient.Instance, "_playerProfile", null);
            PlayerProfile profile = GlobalState().PlayerProfile;
            typeof(PlayerProfile).GetProperty(nameof(PlayerProfile.AudioSettings)).SetValue(profile, new BrisaRa.AudioSettings());
            MIVAREX.Utility.Singleton<PlayerNameManager>.Instance.Init(new DesktopPlayerNameDisplayLogic(profile), new ClientPartyMemberNameCache());
            object commonConfig = typeof(CustomisationManager).GetField("_commonConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(CustomisationManager.Instance);
            Set(CustomisationManager.Instance, "_commonConfig", ScriptableObject.CreateInstance<CommonConfig>());
            profile.CustomisationSelections = CustomisationSelections.FromLoadoutDto(_services.PlayerCosmeticsService.Loadout, -1); // the signed-in player's loadout
            Set(new GameObject("SpriteManager").AddComponent<SpriteManager>(), "_platformIcons", ScriptableObject.CreateInstance<FG.Common.Definition.PlatformIconsSO>());
            // The start's content, loaded as by the time the main menu opens.
            CMSLoader cms = CMSLoader.Instance;
            object[] contentStatics = s_ContentStatics.Select(f => f.GetValue(null)).ToArray();
            var party = new GameObject("party");
            LoadContent(party, System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "settings", "content.json")));
            party.SetActive(false);
            var manager = party.AddComponent<PartyStateManager>();
            Set(manager, "_playerProfile", profile);
            // The friend's outfit, a colour the game ships.
            var colour = ScriptableObject.CreateInstance<ColourOption>();
            colour.name = "friend_colour";
            Set(colour, "_itemId", colour.name);
            colour.primaryColour = Color.magenta;
            var cosmetics = ScriptableObject.CreateInstance<FG.Content.Cosmetics.CosmeticsConfig>();
            cosmetics.colourOptions.Add(colour);
            FG.Content.Cosmetics.CosmeticsConfig.ClearAllItemDatabaseUsingId();
            cosmetics.BuildItemDatabaseUsingId();
            // The main menu's party display and the party's figures, as the start's main menu makes them.
            var menu = new GameObject("main menu");
            menu.SetActive(false);
            var display = UnityEngine.Object.Instantiate(CustomiserStoreTests.StartPrefab<MainMenuPartyDisplay>("MainMenuPartyDisplay"), menu.transform);
            MainMenuFallGuy[] figures = Enumerable.Range(0, 4).Select(_ => (MainMenuFallGuy)typeof(Start.MainMenuScene).GetMethod("PartyFigure", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { menu.transform, 4 })).ToArray();
            display.SetData(figures);
            menu.SetActive(true);
            EngineLoop.RunFrames(1); // the figures start shown, as the main menu scene loads
            var exceptions = new List<string>();
            Application.LogCallback logged = (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Application.logMessageReceived += logged;
            // The start's pad (the controller last used), then the boot's input manager and event system.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            var screens = new StartScreens(typeof(PartyMenuViewModel), typeof(PartyMenuCollapsedViewModel), typeof(ScrimViewModel), typeof(ModalMessagePopupViewModel));
            try
            {
                party.SetActive(true);
                EngineLoop.RunFrames(1);
                var login = new Epic.OnlineServices.Auth.LoginOptions { Credentials = new Epic.OnlineServices.Auth.Credentials { Type = Epic.OnlineServices.Auth.LoginCredentialType.Developer, Token = "player-" + Guid.NewGuid().ToString("N") } };
                EOSManager.Instance.StartLoginWithLoginOptions(login, _ => { });
                Events.Broadcaster.Instance.Broadcast(new OnEOSLoginCompleted());
                Assert.True(RunFramesUntil(() => EOSManagerFG.UserID != null));
                RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0); // as the main menu state makes it

                // The main menu opens: the player's party is made, and the panel holds them.
                manager.OnEnterMainMenu();
                EngineLoop.RunFrames(1); // the panel's map, enabled as the menu opens, gives its actions from the next frame
                Assert.True(RunFramesUntil(() => manager.IsInParty()));
                var panel = (PartyMenuViewModel)manager.PartyMenu;
                var local = (PartyMenu.PartyMenuMemberItem)typeof(PartyMenuViewModel).GetField("_localMember", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                Assert.Equal(EOSManager.Instance.GetProductUserId().ToString(), (string)local.Member.Id);
                var remotes = (List<PartyMenu.PartyMenuMemberItem>)typeof(PartyMenuViewModel).GetField("_remoteMembers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                display.RefreshPartyMainMenuDisplay(); // as the main menu shows

                // The party button opens the panel; down twice onto the invite slot, whose submit opens the friends overlay,
                // where the player invites the friend, who accepts.
                pad.Press(Start.Pad.PartyButton);
                Assert.True(panel.IsExpanded);
                pad.Press(Start.Pad.VerticalAxis, value: -1f);
                pad.Press(Start.Pad.VerticalAxis, value: -1f);
                pad.Press(Start.Pad.SubmitButton);
                Assert.Equal(Result.Success, EOSManager.Instance.GetEOSUIInterface().InviteFriend(friend));
                // Its client sets the member data a client sets as it joins (PartyDetails): its platform, accounts and state, and its outfit.
                static Epic.OnlineServices.Lobby.AttributeData Data(string key, Epic.OnlineServices.Lobby.AttributeDataValue value) => new() { Key = key, Value = value };
                Assert.NotNull(EOSManager.Instance.GetEOSLobbyInterface().AcceptInviteAs(friendProduct, Data("GameState", (long)PartyService.MemberGameState.NotReady),
                    Data("PlatformId", ClientBuildDetails.Platform), Data("PlatformAccountId", friend.ToString()), Data("NativePartyServiceId", "none"), Data("AccountId", "friend-account"),
                    Data("NetworkId", "1F2E3D4C"), Data("Color", (int)MIVAREX.Utility.Crc32.Calc(colour.name))));
                Assert.True(RunFramesUntil(() => remotes[0].Member != null));
                Assert.Equal(friendProduct.ToString(), (string)remotes[0].Member.Id);
                Assert.True(manager.IsInPartyWithOthers());
                // The friend's figure on the main menu shows, dressed in the friend's outfit.
                Assert.True(RunFramesUntil(() => figures[1].isActiveAndEnabled));
                Assert.Same(colour, figures[1].CustomisationSelection.ColourOption);
                Assert.Equal(colour.primaryColour, figures[1].GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.GetColor("_AColor"));
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
                string joined = PartyId(manager);

                // From the player's own slot down past the friend and the invite slot, onto the leave button; its confirmation,
                // confirmed, leaves, and a party of one is made.
                var shown = new List<ModalMessageShowedEvent>();
                var handle = Events.Broadcaster.Instance.Register<ModalMessageShowedEvent>(shown.Add);
                pad.Press(Start.Pad.VerticalAxis, value: -1f);
                pad.Press(Start.Pad.VerticalAxis, value: -1f);
                pad.Press(Start.Pad.VerticalAxis, value: -1f);
                pad.Press(Start.Pad.SubmitButton);
                Events.Broadcaster.Instance.Deregister(handle);
                Assert.Equal("voice_leave_party", Assert.Single(shown).Data.Title);
                // Still open after the press that opened it; its OK is selected, and the next press confirms it.
                Assert.True(PopupManager.Instance.ActivePopup is { IsBeingRemoved: false });
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(RunFramesUntil(() => manager.IsInParty() && PartyId(manager) != joined));
                Assert.False(manager.IsInPartyWithOthers());
                Assert.All(remotes, r => Assert.Null(r.Member));
                Assert.Equal(EOSManager.Instance.GetProductUserId().ToString(), (string)local.Member.Id);
            }
            finally
            {
                Application.logMessageReceived -= logged;
                UnityEngine.Object.DestroyImmediate(menu);
                FG.Content.Cosmetics.CosmeticsConfig.ClearAllItemDatabaseUsingId();
                typeof(PartyStateManager).GetMethod("OnApplicationQuit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
                UnityEngine.Object.DestroyImmediate(party);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, null);
                Set(CustomisationManager.Instance, "_commonConfig", commonConfig);
                Set(GlobalGameStateClient.Instance, "_playerProfile", previousProfile);
                typeof(CMSLoader).GetProperty("Instance").SetValue(null, cms);
                for (int i = 0; i < s_ContentStatics.Length; i++) s_ContentStatics[i].SetValue(null, contentStatics[i]);
                screens.Dispose();
                pad.Dispose();
                input.Dispose();
                platform.NativeStore.Shutdown();
                platform.SetCorePartyService(null);
                platform.SetCorePartyInviteHookService(null);
                platform.SetCoreVoiceChatService(null);
                typeof(PlatformServices).GetProperty("Current").SetValue(null, previousPlatform);
                UnityEngine.Object.DestroyImmediate(EOSManagerFG.Instance.gameObject);
                EOSManagerFG.Instance = null;
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        private static string PartyId(PartyStateManager manager) =>
            ((PartyPlatformServiceBase)typeof(PartyStateManager).GetField("_corePartyService", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager)).CurrentPartyId;
    }
}

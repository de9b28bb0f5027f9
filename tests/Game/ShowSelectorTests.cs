using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.ShowSelector;
using BrisaRa.UI;
using FallGuys.Lobby.Protocol.Client;
using FG.Common;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    /// <summary>The main menu's show selector into a private lobby (the sign-in and services of MatchmakingPartyTests).</summary>
    public sealed partial class MatchmakingPartyTests
    {
        [Fact]
        public void TheStartsShowSelectorJoinsAPrivateLobbyByTheCodeTypedWithThePad()
        {
            MonoBehaviour[] singletons = Singletons();
            string me = SignIn();
            string code = _server.CreateLobbyAs("host", LobbyType.Private);
            var scene = new PrivateLobbyScene();
            // The start's pad (the controller last used), the boot's input manager (its menu map active) and the event system.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true); // as its start sets it in a client
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            ConnectEvent connect = null;
            var handle = Events.Broadcaster.Instance.Register<ConnectEvent>(e => connect = e);
            var parent = new GameObject("show selector parent");
            try
            {
                using (new StartScreens(typeof(ModalMessageWithInputFieldViewModel)))
                {
                    // The show selector as the start's main menu makes it, shown and focused as the menu displays it.
                    var selector = Object.Instantiate(CustomiserStoreTests.StartPrefab<ShowSelectorViewModel>("ShowSelectorPrefab"), parent.transform);
                    EngineLoop.RunFrames(2);
                    selector.OnGainFocus();
                    EngineLoop.RunFrames(1); // its buttons take no press on the frame they first update
                    // The shoulder button steps to the private lobbies tab, whose join button opens the code popup.
                    pad.Press(Start.Pad.PreviousTabButton);
                    Assert.True(selector.GetComponentInChildren<ShowSelectorPrivateLobbiesTabViewModel>().isActiveAndEnabled);
                    pad.Press(Start.Pad.SubmitButton);
                    var popup = Assert.IsType<ModalMessageWithInputFieldViewModel>(PopupManager.Instance.ActivePopup);
                    var field = (TMPro.TMP_InputField)typeof(ModalMessageWithInputFieldViewModel).GetField("_inputField", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
                    // Five letters leave OK disabled; the code, typed in full, is joined.
                    field.text = code.Substring(1);
                    pad.Press(Start.Pad.SubmitButton);
                    Assert.Null(connect);
                    field.text = code;
                    EngineLoop.RunFrames(1); // the popup enables OK as it updates
                    pad.Press(Start.Pad.SubmitButton);
                    Assert.NotNull(connect);
                    Assert.True(RunFramesUntil(() => PopupManager.Instance.ActivePopup == null)); // closed, its input maps given back
                }
                // The main menu state answers the connect with the private lobby state for the code: the lobby is joined.
                Assert.Equal((ShowsManager.GameMode.PrivateLobby, false, code), (ShowsManager.Instance.SelectedGameMode, ShowsManager.Instance.CreatePrivateLobbyAsHost, ShowsManager.Instance.PrivateLobbyEntryCode));
                scene.Enter(new StatePrivateLobby(scene.StateMachine, default, ShowsManager.Instance.CreatePrivateLobbyAsHost, ShowsManager.Instance.PrivateLobbyEntryCode));
                Assert.True(RunFramesUntil(() => _services.LobbyService.IsInLobby));
                Assert.Equal(new[] { "host", me }, _server.GetLobbyState(code).Members.Select(m => m.Id));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                Object.DestroyImmediate(parent);
                input.Dispose();
                pad.Dispose();
                scene.Dispose();
                ShowsManager.Instance.SetSelectedGameModeToPublic();
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        [Fact]
        public void APressHeldForSixFramesOpensTheCodePopupOnceAndThePadsBackClosesIt()
        {
            MonoBehaviour[] singletons = Singletons();
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true);
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            ConnectEvent connect = null;
            var handle = Events.Broadcaster.Instance.Register<ConnectEvent>(e => connect = e);
            var parent = new GameObject("show selector parent");
            try
            {
                using (new StartScreens(typeof(ModalMessageWithInputFieldViewModel)))
                {
                    var selector = Object.Instantiate(CustomiserStoreTests.StartPrefab<ShowSelectorViewModel>("ShowSelectorPrefab"), parent.transform);
                    EngineLoop.RunFrames(2);
                    selector.OnGainFocus();
                    EngineLoop.RunFrames(1);
                    pad.Press(Start.Pad.PreviousTabButton);
                    var lobbies = selector.GetComponentInChildren<ShowSelectorPrivateLobbiesTabViewModel>();
                    int opened = 0;
                    lobbies.GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(() => opened++);
                    // The join button's submit, held across the frame the popup's input map comes in, opens one popup.
                    pad.Press(Start.Pad.SubmitButton, 6);
                    Assert.Equal(1, opened);
                    Assert.IsType<ModalMessageWithInputFieldViewModel>(PopupManager.Instance.ActivePopup);
                    // The pad's back cancels it: the show selector's private lobbies tab again, no lobby joined.
                    pad.Press(Start.Pad.BackButton, 6);
                    Assert.True(RunFramesUntil(() => PopupManager.Instance.ActivePopup == null));
                    Assert.True(lobbies.isActiveAndEnabled);
                    Assert.Null(connect);
                }
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                Object.DestroyImmediate(parent);
                input.Dispose();
                pad.Dispose();
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }
    }
}

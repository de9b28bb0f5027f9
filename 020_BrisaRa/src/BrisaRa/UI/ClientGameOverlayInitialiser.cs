/*
 * Shows and wires up the in-game UI each time the client-overlay initialisation event is
 * broadcast, subscribing in Awake and unsubscribing in OnDestroy so the handler runs only while
 * this component exists.
 */
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrisaRa.UI {
  /// <summary>
  /// This class initialises the client overlay.
  /// </summary>
  public class ClientGameOverlayInitialiser : MonoBehaviour {
    private void Awake() {
      Events.Broadcaster.Instance.Register<InitialiseClientOverlayEvent>(Initialise);
    }

    private void OnDestroy() {
      Events.Broadcaster.Instance.Deregister<InitialiseClientOverlayEvent>(Initialise);
    }

    private void Initialise(InitialiseClientOverlayEvent evt) {
      InGameUiManager uiManager = BrisaRa.UI.Core.UIManager.Instance.ShowScreen<InGameUiManager>();
      uiManager.Initialise(evt.ClientGameManager, evt.TagManager);
      // The null-conditional call skips a null callback; the screen is handed back before the
      // options and report managers are set up.
      evt.UiManagerCallback?.Invoke(uiManager);
      InGameOptionsMenuManager.Instance.Init(evt.ClientGameManager);
      ReportManager.Instance.Initialize(evt.ClientGameManager);
    }
  }
}

/*
 * Carries the client game manager, tag manager and an optional callback that receives the created
 * in-game UI manager; the two managers are fixed at construction, while the callback is a public
 * field that can be reassigned.
 */
using System;
using Events;
using UnityEngine;

namespace BrisaRa.UI {
  /// <summary>
  /// Event to initialise the client overlay UI.
  /// </summary>
  public class InitialiseClientOverlayEvent : IEvent {
    public ClientGameManager ClientGameManager { get; }
    public Levels.Tag.TagManager TagManager { get; }
    public Action<InGameUiManager> UiManagerCallback;

    public InitialiseClientOverlayEvent(ClientGameManager clientGameManager, Levels.Tag.TagManager tagManager, Action<InGameUiManager> uiManagerCallback) {
      ClientGameManager = clientGameManager;
      TagManager = tagManager;
      UiManagerCallback = uiManagerCallback;
    }
  }
}

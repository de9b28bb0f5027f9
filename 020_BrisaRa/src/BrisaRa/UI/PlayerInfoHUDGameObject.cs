/*
 * Places player id-card UI by projecting each player's world indicator position through the level
 * camera, and is the HUD type chosen when neither motion blur nor depth of field is on. It
 * subscribes to the overlay initialisation event in Start, passing the event's game manager to the
 * base initialiser, and drops the subscription in OnDestroy.
 */
using UnityEngine;

namespace BrisaRa.UI {
  /// <summary>
  /// This class handles logic for processing PlayerInfo (id card UI) when the camera mode is non post processing
  /// </summary>
  public class PlayerInfoHUDGameObject : PlayerInfoHUDBase {
    private Events.EventSystem.Handle? _initialiseClientOverlayEventHandler;
    /********************************************************************
    * Unity Callbacks
    ********************************************************************/

    protected override void Start() {
      base.Start();
      // The stored handle stops a second Start from registering the handler twice.
      if(!_initialiseClientOverlayEventHandler.HasValue) {
        _initialiseClientOverlayEventHandler = Events.Broadcaster.Instance.Register<InitialiseClientOverlayEvent>(Initialise);
      }
    }

    private void Initialise(InitialiseClientOverlayEvent evt) {
      Initialise(evt.ClientGameManager);
    }

    /********************************************************************
    * Protected Methods
    ********************************************************************/

    protected override bool IsSelectedHudType() {
      // Without a profile or graphics settings this HUD type is chosen by default.
      if(_playerProfile == null || _playerProfile.GraphicsSettings == null) {
        return true;
      }
      return !_playerProfile.GraphicsSettings.UsingMotionBlur() && !_playerProfile.GraphicsSettings.UsingDepthOfField();
    }

    /// <summary>
    /// Calculates the new position of the player info UI element
    /// </summary>
    /// <param name="infoObj"></param>
    protected override void CalculatePosition(PlayerInfoHUDBase.PlayerInfo infoObj) {
      Vector3 playerPosition = _levelCamera.WorldToScreenPoint(infoObj.playerInfo.targetIndicatorWorldPos);
      // ScreenToWorldPoint reads z as distance from the camera, so the parent's local z sets the
      // depth of the returned point.
      playerPosition.z = infoObj.parentObject.transform.localPosition.z;
      Vector3 posWorld = _levelCamera.ScreenToWorldPoint(playerPosition);
      infoObj.playerInfo.transform.position = posWorld;

      // Zeroing local z keeps the card flat on its parent's plane while keeping the projected x
      // and y.
      Vector3 newPosition = infoObj.playerInfo.transform.localPosition;
      newPosition.z = 0;
      infoObj.playerInfo.transform.localPosition = newPosition;
    }

    protected override void OnDestroy() {
      base.OnDestroy();
      // Deregisters only if Start registered, then clears the handle so the check stays
      // consistent.
      if(_initialiseClientOverlayEventHandler.HasValue) {
        Events.Broadcaster.Instance.Deregister<InitialiseClientOverlayEvent>(Initialise);
        _initialiseClientOverlayEventHandler = null;
      }
    }
  }
}

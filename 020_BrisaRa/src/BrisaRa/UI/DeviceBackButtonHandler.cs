using Rewired;
using UnityEngine;

namespace BrisaRa.UI {
  /// <summary>
  /// Forwards the device back (escape) key to the custom controller's back button.
  /// </summary>
  public class DeviceBackButtonHandler : MonoBehaviour {
    /// <summary>
    /// Button slot on the custom controller that stands in for the device back key.
    /// </summary>
    private const int EscButtonIndex = 15;
    private bool _escButtonPressed;
    private CustomController _customController;

    private void Start() {
      Rewired.Player player = ReInput.players.GetPlayer(0);
      // Expects player 0 to own at least one custom controller; otherwise indexing throws.
      _customController = player.controllers.CustomControllers[0];
    }

    private void Update() {
      // GetKeyDown is true for one frame only, so the button reads as a single press.
      _escButtonPressed = Input.GetKeyDown(KeyCode.Escape);
      // Written every frame so that the button is cleared again on the frame after the press.
      _customController.SetButtonValue(EscButtonIndex, _escButtonPressed);
    }
  }
}

using UnityEngine;

namespace BrisaRa.UI.Core
{
    /// <summary>
    /// The component every screen carries beside its ScreenViewModel for fading the screen in and out;
    /// ScreenViewModel reports a screen that lacks it.
    /// </summary>
    public class ScreenFaderComponent : MonoBehaviour
    {
    }
}

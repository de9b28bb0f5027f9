/*
 * Shows and hides one debugger screen through the UI manager. A static field holds the shown
 * instance, so Show does nothing while that instance is set.
 */
using BrisaRa.UI.Core;
using MIVAREX.Utility;

namespace BrisaRa.UI
{
    
    
    public class SRDebuggerScreenViewModel : ScreenViewModel
    {
        private static SRDebuggerScreenViewModel _instance;

        public static void Show()
        {
            if (_instance == null)
            {
                // The screen is shown with the UI input map and takes focus.
                _instance = Singleton<UIManager>.Instance.ShowScreen<SRDebuggerScreenViewModel>(new ScreenMetaData
                {
                    RewiredMap = (int)REWIRED_ACTION_MAP.UI,
                    ShouldTakeFocus = true
                });
            }
        }

        public static void Hide()
        {
            if (_instance != null)
            {
                _instance.HideScreen();
                // Cleared so that the next Show creates a new screen.
                _instance = null;
            }
        }
    }
}

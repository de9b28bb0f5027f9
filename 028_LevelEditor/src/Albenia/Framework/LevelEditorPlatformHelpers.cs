namespace Albenia.Framework
{
    /// <summary>
    /// Input set-up shared by the editor states.
    /// </summary>
    public static class LevelEditorPlatformHelpers
    {
        /// <summary>
        /// After a state swaps its control maps, the joystick maps of the layout in use for this
        /// platform's controllers are switched on again alongside them.
        /// </summary>
        public static void ActivateJoystickMapForPlatform()
        {
            RewiredManager rewiredManager = RewiredManager.Instance;
            rewiredManager.SetJoystickLayout(rewiredManager.JoystickLayout);
        }
    }
}

namespace BrisaRa
{
    /// <summary>
    /// The quit button offered during a round (from the intro cameras until the round ends or the
    /// game goes back to the menu). It is shown only while the player's targets enable quitting
    /// anywhere.
    /// </summary>
    public static class QuitAnywhere
    {
        public static bool IsQuitButtonShown { get; private set; }

        public static void ShowQuitButton()
        {
            IsQuitButtonShown = PlayerTargetSettings.QuitAnywhereEnabled;
        }

        public static void HideQuitButton()
        {
            IsQuitButtonShown = false;
        }
    }
}

namespace BrisaRa
{
    /// <summary>
    /// The cycling newsfeed widget of the main menu; IsNewsfeedActive is true while it shows the newsfeed,
    /// which the main menu checks before it takes input.
    /// </summary>
    public class NewsfeedWidgetCycleViewModel
    {
        public static bool IsNewsfeedActive { get; set; }
    }
}

namespace BrisaRa
{
    public partial class SeasonScreenManager
    {
        /// <summary>
        /// Asks the season screen to go back to its main view (e.g. when a sub screen is closed).
        /// </summary>
        public struct ReturnToMainSeasonScreenEvent : Events.IEvent
        {
        }
    }
}

using Events;

namespace BrisaRa
{
    public partial class Newsfeed
    {
        /// <summary>
        /// Sent when the articles have been (re)built from the CMS data.
        /// </summary>
        public struct UpdatedEvent : IEvent
        {
        }

        /// <summary>
        /// Sent when an article, or all of them, has been marked as read.
        /// </summary>
        public struct ArticleReadEvent : IEvent
        {
        }
    }
}

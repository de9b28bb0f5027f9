/*
 * Records a shown popup's priority and type and decides whether a new request may replace it.
 */
namespace BrisaRa.UI
{
    public class PopupMessage
    {
        public enum Types
        {
            Regular,
            Blocking
        }

        public PopupMessagePriority Priority { get; private set; }
        public Types Type { get; private set; }

        public PopupMessage(PopupMessagePriority priority, Types type)
        {
			Priority = priority;
            Type = type;
        }

        public bool CanBeOverridenBy(PopupMessagePriority otherPriority, Types otherType)
        {
            // A blocking popup is never replaced, and a blocking request replaces any regular one.
            // Otherwise the newcomer needs a strictly higher priority, by the enum's underlying
            // values, except that two Default priorities may replace each other.
            if (Type == Types.Blocking)
            {
                return false;
            }
            else if (otherType == Types.Blocking)
            {
                return true;
            }

            return otherPriority > Priority ||
                   (otherPriority == PopupMessagePriority.Default && Priority == PopupMessagePriority.Default);
        }
    }
}

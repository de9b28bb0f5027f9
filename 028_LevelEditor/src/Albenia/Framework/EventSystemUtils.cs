using System.Collections.Generic;

namespace Albenia.Framework
{
    public static class EventSystemUtils
    {
        /// <summary>
        /// Deregisters every handle from the broadcaster and empties the list.
        /// </summary>
        public static void DeregisterAllHandles(List<Events.EventSystem.Handle> handles)
        {
            if (handles == null)
            {
                return;
            }

            foreach (Events.EventSystem.Handle handle in handles)
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }

            handles.Clear();
        }
    }
}

/*
 * Runs queued popup checks one at a time. Each delegate gets ExecuteNext as its callback:
 * returning true means it will call back later to continue, while returning false moves on at
 * once. Dequeuing consumes the queue, so it runs only once.
 */
using System;
using System.Collections.Generic;

namespace FG.Common
{
    public class PopupExecutionQueue
    {
        public delegate bool CheckDelegate(Action<bool> callback);
        
        Queue<CheckDelegate> _queue;
        
        public PopupExecutionQueue(params CheckDelegate[] queue)
        {
            _queue = new Queue<CheckDelegate>(queue);
        }

        /// <summary>
        /// Null delegates are dropped, and returning this lets calls be chained.
        /// </summary>
        public PopupExecutionQueue Enqueue(CheckDelegate checkDelegate)
        {
            if (checkDelegate != null)
                _queue.Enqueue(checkDelegate);
            return this;
        }

        public void StartExecution()
        {
            ExecuteNext(true);
        }

        void ExecuteNext(bool isOk)
        {
            if (_queue.Count > 0)
            {
                var current = _queue.Dequeue();

                // recursively execute next item in queue
                if (current == null || !current(ExecuteNext))
                    ExecuteNext(isOk);
            }
        }
    }
}

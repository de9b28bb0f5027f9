/*
 * Carries the evicted key to handlers of a capacity cache's RemovedFromCacheEvent; only the
 * constructor sets Key.
 */
using System;

namespace FG.Common
{
	public class RemovedFromCacheEventArgs<T> : EventArgs
	{
        public T Key { get; private set; }

		public RemovedFromCacheEventArgs(T key) 
		{
            Key = key;
		}
	}
}

using System;
using System.Collections;
using FG.Common.Loadables;
using MIVAREX.Utility;
using UnityEngine.Scripting;

namespace FG.Common
{
	public static class GCUtils
	{
		/// <summary>
		/// Triggers garbage collection and unloads unused assets
		/// </summary>
		public static void TryCleanMemory()
		{
			// Runs as a coroutine because unloading assets completes over several frames.
			CoroutineRunner.Instance.StartCoroutine(CleanUpRoutine());
		}
		
		/// <summary>
		/// Attempts either an incremental or blocking collect depending if the runtime option is selected
		/// </summary>
		public static void Collect()
		{
			if (GarbageCollector.isIncremental)
			{
				GarbageCollector.CollectIncremental(GarbageCollector.incrementalTimeSliceNanoseconds);
			}
			else
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Collects before the unload so unreferenced objects stop holding assets, and again
		/// afterwards to free what the unload released.
		/// </summary>
		public static IEnumerator CleanUpRoutine()
		{
			Collect();
			yield return LoadableAssetManager.Instance.UnloadUnusedAssets();
			Collect();
		}
	}
}

/*
 * Randomises each listed SeededRandomisable with a generator built from its list index and the
 * round seed, so the same seed and list order reproduce the same results. Inactive and missing
 * entries are skipped and reported, but they keep their index, so other entries' streams do not
 * shift. All outcomes are gathered into one log message.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
	public class SeededRandomisablesManager : FGBehaviour
	{
		[SerializeField]
		public List<SeededRandomisable> SeededRandomisables;

		public void RollSeededRandomisables()
		{			
			// A null list throws here.
			int SeededRandomisableCount = SeededRandomisables.Count;			
			string randomiserMessage = string.Empty;
			
			randomiserMessage += string.Format("[SeededRandomisablesManager] Handling Randomisation for {0} SeededRandomisable objects. \n", SeededRandomisableCount);

			for (int i = 0; i < SeededRandomisableCount; i++)
			{
				SeededRandomisable currentSeededRandomisable = SeededRandomisables[i];

				if (currentSeededRandomisable != null)
				{
					// activeSelf checks only the object's own flag, so an entry under an inactive
					// parent is still randomised.
					if (currentSeededRandomisable.gameObject.activeSelf)
					{
						// The stream comes from the entry's index, so reordering the list changes
						// which results each object gets.
						string result = currentSeededRandomisable.HandleRandomisation(FGRandom.Create((uint)i, GameState.RoundRandomSeed));

						randomiserMessage += string.Format("SeededRandomisable {0}: {1} \n", i, result);
					}
					else
					{
						randomiserMessage += string.Format("SeededRandomisable {0}: Avoiding randomisation in SeededRandomisable object as it is not active. \n", i);
					}
				}
				else
				{
					randomiserMessage += string.Format("SeededRandomisable {0}: SeededRandomisable object is missing. \n", i);

					GDbg.DebugLogWarning("Missing an expected SeededRandomisable object. Dirty then resave scene to regenerate SeededRandomisable list.");
				}
			}

			Debug.Log(randomiserMessage);
		}
	}
}

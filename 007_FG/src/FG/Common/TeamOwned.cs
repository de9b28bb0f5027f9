/*
 * Exposes a read-only team id set in the inspector, defaulting to 0.
 */
using UnityEngine;
namespace FG.Common
{
	public class TeamOwned : FGBehaviour
	{
		[SerializeField]            private int _teamId	= 0;
		public                  int TeamID => _teamId;
	}
}

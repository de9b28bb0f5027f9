/*
 * Event struct carrying the local grabbing controller and the grabbed GameObject.
 */
using UnityEngine;

namespace FG.Common.Character
{
	public struct OnLocalObjectGrab : Events.IEvent
	{
		public FallGuysCharacterController Self;
		public GameObject Target;
	}	
}

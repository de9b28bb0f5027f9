/*
 * Generic event carrying one MonoBehaviour instance of type T.
 */
using UnityEngine;
using Events;

namespace FG.Common
{
	public struct OnAwake<T> : IEvent where T : MonoBehaviour
	{
		public T obj;
	}
}

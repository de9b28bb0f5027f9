/*
 * Takes an untyped object payload through a write-only property.
 */
using UnityEngine;

namespace FG.Common
{
	public interface ISimpleNetworkedEventTarget
	{		
		object Payload { set; }
	}
}

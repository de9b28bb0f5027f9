/*
 * Pairs NetSerialise with NetDeserialise over NetworkWriter and NetworkReader; for a round trip,
 * reads must consume fields in the same order they were written.
 */
using UnityEngine.Networking;

namespace FG.Common.Network
{
	public interface ISerialisableRMI
	{
		void NetSerialise(NetworkWriter writer);
		void NetDeserialise(NetworkReader reader);
	}
}

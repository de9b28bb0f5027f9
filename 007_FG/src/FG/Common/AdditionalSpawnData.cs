/*
 * Base for extra spawn payloads that subclasses write to and read from network streams, and copy.
 */
using UnityEngine.Networking;

namespace FG.Common
{
	public abstract class AdditionalSpawnData : ICopyable<AdditionalSpawnData>
	{
		public abstract void Serialize(NetworkWriter writer);

		public abstract void Deserialize(NetworkReader reader);

		public abstract void CopyFrom(AdditionalSpawnData other);
	}
}

/*
 * Serializes and deserializes with Newtonsoft.Json through one shared settings object, whose
 * contract resolver requires every object property to be present in the JSON while still allowing
 * null values.
 */
using Newtonsoft.Json;

namespace Catapult.Network.Http.Serialization
{
	public class JsonDotNetSerializer : IJsonSerializer
	{
		private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings {
			ContractResolver = new HttpMessageJsonContractResolver()
		};

		public string Serialize<T>(T obj)
		{
			return JsonConvert.SerializeObject(obj, _serializerSettings);
		}

		public T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, _serializerSettings);
		}
	}
}

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Catapult.Network.Http.Serialization
{
	public class HttpMessageJsonContractResolver : DefaultContractResolver
	{
		/// <summary>
		/// Missing properties make deserialization throw, but null values are accepted, in every
		/// object contract.
		/// </summary>
		protected override JsonObjectContract CreateObjectContract(System.Type objectType)
		{
			var contract = base.CreateObjectContract(objectType);
			// Every json field must be present, though its value may be null
			contract.ItemRequired = Required.AllowNull;
			return contract;
		}
	}
}

/*
 * Carries one item as a Protocol Buffers message. Identifier, content ID and content type are
 * strings at fields 1 to 3, and the quantity is a plain varint at field 4. The strings start empty
 * and the quantity starts at 0.
 */
using System.ComponentModel;
using System.Diagnostics;
using Catapult.Shared.Protocol.Response;
using ProtoBuf;

namespace Catapult.Modules.Items.Protocol.Dtos;

[ProtoContract]
[DebuggerDisplay("{Id} / {ContentId}")]
public class ItemDto : Message
{
	[DefaultValue("")]
	[ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.Default)]
	public string Id { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(2, IsRequired = false, Name = "contentId", DataFormat = DataFormat.Default)]
	public string ContentId { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(3, IsRequired = false, Name = "contentType", DataFormat = DataFormat.Default)]
	public string ContentType { get; set; } = "";


	[DefaultValue(0)]
	[ProtoMember(4, IsRequired = false, Name = "quantity", DataFormat = DataFormat.TwosComplement)]
	public int Quantity { get; set; }

}

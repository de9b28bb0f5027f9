/*
 * Describes an added item as a Protocol Buffers message. The content ID is field 1, the content
 * type is field 2, and field 3 is a repeated list of ItemChangedDto entries. Both strings start
 * empty and the list starts empty, so a new instance has no null members.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Catapult.Shared.Protocol.Response;
using ProtoBuf;

namespace Catapult.Modules.Items.Protocol.Dtos;

[ProtoContract]
[DebuggerDisplay("{ContentId}")]
public class ItemAddedDto : Message
{
	[DefaultValue("")]
	[ProtoMember(1, IsRequired = false, Name = "contentId", DataFormat = DataFormat.Default)]
	public string ContentId { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(2, IsRequired = false, Name = "contentType", DataFormat = DataFormat.Default)]
	public string ContentType { get; set; } = "";


	[ProtoMember(3, IsRequired = false, Name = "changes", DataFormat = DataFormat.Default)]
	public List<ItemChangedDto> Changes { get; set; } = new List<ItemChangedDto>();

}

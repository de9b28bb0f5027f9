/*
 * Describes a removed item with the same members as ItemAddedDto plus an identifier, which takes
 * field 1. That pushes content ID, content type and the ItemChangedDto list to fields 2, 3 and 4.
 * The debugger view shows only the content ID. Members start empty, not null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Catapult.Shared.Protocol.Response;
using ProtoBuf;

namespace Catapult.Modules.Items.Protocol.Dtos;

[ProtoContract]
[DebuggerDisplay("{ContentId}")]
public class ItemRemovedDto : Message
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


	[ProtoMember(4, IsRequired = false, Name = "changes", DataFormat = DataFormat.Default)]
	public List<ItemChangedDto> Changes { get; set; } = new List<ItemChangedDto>();

}

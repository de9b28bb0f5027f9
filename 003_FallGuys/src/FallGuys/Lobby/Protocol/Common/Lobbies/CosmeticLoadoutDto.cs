/*
 * Holds a cosmetic loadout as ten string references, one per slot from upper and lower through to
 * plinth. They are serialized as Protocol Buffers fields 1 to 10 in declaration order. Every
 * reference starts as an empty string rather than null.
 */
using System.ComponentModel;
using System.Diagnostics;
using Catapult.Shared.Protocol.Response;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Common.Lobbies;

[ProtoContract]
[DebuggerDisplay("")]
public class CosmeticLoadoutDto : Message
{
	/// <summary>
	/// DefaultValue marks "" as the default, but the writer in ClientGeneratedProtoSerializer only
	/// skips null. An empty reference therefore still goes out as a zero-length field.
	/// </summary>
	[DefaultValue("")]
	[ProtoMember(1, IsRequired = false, Name = "upperContentReference", DataFormat = DataFormat.Default)]
	public string UpperContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(2, IsRequired = false, Name = "lowerContentReference", DataFormat = DataFormat.Default)]
	public string LowerContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(3, IsRequired = false, Name = "faceplateContentReference", DataFormat = DataFormat.Default)]
	public string FaceplateContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(4, IsRequired = false, Name = "colourSchemeContentReference", DataFormat = DataFormat.Default)]
	public string ColourSchemeContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(5, IsRequired = false, Name = "patternContentReference", DataFormat = DataFormat.Default)]
	public string PatternContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(6, IsRequired = false, Name = "punchlineContentReference", DataFormat = DataFormat.Default)]
	public string PunchlineContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(7, IsRequired = false, Name = "monolithicCostumeContentReference", DataFormat = DataFormat.Default)]
	public string MonolithicCostumeContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(8, IsRequired = false, Name = "nameplateContentReference", DataFormat = DataFormat.Default)]
	public string NameplateContentReference { get; set; } = "";


	[DefaultValue("")]
	[ProtoMember(9, IsRequired = false, Name = "nicknameContentReference", DataFormat = DataFormat.Default)]
	public string NicknameContentReference { get; set; } = "";


	/// <summary>
	/// Field 10 still fits a one-byte tag, (10 &lt;&lt; 3) | 2 = 82; field numbers from 16 upward
	/// would need two bytes.
	/// </summary>
	[DefaultValue("")]
	[ProtoMember(10, IsRequired = false, Name = "plinthContentReference", DataFormat = DataFormat.Default)]
	public string PlinthContentReference { get; set; } = "";

}

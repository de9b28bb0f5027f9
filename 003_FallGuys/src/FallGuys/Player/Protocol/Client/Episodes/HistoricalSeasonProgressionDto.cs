/*
 * Records fame at field 1 and, at field 2, a map from int keys to lists of
 * UnclaimedFameTierRewardDto. The serializer's KeyValuePair overloads encode each map entry as key
 * field 1 and value field 2.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Catapult.Shared.Protocol.Response;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Episodes;

[ProtoContract]
[DebuggerDisplay("")]
public class HistoricalSeasonProgressionDto : Message
{
	[DefaultValue(0)]
	[ProtoMember(1, IsRequired = false, Name = "fame", DataFormat = DataFormat.TwosComplement)]
	public int Fame { get; set; }


	[ProtoMember(2, IsRequired = false, Name = "unclaimedFameTierRewards", DataFormat = DataFormat.Default)]
	public Dictionary<int, List<UnclaimedFameTierRewardDto>> UnclaimedFameTierRewards { get; set; } = new Dictionary<int, List<UnclaimedFameTierRewardDto>>();

}

/*
 * Converts a set of protocol message types to and from the protobuf wire format, using one Write
 * and one Read overload per type. The types are PlayerOptionsDto, a Message envelope around it,
 * and Result wrappers that carry either a body or an ErrorDescription. Each Write emits a nested
 * object as a length-delimited field: it writes the field header first, then opens a sub-item,
 * calls the matching Write overload, and closes the sub-item with the token it got back. Each Read
 * loops over field headers until the reader returns 0. It creates the target object lazily without
 * running a constructor and registers it with NoteObject. Nested objects are handed to the
 * matching Read overload inside a StartSubItem/EndSubItem pair, and unknown fields are skipped.
 */
using System;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.Notifications;
using FallGuys.Match.Protocol.Client.Matches;
using FallGuys.Match.Protocol.Client.MatchStatus;
using FallGuys.Match.Protocol.Client.UpdateMatch;
using FallGuys.Player.Protocol.Client;
using FallGuys.Player.Protocol.Client.Wallet;
using FallGuys.Store.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Merges wire fields 1 to 4 into value, or into a new instance when value is null. Each field
	/// sets one nullable int, so a field missing from the input leaves that property as it was,
	/// which is null on a freshly created instance.
	/// </summary>
	private static PlayerOptionsDto Read(PlayerOptionsDto value, ProtoReader source)
	{
		int field;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which is what
		// stops the loop when this is called for a nested body.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
					if (value == null)
					{
						// GetUninitializedObject skips constructors and field initializers, so
						// every property starts at its default. NoteObject registers the new
						// instance with the reader before any field is assigned.
						PlayerOptionsDto playerOptionsDto = (PlayerOptionsDto)BclHelpers.GetUninitializedObject(typeof(PlayerOptionsDto));
						ProtoReader.NoteObject(playerOptionsDto, source);
						value = playerOptionsDto;
					}
					// Wrapping the value in int? lets a field that was sent as 0 read back as 0
					// instead of null. A value present on the wire is kept distinct from an absent
					// one.
					value.WinBuff = new int?(source.ReadInt32());
					continue;
				case 2:
					if (value == null)
					{
						PlayerOptionsDto playerOptionsDto2 = (PlayerOptionsDto)BclHelpers.GetUninitializedObject(typeof(PlayerOptionsDto));
						ProtoReader.NoteObject(playerOptionsDto2, source);
						value = playerOptionsDto2;
					}
					value.FirstGameOfTheDayDebuff = new int?(source.ReadInt32());
					continue;
				case 3:
					if (value == null)
					{
						PlayerOptionsDto playerOptionsDto3 = (PlayerOptionsDto)BclHelpers.GetUninitializedObject(typeof(PlayerOptionsDto));
						ProtoReader.NoteObject(playerOptionsDto3, source);
						value = playerOptionsDto3;
					}
					value.LossStreakDebuff = new int?(source.ReadInt32());
					continue;
				case 4:
					if (value == null)
					{
						PlayerOptionsDto playerOptionsDto4 = (PlayerOptionsDto)BclHelpers.GetUninitializedObject(typeof(PlayerOptionsDto));
						ProtoReader.NoteObject(playerOptionsDto4, source);
						value = playerOptionsDto4;
					}
					value.InactivityDebuff = new int?(source.ReadInt32());
					continue;
			}
			// A field number outside 1 to 4 falls out of the switch. The object is still created,
			// and SkipField consumes that field's payload so that the next ReadFieldHeader starts
			// on a real header.
			if (value == null)
			{
				PlayerOptionsDto playerOptionsDto5 = (PlayerOptionsDto)BclHelpers.GetUninitializedObject(typeof(PlayerOptionsDto));
				ProtoReader.NoteObject(playerOptionsDto5, source);
				value = playerOptionsDto5;
			}
			source.SkipField();
		}
		// When the input has no fields at all, for example an empty sub-item, a fresh instance is
		// still returned, so callers get a non-null result.
		if (value == null)
		{
			PlayerOptionsDto playerOptionsDto6 = (PlayerOptionsDto)BclHelpers.GetUninitializedObject(typeof(PlayerOptionsDto));
			ProtoReader.NoteObject(playerOptionsDto6, source);
			value = playerOptionsDto6;
		}
		return value;
	}

	/// <summary>
	/// Rejects any runtime type other than exactly Message&lt;PlayerOptionsDto&gt; before touching
	/// Body, so a derived class is not silently written as its base.
	/// </summary>
	private static void Write(Message<PlayerOptionsDto> value, ProtoWriter dest)
	{
		if (value.GetType() != typeof(Message<PlayerOptionsDto>))
		{
			ThrowUnexpectedSubtype(typeof(Message<PlayerOptionsDto>), value.GetType());
		}
		PlayerOptionsDto body = value.Body;
		// A null Body writes no bytes at all. Reading those empty bytes back yields an envelope
		// whose Body is left at its default.
		if (body == null)
		{
			return;
		}
		// Field 1 uses the length-delimited wire type because the body is a nested message. The
		// nested Write must run between StartSubItem and EndSubItem, and the token passed to
		// EndSubItem closes that same sub-item.
		ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
		SubItemToken token = ProtoWriter.StartSubItem(body, dest);
		Write(body, dest);
		ProtoWriter.EndSubItem(token, dest);
	}

	/// <summary>
	/// Passes the current Body into the PlayerOptionsDto overload, so a repeated field 1 merges
	/// into the object already read instead of replacing it.
	/// </summary>
	private static Message<PlayerOptionsDto> Read(Message<PlayerOptionsDto> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (value == null)
				{
					Message<PlayerOptionsDto> message = (Message<PlayerOptionsDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerOptionsDto>));
					ProtoReader.NoteObject(message, source);
					value = message;
				}
				PlayerOptionsDto body = value.Body;
				// StartSubItem limits the nested Read to this field's length, so the inner loop
				// sees header 0 at the sub-item's end and hands control back here.
				SubItemToken token = ProtoReader.StartSubItem(source);
				PlayerOptionsDto playerOptionsDto = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				PlayerOptionsDto playerOptionsDto2 = playerOptionsDto;
				if (playerOptionsDto2 != null)
				{
					// Storing the result back matters when Body was null, because the nested Read
					// then created a new instance that would otherwise be lost.
					value.Body = playerOptionsDto2;
				}
			}
			else
			{
				if (value == null)
				{
					Message<PlayerOptionsDto> message2 = (Message<PlayerOptionsDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerOptionsDto>));
					ProtoReader.NoteObject(message2, source);
					value = message2;
				}
				// Any field other than 1 is skipped after the envelope exists, so unknown data
				// neither fails the read nor leaves value null.
				source.SkipField();
			}
		}
		if (value == null)
		{
			Message<PlayerOptionsDto> message3 = (Message<PlayerOptionsDto>)BclHelpers.GetUninitializedObject(typeof(Message<PlayerOptionsDto>));
			ProtoReader.NoteObject(message3, source);
			value = message3;
		}
		return value;
	}

	/// <summary>
	/// Writes Body as field 1 and Error as field 2, each only when it is non-null. With Body null
	/// and Error set, only field 2 is emitted. With both set, both are emitted, and Read restores
	/// both. Unlike the Message writer, this one does no exact-type check.
	/// </summary>
	private static void Write(Result<MatchUpdateDto> value, ProtoWriter dest)
	{
		MatchUpdateDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Fields may arrive in any order and may repeat. Each occurrence of field 1 or 2 is merged
	/// into the Body or Error already held, through the matching overload.
	/// </summary>
	private static Result<MatchUpdateDto> Read(Result<MatchUpdateDto> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (value == null)
					{
						Result<MatchUpdateDto> result = (Result<MatchUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchUpdateDto>));
						ProtoReader.NoteObject(result, source);
						value = result;
					}
					MatchUpdateDto body = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The MatchUpdateDto overload reads only up to the end of this sub-item. The
					// EndSubItem that follows must use the same token so the outer reader resumes
					// just after field 1.
					MatchUpdateDto matchUpdateDto = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					MatchUpdateDto matchUpdateDto2 = matchUpdateDto;
					// The existing Body is replaced only when the nested Read returns an object. A
					// null return leaves Body as it was.
					if (matchUpdateDto2 != null)
					{
						value.Body = matchUpdateDto2;
						continue;
					}
					continue;
				}
				case 2:
				{
					if (value == null)
					{
						Result<MatchUpdateDto> result2 = (Result<MatchUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchUpdateDto>));
						ProtoReader.NoteObject(result2, source);
						value = result2;
					}
					ErrorDescription error = value.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					// The Error sub-item is read the same way as the body, through the
					// ErrorDescription overload, so its bytes are consumed in full before the next
					// header.
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						value.Error = errorDescription2;
						continue;
					}
					continue;
				}
			}
			// Unknown field numbers still force the wrapper to be created before SkipField. A
			// stream holding only unknown fields therefore yields an empty Result, not null.
			if (value == null)
			{
				Result<MatchUpdateDto> result3 = (Result<MatchUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchUpdateDto>));
				ProtoReader.NoteObject(result3, source);
				value = result3;
			}
			source.SkipField();
		}
		if (value == null)
		{
			Result<MatchUpdateDto> result4 = (Result<MatchUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchUpdateDto>));
			ProtoReader.NoteObject(result4, source);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Same layout as the other Result writers: body as field 1 and error as field 2, each
	/// length-delimited and written only when non-null.
	/// </summary>
	private static void Write(Result<GetMatchStatusQuery> value, ProtoWriter dest)
	{
		GetMatchStatusQuery body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Mirrors the other Result readers for a GetMatchStatusQuery body. Field 1 is merged through
	/// that type's overload and field 2 through the ErrorDescription overload.
	/// </summary>
	private static Result<GetMatchStatusQuery> Read(Result<GetMatchStatusQuery> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (value == null)
					{
						Result<GetMatchStatusQuery> result = (Result<GetMatchStatusQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetMatchStatusQuery>));
						ProtoReader.NoteObject(result, source);
						value = result;
					}
					GetMatchStatusQuery body = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					GetMatchStatusQuery getMatchStatusQuery = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					GetMatchStatusQuery getMatchStatusQuery2 = getMatchStatusQuery;
					if (getMatchStatusQuery2 != null)
					{
						value.Body = getMatchStatusQuery2;
						continue;
					}
					continue;
				}
				case 2:
				{
					if (value == null)
					{
						Result<GetMatchStatusQuery> result2 = (Result<GetMatchStatusQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetMatchStatusQuery>));
						ProtoReader.NoteObject(result2, source);
						value = result2;
					}
					ErrorDescription error = value.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						value.Error = errorDescription2;
						continue;
					}
					continue;
				}
			}
			if (value == null)
			{
				Result<GetMatchStatusQuery> result3 = (Result<GetMatchStatusQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetMatchStatusQuery>));
				ProtoReader.NoteObject(result3, source);
				value = result3;
			}
			// Keeps the reader aligned past fields this type does not define.
			source.SkipField();
		}
		if (value == null)
		{
			Result<GetMatchStatusQuery> result4 = (Result<GetMatchStatusQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetMatchStatusQuery>));
			ProtoReader.NoteObject(result4, source);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Body here is converted to int rather than null-checked, so field 1 is written on every call,
	/// even for the value 0. For 0 the bytes are header 0x08, which is field 1 shifted left by
	/// three with the varint wire type 0, followed by 0x00.
	/// </summary>
	private static void Write(Result<MatchStatus> value, ProtoWriter dest)
	{
		MatchStatus body = value.Body;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
		// The value is written as a plain Int32 varint, so the reader must cast it back from int,
		// as Read does.
		ProtoWriter.WriteInt32((int)body, dest);
		ErrorDescription error = value.Error;
		if (error != null)
		{
			// Error is still optional: it is written only when set, as length-delimited field 2.
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Field 1 holds a scalar integer instead of a sub-item, so no StartSubItem is needed for the
	/// body. The cast result is assigned directly, and a later field 1 overwrites an earlier one.
	/// </summary>
	private static Result<MatchStatus> Read(Result<MatchStatus> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (value == null)
					{
						Result<MatchStatus> result = (Result<MatchStatus>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatus>));
						ProtoReader.NoteObject(result, source);
						value = result;
					}
					// Whatever Int32 arrives is cast without a range check, so a number the sender
					// knows and this side does not passes through unchanged.
					MatchStatus body = (MatchStatus)source.ReadInt32();
					value.Body = body;
					continue;
				}
				case 2:
				{
					if (value == null)
					{
						Result<MatchStatus> result2 = (Result<MatchStatus>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatus>));
						ProtoReader.NoteObject(result2, source);
						value = result2;
					}
					// The error is read inside its own sub-item so that its length bounds the
					// nested ErrorDescription Read.
					ErrorDescription error = value.Error;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						value.Error = errorDescription2;
						continue;
					}
					continue;
				}
			}
			if (value == null)
			{
				Result<MatchStatus> result3 = (Result<MatchStatus>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatus>));
				ProtoReader.NoteObject(result3, source);
				value = result3;
			}
			source.SkipField();
		}
		if (value == null)
		{
			Result<MatchStatus> result4 = (Result<MatchStatus>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatus>));
			ProtoReader.NoteObject(result4, source);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a MatchStatusDto body and an optional error in the same field-1 and field-2 layout
	/// used by the other reference-type Result writers.
	/// </summary>
	private static void Write(Result<MatchStatusDto> value, ProtoWriter dest)
	{
		MatchStatusDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads the MatchStatusDto result by merging nested fields into the existing Body and Error.
	/// The wrapper is created on first need, so an empty input still returns a non-null Result.
	/// </summary>
	private static Result<MatchStatusDto> Read(Result<MatchStatusDto> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (value == null)
					{
						Result<MatchStatusDto> result = (Result<MatchStatusDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatusDto>));
						ProtoReader.NoteObject(result, source);
						value = result;
					}
					MatchStatusDto body = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Delegates to the MatchStatusDto overload within the sub-item bounds set just
					// above.
					MatchStatusDto matchStatusDto = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					MatchStatusDto matchStatusDto2 = matchStatusDto;
					if (matchStatusDto2 != null)
					{
						value.Body = matchStatusDto2;
						continue;
					}
					continue;
				}
				case 2:
				{
					if (value == null)
					{
						Result<MatchStatusDto> result2 = (Result<MatchStatusDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatusDto>));
						ProtoReader.NoteObject(result2, source);
						value = result2;
					}
					ErrorDescription error = value.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						value.Error = errorDescription2;
						continue;
					}
					continue;
				}
			}
			if (value == null)
			{
				Result<MatchStatusDto> result3 = (Result<MatchStatusDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatusDto>));
				ProtoReader.NoteObject(result3, source);
				value = result3;
			}
			source.SkipField();
		}
		if (value == null)
		{
			Result<MatchStatusDto> result4 = (Result<MatchStatusDto>)BclHelpers.GetUninitializedObject(typeof(Result<MatchStatusDto>));
			ProtoReader.NoteObject(result4, source);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes an InternalAccountNameDto body and an optional error, each as a length-delimited
	/// field that is omitted when null.
	/// </summary>
	private static void Write(Result<InternalAccountNameDto> value, ProtoWriter dest)
	{
		InternalAccountNameDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Reads the InternalAccountNameDto result with the same merge, skip and create-on-demand rules
	/// as the other Result readers in this class.
	/// </summary>
	private static Result<InternalAccountNameDto> Read(Result<InternalAccountNameDto> value, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					if (value == null)
					{
						Result<InternalAccountNameDto> result = (Result<InternalAccountNameDto>)BclHelpers.GetUninitializedObject(typeof(Result<InternalAccountNameDto>));
						ProtoReader.NoteObject(result, source);
						value = result;
					}
					InternalAccountNameDto body = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The current Body is passed in so its fields are updated in place, and the
					// returned object is stored back only when it is non-null.
					InternalAccountNameDto internalAccountNameDto = Read(body, source);
					ProtoReader.EndSubItem(token, source);
					InternalAccountNameDto internalAccountNameDto2 = internalAccountNameDto;
					if (internalAccountNameDto2 != null)
					{
						value.Body = internalAccountNameDto2;
						continue;
					}
					continue;
				}
				case 2:
				{
					if (value == null)
					{
						Result<InternalAccountNameDto> result2 = (Result<InternalAccountNameDto>)BclHelpers.GetUninitializedObject(typeof(Result<InternalAccountNameDto>));
						ProtoReader.NoteObject(result2, source);
						value = result2;
					}
					ErrorDescription error = value.Error;
					SubItemToken token2 = ProtoReader.StartSubItem(source);
					ErrorDescription errorDescription = Read(error, source);
					ProtoReader.EndSubItem(token2, source);
					ErrorDescription errorDescription2 = errorDescription;
					if (errorDescription2 != null)
					{
						value.Error = errorDescription2;
						continue;
					}
					continue;
				}
			}
			if (value == null)
			{
				Result<InternalAccountNameDto> result3 = (Result<InternalAccountNameDto>)BclHelpers.GetUninitializedObject(typeof(Result<InternalAccountNameDto>));
				ProtoReader.NoteObject(result3, source);
				value = result3;
			}
			// Skips any field number other than 1 or 2 after making sure the wrapper exists.
			source.SkipField();
		}
		if (value == null)
		{
			Result<InternalAccountNameDto> result4 = (Result<InternalAccountNameDto>)BclHelpers.GetUninitializedObject(typeof(Result<InternalAccountNameDto>));
			ProtoReader.NoteObject(result4, source);
			value = result4;
		}
		return value;
	}

	/// <summary>
	/// Writes a MatchDto body as field 1 and an optional error as field 2. A Result with neither
	/// set produces an empty sub-item, which the matching Read turns back into an empty Result.
	/// </summary>
	private static void Write(Result<MatchDto> value, ProtoWriter dest)
	{
		MatchDto body = value.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		ErrorDescription error = value.Error;
		if (error != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(error, dest);
			Write(error, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}
}

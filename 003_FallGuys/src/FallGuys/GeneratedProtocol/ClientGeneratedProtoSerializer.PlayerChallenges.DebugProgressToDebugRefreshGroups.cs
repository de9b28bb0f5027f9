/*
 * Converts the client's debug challenge commands, and the Catapult.Protocol.Message<T> envelopes
 * that carry them, to and from the protobuf wire format through protobuf-net's ProtoWriter and
 * ProtoReader. Most command types have a Write and a Read method, and each envelope type has a
 * matching pair. An envelope writes its Body as a length-delimited field 1 and hands the body to
 * the overload for the body's type; reading follows the same path in reverse. Read methods merge
 * into the instance they are given, or create one without running a constructor, and skip unknown
 * field numbers. Write methods reject subclasses of the exact type they handle.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;

using Player = FallGuys.Player;
	public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
		/// <summary>
		/// Writes the envelope of a progress-by-id command; the body itself is encoded by the Write
		/// overload that takes the body type. value must not be null, because GetType is called on
		/// it before anything else.
		/// </summary>
		private static void Write(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> value, ProtoBuf.ProtoWriter writer) {
			// The check compares exact runtime types, so a subclass of the envelope throws here
			// instead of being encoded with only the base layout.
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>), actualType);
			}

			// A null Body writes nothing at all, so the envelope encodes as zero bytes; reading
			// those bytes back gives an envelope whose Body is never assigned.
			Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand body1 = value.Body;
			if (body1 != null) {
				// The tag is (field << 3) | wire type, so field 1 with the length-delimited String
				// wire type (2) is written as the single byte 10.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				// StartSubItem and EndSubItem must be paired around the nested Write so the body's
				// byte length is written in front of its content; an unpaired call leaves the
				// length prefix wrong for everything after it.
				global::ProtoBuf.SubItemToken st1 = global::ProtoBuf.ProtoWriter.StartSubItem(body1, writer);
				Write(body1, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(st1, writer);
			}
		}
		/// <summary>
		/// Decodes an envelope by merging into value when the caller passes one, otherwise by
		/// creating a new one on the first field seen; the result is non-null even for empty input.
		/// </summary>
		private static Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> Read(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> value, ProtoBuf.ProtoReader reader) {
			int field;
			// The loop ends when ReadFieldHeader returns 0, which happens at the end of the
			// current sub-item or of the input, so a nested call stops at its own boundary.
			while ((field = reader.ReadFieldHeader()) > 0) {
				// Field numbers other than 1 are skipped whole, so data written with extra fields
				// still decodes; the instance is created first so skipping still yields an
				// envelope.
				if (field != 1) {
					if (value == null) {
						// GetUninitializedObject builds the object without running any constructor
						// or field initializer, and NoteObject registers it with the reader before
						// its fields are filled.
						Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> v2 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> v3 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// The current Body is passed into the nested Read, so a second field 1 in the same
				// input merges into the existing body instead of replacing it.
				Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand subValue4 = value.Body;
				// StartSubItem reads the length prefix and limits the nested Read to that many
				// bytes; EndSubItem then moves the reader past them so the envelope's loop resumes
				// at the next field.
				global::ProtoBuf.SubItemToken token4 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand obj5 = Read(subValue4, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, reader);
				Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand newVal4 = obj5;
				if (newVal4 != null) {
					value.Body = newVal4;
				}
			}
			// With no fields at all (for example a zero-length envelope), a fresh uninitialized
			// envelope is still created and registered so callers never receive null.
			if (value == null) {
				Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand> result = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Encodes ChallengeId as field 1; a null id is omitted, while an empty string is still
		/// written as tag 10 followed by length 0, so the two cases differ on the wire.
		/// </summary>
		private static void Write(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand), actualType);
			}

			// For ChallengeId "ab" the output is 10, 2 and then the two encoded characters.
			string value1 = value.ChallengeId;
			if (value1 != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(value1, writer);
			}
		}
		/// <summary>
		/// Decodes the complete-by-id command; each occurrence of field 1 overwrites ChallengeId,
		/// so when the input repeats the field the last value wins.
		/// </summary>
		private static Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand Read(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				// Any other field number is skipped, and an instance is still created so the
				// caller gets a command object.
				if (field != 1) {
					if (value == null) {
						Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand v2 = (Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand v3 = (Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// ReadString consumes the length prefix and that many bytes, leaving the reader at
				// the next tag.
				string newVal4 = reader.ReadString();
				if (newVal4 != null) {
					value.ChallengeId = newVal4;
				}
			}
			// Zero-length input leaves ChallengeId unassigned on a freshly created command.
			if (value == null) {
				Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand result = (Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Same envelope layout as the other Message&lt;T&gt; writers: the body goes in field 1 as
		/// a length-prefixed sub-message, and a null body produces no bytes.
		/// </summary>
		private static void Write(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>), actualType);
			}

			// A body whose ChallengeId is null encodes as zero bytes, so the envelope writes 10
			// followed by a length of 0.
			Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand body1 = value.Body;
			if (body1 != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.SubItemToken st1 = global::ProtoBuf.ProtoWriter.StartSubItem(body1, writer);
				Write(body1, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(st1, writer);
			}
		}
		/// <summary>
		/// Mirrors the envelope reader above for the complete-by-id command, merging each field 1
		/// into the current Body.
		/// </summary>
		private static Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> Read(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> v2 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> v3 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// Passing the existing Body lets the nested Read fill in the caller's object
				// instead of allocating a new one.
				Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand subValue4 = value.Body;
				global::ProtoBuf.SubItemToken token4 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				// If Body was null, the nested Read creates the command itself, even for a
				// zero-length sub-message.
				Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand obj5 = Read(subValue4, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, reader);
				Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand newVal4 = obj5;
				if (newVal4 != null) {
					value.Body = newVal4;
				}
			}
			if (value == null) {
				Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand> result = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Encodes Slot as field 1 with the varint wire type, written on every call including when
		/// Slot is 0.
		/// </summary>
		private static void Write(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand), actualType);
			}

			// Slot 3 encodes as the bytes 8 and 3; under protobuf varint rules a negative int is
			// sign-extended and takes ten bytes.
			int value1 = value.Slot;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(value1, writer);
		}
		/// <summary>
		/// Decodes the complete command; every field 1 assigns Slot, so a repeated field keeps the
		/// last value.
		/// </summary>
		private static Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand Read(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand v2 = (Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand v3 = (Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// ReadInt32 reads the varint written by WriteInt32 and converts it back to a
				// 32-bit value, so negative slots round-trip.
				int newVal4 = reader.ReadInt32();
				value.Slot = newVal4;
			}
			// When field 1 never appears, Slot is never assigned on the new instance.
			if (value == null) {
				Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand result = (Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Envelope writer for the complete command; because the body always writes its Slot field,
		/// a non-null body never encodes as an empty sub-message.
		/// </summary>
		private static void Write(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>), actualType);
			}

			// For a body with Slot 3 the envelope emits 10, 2, 8, 3: tag, sub-message length,
			// inner tag, value.
			Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand body1 = value.Body;
			if (body1 != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.SubItemToken st1 = global::ProtoBuf.ProtoWriter.StartSubItem(body1, writer);
				Write(body1, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(st1, writer);
			}
		}
		/// <summary>
		/// Envelope reader for the complete command; the length prefix read in StartSubItem bounds
		/// the nested Read to the body's bytes.
		/// </summary>
		private static Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> Read(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> v2 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> v3 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// A second field 1 merges into this same body, so its Slot ends up with the later
				// value.
				Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand subValue4 = value.Body;
				global::ProtoBuf.SubItemToken token4 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand obj5 = Read(subValue4, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, reader);
				Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand newVal4 = obj5;
				if (newVal4 != null) {
					value.Body = newVal4;
				}
			}
			if (value == null) {
				Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand> result = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Encodes GoalId as optional field 1 and Progress as field 2, in that order; Progress is
		/// always written, GoalId only when non-null.
		/// </summary>
		private static void Write(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand), actualType);
			}

			// With GoalId null and Progress 5 the output is only 16 and 5, because field 2 as a
			// varint gives the tag (2 << 3) | 0 = 16.
			string value1 = value.GoalId;
			if (value1 != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(value1, writer);
			}
			// Progress is written even when it is 0, so a decoded command receives an explicit
			// assignment of that value.
			int value2 = value.Progress;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(value2, writer);
		}
		/// <summary>
		/// Decodes fields in whatever order they arrive by switching on the field number, so input
		/// with Progress before GoalId reads the same; for a repeated field the last occurrence
		/// wins.
		/// </summary>
		private static Player.Protocol.Client.Challenges.DebugProgressChallengeCommand Read(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				// Each branch creates the instance before acting, so the first field seen of any
				// kind allocates the command.
				switch (field) {
					case 1: {

						if (value == null) {
							Player.Protocol.Client.Challenges.DebugProgressChallengeCommand v1 = (Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand));
							global::ProtoBuf.ProtoReader.NoteObject(v1, reader);
							value = v1;
						}
						// The null check only guards the assignment; GoalId keeps its previous
						// value unless a new string is read.
						string newVal4 = reader.ReadString();
						if (newVal4 != null) {
							value.GoalId = newVal4;
						}
						break;
					}
					// Field 2 is the varint Progress value, read back as a signed 32-bit int.
					case 2: {

						if (value == null) {
							Player.Protocol.Client.Challenges.DebugProgressChallengeCommand v1 = (Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand));
							global::ProtoBuf.ProtoReader.NoteObject(v1, reader);
							value = v1;
						}
						int newVal18 = reader.ReadInt32();
						value.Progress = newVal18;
						break;
					}
					// Unknown field numbers are skipped by their wire type so the rest of the
					// input still lines up.
					default: {

						if (value == null) {
							Player.Protocol.Client.Challenges.DebugProgressChallengeCommand v1 = (Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand));
							global::ProtoBuf.ProtoReader.NoteObject(v1, reader);
							value = v1;
						}
						reader.SkipField();
						break;
					}
				}
			}
			// An empty sub-message produces a command whose GoalId and Progress were never
			// assigned.
			if (value == null) {
				Player.Protocol.Client.Challenges.DebugProgressChallengeCommand result = (Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugProgressChallengeCommand));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Envelope writer for the progress command; for GoalId null and Progress 5 it emits 10, 2,
		/// 16, 5.
		/// </summary>
		private static void Write(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>), actualType);
			}

			Player.Protocol.Client.Challenges.DebugProgressChallengeCommand body1 = value.Body;
			if (body1 != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.SubItemToken st1 = global::ProtoBuf.ProtoWriter.StartSubItem(body1, writer);
				Write(body1, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(st1, writer);
			}
		}
		/// <summary>
		/// Envelope reader for the progress command, with the same merge and skip rules as the
		/// other envelope readers.
		/// </summary>
		private static Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> Read(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> v2 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> v3 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// The existing body is handed down, so a later field 1 can supply only GoalId and
				// keep the earlier Progress.
				Player.Protocol.Client.Challenges.DebugProgressChallengeCommand subValue4 = value.Body;
				global::ProtoBuf.SubItemToken token4 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				Player.Protocol.Client.Challenges.DebugProgressChallengeCommand obj5 = Read(subValue4, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, reader);
				Player.Protocol.Client.Challenges.DebugProgressChallengeCommand newVal4 = obj5;
				if (newVal4 != null) {
					value.Body = newVal4;
				}
			}
			if (value == null) {
				Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand> result = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// The refresh-all command has no fields, so after the type check nothing is written and
		/// the body encodes as zero bytes.
		/// </summary>
		private static void Write(Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand), actualType);
			}
		}
		/// <summary>
		/// Every field in the input is skipped; the loop only consumes bytes and creates the
		/// instance on the first field seen.
		/// </summary>
		private static Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand Read(Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand value, ProtoBuf.ProtoReader reader) {
			int fieldNumber;
			while ((fieldNumber = reader.ReadFieldHeader()) > 0) {

				if (value == null) {
					Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand v1 = (Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand));
					global::ProtoBuf.ProtoReader.NoteObject(v1, reader);
					value = v1;
				}
				reader.SkipField();
			}
			// The common case is zero-length input, which reaches this branch and returns a fresh
			// command.
			if (value == null) {
				Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand result = (Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Because the body writes nothing, a non-null body still produces 10 followed by length 0,
		/// while a null body produces no bytes, so the two cases stay distinct.
		/// </summary>
		private static void Write(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>), actualType);
			}

			Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand body1 = value.Body;
			if (body1 != null) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.SubItemToken st1 = global::ProtoBuf.ProtoWriter.StartSubItem(body1, writer);
				Write(body1, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(st1, writer);
			}
		}
		/// <summary>
		/// Reading 10, 0: field 1 is seen, StartSubItem reads a length of 0, the nested Read loop
		/// ends at once and returns a new command, which is assigned to Body.
		/// </summary>
		private static Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> Read(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> value, ProtoBuf.ProtoReader reader) {
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> v2 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
						global::ProtoBuf.ProtoReader.NoteObject(v2, reader);
						value = v2;
					}
					reader.SkipField();
					continue;
				}
				if (value == null) {
					Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> v3 = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
					global::ProtoBuf.ProtoReader.NoteObject(v3, reader);
					value = v3;
				}
				// Passing the existing body keeps its identity when the caller reads into an
				// envelope that already has one.
				Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand subValue4 = value.Body;
				global::ProtoBuf.SubItemToken token4 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand obj5 = Read(subValue4, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, reader);
				Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand newVal4 = obj5;
				if (newVal4 != null) {
					value.Body = newVal4;
				}
			}
			// Empty input yields an envelope whose Body is never assigned, which is how a null
			// body reads back.
			if (value == null) {
				Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand> result = (Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>));
				global::ProtoBuf.ProtoReader.NoteObject(result, reader);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Encodes ChallengeGroupIds as a repeated field 1, one tag and length-prefixed string per
		/// element rather than one packed block.
		/// </summary>
		private static void Write(Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand value, ProtoBuf.ProtoWriter writer) {
			global::System.Type actualType = value.GetType();
			if (actualType != typeof(Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand)) {
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand), actualType);
			}

			// A null list and an empty list both write nothing, so a reader sees the same bytes
			// for either.
			System.Collections.Generic.List<string> value1 = value.ChallengeGroupIds;
			if (value1 != null) {
				// Elements are written in list order, so ["a", "b"] gives 10, 1, the first
				// string's byte, then 10, 1, the second string's byte, and a reader appending each
				// occurrence keeps that order.
				foreach (string item in value1) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.ProtoWriter.WriteString(item, writer);
				}
			}
		}
	}

/*
 * Converts the gateway's content-update notification and analytics-event commands, along with the
 * Message wrappers that carry them, between objects and protobuf field streams; it also holds the
 * write side of the session-closed message. Each Write walks a type's properties in field-number
 * order and emits a header and value for each set field, nesting child objects inside
 * StartSubItem/EndSubItem pairs. Each Read loops over field headers, creates its target without
 * running constructors the first time it needs one, and dispatches on the field number. Message<T>
 * wrappers carry their body as field 1, so their Write and Read defer to the body's overloads, and
 * the batch command repeats field 1 once per event. Every Read returns a non-null object, even for
 * an empty stream, and skips unknown fields.
 */
using System;

using System.Collections.Generic;


using ProtoBuf;

using ProtoBuf.Meta;

using Catapult.Protocol;


using Catapult.Services.Gateway.Protocol.Client;




	/// <summary>
	/// Contains a pre-generated protobuf-net serializer for a selected set of message types
	/// </summary>
	/// <remarks>
	/// Code-generated type to avoid run-time reflection and IL generation for the types it contains.
	/// </remarks>
	public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
	{
		/// <summary>
		/// Reads a ContentUpdateNotification until ReadFieldHeader returns 0, which marks the end
		/// of this message or sub-item, merging into body_ when one is passed in. Fields 1, 2 and 4
		/// are strings and field 3 is a bool. Any other field number is skipped, so unknown fields
		/// don't stop the read.
		/// </summary>
		private static ContentUpdateNotification Read(ContentUpdateNotification body_, ProtoReader reader_)
		{
			int field;
			while ((field = reader_.ReadFieldHeader()) > 0)
			{
				string stringValue;
				if (field == 1)
				{
					if (body_ == null)
					{
						// The instance is created on first need with GetUninitializedObject, so no
						// constructor or field initializer runs. NoteObject then registers it with
						// the reader before any property is stored.
						ContentUpdateNotification result3 = (ContentUpdateNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(ContentUpdateNotification));
						ProtoReader.NoteObject(result3, reader_);
						body_ = result3;
					}
					stringValue = reader_.ReadString();
					// A null string leaves any earlier ContentUrl untouched, so a merged read only
					// overwrites what the stream actually carries.
					if (stringValue != null)
						body_.ContentUrl = stringValue;
				}
				else if (field == 2)
				{
					if (body_ == null)
					{
						ContentUpdateNotification result4 = (ContentUpdateNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(ContentUpdateNotification));
						ProtoReader.NoteObject(result4, reader_);
						body_ = result4;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						body_.ContentVersion = stringValue;
				}
				else if (field == 3)
				{
					if (body_ == null)
					{
						ContentUpdateNotification result5 = (ContentUpdateNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(ContentUpdateNotification));
						ProtoReader.NoteObject(result5, reader_);
						body_ = result5;
					}
					// The bool is assigned with no null check, so if field 3 appears twice, the
					// last value read wins.
					bool forceClientUpgrade = reader_.ReadBoolean();
					body_.ForceClientUpgrade = forceClientUpgrade;
				}
				else if (field == 4)
				{
					if (body_ == null)
					{
						ContentUpdateNotification result6 = (ContentUpdateNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(ContentUpdateNotification));
						ProtoReader.NoteObject(result6, reader_);
						body_ = result6;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						body_.ContentEtag = stringValue;
				}
				else
				{
					if (body_ == null)
					{
						ContentUpdateNotification result7 = (ContentUpdateNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(ContentUpdateNotification));
						ProtoReader.NoteObject(result7, reader_);
						body_ = result7;
					}
					// Even a skipped field forces the object to be created, so the result is
					// non-null once any field header has been seen.
					reader_.SkipField();
				}
			}

			// Covers an empty stream: when no field was read, the caller still gets a fresh
			// instance rather than null.
			if (body_ == null)
			{
				ContentUpdateNotification result8 = (ContentUpdateNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(ContentUpdateNotification));
				ProtoReader.NoteObject(result8, reader_);
				body_ = result8;
			}

			return body_;
		}


		/// <summary>
		/// Writes the wrapper as a single length-delimited field 1 holding the notification body. A
		/// null body writes nothing, which gives an empty message.
		/// </summary>
		private static void Write(Message<ContentUpdateNotification> message_, ProtoWriter dest_)
		{
			// Only the exact Message<ContentUpdateNotification> type is accepted. For a derived
			// type, ThrowUnexpectedSubtype raises an error instead of writing only the base
			// layout.
			if (message_.GetType() != typeof(Message<ContentUpdateNotification>))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<ContentUpdateNotification>), message_.GetType());
			}

			ContentUpdateNotification body = message_.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest_);
				// StartSubItem and EndSubItem bracket the nested write so the writer can produce
				// the body's length prefix for the field 1 header. They must stay paired with the
				// same token.
				SubItemToken token = ProtoWriter.StartSubItem(body, dest_);
				Write(body, dest_);
				ProtoWriter.EndSubItem(token, dest_);
			}
		}


		/// <summary>
		/// Reads the wrapper: field 1 is the nested notification, and any other field is skipped.
		/// </summary>
		private static Message<ContentUpdateNotification> Read(Message<ContentUpdateNotification> body_, ProtoReader reader_)
		{
			int field;
			while ((field = reader_.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (body_ == null)
					{
						Message<ContentUpdateNotification> result3 = (Message<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<ContentUpdateNotification>));
						ProtoReader.NoteObject(result3, reader_);
						body_ = result3;
					}
					// The current Body is passed down, so a repeated field 1 merges into the same
					// notification instead of replacing it. On the first occurrence, Body is
					// whatever the uninitialized wrapper holds.
					ContentUpdateNotification body = body_.Body;
					// StartSubItem limits the inner Read to the length-prefixed body, so its
					// ReadFieldHeader returns 0 at the body's end and this loop resumes after it.
					// EndSubItem must follow with the same token.
					SubItemToken token = ProtoReader.StartSubItem(reader_);
					ContentUpdateNotification contentUpdateNotification = Read(body, reader_);
					ProtoReader.EndSubItem(token, reader_);
					ContentUpdateNotification contentUpdateNotification2 = contentUpdateNotification;
					// The inner Read always returns an instance, so Body is set after every field
					// 1.
					if (contentUpdateNotification2 != null)
					{
						body_.Body = contentUpdateNotification2;
					}
				}
				else
				{
					if (body_ == null)
					{
						Message<ContentUpdateNotification> result4 = (Message<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<ContentUpdateNotification>));
						ProtoReader.NoteObject(result4, reader_);
						body_ = result4;
					}
					reader_.SkipField();
				}
			}

			if (body_ == null)
			{
				Message<ContentUpdateNotification> result5 = (Message<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<ContentUpdateNotification>));
				ProtoReader.NoteObject(result5, reader_);
				body_ = result5;
			}

			return body_;
		}


		/// <summary>
		/// Writes fields 1 to 11 in number order. Strings and ClientTimeLocal are omitted when
		/// null, but QueueDuration and ClientTimeUtc are always written, so a zero duration still
		/// takes a field on the wire.
		/// </summary>
		private static void Write(LogAnalyticsEventCommand message_, ProtoWriter dest_)
		{
			if (message_.GetType() != typeof(LogAnalyticsEventCommand))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(LogAnalyticsEventCommand), message_.GetType());
			}
			string eventType = message_.EventType;
			if (eventType != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest_);
				ProtoWriter.WriteString(eventType, dest_);
			}
			string eventProperties = message_.EventProperties;
			if (eventProperties != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest_);
				ProtoWriter.WriteString(eventProperties, dest_);
			}
			string appVersion = message_.AppVersion;
			if (appVersion != null)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, dest_);
				ProtoWriter.WriteString(appVersion, dest_);
			}
			string platform = message_.Platform;
			if (platform != null)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, dest_);
				ProtoWriter.WriteString(platform, dest_);
			}
			// Field 5 is a varint, and negative values are sign-extended. For example, 30 takes
			// one byte while -1 takes ten.
			int queueDuration = message_.QueueDuration;
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest_);
			ProtoWriter.WriteInt32(queueDuration, dest_);
			DateTime clientTimeUtc = message_.ClientTimeUtc;
			// ClientTimeUtc goes out as a length-delimited field 6 because
			// BclHelpers.WriteDateTime encodes the DateTime as its own small nested message. The
			// ReadDateTime call for field 6 in Read must stay matched to this.
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest_);
			ProtoBuf.BclHelpers.WriteDateTime(clientTimeUtc, dest_);
			// ClientTimeLocal is a surrogate object written through its own Write overload as
			// nested field 7, not as a plain value.
			Catapult.Protocol.DateTimeOffsetSurrogate clientTimeLocal = message_.ClientTimeLocal;
			if (clientTimeLocal != null)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, dest_);
				SubItemToken token = ProtoWriter.StartSubItem(clientTimeLocal, dest_);
				Write(clientTimeLocal, dest_);
				ProtoWriter.EndSubItem(token, dest_);
			}
			string eventId = message_.EventId;
			if (eventId != null)
			{
				ProtoWriter.WriteFieldHeader(8, WireType.String, dest_);
				ProtoWriter.WriteString(eventId, dest_);
			}
			string eventSource = message_.EventSource;
			if (eventSource != null)
			{
				ProtoWriter.WriteFieldHeader(9, WireType.String, dest_);
				ProtoWriter.WriteString(eventSource, dest_);
			}
			string userIdOverride = message_.UserIdOverride;
			if (userIdOverride != null)
			{
				ProtoWriter.WriteFieldHeader(10, WireType.String, dest_);
				ProtoWriter.WriteString(userIdOverride, dest_);
			}
			string pipeline = message_.Pipeline;
			if (pipeline != null)
			{
				ProtoWriter.WriteFieldHeader(11, WireType.String, dest_);
				ProtoWriter.WriteString(pipeline, dest_);
			}
		}


		/// <summary>
		/// Reads a LogAnalyticsEventCommand field by field, in whatever order the fields arrive.
		/// Each assignment touches only the property it names, so absent fields keep what the
		/// target, or the uninitialized object, already had.
		/// </summary>
		private static LogAnalyticsEventCommand Read(LogAnalyticsEventCommand message_, ProtoReader reader_)
		{
			int field;
			while ((field = reader_.ReadFieldHeader()) > 0)
			{
				string stringValue;
				if (field == 1)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result13 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result13, reader_);
						message_ = result13;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.EventType = stringValue;
				}
				else if (field == 2)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result14 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result14, reader_);
						message_ = result14;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.EventProperties = stringValue;
				}
				else if (field == 3)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result15 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result15, reader_);
						message_ = result15;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.AppVersion = stringValue;
				}
				else if (field == 4)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result16 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result16, reader_);
						message_ = result16;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.Platform = stringValue;
				}
				else if (field == 5)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result17 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result17, reader_);
						message_ = result17;
					}
					// ReadInt32 takes back the varint that WriteInt32 produced in Write. If field
					// 5 repeats, the earlier value is overwritten.
					int queueDuration = reader_.ReadInt32();
					message_.QueueDuration = queueDuration;
				}
				else if (field == 6)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result18 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result18, reader_);
						message_ = result18;
					}
					DateTime clientTimeUtc = ProtoBuf.BclHelpers.ReadDateTime(reader_);
					message_.ClientTimeUtc = clientTimeUtc;
				}
				else if (field == 7)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result19 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result19, reader_);
						message_ = result19;
					}
					// Unlike the scalar fields, field 7 merges: the current ClientTimeLocal is
					// handed to the surrogate's Read, so a second field 7 updates that object
					// instead of starting over.
					Catapult.Protocol.DateTimeOffsetSurrogate body = message_.ClientTimeLocal;
					SubItemToken token = ProtoReader.StartSubItem(reader_);
					Catapult.Protocol.DateTimeOffsetSurrogate dateTimeOffsetSurrogate = Read(body, reader_);
					ProtoReader.EndSubItem(token, reader_);
					Catapult.Protocol.DateTimeOffsetSurrogate dateTimeOffsetSurrogate2 = dateTimeOffsetSurrogate;
					if (dateTimeOffsetSurrogate2 != null)
					{
						message_.ClientTimeLocal = dateTimeOffsetSurrogate2;
					}
				}
				else if (field == 8)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result20 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result20, reader_);
						message_ = result20;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.EventId = stringValue;
				}
				else if (field == 9)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result21 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result21, reader_);
						message_ = result21;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.EventSource = stringValue;
				}
				else if (field == 10)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result22 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result22, reader_);
						message_ = result22;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.UserIdOverride = stringValue;
				}
				else if (field == 11)
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result23 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result23, reader_);
						message_ = result23;
					}
					stringValue = reader_.ReadString();
					if (stringValue != null)
						message_.Pipeline = stringValue;
				}
				else
				{
					if (message_ == null)
					{
						LogAnalyticsEventCommand result24 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
						ProtoReader.NoteObject(result24, reader_);
						message_ = result24;
					}
					reader_.SkipField();
				}
			}

			if (message_ == null)
			{
				LogAnalyticsEventCommand result25 = (LogAnalyticsEventCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventCommand));
				ProtoReader.NoteObject(result25, reader_);
				message_ = result25;
			}

			return message_;
		}


		/// <summary>
		/// Same wrapper layout as the notification message: the command body is nested as field 1,
		/// and a null body writes an empty message.
		/// </summary>
		private static void Write(Message<LogAnalyticsEventCommand> message_, ProtoWriter dest_)
		{
			if (message_.GetType() != typeof(Message<LogAnalyticsEventCommand>))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<LogAnalyticsEventCommand>), message_.GetType());
			}

			LogAnalyticsEventCommand body = message_.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest_);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest_);
				Write(body, dest_);
				ProtoWriter.EndSubItem(token, dest_);
			}
		}


		/// <summary>
		/// Reads the wrapper, passing the existing Body down so repeated field 1 entries merge into
		/// one command.
		/// </summary>
		private static Message<LogAnalyticsEventCommand> Read(Message<LogAnalyticsEventCommand> body_, ProtoReader reader_)
		{
			int field;
			while ((field = reader_.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (body_ == null)
					{
						Message<LogAnalyticsEventCommand> result3 = (Message<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LogAnalyticsEventCommand>));
						ProtoReader.NoteObject(result3, reader_);
						body_ = result3;
					}
					LogAnalyticsEventCommand body = body_.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader_);
					LogAnalyticsEventCommand logAnalyticsEventCommand = Read(body, reader_);
					ProtoReader.EndSubItem(token, reader_);
					LogAnalyticsEventCommand logAnalyticsEventCommand2 = logAnalyticsEventCommand;
					if (logAnalyticsEventCommand2 != null)
					{
						body_.Body = logAnalyticsEventCommand2;
					}
				}
				else
				{
					if (body_ == null)
					{
						Message<LogAnalyticsEventCommand> result4 = (Message<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LogAnalyticsEventCommand>));
						ProtoReader.NoteObject(result4, reader_);
						body_ = result4;
					}
					reader_.SkipField();
				}
			}

			if (body_ == null)
			{
				Message<LogAnalyticsEventCommand> result5 = (Message<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LogAnalyticsEventCommand>));
				ProtoReader.NoteObject(result5, reader_);
				body_ = result5;
			}

			return body_;
		}


		/// <summary>
		/// Writes the batch as one field 1 entry per command, in list order, each as a separately
		/// length-prefixed sub-message. A null list and an empty list both write nothing, so they
		/// look the same on the wire. For example, three commands produce three consecutive field 1
		/// entries.
		/// </summary>
		private static void Write(LogAnalyticsEventsCommand message_, ProtoWriter dest_)
		{
			if (message_.GetType() != typeof(LogAnalyticsEventsCommand))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(LogAnalyticsEventsCommand), message_.GetType());
			}
			List<LogAnalyticsEventCommand> analyticsEventCommands = message_.AnalyticsEventCommands;
			if (analyticsEventCommands != null)
			{
				// Adding to or removing from the list while it is being written makes MoveNext
				// throw.
				List<LogAnalyticsEventCommand>.Enumerator enumerator = analyticsEventCommands.GetEnumerator();
				while (enumerator.MoveNext())
				{
					LogAnalyticsEventCommand current = enumerator.Current;
					ProtoWriter.WriteFieldHeader(1, WireType.String, dest_);
					SubItemToken token = ProtoWriter.StartSubItem(current, dest_);
					Write(current, dest_);
					ProtoWriter.EndSubItem(token, dest_);
				}
			}
		}


		/// <summary>
		/// Rebuilds the batch: each field 1 entry becomes one LogAnalyticsEventCommand appended to
		/// AnalyticsEventCommands.
		/// </summary>
		private static LogAnalyticsEventsCommand Read(LogAnalyticsEventsCommand message_, ProtoReader reader_)
		{
			int field;
			while ((field = reader_.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (message_ == null)
					{
						LogAnalyticsEventsCommand result6 = (LogAnalyticsEventsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventsCommand));
						ProtoReader.NoteObject(result6, reader_);
						message_ = result6;
					}
					// An existing list is kept, so new entries are appended to it. result7 holds
					// the original reference, so the code can later tell whether a new list had to
					// be made.
					List<LogAnalyticsEventCommand> analyticsEventCommands = message_.AnalyticsEventCommands;
					List<LogAnalyticsEventCommand> result7 = analyticsEventCommands;
					if (analyticsEventCommands == null)
					{
						analyticsEventCommands = new List<LogAnalyticsEventCommand>();
					}

					// The do-while drains a run of consecutive field 1 entries. TryReadFieldHeader
					// consumes the next header only when it has this same field number; otherwise
					// it leaves that header for the outer loop. Three back-to-back entries are
					// read in one pass and appended in wire order.
					int fieldNumber = reader_.FieldNumber;
					do
					{
						List<LogAnalyticsEventCommand> list = analyticsEventCommands;
						SubItemToken token = ProtoReader.StartSubItem(reader_);
						// Each entry is read into a fresh object (null target), so items are never
						// merged with one another or with existing list members.
						LogAnalyticsEventCommand item = Read((LogAnalyticsEventCommand)null, reader_);
						ProtoReader.EndSubItem(token, reader_);
						list.Add(item);
					}
					while (reader_.TryReadFieldHeader(fieldNumber));

					// If the list already existed, result7 becomes null and nothing is reassigned,
					// since the items were added in place. Only a newly created list is stored on
					// the message. A later, non-adjacent field 1 finds that stored list and
					// appends to it.
					result7 = (((object)result7 == (object)analyticsEventCommands) ? null : analyticsEventCommands);
					if (result7 != null)
					{
						message_.AnalyticsEventCommands = result7;
					}
				}
				else
				{
					if (message_ == null)
					{
						LogAnalyticsEventsCommand result8 = (LogAnalyticsEventsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventsCommand));
						ProtoReader.NoteObject(result8, reader_);
						message_ = result8;
					}
					reader_.SkipField();
				}
			}

			if (message_ == null)
			{
				LogAnalyticsEventsCommand result9 = (LogAnalyticsEventsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(LogAnalyticsEventsCommand));
				ProtoReader.NoteObject(result9, reader_);
				message_ = result9;
			}

			return message_;
		}


		/// <summary>
		/// Wraps the batch as nested field 1. Its element list is written by the
		/// LogAnalyticsEventsCommand overload above.
		/// </summary>
		private static void Write(Message<LogAnalyticsEventsCommand> message_, ProtoWriter dest_)
		{
			if (message_.GetType() != typeof(Message<LogAnalyticsEventsCommand>))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<LogAnalyticsEventsCommand>), message_.GetType());
			}

			LogAnalyticsEventsCommand body = message_.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest_);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest_);
				Write(body, dest_);
				ProtoWriter.EndSubItem(token, dest_);
			}
		}


		/// <summary>
		/// Reads the batch wrapper. Passing the existing Body down means a repeated field 1 appends
		/// more events to the same batch.
		/// </summary>
		private static Message<LogAnalyticsEventsCommand> Read(Message<LogAnalyticsEventsCommand> body_, ProtoReader reader_)
		{
			int field;
			while ((field = reader_.ReadFieldHeader()) > 0)
			{
				if (field == 1)
				{
					if (body_ == null)
					{
						Message<LogAnalyticsEventsCommand> result3 = (Message<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LogAnalyticsEventsCommand>));
						ProtoReader.NoteObject(result3, reader_);
						body_ = result3;
					}
					LogAnalyticsEventsCommand body = body_.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader_);
					LogAnalyticsEventsCommand logAnalyticsEventsCommand = Read(body, reader_);
					ProtoReader.EndSubItem(token, reader_);
					LogAnalyticsEventsCommand logAnalyticsEventsCommand2 = logAnalyticsEventsCommand;
					if (logAnalyticsEventsCommand2 != null)
					{
						body_.Body = logAnalyticsEventsCommand2;
					}
				}
				else
				{
					if (body_ == null)
					{
						Message<LogAnalyticsEventsCommand> result4 = (Message<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LogAnalyticsEventsCommand>));
						ProtoReader.NoteObject(result4, reader_);
						body_ = result4;
					}
					reader_.SkipField();
				}
			}

			if (body_ == null)
			{
				Message<LogAnalyticsEventsCommand> result5 = (Message<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<LogAnalyticsEventsCommand>));
				ProtoReader.NoteObject(result5, reader_);
				body_ = result5;
			}

			return body_;
		}


		/// <summary>
		/// Writes the close reason as field 1, a varint holding the enum's integer value. It is
		/// written even when that value is 0, so readers always find field 1.
		/// </summary>
		private static void Write(SessionClosedMessage message_, ProtoWriter dest_)
		{
			if (message_.GetType() != typeof(SessionClosedMessage))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SessionClosedMessage), message_.GetType());
			}
			SessionClosedReason reason = message_.Reason;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest_);
			ProtoWriter.WriteInt32((int)reason, dest_);
		}
	}

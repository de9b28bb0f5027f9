/*
 * Converts generic Result wrappers, each holding a Body and an Error, to and from the protobuf
 * wire format. Every wrapper uses the same layout: field 1 carries Body and field 2 carries Error,
 * each as a length-delimited nested message. Write emits whichever of the two is non-null, in
 * field order, and hands the nested content to the overload for that member's type. Read walks
 * field headers until the current message scope ends. It creates the wrapper lazily without
 * running a constructor, passes the existing members to the nested reads and skips unknown fields.
 */
using System;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.LiveEvents;
using FallGuys.Player.Protocol.Client.Episodes;


public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{

    /// <summary>
    /// Decodes one Result message from the reader's current scope. The caller may pass null to get
    /// a fresh wrapper, or an existing wrapper whose members are passed to the nested reads. The
    /// result is never null: even a message with no fields yields a wrapper whose members are left
    /// unset.
    /// </summary>
    private static Result<TryRefreshLiveEventCommand> Read(Result<TryRefreshLiveEventCommand> a, global::ProtoBuf.ProtoReader b)
    {
        int field;
        // ReadFieldHeader yields the field number rather than the raw tag, so tag byte 0x12 reads
        // as 2. It returns 0 when the enclosing sub-item or stream is exhausted, so the loop
        // consumes exactly this message's fields and no more.
        while ((field = b.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (a == null)
                {
                    // GetUninitializedObject allocates the object without calling any constructor,
                    // so any field initializers in Result do not run and every member starts at
                    // its default.
                    a = (Result<TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshLiveEventCommand>));
                    // The new wrapper is registered with the reader immediately, before any nested
                    // content is read, so the reader can track it for object references.
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                // StartSubItem consumes the length prefix and limits the reader to that many
                // bytes. The nested Read therefore stops at the end of the body message instead of
                // running on into this wrapper's remaining fields.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                // The current Body is passed in, so a second occurrence of field 1 hands the
                // nested read the body already decoded rather than null.
                TryRefreshLiveEventCommand body = Read(a.Body, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                // Body is assigned only when the nested read produced an object, so a null result
                // leaves any previous value in place.
                if (body != null)
                {
                    a.Body = body;
                }
            }
            else if (field == 2)
            {
                if (a == null)
                {
                    a = (Result<TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshLiveEventCommand>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                // Field 2 follows the same steps as field 1. Nothing here makes the two exclusive:
                // if both fields appear, both Body and Error end up set.
                ErrorDescription error = Read(a.Error, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (error != null)
                {
                    a.Error = error;
                }
            }
            else
            {
                // The wrapper is created even for a field this code does not recognise, so a
                // message made only of unknown fields still returns an instance.
                if (a == null)
                {
                    a = (Result<TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshLiveEventCommand>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                // SkipField uses the wire type from the header to step over the whole value; its
                // data is discarded, not kept on the wrapper.
                b.SkipField();
            }
        }
        // Reached when no field was read and no instance was passed in, for example for a
        // zero-length nested message; it makes the non-null return hold in that case too.
        if (a == null)
        {
            a = (Result<TryRefreshLiveEventCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TryRefreshLiveEventCommand>));
            global::ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }


    /// <summary>
    /// Encodes a wrapper as at most two fields, body first. The parameter a is dereferenced
    /// unconditionally, so callers must pass a non-null wrapper. A wrapper whose members are both
    /// null writes zero bytes, which Read turns back into an empty wrapper.
    /// </summary>
    private static void Write(Result<CompletedEpisodeDto> a, global::ProtoBuf.ProtoWriter b)
    {
        CompletedEpisodeDto body = a.Body;
        global::ProtoBuf.SubItemToken token;
        if (body != null)
        {
            // Field 1 with the length-delimited wire type gives tag byte (1 << 3) | 2 = 0x0A on
            // the wire.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            // StartSubItem opens a length-prefixed scope for the nested bytes, and EndSubItem
            // closes it with the final length. The two calls must bracket the nested Write
            // exactly. For a body whose encoding is 3 bytes, the field occupies 0x0A, 0x03, then
            // those 3 bytes: 5 bytes in total.
            token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
            Write(body, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        ErrorDescription error = a.Error;
        if (error != null)
        {
            // Field 2 gives tag byte (2 << 3) | 2 = 0x12. Because Error is written after Body, the
            // fields always appear in ascending order.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
            Write(error, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    /// <summary>
    /// Reverses the Write above: field 1 becomes Body and field 2 becomes Error. The passed
    /// instance is returned, or a new one if it was null, never null.
    /// </summary>
    private static Result<CompletedEpisodeDto> Read(Result<CompletedEpisodeDto> a, global::ProtoBuf.ProtoReader b)
    {
        int field;
        while ((field = b.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (a == null)
                {
                    a = (Result<CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedEpisodeDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                // The token from StartSubItem must be handed back to EndSubItem, which closes the
                // nested scope and restores the outer length limit. Skipping it would leave the
                // reader bounded to the sub-message.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                CompletedEpisodeDto body = Read(a.Body, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (body != null)
                {
                    a.Body = body;
                }
            }
            else if (field == 2)
            {
                if (a == null)
                {
                    a = (Result<CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedEpisodeDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                // The Error member goes through the same start, nested read and end sequence as
                // the body, with its own token.
                ErrorDescription error = Read(a.Error, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (error != null)
                {
                    a.Error = error;
                }
            }
            else
            {
                if (a == null)
                {
                    a = (Result<CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedEpisodeDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                // Unknown fields are stepped over and not stored on the wrapper.
                b.SkipField();
            }
        }
        // Guarantees a wrapper even for an empty message with no instance passed in.
        if (a == null)
        {
            a = (Result<CompletedEpisodeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedEpisodeDto>));
            global::ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Same two-field layout as the other wrappers. The nested encoding comes from the overload
    /// chosen by the static type of body.
    /// </summary>
    private static void Write(Result<CompletedRoundDto> a, global::ProtoBuf.ProtoWriter b)
    {
        CompletedRoundDto body = a.Body;
        global::ProtoBuf.SubItemToken token;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
            // The nested Write runs inside the open sub-item, so its bytes are counted into the
            // length written when EndSubItem closes the scope.
            Write(body, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        ErrorDescription error = a.Error;
        if (error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
            Write(error, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    /// <summary>
    /// Fields may arrive in any order, because each loop iteration dispatches on the field number
    /// alone. A message holding only field 2 yields a wrapper with Error set and Body left unset.
    /// </summary>
    private static Result<CompletedRoundDto> Read(Result<CompletedRoundDto> a, global::ProtoBuf.ProtoReader b)
    {
        int field;
        while ((field = b.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (a == null)
                {
                    a = (Result<CompletedRoundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedRoundDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                // The existing Body is passed in so the nested read can reuse it rather than
                // receive null.
                CompletedRoundDto body = Read(a.Body, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (body != null)
                {
                    a.Body = body;
                }
            }
            else if (field == 2)
            {
                if (a == null)
                {
                    a = (Result<CompletedRoundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedRoundDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                ErrorDescription error = Read(a.Error, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (error != null)
                {
                    a.Error = error;
                }
            }
            else
            {
                if (a == null)
                {
                    a = (Result<CompletedRoundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedRoundDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                // Unrecognised field numbers are skipped by their wire type; field numbers are
                // never mapped onto members by guesswork.
                b.SkipField();
            }
        }
        // An empty message still produces an instance here, which keeps the return non-null.
        if (a == null)
        {
            a = (Result<CompletedRoundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CompletedRoundDto>));
            global::ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Writes field 1 for a non-null Body and field 2 for a non-null Error, in that order. When
    /// both members are null, nothing is emitted at all.
    /// </summary>
    private static void Write(Result<EpisodeHistoryDto> a, global::ProtoBuf.ProtoWriter b)
    {
        EpisodeHistoryDto body = a.Body;
        global::ProtoBuf.SubItemToken token;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
            // The body overload writes only the inner fields; the tag and length belong to this
            // wrapper's header and sub-item calls.
            Write(body, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        ErrorDescription error = a.Error;
        if (error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
            Write(error, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    /// <summary>
    /// Each branch creates the wrapper before it reads anything, so the instance exists before the
    /// nested read begins. The returned object is the one passed in whenever that was non-null.
    /// </summary>
    private static Result<EpisodeHistoryDto> Read(Result<EpisodeHistoryDto> a, global::ProtoBuf.ProtoReader b)
    {
        int field;
        while ((field = b.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (a == null)
                {
                    a = (Result<EpisodeHistoryDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeHistoryDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                EpisodeHistoryDto body = Read(a.Body, b);
                // EndSubItem must run after the nested read whether or not it returned a value.
                // Otherwise the reader keeps the inner length limit and the outer loop stops
                // early.
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (body != null)
                {
                    a.Body = body;
                }
            }
            else if (field == 2)
            {
                if (a == null)
                {
                    a = (Result<EpisodeHistoryDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeHistoryDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                ErrorDescription error = Read(a.Error, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (error != null)
                {
                    a.Error = error;
                }
            }
            else
            {
                if (a == null)
                {
                    a = (Result<EpisodeHistoryDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeHistoryDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                b.SkipField();
            }
        }
        // Covers a zero-length message read into a null wrapper.
        if (a == null)
        {
            a = (Result<EpisodeHistoryDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeHistoryDto>));
            global::ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Same layout: tag 0x0A for the body and tag 0x12 for the error, each followed by a length and
    /// the nested bytes.
    /// </summary>
    private static void Write(Result<GetEpisodeHistoryQuery> a, global::ProtoBuf.ProtoWriter b)
    {
        GetEpisodeHistoryQuery body = a.Body;
        global::ProtoBuf.SubItemToken token;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
            Write(body, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        ErrorDescription error = a.Error;
        // Error is encoded independently of Body, so a wrapper carrying both produces both fields.
        if (error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
            Write(error, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    /// <summary>
    /// Decodes field 1 into Body and field 2 into Error. A repeated field passes the previously
    /// decoded member to the nested read, and a null nested result leaves that member unchanged.
    /// </summary>
    private static Result<GetEpisodeHistoryQuery> Read(Result<GetEpisodeHistoryQuery> a, global::ProtoBuf.ProtoReader b)
    {
        int field;
        while ((field = b.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (a == null)
                {
                    a = (Result<GetEpisodeHistoryQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetEpisodeHistoryQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                GetEpisodeHistoryQuery body = Read(a.Body, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (body != null)
                {
                    a.Body = body;
                }
            }
            else if (field == 2)
            {
                if (a == null)
                {
                    a = (Result<GetEpisodeHistoryQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetEpisodeHistoryQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                // The error overload reads inside the bounded sub-item, so it sees only the bytes
                // of field 2.
                ErrorDescription error = Read(a.Error, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (error != null)
                {
                    a.Error = error;
                }
            }
            else
            {
                if (a == null)
                {
                    a = (Result<GetEpisodeHistoryQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetEpisodeHistoryQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                // Any other field is skipped without error, so the wrapper still decodes when the
                // message carries fields this code does not know.
                b.SkipField();
            }
        }
        if (a == null)
        {
            a = (Result<GetEpisodeHistoryQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetEpisodeHistoryQuery>));
            global::ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Encodes the wrapper in the shared two-field form. The single token variable serves both
    /// fields because each sub-item is closed before the next one opens.
    /// </summary>
    private static void Write(Result<GetPlayedUgcLevelsQuery> a, global::ProtoBuf.ProtoWriter b)
    {
        GetPlayedUgcLevelsQuery body = a.Body;
        global::ProtoBuf.SubItemToken token;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
            Write(body, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        ErrorDescription error = a.Error;
        if (error != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
            Write(error, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }

    /// <summary>
    /// Same decoding loop as the other Result readers: the wrapper is created lazily, the nested
    /// reads are bounded by StartSubItem and EndSubItem, and the result is never null.
    /// </summary>
    private static Result<GetPlayedUgcLevelsQuery> Read(Result<GetPlayedUgcLevelsQuery> a, global::ProtoBuf.ProtoReader b)
    {
        int field;
        while ((field = b.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (a == null)
                {
                    a = (Result<GetPlayedUgcLevelsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetPlayedUgcLevelsQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                GetPlayedUgcLevelsQuery body = Read(a.Body, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (body != null)
                {
                    a.Body = body;
                }
            }
            else if (field == 2)
            {
                if (a == null)
                {
                    a = (Result<GetPlayedUgcLevelsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetPlayedUgcLevelsQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(b);
                // The current Error is passed along, so a repeated field 2 gives the nested read
                // the previously decoded error.
                ErrorDescription error = Read(a.Error, b);
                global::ProtoBuf.ProtoReader.EndSubItem(token, b);
                if (error != null)
                {
                    a.Error = error;
                }
            }
            else
            {
                if (a == null)
                {
                    a = (Result<GetPlayedUgcLevelsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetPlayedUgcLevelsQuery>));
                    global::ProtoBuf.ProtoReader.NoteObject(a, b);
                }
                b.SkipField();
            }
        }
        // Ensures a non-null wrapper when the message had no fields and no instance was supplied.
        if (a == null)
        {
            a = (Result<GetPlayedUgcLevelsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<GetPlayedUgcLevelsQuery>));
            global::ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Encodes the wrapper with the body first and then the error, each only when non-null. An
    /// all-null wrapper writes nothing.
    /// </summary>
    private static void Write(Result<PlayedUgcLevelDto> a, global::ProtoBuf.ProtoWriter b)
    {
        PlayedUgcLevelDto body = a.Body;
        global::ProtoBuf.SubItemToken token;
        if (body != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(body, b);
            Write(body, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        ErrorDescription error = a.Error;
        if (error != null)
        {
            // Field 2 uses the length-delimited wire type like field 1, which gives tag byte 0x12.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
            token = global::ProtoBuf.ProtoWriter.StartSubItem(error, b);
            Write(error, b);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
    }
}

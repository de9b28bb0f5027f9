/*
 * Converts protobuf-net wire data to and from Result wrappers around cosmetics payload types. Each
 * Write overload emits the Body as field 1 and the Error as field 2. Each one is a length-prefixed
 * sub-message, and a null member is omitted. Each Read overload loops over field headers, creating
 * the Result without a constructor when none was supplied, merging each sub-message into the
 * current member and skipping unknown fields. Inner payloads and ErrorDescription go through other
 * Read and Write overloads of this partial class, which C# overload resolution picks by the static
 * argument type.
 */
using System;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
/// <summary>
/// Deserializes one message into result, or into a new instance if result is null. The caller
/// passes an existing object when merging, for example when an enclosing message repeats this
/// field. The return value is never null.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> result, ProtoBuf.ProtoReader reader)
{

// Holds the field number of the current header. A return of 0 from ReadFieldHeader ends the loop
// at the end of this message or sub-message.
int field;
// Fields may arrive in any order and may repeat, so each pass handles one header. For example, the
// sequence field 2 then field 1 sets Error first and Body second.
while((field = reader.ReadFieldHeader())>0)
{

switch(field)
{

// Field 1 carries the Body sub-message. On the wire its header is the single byte 0x0A, which is
// (1 << 3) | 2 for length-delimited.
case 1: 
{
// The instance is created lazily in every branch, so the same check and creation steps recur
// before each member access below.
if(result==null)
{

// GetUninitializedObject skips constructors and field initializers, so Body and Error start as
// null. That is why the null checks on the read sub-messages below matter.
Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
// NoteObject registers the new instance with the reader before its members are read, so the
// reader's reference tracking can resolve the object while its contents are still being filled.
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
// The current Body is handed to the inner Read so that a repeated field 1 merges into the existing
// object instead of replacing it.
FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto body = result.Body;

// StartSubItem reads the length prefix and limits the reader to that many bytes. The inner Read's
// header loop therefore stops at the end of the sub-message.
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto readBody = Read(body,reader);
// EndSubItem must be called with the same token after the inner Read. It restores the outer limit,
// so the following header is read from this message again.
ProtoBuf.ProtoReader.EndSubItem(token, reader);

FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto newBody = readBody;
// A null from the inner Read leaves the earlier Body in place rather than clearing it.
if(newBody!=null)
result.Body = newBody;
continue;
}
// Field 2 carries the ErrorDescription, with header byte 0x12, which is (2 << 3) | 2. A message
// may contain both field 1 and field 2, and both are kept.
case 2: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
// Passing the existing Error lets a repeated field 2 merge into it, as with Body.
Catapult.Protocol.Internal.ErrorDescription error = result.Error;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
Catapult.Protocol.Internal.ErrorDescription readError = Read(error,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

Catapult.Protocol.Internal.ErrorDescription newError = readError;
// The Error is only overwritten when the inner Read returned an object.
if(newError!=null)
result.Error = newError;
continue;
}
// Any other field number is unknown here. The object is still created so the return value is
// non-null, and then the field's payload is discarded.
default: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 // SkipField uses the wire type from the header just read to consume exactly that field's bytes,
 // so parsing resumes at the next header.
 reader.SkipField();
continue;
}
}
}
// Reached when the message has no fields at all, for example a zero-length sub-message. The caller
// still gets an empty Result with null Body and Error.
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 // Returns either the instance passed in or the one created above.
 return result;
}

/// <summary>
/// Serializes a Result holding an EmoteDto. result must be non-null, because its Body is read
/// without a check.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> result, ProtoBuf.ProtoWriter writer)
{
 
 
// A null Body writes nothing for field 1. Read then leaves Body null, since a freshly created
// object never sets it.
FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto body = result.Body;
if(body != null)
{
 // WireType.String is the length-delimited wire type. It matches the StartSubItem and EndSubItem
 // framing that Read expects for field 1.
 ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
 // StartSubItem takes the body object so the writer can track it. The token must be passed back to
 // EndSubItem, which writes or fixes the length prefix covering the bytes written in between.
 var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
// Dispatches to the Write overload for EmoteDto, not recursively to this method, because body's
// static type differs.
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
 
 
// Field 2 is written after field 1. Read does not depend on this order, but other readers may see
// Body first.
Catapult.Protocol.Internal.ErrorDescription error = result.Error;
if(error != null)
{
 // Same framing as field 1, with number 2. A Result with both members set produces two
 // sub-messages in one output.
 ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
Write(error, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
}

/// <summary>
/// Mirror of the CosmeticsCollectionDto reader for EmoteDto. The empty-input, merge and
/// unknown-field behaviour is the same.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> result, ProtoBuf.ProtoReader reader)
{

int field;
// The loop stops once the sub-item limit set by the caller's StartSubItem is reached, or at the
// end of the stream for a top-level message.
while((field = reader.ReadFieldHeader())>0)
{

switch(field)
{

case 1: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto body = result.Body;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
// Merges into the existing EmoteDto when field 1 appears more than once.
FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto readBody = Read(body,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto newBody = readBody;
// A repeated field 1 whose inner read yields null keeps the previous Body.
if(newBody!=null)
result.Body = newBody;
continue;
}
case 2: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
Catapult.Protocol.Internal.ErrorDescription readError = Read(error,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

Catapult.Protocol.Internal.ErrorDescription newError = readError;
if(newError!=null)
result.Error = newError;
continue;
}
default: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 // Unknown fields, such as a field 3, are consumed and dropped. They are not kept anywhere on the
 // result.
 reader.SkipField();
continue;
}
}
}
// An input with no headers still yields a new, empty Result, so callers need no null check.
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 return result;
}

/// <summary>
/// Writes a FaceplateDto Result with the same layout as the other writers: field 1 for Body and
/// field 2 for Error, each optional.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> result, ProtoBuf.ProtoWriter writer)
{
 
 
FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto body = result.Body;
if(body != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;
if(error != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
Write(error, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
}

/// <summary>
/// Reads a FaceplateDto Result. The Write overload for the same type produces exactly the layout
/// this method consumes.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> result, ProtoBuf.ProtoReader reader)
{

int field;
while((field = reader.ReadFieldHeader())>0)
{

switch(field)
{

case 1: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto body = result.Body;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
// The token must stay paired with this StartSubItem. Swapping or skipping EndSubItem would
// misalign every following field header.
FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto readBody = Read(body,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto newBody = readBody;
if(newBody!=null)
result.Body = newBody;
continue;
}
case 2: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
Catapult.Protocol.Internal.ErrorDescription readError = Read(error,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

Catapult.Protocol.Internal.ErrorDescription newError = readError;
if(newError!=null)
result.Error = newError;
continue;
}
default: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 reader.SkipField();
continue;
}
}
}
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 return result;
}

/// <summary>
/// Writes a Result whose Body is a GetCosmeticsCollectionQuery. The field numbering matches the
/// other overloads, so one Read shape fits all.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> result, ProtoBuf.ProtoWriter writer)
{
 
 
FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery body = result.Body;
if(body != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;
if(error != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
Write(error, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
}

/// <summary>
/// Reads the GetCosmeticsCollectionQuery Result. The logic is identical to the other readers, with
/// only the Body type changed.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> result, ProtoBuf.ProtoReader reader)
{

int field;
while((field = reader.ReadFieldHeader())>0)
{

switch(field)
{

case 1: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery body = result.Body;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
// The inner Read receives the current Body, which is null on the first occurrence of field 1.
FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery readBody = Read(body,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery newBody = readBody;
if(newBody!=null)
result.Body = newBody;
continue;
}
case 2: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
Catapult.Protocol.Internal.ErrorDescription readError = Read(error,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

Catapult.Protocol.Internal.ErrorDescription newError = readError;
if(newError!=null)
result.Error = newError;
continue;
}
default: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 reader.SkipField();
continue;
}
}
}
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 return result;
}

/// <summary>
/// Writes a GetLoadoutQuery Result. Both members are optional, and an empty Result writes zero
/// bytes of fields.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> result, ProtoBuf.ProtoWriter writer)
{
 
 
FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery body = result.Body;
if(body != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;
if(error != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
Write(error, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
}

/// <summary>
/// Reads a GetLoadoutQuery Result. Missing fields stay null, because the instance is created
/// without a constructor.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> result, ProtoBuf.ProtoReader reader)
{

int field;
while((field = reader.ReadFieldHeader())>0)
{

switch(field)
{

case 1: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery body = result.Body;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery readBody = Read(body,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery newBody = readBody;
if(newBody!=null)
result.Body = newBody;
continue;
}
case 2: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
// The ErrorDescription sub-message is read by its own overload, bounded by the length limit set
// just above.
Catapult.Protocol.Internal.ErrorDescription readError = Read(error,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

Catapult.Protocol.Internal.ErrorDescription newError = readError;
if(newError!=null)
result.Error = newError;
continue;
}
default: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 reader.SkipField();
continue;
}
}
}
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 return result;
}

/// <summary>
/// Writes a GrantAllCosmeticsToPlayerCommand Result with the shared field 1 and field 2 layout.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> result, ProtoBuf.ProtoWriter writer)
{
 
 
FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand body = result.Body;
if(body != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;
if(error != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
Write(error, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
}

/// <summary>
/// Reads a GrantAllCosmeticsToPlayerCommand Result and returns a non-null instance even for empty
/// input.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> result, ProtoBuf.ProtoReader reader)
{

int field;
while((field = reader.ReadFieldHeader())>0)
{

switch(field)
{

case 1: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand body = result.Body;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand readBody = Read(body,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand newBody = readBody;
// Keeps the earlier Body if the inner read returns null. Otherwise the newest object wins.
if(newBody!=null)
result.Body = newBody;
continue;
}
case 2: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 
 
Catapult.Protocol.Internal.ErrorDescription error = result.Error;

var token = ProtoBuf.ProtoReader.StartSubItem(reader);
Catapult.Protocol.Internal.ErrorDescription readError = Read(error,reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);

Catapult.Protocol.Internal.ErrorDescription newError = readError;
if(newError!=null)
result.Error = newError;
continue;
}
default: 
{
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 reader.SkipField();
continue;
}
}
}
if(result==null)
{

Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>));
ProtoBuf.ProtoReader.NoteObject(created, reader);
result = created;
}
 return result;
}

/// <summary>
/// Writes an ItemsLeftToGrantDto Result in the same two-field layout.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto> result, ProtoBuf.ProtoWriter writer)
{
 
 
FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto body = result.Body;
// Only a non-null Body produces field 1. For example, a Result holding only an Error writes just
// one header, 0x12, followed by its length and bytes.
if(body != null)
{
 ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
 
 
// Error is checked independently of Body, so both, either or neither may be emitted.
Catapult.Protocol.Internal.ErrorDescription error = result.Error;
if(error != null)
{
 // Field 2 is length-delimited like field 1. The length prefix is completed by EndSubItem once the
 // ErrorDescription has been written.
 ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
 var token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
Write(error, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
 }
}
}

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel {
        /// <summary>
        /// Rebuilds a CosmeticsCollectionDto from protobuf fields 1 to 11, each a repeated
        /// sub-message appended to one list property. When a collection is passed in, the fields
        /// are merged into it: lists that already exist get new entries appended rather than
        /// replaced. Fields above 11 or zero-length input still return a non-null object.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto Read(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto collection, global::ProtoBuf.ProtoReader reader) {
            // Holds the number from the most recent header. Every branch below compares against
            // it, and only a value above zero keeps the loop running.
            int field;
            // ReadFieldHeader returns 0 when the current scope runs out. That scope is either the
            // end of the stream or the length limit a caller set with StartSubItem, so the loop
            // stops at this message's boundary and never reads into the next sibling.
            while ((field = reader.ReadFieldHeader()) > 0) {
                // These two locals are declared inside the loop and serve only the field 1 branch.
                // The other branches declare their own pair of list locals, named after their
                // property.
                global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> lowerPieces, lowerPiecesResult;
                // Shared by every repeated-field branch. It records the number being gathered, so
                // the inner do loop consumes only further headers that carry the same number.
                int repeatedField;
                // Reused by all branches. Each token is opened and closed around one element read,
                // so no token is still open when control leaves a branch.
                global::ProtoBuf.SubItemToken token;
                // The empty then-branch lets a non-matching number fall through to the test for
                // the next number. Every matching branch ends in continue, so a header is handled
                // by exactly one branch or by the unknown-field code after field 11.
                if (field != 1) {
                }
                else {
                    // The collection is created lazily, on the first header of any number. That is
                    // why this null check repeats in every branch and once more after the loop.
                    if (null == collection) {
                        // GetUninitializedObject skips constructors and field initialisers. That
                        // is why every list property below may still be null and is checked before
                        // use.
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        // Registers the new instance with the reader before any child is read, so
                        // reference tracking in the reader can resolve back to it. Keep this
                        // before the sub-item reads.
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        // Only the parameter local is reassigned. A caller that passed null sees
                        // the new instance only through the return value, so callers must use what
                        // this method returns.
                        collection = created;
                    }
                    // The property is read on each visit to this branch. A list already set on the
                    // collection, by the caller or by an earlier visit to this branch, is reused
                    // rather than replaced.
                    lowerPieces = collection.LowerCostumePieces;
                    // Keeps the original reference, possibly null. After the loop, ReferenceEquals
                    // can then tell a list created here from one that was already on the property.
                    lowerPiecesResult = lowerPieces;
                    // A new list is made only when the property is null. It is attached to the
                    // collection only after the whole run of adjacent elements has been read.
                    if (null == lowerPieces) {
                        lowerPieces = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>();
                    }
                    // In this branch FieldNumber equals field, which is 1, and it stays the
                    // comparison value for the whole run.
                    repeatedField = reader.FieldNumber;
                    // The header for the first element was already read by the outer loop, so the
                    // body runs at least once. TryReadFieldHeader then consumes only adjacent
                    // headers with the same number. Elements of this field that appear later,
                    // after some other field, come back through this branch and append to the same
                    // list.
                    do {
                        // target is just a second reference to the same list, so each Add lands in
                        // the list that may be assigned to the property afterwards.
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> target = lowerPieces;
                        // StartSubItem limits the reader to the element's length-prefixed bytes.
                        // EndSubItem must follow the matching Read so the outer stream resumes
                        // exactly after the element.
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // A fresh element is always built from null, so elements are never merged
                        // with each other. Each occurrence adds one entry, and duplicates are
                        // kept.
                        global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Adding happens after EndSubItem, so an element whose read throws is
                        // never added. If a failure comes partway through a run, an existing list
                        // keeps the elements added before it. A list created here is dropped,
                        // because the property assignment below has not run yet.
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // The list is assigned back only if it was created here. When the property
                    // already held a list, items were appended to that same instance, so the
                    // assignment is skipped. Example: Faceplates is null, so a new list gets three
                    // items and is assigned. If Faceplates already held two items, it ends with
                    // five and is never reassigned.
                    lowerPiecesResult = object.ReferenceEquals(lowerPiecesResult, lowerPieces) ? null : lowerPieces;
                    // Worked through: a null property gives lowerPiecesResult null and lowerPieces
                    // a new list, so the two differ and the new list is assigned. A property
                    // holding list L makes both references L, the result becomes null, and the
                    // property is left untouched.
                    if (null != lowerPiecesResult) {
                        collection.LowerCostumePieces = lowerPiecesResult;
                    }
                    // continue skips the remaining tests and the unknown-field code. Without it,
                    // this header would reach SkipField at the bottom even though its element
                    // bytes have already been consumed.
                    continue;
                }
                // Field 2 fills UpperCostumePieces with the same steps as field 1: create the
                // collection lazily, reuse or create the list, read a run of adjacent elements,
                // and assign only a new list.
                if (field != 2) {
                }
                else {
                    // This check is needed here too, because field 2 may be the first header in
                    // the stream with no field 1 before it.
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> upperPieces = collection.UpperCostumePieces;
                    // upperPiecesResult keeps the reference the property held before this visit,
                    // so the identity test after the loop can compare against it.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> upperPiecesResult = upperPieces;
                    if (null == upperPieces) {
                        upperPieces = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>();
                    }
                    // The value stays 2 for the whole run below. A header with any other number
                    // stops the run and is left for the outer loop to read.
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> target = upperPieces;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Each UpperCostumePieceDto starts from null and is read within the
                        // sub-item limit set on the line above, so one element's bytes cannot
                        // spill into the next.
                        global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // Only a list created during this visit survives the comparison and is
                    // assigned. An existing list has already been grown in place.
                    upperPiecesResult = object.ReferenceEquals(upperPiecesResult, upperPieces) ? null : upperPieces;
                    if (null != upperPiecesResult) {
                        collection.UpperCostumePieces = upperPiecesResult;
                    }
                    // Returns to the outer header loop so that field 2 is not also treated as an
                    // unknown field.
                    continue;
                }
                // Field 3 fills Faceplates. Example stream: 3, 3, 6, 3. The first visit reads two
                // faceplates in one run and assigns a new list, and 6 goes to Emotes. The final 3
                // comes back here, finds that list on the property, and appends a third entry
                // without reassigning it.
                if (field != 3) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // On the second visit in the example above, this already holds the two earlier
                    // faceplates.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> faceplates = collection.Faceplates;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> faceplatesResult = faceplates;
                    if (null == faceplates) {
                        faceplates = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    // The do form reads its first element without testing a header, since the
                    // outer loop has already consumed the header for it.
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> target = faceplates;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // List order follows stream order. Nothing is sorted, compared or removed.
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    faceplatesResult = object.ReferenceEquals(faceplatesResult, faceplates) ? null : faceplates;
                    if (null != faceplatesResult) {
                        collection.Faceplates = faceplatesResult;
                    }
                    continue;
                }
                // Field 4 fills ColourSchemes using the same steps as the branches above.
                if (field != 4) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> colourSchemes = collection.ColourSchemes;
                    // Null here means the property had no list before this visit, and that is what
                    // lets the new list be assigned later.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> colourSchemesResult = colourSchemes;
                    if (null == colourSchemes) {
                        colourSchemes = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    // All elements of one run share a single list. A run ends at the first header
                    // whose number is not 4, or at the end of the current scope.
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> target = colourSchemes;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    colourSchemesResult = object.ReferenceEquals(colourSchemesResult, colourSchemes) ? null : colourSchemes;
                    if (null != colourSchemesResult) {
                        collection.ColourSchemes = colourSchemesResult;
                    }
                    continue;
                }
                // Field 5 fills Patterns in the same way.
                if (field != 5) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // A pre-existing Patterns list, from the caller or an earlier visit, is
                    // appended to in place.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> patterns = collection.Patterns;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> patternsResult = patterns;
                    if (null == patterns) {
                        patterns = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> target = patterns;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // One entry per occurrence of field 5, with duplicates kept.
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    patternsResult = object.ReferenceEquals(patternsResult, patterns) ? null : patterns;
                    if (null != patternsResult) {
                        collection.Patterns = patternsResult;
                    }
                    continue;
                }
                // Field 6 fills Emotes. Each element is rebuilt by the EmoteDto Read further down
                // in this class. That Read merges when it is given an instance, but here it always
                // starts from null.
                if (field != 6) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> emotes = collection.Emotes;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> emotesResult = emotes;
                    if (null == emotes) {
                        emotes = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> target = emotes;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Because null is passed, the EmoteDto Read below creates a fresh emote
                        // through GetUninitializedObject. An element with no bytes still adds a
                        // non-null emote holding default values.
                        global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // As with the other lists, the property is reassigned only when Emotes was
                    // null at the start of this visit.
                    emotesResult = object.ReferenceEquals(emotesResult, emotes) ? null : emotes;
                    if (null != emotesResult) {
                        collection.Emotes = emotesResult;
                    }
                    continue;
                }
                // Field 7 fills Punchlines with the same steps.
                if (field != 7) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // The property's current list, or null, is read on each visit.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> punchlines = collection.Punchlines;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> punchlinesResult = punchlines;
                    if (null == punchlines) {
                        punchlines = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> target = punchlines;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // The identity comparison decides whether the new list is assigned. An
                    // existing one is never swapped out.
                    punchlinesResult = object.ReferenceEquals(punchlinesResult, punchlines) ? null : punchlines;
                    if (null != punchlinesResult) {
                        collection.Punchlines = punchlinesResult;
                    }
                    continue;
                }
                // Field 8 fills MonolithicCostumes with the same steps.
                if (field != 8) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // Costumes read here may already hold entries from a merge target the caller
                    // passed in.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> costumes = collection.MonolithicCostumes;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> costumesResult = costumes;
                    if (null == costumes) {
                        costumes = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> target = costumes;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // Only a newly created costumes list is assigned back.
                    costumesResult = object.ReferenceEquals(costumesResult, costumes) ? null : costumes;
                    if (null != costumesResult) {
                        collection.MonolithicCostumes = costumesResult;
                    }
                    continue;
                }
                // Field 9 fills Nameplates with the same steps.
                if (field != 9) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // The list is taken from the property, and a new one is created on the next
                    // line only when that property is null.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> nameplates = collection.Nameplates;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> nameplatesResult = nameplates;
                    if (null == nameplates) {
                        nameplates = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> target = nameplates;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // Same rule: assign only when the list was made during this visit.
                    nameplatesResult = object.ReferenceEquals(nameplatesResult, nameplates) ? null : nameplates;
                    if (null != nameplatesResult) {
                        collection.Nameplates = nameplatesResult;
                    }
                    continue;
                }
                // Field 10 fills Nicknames with the same steps.
                if (field != 10) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // An existing Nicknames list is grown rather than replaced.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> nicknames = collection.Nicknames;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> nicknamesResult = nicknames;
                    if (null == nicknames) {
                        nicknames = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> target = nicknames;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // The reference comparison keeps an existing list on the property untouched.
                    nicknamesResult = object.ReferenceEquals(nicknamesResult, nicknames) ? null : nicknames;
                    if (null != nicknamesResult) {
                        collection.Nicknames = nicknamesResult;
                    }
                    continue;
                }
                // Field 11, Plinths, is the highest known number. A header that fails this test
                // goes on to the unknown-field code.
                if (field != 11) {
                }
                else {
                    if (null == collection) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        collection = created;
                    }
                    // The list is read from the property, and a new one is created only when it is
                    // null.
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> plinths = collection.Plinths;
                    global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> plinthsResult = plinths;
                    if (null == plinths) {
                        plinths = new global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>();
                    }
                    repeatedField = reader.FieldNumber;
                    do {
                        global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> target = plinths;
                        token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto element = Read((global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(element);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // The new list is assigned only if it did not already sit on the property.
                    plinthsResult = object.ReferenceEquals(plinthsResult, plinths) ? null : plinths;
                    if (null != plinthsResult) {
                        collection.Plinths = plinthsResult;
                    }
                    // After the last known branch, continue returns to the header loop. The code
                    // below runs only for numbers other than 1 through 11.
                    continue;
                }
                // Unknown field numbers still force the object to exist, then the field's bytes
                // are discarded. Data under unknown numbers is not kept and will not be written
                // back.
                if (null == collection) {
                    global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                    global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                    collection = created;
                }
                // SkipField steps over the payload using the wire type from the header just read,
                // whatever its length, so the next ReadFieldHeader starts at the following field.
                reader.SkipField();
            }
            // With input that has no fields, the result is a non-null collection whose list
            // properties are all left null, not empty.
            if (null == collection) {
                // Reached only when the loop saw no header at all, so any header would already
                // have created the instance.
                global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto));
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                collection = created;
            }
            // When the caller passed an instance, this is that same reference with its lists
            // grown. Otherwise it is the instance created above.
            return collection;
        }
        /// <summary>
        /// Writes the envelope as a single field 1 holding the collection as a length-prefixed
        /// sub-message.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> message, global::ProtoBuf.ProtoWriter writer) {
            // Only the exact Message type is accepted. A derived type throws instead of being
            // written without its extra members.
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)) {
                // ThrowUnexpectedSubtype does not return, so nothing is written for a rejected
                // type. message must not be null, since GetType is called on it first.
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>), message.GetType());
            }
            // Body is read once into a local, so the null test and the nested write see the same
            // value.
            global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto body = message.Body;
            // A null Body writes no field at all. Reading those bytes back gives a message whose
            // Body is null.
            if (null == body) {
            }
            else {
                // The header for field 1 is marked length-delimited, which matches the
                // StartSubItem that the read side uses to bound the body.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                // StartSubItem reserves the length prefix, and EndSubItem fills it in after the
                // body is written. The nested Write must sit between them.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                // Overload resolution on the static type CosmeticsCollectionDto picks the
                // collection's Write, whose fields go out inside this sub-item.
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads the envelope around a CosmeticsCollectionDto. Any existing message and Body are
        /// merged into rather than replaced.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> message, global::ProtoBuf.ProtoReader reader) {
            // Same header loop as the collection Read, bounded by whatever limit the caller set.
            int field;
            while ((field = reader.ReadFieldHeader()) > 0) {
                if (field != 1) {
                }
                else {
                    // The envelope is created lazily, on the first header of any number.
                    if (null == message) {
                        global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        message = created;
                    }
                    // Captured before StartSubItem. Null here means the collection Read creates a
                    // fresh instance. Otherwise the body from an earlier field 1, or from the
                    // caller, is merged into.
                    global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto existingBody = message.Body;
                    // Limits the reader to field 1's length prefix, so the collection Read stops
                    // at the end of its body instead of running into later envelope fields.
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing Body is passed down, so a repeated field 1 appends to the same
                    // collection's lists instead of starting over.
                    global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto readBody = Read(existingBody, reader);
                    // Closing the token restores the outer limit, so the envelope loop can read
                    // the next header after the body.
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto body = readBody;
                    // The collection Read never returns null, so Body is set whenever field 1 is
                    // present. The check only guards against null in principle.
                    if (null != body) {
                        message.Body = body;
                    }
                    // continue keeps a body that has already been consumed from being passed to
                    // SkipField below.
                    continue;
                }
                // Unknown fields still make the envelope exist before their bytes are skipped.
                if (null == message) {
                    global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                    message = created;
                }
                // Unknown envelope fields are stepped over by wire type, so their bytes never
                // reach the body.
                reader.SkipField();
            }
            // Empty input returns a non-null message with a null Body.
            if (null == message) {
                global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>));
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                message = created;
            }
            // Non-null on every path: created at the first header or, for empty input, just above.
            return message;
        }
        /// <summary>
        /// Writes an emote as field 1 (Item, sub-message), field 2 (EarnedAt) and field 3
        /// (IsFavourite). Only the exact EmoteDto type is accepted.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto emote, global::ProtoBuf.ProtoWriter writer) {
            // The type is checked before any field is written, so a rejected subtype adds no bytes
            // to the writer.
            if (emote.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)) {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto), emote.GetType());
            }
            // Item is read once, so the null test and the write below use the same reference.
            global::Catapult.Modules.Items.Protocol.Dtos.ItemDto item = emote.Item;
            // A null Item is omitted. Reading it back leaves Item null.
            if (null == item) {
            }
            else {
                // Item is field 1, length-delimited, to match the sub-item read on the read side.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                // The ItemDto overload is chosen by the local's static type, and its output is
                // enclosed by the sub-item so a reader can bound it.
                Write(item, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            // EarnedAt is always written, even when it holds the default DateTime, so readers
            // never have to fall back to a default.
            global::System.DateTime earnedAt = emote.EarnedAt;
            // BclHelpers encodes DateTime as a nested message, so the header uses the
            // length-delimited wire type and not a varint.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteDateTime(earnedAt, writer);
            // IsFavourite is always written, including false, as a varint 0 or 1.
            bool isFavourite = emote.IsFavourite;
            // The Variant wire type matches WriteBoolean, which writes one varint. Example: true
            // writes field 3's header then 1, and false writes the same header then 0.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(isFavourite, writer);
        }
        /// <summary>
        /// Rebuilds an EmoteDto, merging into a passed-in instance. Scalar fields that repeat in
        /// the stream take the last value read.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto Read(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto emote, global::ProtoBuf.ProtoReader reader) {
            // Same header loop as the other Read methods, ending at this emote's sub-item limit.
            int field;
            while ((field = reader.ReadFieldHeader()) > 0) {
                if (field != 1) {
                }
                else {
                    // The emote exists from the first header onward, whatever that header's
                    // number.
                    if (null == emote) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        emote = created;
                    }
                    // The existing Item is handed down, so a repeated field 1 merges into one
                    // ItemDto rather than replacing it.
                    global::Catapult.Modules.Items.Protocol.Dtos.ItemDto existingItem = emote.Item;
                    // StartSubItem comes after field 1's header and before the nested Read, so the
                    // ItemDto read stops at the item's own length.
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // existingItem is null for a fresh emote, so the nested Read then gets null,
                    // just as the collection branches pass null for each element.
                    global::Catapult.Modules.Items.Protocol.Dtos.ItemDto readItem = Read(existingItem, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Modules.Items.Protocol.Dtos.ItemDto item = readItem;
                    // Item is reassigned only when the nested read returns an instance. An
                    // existing Item otherwise stays in place.
                    if (null != item) {
                        emote.Item = item;
                    }
                    // Returns to the header loop so that field 1 is not also skipped as unknown.
                    continue;
                }
                if (field != 2) {
                }
                else {
                    // Field 2 may come first in the stream, so creation is checked here too.
                    if (null == emote) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        emote = created;
                    }
                    // ReadDateTime must match the nested encoding used by WriteDateTime. Changing
                    // one side alone breaks round-tripping.
                    global::System.DateTime earnedAt = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                    // A later field 2 overwrites an earlier one. A fresh emote with no field 2
                    // keeps the zero-initialised default DateTime.
                    emote.EarnedAt = earnedAt;
                    continue;
                }
                if (field != 3) {
                }
                else {
                    // Field 3 may be the first header, so creation is checked here too.
                    if (null == emote) {
                        global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        emote = created;
                    }
                    // Any nonzero varint reads as true in the reader's boolean decoding, and a
                    // later field 3 overwrites an earlier one.
                    bool isFavourite = reader.ReadBoolean();
                    // Nothing records whether field 3 was present. Without it, a fresh emote stays
                    // false and a passed-in emote keeps its previous value.
                    emote.IsFavourite = isFavourite;
                    continue;
                }
                // An unknown field still creates the emote, then its bytes are skipped and lost.
                if (null == emote) {
                    global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto));
                    global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                    emote = created;
                }
                // The payload is stepped over by wire type, so the emote's known fields after it
                // are still read.
                reader.SkipField();
            }
            // With no fields at all, the emote keeps uninitialised defaults: Item null, the
            // default DateTime, and false.
            if (null == emote) {
                global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto created = (global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto));
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                emote = created;
            }
            // Non-null on every path, and the caller's own instance whenever one was passed in.
            return emote;
        }
        /// <summary>
        /// Same envelope layout as the collection: Body goes as field 1, and nothing is written
        /// when Body is null.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> message, global::ProtoBuf.ProtoWriter writer) {
            // Derived message types throw rather than being written without their extra members.
            if (message.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)) {
                // Throws before anything is written. message must not be null, since GetType is
                // called on it first.
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>), message.GetType());
            }
            // Read once. A null Body writes nothing, so the envelope's bytes are empty, and
            // reading them back gives a message whose Body is null.
            global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto body = message.Body;
            if (null == body) {
            }
            else {
                // Field 1, length-delimited, mirrors the StartSubItem on the read side.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                // The length prefix is written only after the body, at EndSubItem, so the nested
                // Write must stay between the two calls.
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                // Resolves to the EmoteDto Write above, which also rejects subtypes of EmoteDto.
                Write(body, writer);
                // Fills in the length prefix reserved by StartSubItem, now that the body's size is
                // known.
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads the envelope around an EmoteDto, merging any repeated field 1 into the existing
        /// Body.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> message, global::ProtoBuf.ProtoReader reader) {
            int field;
            // Same bounded header loop as the collection envelope's Read.
            while ((field = reader.ReadFieldHeader()) > 0) {
                if (field != 1) {
                }
                else {
                    // The envelope is created at the first header, whatever its number.
                    if (null == message) {
                        global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        message = created;
                    }
                    // Null on a fresh message, in which case the EmoteDto Read creates the body.
                    // Otherwise that same emote is merged into.
                    global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto existingBody = message.Body;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing Body is passed down, so its Item and scalars are updated in
                    // place across repeated occurrences.
                    global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto readBody = Read(existingBody, reader);
                    // EndSubItem restores the outer limit after the emote's bytes, so the loop
                    // resumes at the next envelope header.
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto body = readBody;
                    // The EmoteDto Read above returns non-null on every path, so Body is set
                    // whenever field 1 appears. On a second field 1 it is the same instance
                    // assigned again.
                    if (null != body) {
                        message.Body = body;
                    }
                    continue;
                }
                // Unknown envelope fields are skipped, but they still cause the message to be
                // created.
                if (null == message) {
                    global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
                    global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                    message = created;
                }
                // The unknown payload is discarded by wire type and never reaches Body.
                reader.SkipField();
            }
            // Empty input yields a non-null message whose Body is null.
            if (null == message) {
                global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>));
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                message = created;
            }
            // Non-null on every path: created at the first header or, for empty input, just above.
            return message;
        }
    }

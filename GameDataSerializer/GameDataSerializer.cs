/*
 * Converts a fixed set of game-data types to and from the protobuf wire format through
 * protobuf-net's ProtoWriter and ProtoReader: two placement records under a shared ContentData
 * base, quest parameters, a timestamp wrapper, plain lists, and Package wrappers around lists. The
 * library calls GetKeyImpl to turn a runtime type into a position in knownTypes, then passes that
 * key to Serialize or Deserialize. Those two methods cast the value and dispatch to the matching
 * static Write or Read overload. Nested values are wrapped in length-delimited sub-items, so the
 * collection and ContentData writers call the element writers between StartSubItem and EndSubItem.
 * Each Read merges into the instance it is given, creates one lazily when given null, and never
 * returns null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using SteamBattleLevelGenerator;
using StorageSystem;
using QuestSystem;

#pragma warning disable CS1591, CS0612, CS3021
/// <summary>
/// The key returned by GetKeyImpl is the only link between a Type and its Write/Read pair, so
/// knownTypes and the switch statements in Serialize and Deserialize must stay in the same order.
/// </summary>
public sealed class GameDataSerializer : TypeModel {
    /// <summary>
    /// Each element of data is written as its own field-1 varint, not packed; for example, data {5,
    /// 7} becomes two header-plus-value pairs. A null list writes nothing, and so does an empty
    /// list, so both produce the same bytes.
    /// </summary>
    private static void Write(StorageSystem.Package<System.Collections.Generic.List<int>> obj, ProtoWriter dest) {
        // An instance of any derived type is rejected through ThrowUnexpectedSubtype, which
        // throws; only the exact Package<List<int>> type is written.
        if (((object) obj).GetType() != typeof(StorageSystem.Package<System.Collections.Generic.List<int>>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(StorageSystem.Package<System.Collections.Generic.List<int>>), ((object) obj).GetType());
        List<int> data = obj.data;
        if (data == null)
            return;
        List<int> ints = data;
        foreach (int num in ints) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num, dest);
        }
    }
    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0 at the end of the message or sub-item. Field 1
    /// values are appended to the existing data list, so reading into an already populated Package
    /// adds to its contents instead of replacing them.
    /// </summary>
    private static StorageSystem.Package<System.Collections.Generic.List<int>> Read(StorageSystem.Package<System.Collections.Generic.List<int>> obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                // The instance is created on the first field of any number and registered with the
                // reader through NoteObject before its members are filled.
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<int>>(), source);
                // Fields other than 1 are skipped, so data that carries extra members still loads.
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<int>>(), source);
                List<int> data = obj.data;
                // incoming keeps the list held before reading, so the code can later tell whether
                // a new list had to be allocated.
                List<int> incoming = data;
                if (data == null)
                    data = new List<int>();
                // Accepts both encodings of a repeated int: separate field-1 varints, or one
                // length-delimited block (WireType.String) holding consecutive packed varints.
                if (source.WireType != WireType.String) {
                    int field = source.FieldNumber;
                    // Reads the current value, then keeps consuming headers while the next one has
                    // the same field number; TryReadFieldHeader leaves any other header for the
                    // outer loop.
                    do {
                        data.Add(source.ReadInt32());
                    } while (source.TryReadFieldHeader(field));
                } else {
                    // Packed form: HasSubValue reports whether another varint remains before the
                    // end of the block.
                    SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                    while (ProtoReader.HasSubValue(WireType.Variant, source))
                        data.Add(source.ReadInt32());
                    ProtoReader.EndSubItem(subItemToken, source);
                }
                // The list is stored back only when a new one was created; a reused list is
                // already referenced by obj. Example: data is null on entry and 3 and 9 are read,
                // so incoming is null, data is a new list [3, 9], and it is assigned.
                List<int> numList = incoming == data ? (List<int>) null : data;
                if (numList != null)
                    obj.data = numList;
            }
        }
        // A message with no fields still yields a fresh Package, so callers never receive null.
        if (obj == null)
            ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<int>>(), source);
        return obj;
    }
    /// <summary>
    /// A subtype is written as an embedded message under its own field number, 2 for
    /// ColonyPlaceData or 3 for LevelPlaceData, ahead of the shared type string in field 1. A plain
    /// ContentData writes only field 1.
    /// </summary>
    private static void Write(SteamBattleLevelGenerator.ContentData obj, ProtoWriter dest) {
        if (obj is ColonyPlaceData colonyPlaceData) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            // The token records where the length prefix belongs; EndSubItem must receive it after
            // the nested Write finishes so the length can be filled in.
            SubItemToken token = ProtoWriter.StartSubItem((object) null, dest);
            Write(colonyPlaceData, dest);
            ProtoWriter.EndSubItem(token, dest);
        } else if (obj is LevelPlaceData levelPlaceData) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem((object) null, dest);
            Write(levelPlaceData, dest);
            ProtoWriter.EndSubItem(token, dest);
        } else if (((object) obj).GetType() != typeof(SteamBattleLevelGenerator.ContentData))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SteamBattleLevelGenerator.ContentData), ((object) obj).GetType());
        // Any derived type other than the two handled ones has already thrown by this point. A
        // null type string omits field 1 entirely.
        string type = obj.type;
        if (type == null)
            return;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(type, dest);
    }
    /// <summary>
    /// Rebuilds the right subtype from the stream. Field 1 sets type on whatever instance is
    /// current, while field 2 or 3 switches obj to a ColonyPlaceData or LevelPlaceData and reads
    /// the nested message into it.
    /// </summary>
    private static SteamBattleLevelGenerator.ContentData Read(SteamBattleLevelGenerator.ContentData obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber == 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new SteamBattleLevelGenerator.ContentData(), source);
                string str = source.ReadString();
                if (str != null)
                    obj.type = str;
            } else if (fieldNumber == 2) {
                // When a different instance already exists, a new ColonyPlaceData is created and
                // ProtoReader.Merge copies the existing state into it, so a type value read
                // earlier is kept on the replacement.
                if (obj != null && !(obj is ColonyPlaceData)) {
                    ColonyPlaceData created = new ColonyPlaceData();
                    ProtoReader.NoteObject(created, source);
                    obj = (SteamBattleLevelGenerator.ContentData) ProtoReader.Merge(source, obj, created);
                }
                // obj is now either null or a ColonyPlaceData, so the cast succeeds; a null lets
                // the nested Read create the instance.
                ColonyPlaceData existing = (ColonyPlaceData) obj;
                SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                // The nested Read's loop ends at the sub-item boundary, and EndSubItem closes the
                // embedded message before the outer loop reads the next header.
                ColonyPlaceData placeData = Read(existing, source);
                ProtoReader.EndSubItem(subItemToken, source);
                // obj now refers to the subtype instance, so a field 1 that follows sets type on
                // it.
                obj = placeData;
            } else if (fieldNumber == 3) {
                // Same conversion as field 2, but toward LevelPlaceData; a ColonyPlaceData built
                // earlier is likewise merged into a new LevelPlaceData and replaced.
                if (obj != null && !(obj is LevelPlaceData)) {
                    LevelPlaceData created = new LevelPlaceData();
                    ProtoReader.NoteObject(created, source);
                    obj = (SteamBattleLevelGenerator.ContentData) ProtoReader.Merge(source, obj, created);
                }
                LevelPlaceData existing = (LevelPlaceData) obj;
                SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                LevelPlaceData placeData = Read(existing, source);
                ProtoReader.EndSubItem(subItemToken, source);
                obj = placeData;
            } else {
                // An unknown field still forces a base instance into existence before it is
                // skipped.
                if (obj == null)
                    ProtoReader.NoteObject(obj = new SteamBattleLevelGenerator.ContentData(), source);
                source.SkipField();
            }
        }
        // With no fields at all, the result is a plain ContentData, not a subtype.
        if (obj == null)
            ProtoReader.NoteObject(obj = new SteamBattleLevelGenerator.ContentData(), source);
        return obj;
    }
    /// <summary>
    /// Each byte member is written as a varint only when it is non-zero, so an all-zero
    /// ColonyPlaceData produces an empty message. Example: baseType 0, level 4, side 1 writes only
    /// field 2 = 4 and field 3 = 1.
    /// </summary>
    private static void Write(ColonyPlaceData obj, ProtoWriter dest) {
        if (((object) obj).GetType() != typeof(ColonyPlaceData))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ColonyPlaceData), ((object) obj).GetType());
        byte index = obj.baseType;
        if (index != (byte) 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteByte(index, dest);
        }
        byte level = obj.level;
        if (level != (byte) 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteByte(level, dest);
        }
        byte num = obj.side;
        // side is the last member, so the method returns when it is zero instead of writing it.
        if (num == (byte) 0)
            return;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        ProtoWriter.WriteByte(num, dest);
    }
    /// <summary>
    /// Absent fields leave members untouched, so the zeros that Write omits come back only through
    /// the instance's own initial values. Field 1 maps to baseType, 2 to level and 3 to side,
    /// matching Write.
    /// </summary>
    private static ColonyPlaceData Read(ColonyPlaceData obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber == 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new ColonyPlaceData(), source);
                byte num = source.ReadByte();
                obj.baseType = num;
            } else if (fieldNumber == 2) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new ColonyPlaceData(), source);
                byte num = source.ReadByte();
                obj.level = num;
            } else if (fieldNumber == 3) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new ColonyPlaceData(), source);
                byte num = source.ReadByte();
                obj.side = num;
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new ColonyPlaceData(), source);
                source.SkipField();
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new ColonyPlaceData(), source);
        return obj;
    }
    /// <summary>
    /// Same layout as ColonyPlaceData, except that field 2 carries rank instead of level. The two
    /// types share field numbers, so only the enclosing ContentData field (2 or 3) tells them
    /// apart.
    /// </summary>
    private static void Write(LevelPlaceData obj, ProtoWriter dest) {
        if (((object) obj).GetType() != typeof(LevelPlaceData))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(LevelPlaceData), ((object) obj).GetType());
        byte index = obj.baseType;
        if (index != (byte) 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteByte(index, dest);
        }
        byte rank = obj.rank;
        if (rank != (byte) 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteByte(rank, dest);
        }
        byte num = obj.side;
        if (num == (byte) 0)
            return;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        ProtoWriter.WriteByte(num, dest);
    }
    /// <summary>
    /// A repeated field number overwrites the earlier value; for example, if field 2 appears twice,
    /// the last rank wins.
    /// </summary>
    private static LevelPlaceData Read(LevelPlaceData obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber == 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new LevelPlaceData(), source);
                byte num = source.ReadByte();
                obj.baseType = num;
            } else if (fieldNumber == 2) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new LevelPlaceData(), source);
                byte num = source.ReadByte();
                obj.rank = num;
            } else if (fieldNumber == 3) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new LevelPlaceData(), source);
                byte num = source.ReadByte();
                obj.side = num;
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new LevelPlaceData(), source);
                source.SkipField();
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new LevelPlaceData(), source);
        return obj;
    }
    /// <summary>
    /// Fields use the numbers 10, 20, 30 and 40. Each string is written only when non-null and Done
    /// only when true, so a Parameter with only Name set to "a" becomes a single field-10 entry.
    /// </summary>
    private static void Write(QuestSystem.Parameter obj, ProtoWriter dest) {
        if (((object) obj).GetType() != typeof(QuestSystem.Parameter))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(QuestSystem.Parameter), ((object) obj).GetType());
        string name = obj.Name;
        if (name != null) {
            ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
            ProtoWriter.WriteString(name, dest);
        }
        string amount = obj.Amount;
        if (amount != null) {
            ProtoWriter.WriteFieldHeader(20, WireType.String, dest);
            ProtoWriter.WriteString(amount, dest);
        }
        string type = obj.Type;
        if (type != null) {
            ProtoWriter.WriteFieldHeader(30, WireType.String, dest);
            ProtoWriter.WriteString(type, dest);
        }
        bool done = obj.Done;
        if (!done)
            return;
        ProtoWriter.WriteFieldHeader(40, WireType.Variant, dest);
        ProtoWriter.WriteBoolean(done, dest);
    }
    /// <summary>
    /// Null results from ReadString are not assigned. A field number that repeats replaces the
    /// earlier value.
    /// </summary>
    private static QuestSystem.Parameter Read(QuestSystem.Parameter obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 10:
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new QuestSystem.Parameter(), source);
                    string str1 = source.ReadString();
                    if (str1 != null) {
                        obj.Name = str1;
                        continue;
                    }
                    continue;
                case 20:
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new QuestSystem.Parameter(), source);
                    string str2 = source.ReadString();
                    if (str2 != null) {
                        obj.Amount = str2;
                        continue;
                    }
                    continue;
                case 30:
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new QuestSystem.Parameter(), source);
                    string str3 = source.ReadString();
                    if (str3 != null) {
                        obj.Type = str3;
                        continue;
                    }
                    continue;
                case 40:
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new QuestSystem.Parameter(), source);
                    // Done is assigned unconditionally, so a false value in the stream clears a
                    // previously true one.
                    bool flag = source.ReadBoolean();
                    obj.Done = flag;
                    continue;
                default:
                    if (obj == null)
                        ProtoReader.NoteObject(obj = new QuestSystem.Parameter(), source);
                    source.SkipField();
                    continue;
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new QuestSystem.Parameter(), source);
        return obj;
    }
    /// <summary>
    /// A null list throws at the GetType call. Each element becomes its own field-1 varint, the
    /// same layout as the Package&lt;List&lt;int&gt;&gt; writer, so the bare list and the Package
    /// share a wire format.
    /// </summary>
    private static void Write(List<int> obj, ProtoWriter dest) {
        if (obj.GetType() != typeof(List<int>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(List<int>), obj.GetType());
        foreach (int num in obj) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(num, dest);
        }
    }
    /// <summary>
    /// Appends to the supplied list and accepts both the unpacked and the packed encodings, as the
    /// Package reader does.
    /// </summary>
    private static List<int> Read(List<int> obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new List<int>(), source);
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new List<int>(), source);
                if (obj == null)
                    obj = new List<int>();
                if (source.WireType != WireType.String) {
                    int field = source.FieldNumber;
                    do {
                        obj.Add(source.ReadInt32());
                    } while (source.TryReadFieldHeader(field));
                } else {
                    SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                    while (ProtoReader.HasSubValue(WireType.Variant, source))
                        obj.Add(source.ReadInt32());
                    ProtoReader.EndSubItem(subItemToken, source);
                }
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new List<int>(), source);
        return obj;
    }
    /// <summary>
    /// Field 1 is written even for a default DateTime, and BclHelpers encodes the value as its own
    /// embedded message, hence the String wire type.
    /// </summary>
    private static void Write(StorageSystem.DateTimeProto obj, ProtoWriter dest) {
        if (((object) obj).GetType() != typeof(StorageSystem.DateTimeProto))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(StorageSystem.DateTimeProto), ((object) obj).GetType());
        System.DateTime dateTime = obj.dateTime;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        BclHelpers.WriteDateTime(dateTime, dest);
    }
    /// <summary>
    /// BclHelpers.ReadDateTime reads that embedded message back; a later field 1 replaces the
    /// earlier value.
    /// </summary>
    private static StorageSystem.DateTimeProto Read(StorageSystem.DateTimeProto obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.DateTimeProto(), source);
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.DateTimeProto(), source);
                System.DateTime dateTime = BclHelpers.ReadDateTime(source);
                obj.dateTime = dateTime;
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new StorageSystem.DateTimeProto(), source);
        return obj;
    }
    /// <summary>
    /// Each string is a length-delimited field 1. Strings have no packed form, so the matching Read
    /// has only the repeated-header path.
    /// </summary>
    private static void Write(List<string> obj, ProtoWriter dest) {
        if (obj.GetType() != typeof(List<string>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(List<string>), obj.GetType());
        foreach (string str in obj) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(str, dest);
        }
    }
    /// <summary>
    /// Appends to the given list; consecutive field-1 entries are consumed together by the
    /// TryReadFieldHeader loop.
    /// </summary>
    private static List<string> Read(List<string> obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new List<string>(), source);
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new List<string>(), source);
                if (obj == null)
                    obj = new List<string>();
                int field = source.FieldNumber;
                do {
                    obj.Add(source.ReadString());
                } while (source.TryReadFieldHeader(field));
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new List<string>(), source);
        return obj;
    }
    /// <summary>
    /// Each Parameter is nested as a length-delimited field-1 sub-item; for example, three
    /// parameters produce three field-1 entries, each wrapping that parameter's 10/20/30/40 fields.
    /// </summary>
    private static void Write(List<QuestSystem.Parameter> obj, ProtoWriter dest) {
        if (obj.GetType() != typeof(List<QuestSystem.Parameter>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(List<QuestSystem.Parameter>), obj.GetType());
        foreach (QuestSystem.Parameter parameter in obj) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem((object) parameter, dest);
            Write(parameter, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// A fresh Parameter is created for each element by passing null to Read, so elements never
    /// merge into existing entries. The list itself is appended to rather than cleared.
    /// </summary>
    private static List<QuestSystem.Parameter> Read(List<QuestSystem.Parameter> obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new List<QuestSystem.Parameter>(), source);
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new List<QuestSystem.Parameter>(), source);
                if (obj == null)
                    obj = new List<QuestSystem.Parameter>();
                int field = source.FieldNumber;
                do {
                    // StartSubItem limits the nested Read to this element's bytes, so its field
                    // loop ends at the element boundary.
                    SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                    QuestSystem.Parameter parameter = Read((QuestSystem.Parameter) null, source);
                    ProtoReader.EndSubItem(subItemToken, source);
                    obj.Add(parameter);
                } while (source.TryReadFieldHeader(field));
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new List<QuestSystem.Parameter>(), source);
        return obj;
    }
    /// <summary>
    /// Same layout as the Package&lt;List&lt;int&gt;&gt; writer, but with length-delimited strings;
    /// a null data list writes nothing.
    /// </summary>
    private static void Write(StorageSystem.Package<System.Collections.Generic.List<string>> obj, ProtoWriter dest) {
        if (((object) obj).GetType() != typeof(StorageSystem.Package<System.Collections.Generic.List<string>>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(StorageSystem.Package<System.Collections.Generic.List<string>>), ((object) obj).GetType());
        List<string> data = obj.data;
        if (data == null)
            return;
        List<string> strs = data;
        foreach (string str in strs) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(str, dest);
        }
    }
    /// <summary>
    /// Appends to obj.data, allocates a list only when data is null, and stores that new list back
    /// only in that case.
    /// </summary>
    private static StorageSystem.Package<System.Collections.Generic.List<string>> Read(StorageSystem.Package<System.Collections.Generic.List<string>> obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<string>>(), source);
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<string>>(), source);
                List<string> data = obj.data;
                List<string> incoming = data;
                if (data == null)
                    data = new List<string>();
                int field = source.FieldNumber;
                do {
                    data.Add(source.ReadString());
                } while (source.TryReadFieldHeader(field));
                List<string> strs = incoming == data ? (List<string>) null : data;
                if (strs != null)
                    obj.data = strs;
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<string>>(), source);
        return obj;
    }
    /// <summary>
    /// Writes the Parameter list exactly as the bare List&lt;QuestSystem.Parameter&gt; writer does,
    /// so the Package and the bare list share the same bytes.
    /// </summary>
    private static void Write(StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>> obj, ProtoWriter dest) {
        if (((object) obj).GetType() != typeof(StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>), ((object) obj).GetType());
        List<QuestSystem.Parameter> data = obj.data;
        if (data == null)
            return;
        List<QuestSystem.Parameter> parameters = data;
        foreach (QuestSystem.Parameter parameter in parameters) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem((object) parameter, dest);
            Write(parameter, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Combines the Package reassignment logic with per-element sub-item reads of Parameter.
    /// </summary>
    private static StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>> Read(StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>> obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if (fieldNumber != 1) {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>(), source);
                source.SkipField();
            } else {
                if (obj == null)
                    ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>(), source);
                List<QuestSystem.Parameter> data = obj.data;
                List<QuestSystem.Parameter> incoming = data;
                if (data == null)
                    data = new List<QuestSystem.Parameter>();
                int field = source.FieldNumber;
                do {
                    SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                    QuestSystem.Parameter parameter = Read((QuestSystem.Parameter) null, source);
                    ProtoReader.EndSubItem(subItemToken, source);
                    data.Add(parameter);
                } while (source.TryReadFieldHeader(field));
                List<QuestSystem.Parameter> parameters = incoming == data ? (List<QuestSystem.Parameter>) null : data;
                if (parameters != null)
                    obj.data = parameters;
            }
        }
        if (obj == null)
            ProtoReader.NoteObject(obj = new StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>(), source);
        return obj;
    }

    /// <summary>
    /// Maps a runtime type to its position in knownTypes. ColonyPlaceData (0) and LevelPlaceData
    /// (1) are redirected to 3, so they go through the ContentData writer, which adds the subtype's
    /// field 2 or 3 wrapper. Example: typeof(QuestSystem.Parameter) sits at index 4 and returns 4,
    /// while a type missing from the array returns -1 from Array.IndexOf.
    /// </summary>
    protected override int GetKeyImpl(System.Type type) {
        int index;
        switch (index = global::System.Array.IndexOf((Array) GameDataSerializer.knownTypes, (object) type)) {
            default:
                return index;
            case 0:
            case 1:
                return 3;
        }
    }

    /// <summary>
    /// Each case casts value to the type at that position in knownTypes and calls its Write; a key
    /// with no case writes nothing.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest) {
        switch (key) {
            case 0:
                GameDataSerializer.Write((ColonyPlaceData) value, dest);
                break;
            case 1:
                GameDataSerializer.Write((LevelPlaceData) value, dest);
                break;
            case 2:
                GameDataSerializer.Write((StorageSystem.Package<System.Collections.Generic.List<int>>) value, dest);
                break;
            case 3:
                GameDataSerializer.Write((SteamBattleLevelGenerator.ContentData) value, dest);
                break;
            case 4:
                GameDataSerializer.Write((QuestSystem.Parameter) value, dest);
                break;
            case 5:
                GameDataSerializer.Write((List<int>) value, dest);
                break;
            case 6:
                GameDataSerializer.Write((StorageSystem.DateTimeProto) value, dest);
                break;
            case 7:
                GameDataSerializer.Write((List<string>) value, dest);
                break;
            case 8:
                GameDataSerializer.Write((List<QuestSystem.Parameter>) value, dest);
                break;
            case 9:
                GameDataSerializer.Write((StorageSystem.Package<System.Collections.Generic.List<string>>) value, dest);
                break;
            case 10:
                GameDataSerializer.Write((StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>) value, dest);
                break;
        }
    }

    /// <summary>
    /// value is the instance to merge into, or null to have the Read create one; a key with no case
    /// returns null.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader source) {
        switch (key) {
            case 0:
                return (object) GameDataSerializer.Read((ColonyPlaceData) value, source);
            case 1:
                return (object) GameDataSerializer.Read((LevelPlaceData) value, source);
            case 2:
                return (object) GameDataSerializer.Read((StorageSystem.Package<System.Collections.Generic.List<int>>) value, source);
            case 3:
                return (object) GameDataSerializer.Read((SteamBattleLevelGenerator.ContentData) value, source);
            case 4:
                return (object) GameDataSerializer.Read((QuestSystem.Parameter) value, source);
            case 5:
                return (object) GameDataSerializer.Read((List<int>) value, source);
            case 6:
                return (object) GameDataSerializer.Read((StorageSystem.DateTimeProto) value, source);
            case 7:
                return (object) GameDataSerializer.Read((List<string>) value, source);
            case 8:
                return (object) GameDataSerializer.Read((List<QuestSystem.Parameter>) value, source);
            case 9:
                return (object) GameDataSerializer.Read((StorageSystem.Package<System.Collections.Generic.List<string>>) value, source);
            case 10:
                return (object) GameDataSerializer.Read((StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>) value, source);
            default:
                return (object) null;
        }
    }

    /// <summary>
    /// Order is significant: positions are the keys used by Serialize and Deserialize, and
    /// GetKeyImpl hard-codes 0, 1 and 3. Inserting or reordering entries changes which Write/Read
    /// pair runs for a type.
    /// </summary>
    private static readonly System.Type[] knownTypes = new System.Type[11] {
        typeof (ColonyPlaceData),
        typeof (LevelPlaceData),
        typeof (StorageSystem.Package<System.Collections.Generic.List<int>>),
        typeof (SteamBattleLevelGenerator.ContentData),
        typeof (QuestSystem.Parameter),
        typeof (List<int>),
        typeof (StorageSystem.DateTimeProto),
        typeof (List<string>),
        typeof (List<QuestSystem.Parameter>),
        typeof (StorageSystem.Package<System.Collections.Generic.List<string>>),
        typeof (StorageSystem.Package<System.Collections.Generic.List<QuestSystem.Parameter>>)
    };
}
#pragma warning restore CS1591, CS0612, CS3021

/*
 * Tagged value store: each instance holds a string key, a type tag and one value field chosen by
 * the constructor overload, with signed integers widened into a long and unsigned ones into a
 * ulong. The GetAs accessors throw unless the tag matches exactly, so a value stored as an int
 * cannot be read as a long. Write emits the key, a tag byte and the value at its original width;
 * Read parses that layout back, and WriteList and ReadList add and consume a count prefix.
 * ReadList returns a DB dictionary whose Get overloads report a missing key with false and
 * otherwise go through the matching accessor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// This is a key-value pair that can be serialised - only simple types can be used, arrays and new classes are not supported

public class SerialisableKeyValuePair
{
    //=================================================================================================

    public class DB : Dictionary<string, SerialisableKeyValuePair>
    {
        /// <summary>
        /// A missing key returns false and leaves val untouched, so the caller's prior value acts
        /// as the default. A key stored under another type throws from the accessor instead of
        /// returning false, and every Get overload follows this pattern.
        /// </summary>
        public bool Get(string key, ref bool val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsBool();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref sbyte val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsS8();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref short val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsS16();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only a value built with the int constructor or read with an S32 tag works here; an int
        /// saved and then fetched through the long overload throws even though it would fit.
        /// </summary>
        public bool Get(string key, ref int val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsS32();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref long val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsS64();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref byte val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsU8();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref ushort val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsU16();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref uint val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsU32();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref ulong val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsU64();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Float and double are separate tags, so a double stored under this key throws; no numeric
        /// conversion between them is attempted.
        /// </summary>
        public bool Get(string key, ref float val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsFloat();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref double val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsDouble();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref string val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsString();
                return true;
            }
            return false;
        }
        /// <summary>
        /// The colour comes back with the same four components Read filled, in r, g, b, a order.
        /// </summary>
        public bool Get(string key, ref UnityEngine.Color val)
        {
            SerialisableKeyValuePair OutVal;
            if (TryGetValue(key, out OutVal))
            {
                val = OutVal.GetAsColour();
                return true;
            }
            return false;
        }
        public bool Get(string key, ref UnityEngine.Vector3 val)
        {
            SerialisableKeyValuePair outVal;
            if (TryGetValue(key, out outVal))
            {
                val = outVal.GetAsVector3();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the Get overloads, this returns the given default on absence instead of reporting
        /// it. A present key with a non-S32 tag still throws.
        /// </summary>
        public int GetInt(string key, int defaultValue)
        {
            SerialisableKeyValuePair outVal;
            if (TryGetValue(key, out outVal))
            {
                return outVal.GetAsS32();
            }
            return defaultValue;
        }
    }

    //=================================================================================================

    private enum Type
    {
        /// <summary>
        /// Member order fixes the byte tags in the stream: Bool is 0, S8 is 1, and so on up to
        /// Vector3 at 13. Reordering or inserting members changes how previously written data is
        /// read.
        /// </summary>
        SKVP_Bool,
        /// <summary>
        /// All four signed tags share _sVal; only the tag remembers the original width.
        /// </summary>
        SKVP_S8, SKVP_S16, SKVP_S32, SKVP_S64,
        /// <summary>
        /// All four unsigned tags share _uVal in the same way.
        /// </summary>
        SKVP_U8, SKVP_U16, SKVP_U32, SKVP_U64,
        SKVP_Float, SKVP_Double,
        SKVP_String,
        SKVP_Colour,
        SKVP_Vector3
    }

    /// <summary>
    /// Set by a constructor or overwritten by Read, then exposed read-only through Key, which
    /// ReadList uses as the dictionary key.
    /// </summary>
    private string _key;
    /// <summary>
    /// Selects which single value field is meaningful; the other fields keep their defaults and are
    /// never written.
    /// </summary>
    private Type _type;

    //=================================================================================================
    // Atomic data.

    private bool _bVal;
    /// <summary>
    /// Holds every signed width widened to long. For example, a short of -5 is stored as -5L and
    /// GetAsS16 casts it back to -5 without loss, because only in-range values ever get in.
    /// </summary>
    private long _sVal;
    /// <summary>
    /// The unsigned counterpart of _sVal, holding byte through ulong values widened to ulong.
    /// </summary>
    private ulong _uVal;
    private float _fVal;
    private double _dVal;
    private string _strVal;
    /// <summary>
    /// The colour and vector structs are serialised component by component rather than as whole
    /// objects.
    /// </summary>
    private Color _colVal;
    private Vector3 _vec3Val;

    //=================================================================================================

    public string Key
    {
        get { return _key; }
    }

    //=================================================================================================

    public SerialisableKeyValuePair(string key, bool val)
    {
        // Not error checking the key, keys are baked in code.

        _key = key;
        _type = Type.SKVP_Bool;
        _bVal = val;
    }

    /// <summary>
    /// The constructor is chosen by the argument's static type: a literal 5 picks the int overload
    /// and tags S32, so it must later be read as an int. Passing (sbyte)5 or (short)5 selects the
    /// narrower tag instead.
    /// </summary>
    public SerialisableKeyValuePair(string key, sbyte val)
    {
        _key = key;
        _type = Type.SKVP_S8;
        _sVal = val;
    }

    public SerialisableKeyValuePair(string key, short val)
    {
        _key = key;
        _type = Type.SKVP_S16;
        _sVal = val;
    }

    public SerialisableKeyValuePair(string key, int val)
    {
        _key = key;
        _type = Type.SKVP_S32;
        _sVal = val;
    }

    public SerialisableKeyValuePair(string key, long val)
    {
        _key = key;
        _type = Type.SKVP_S64;
        _sVal = val;
    }

    /// <summary>
    /// Tags U8; reading it back needs the byte Get overload or GetAsU8.
    /// </summary>
    public SerialisableKeyValuePair(string key, byte val)
    {
        _key = key;
        _type = Type.SKVP_U8;
        _uVal = val;
    }

    public SerialisableKeyValuePair(string key, ushort val)
    {
        _key = key;
        _type = Type.SKVP_U16;
        _uVal = val;
    }

    public SerialisableKeyValuePair(string key, uint val)
    {
        _key = key;
        _type = Type.SKVP_U32;
        _uVal = val;
    }

    public SerialisableKeyValuePair(string key, ulong val)
    {
        _key = key;
        _type = Type.SKVP_U64;
        _uVal = val;
    }

    /// <summary>
    /// A literal like 1.5 is a double and picks the double overload; 1.5f is needed to get the
    /// Float tag.
    /// </summary>
    public SerialisableKeyValuePair(string key, float val)
    {
        _key = key;
        _type = Type.SKVP_Float;
        _fVal = val;
    }

    public SerialisableKeyValuePair(string key, double val)
    {
        _key = key;
        _type = Type.SKVP_Double;
        _dVal = val;
    }

    public SerialisableKeyValuePair(string key, string val)
    {
        _key = key;
        _type = Type.SKVP_String;
        _strVal = val;
    }

    public SerialisableKeyValuePair(string key, Color val)
    {
        _key = key;
        _type = Type.SKVP_Colour;
        _colVal = val;
    }

    public SerialisableKeyValuePair(string key, Vector3 val)
    {
        _key = key;
        _type = Type.SKVP_Vector3;
        _vec3Val = val;
    }

    /// <summary>
    /// Each accessor compares the tag exactly and throws a plain System.Exception on a mismatch,
    /// without attempting widening or conversion.
    /// </summary>
    public bool GetAsBool()
    {
        if (_type != Type.SKVP_Bool)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _bVal;
    }

    public sbyte GetAsS8()
    {
        if (_type != Type.SKVP_S8)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        // The narrowing cast is lossless because _sVal could only have come from an sbyte argument
        // or ReadSByte under this tag.
        return (sbyte)_sVal;
    }

    public short GetAsS16()
    {
        if (_type != Type.SKVP_S16)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return (short)_sVal;
    }

    public Int32 GetAsS32()
    {
        if (_type != Type.SKVP_S32)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        // Int32 and int are the same type, so this is what the int Get overload and GetInt call.
        return (Int32)_sVal;
    }

    public long GetAsS64()
    {
        if (_type != Type.SKVP_S64)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _sVal;
    }

    public byte GetAsU8()
    {
        if (_type != Type.SKVP_U8)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return (byte)_uVal;
    }

    public ushort GetAsU16()
    {
        if (_type != Type.SKVP_U16)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return (ushort)_uVal;
    }

    public uint GetAsU32()
    {
        if (_type != Type.SKVP_U32)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return (uint)_uVal;
    }

    public ulong GetAsU64()
    {
        if (_type != Type.SKVP_U64)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        // Returned as stored, with no cast, since ulong is the full width of _uVal.
        return _uVal;
    }

    public float GetAsFloat()
    {
        if (_type != Type.SKVP_Float)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _fVal;
    }

    public double GetAsDouble()
    {
        if (_type != Type.SKVP_Double)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _dVal;
    }

    public string GetAsString()
    {
        if (_type != Type.SKVP_String)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _strVal;
    }

    public Color GetAsColour()
    {
        if (_type != Type.SKVP_Colour)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _colVal;
    }

    public Vector3 GetAsVector3()
    {
        if (_type != Type.SKVP_Vector3)
        {
            throw new System.Exception("Trying to get a value of different type");
        }

        return _vec3Val;
    }

    //=================================================================================================

    public void Write(System.IO.BinaryWriter writer)
    {
        // BinaryWriter writes the key as a length-prefixed UTF-8 string. A null key, which the
        // constructors accept, throws here.
        writer.Write(_key);
        // The tag takes one byte, which is why the enum's member order matters to existing data.
        writer.Write((byte)_type);

        // Values are written at their original width. For example, key "a" holding int 7 takes 7
        // bytes: one length byte, one character byte, one tag byte and four value bytes.
        switch (_type)
        {
            case Type.SKVP_Bool: writer.Write(_bVal); break;
            case Type.SKVP_S8: writer.Write((sbyte)_sVal); break;
            case Type.SKVP_S16: writer.Write((Int16)_sVal); break;
            case Type.SKVP_S32: writer.Write((Int32)_sVal); break;
            case Type.SKVP_S64: writer.Write(_sVal); break;
            case Type.SKVP_U8: writer.Write((byte)_uVal); break;
            case Type.SKVP_U16: writer.Write((UInt16)_uVal); break;
            case Type.SKVP_U32: writer.Write((UInt32)_uVal); break;
            case Type.SKVP_U64: writer.Write(_uVal); break;
            case Type.SKVP_Float: writer.Write(_fVal); break;
            case Type.SKVP_Double: writer.Write(_dVal); break;
            // A null string value throws here, since BinaryWriter cannot write a null string.
            case Type.SKVP_String: writer.Write(_strVal); break;
            case Type.SKVP_Colour:
                // A colour takes 16 bytes as four floats in r, g, b, a order, which Read must
                // match.
                writer.Write(_colVal.r);
                writer.Write(_colVal.g);
                writer.Write(_colVal.b);
                writer.Write(_colVal.a);
                break;
            case Type.SKVP_Vector3:
                // A vector takes 12 bytes as three floats in x, y, z order.
                writer.Write(_vec3Val.x);
                writer.Write(_vec3Val.y);
                writer.Write(_vec3Val.z);
                break;
        }
    }

    public static SerialisableKeyValuePair Read(System.IO.BinaryReader reader)
    {
        // The bool constructor is only a placeholder: the key and tag are overwritten next, and
        // _bVal matters only if the tag read is Bool, in which case it is replaced.
        var item = new SerialisableKeyValuePair("", false);
        item._key = reader.ReadString();
        // The byte is cast without validation. A value past 13 matches no case, so no value bytes
        // are consumed, the item keeps that tag, and every accessor on it throws.
        item._type = (Type)reader.ReadByte();

        // The read order must mirror Write case for case. Truncated input makes BinaryReader throw
        // partway through an item.
        switch (item._type)
        {
            case Type.SKVP_Bool: item._bVal = reader.ReadBoolean(); break;
            case Type.SKVP_S8: item._sVal = reader.ReadSByte(); break;
            case Type.SKVP_S16: item._sVal = reader.ReadInt16(); break;
            case Type.SKVP_S32: item._sVal = reader.ReadInt32(); break;
            case Type.SKVP_S64: item._sVal = reader.ReadInt64(); break;
            case Type.SKVP_U8: item._uVal = reader.ReadByte(); break;
            case Type.SKVP_U16: item._uVal = reader.ReadUInt16(); break;
            case Type.SKVP_U32: item._uVal = reader.ReadUInt32(); break;
            case Type.SKVP_U64: item._uVal = reader.ReadUInt64(); break;
            case Type.SKVP_Float: item._fVal = reader.ReadSingle(); break;
            case Type.SKVP_Double: item._dVal = reader.ReadDouble(); break;
            case Type.SKVP_String: item._strVal = reader.ReadString(); break;
            case Type.SKVP_Colour:
                // Assigning the components of the struct field directly updates the item's own
                // colour in place.
                item._colVal.r = reader.ReadSingle();
                item._colVal.g = reader.ReadSingle();
                item._colVal.b = reader.ReadSingle();
                item._colVal.a = reader.ReadSingle();
                break;
            case Type.SKVP_Vector3:
                item._vec3Val.x = reader.ReadSingle();
                item._vec3Val.y = reader.ReadSingle();
                item._vec3Val.z = reader.ReadSingle();
                break;
        }

        return item;
    }

    //=================================================================================================

    public static void WriteList(List<SerialisableKeyValuePair> kvps, System.IO.BinaryWriter writer)
    {
        // The count is written as an Int32 so that ReadList's ReadInt32 reads it back first.
        writer.Write(kvps.Count);

        // Items are written in list order, and duplicate keys are not filtered out here.
        foreach (var kvp in kvps)
        {
            kvp.Write(writer);
        }
    }

    /// <summary>
    /// The result is a dictionary rather than a list. A duplicate key in the stream makes Add
    /// throw, and a zero or negative count returns an empty DB.
    /// </summary>
    public static DB ReadList(System.IO.BinaryReader reader)
    {
        var serialisableKeyValuePairs = new DB();

        int nCount = reader.ReadInt32();

        for (int i = 0; i < nCount; ++i)
        {
            var kvp = Read(reader);

            // Items are keyed by their stored key, so a later lookup through DB.Get finds them by
            // the same string.
            serialisableKeyValuePairs.Add(kvp.Key, kvp);
        }

        return serialisableKeyValuePairs;
    }
}

/*
 * Save sends Root through WriteValue, which puts a one-byte tag before every value and recurses
 * into data classes (type name, member count, then name and value pairs) and lists (count, then
 * items). Load reverses this: ReadValue dispatches on the tag, builds a data class from its
 * recorded type name through FindType and Activator, and ReadMembers matches each stored name
 * against the type's current members, passing the member's type down so enums, lists and arrays
 * come back typed. Writer and reader share only the tag constants and GetStoredMembers, so the
 * payload after each tag must stay identical on both sides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// The game's own self-describing binary storage. It writes the [AbstractStorageField] fields and
/// properties of an IAbstractStorageDataClass object, recursively, and reads them back into a new
/// object of the recorded type. Each member carries its name and each value a type tag, so the
/// reader skips members it no longer knows, and a member missing from the bytes keeps its default.
/// Get-only properties are written but not read back.
/// </summary>
public class AbstractStorage
{
    // Tags 0..18 are System.TypeCode values: 0 (Empty) is a null reference, the others primitives
    // and strings.
    const byte NullTag = 0;
    /// <summary>
    /// Tags from 100 up lie above the TypeCode range, so they never clash with a primitive's tag.
    /// </summary>
    const byte EnumTag = 100;
    const byte AssetIdTag = 101;
    const byte DataClassTag = 102;
    const byte ListTag = 103;

    /// <summary>
    /// The object Save writes; Load never uses it.
    /// </summary>
    object Root;

    public AbstractStorage(object root)
    {
        Root = root;
    }

    public void Save(string path)
    {
        // File.Create replaces an existing file, and the using closes it even when WriteValue
        // throws.
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            WriteValue(writer, Root);
        }
    }

    /// <summary>
    /// Returns a new object of the root type recorded in the bytes.
    /// </summary>
    public static object Load(byte[] bytes)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
        {
            // The root has no member type, so a data class root is built from its recorded name,
            // and a list root comes back as a List<object>.
            return ReadValue(reader, typeof(object));
        }
    }

    static List<MemberInfo> GetStoredMembers(Type type)
    {
        List<MemberInfo> members = new List<MemberInfo>();
        // Includes private instance members; because each member is written with its name, the
        // order GetMembers returns does not matter.
        foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if ((member is FieldInfo || member is PropertyInfo) && member.IsDefined(typeof(AbstractStorageField), true))
            {
                members.Add(member);
            }
        }
        return members;
    }

    static void WriteValue(BinaryWriter writer, object value)
    {
        // Enums must be caught before the TypeCode branch, since an enum's TypeCode is that of its
        // underlying integer; data classes are checked before IList, so one that is also a list is
        // written by its members.
        if (value == null)
        {
            writer.Write(NullTag);
        }
        else if (value is Enum)
        {
            writer.Write(EnumTag);
            // Stored by name: reordering the enum keeps saved values, but renaming a member makes
            // Enum.Parse fail on read.
            writer.Write(value.ToString());
        }
        else if (value is AssetId)
        {
            writer.Write(AssetIdTag);
            writer.Write(((AssetId)value).Id);
        }
        else if (value is IAbstractStorageDataClass)
        {
            writer.Write(DataClassTag);
            // Only the full name is kept; FindType looks it up in every loaded assembly.
            writer.Write(value.GetType().FullName);
            List<MemberInfo> members = GetStoredMembers(value.GetType());
            writer.Write(members.Count);
            foreach (MemberInfo member in members)
            {
                writer.Write(member.Name);
                WriteValue(writer, member is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value));
            }
        }
        else if (value is IList)
        {
            IList list = (IList)value;
            writer.Write(ListTag);
            writer.Write(list.Count);
            // Arrays and lists share this tag and no element type is written; the reader takes it
            // from the target member.
            foreach (object item in list)
            {
                WriteValue(writer, item);
            }
        }
        else
        {
            // Any type not matched above with a TypeCode outside the cases, such as DateTime or a
            // plain class, throws below.
            TypeCode code = Type.GetTypeCode(value.GetType());
            writer.Write((byte)code);
            switch (code)
            {
                case TypeCode.Boolean: writer.Write((bool)value); break;
                case TypeCode.Char: writer.Write((char)value); break;
                case TypeCode.SByte: writer.Write((sbyte)value); break;
                case TypeCode.Byte: writer.Write((byte)value); break;
                case TypeCode.Int16: writer.Write((short)value); break;
                case TypeCode.UInt16: writer.Write((ushort)value); break;
                case TypeCode.Int32: writer.Write((int)value); break;
                case TypeCode.UInt32: writer.Write((uint)value); break;
                case TypeCode.Int64: writer.Write((long)value); break;
                case TypeCode.UInt64: writer.Write((ulong)value); break;
                case TypeCode.Single: writer.Write((float)value); break;
                case TypeCode.Double: writer.Write((double)value); break;
                case TypeCode.Decimal: writer.Write((decimal)value); break;
                case TypeCode.String: writer.Write((string)value); break;
                default: throw new NotSupportedException("AbstractStorage cannot write " + value.GetType().FullName);
            }
        }
    }

    /// <summary>
    /// Reads one value; target is the type of the member it goes into, or null when the member is
    /// unknown and the value is only read past.
    /// </summary>
    static object ReadValue(BinaryReader reader, Type target)
    {
        byte tag = reader.ReadByte();
        switch (tag)
        {
            case NullTag: return null;
            case EnumTag:
                string name = reader.ReadString();
                // With no target the name is still consumed so the stream stays aligned, and the
                // value is dropped.
                return target != null ? Enum.Parse(target, name) : null;
            // This read takes eight bytes, so the Id written by WriteValue must be a long for the
            // stream to stay aligned.
            case AssetIdTag: return new AssetId(reader.ReadInt64());
            case DataClassTag:
                // nonPublic true lets a private parameterless constructor build the object;
                // members missing from the bytes keep what it set.
                return ReadMembers(reader, Activator.CreateInstance(FindType(reader.ReadString()), true));
            case ListTag:
                int count = reader.ReadInt32();
                // For example an int[] target gives int, a List<string> target gives string, and
                // an unknown member gives null.
                Type element = target == null ? null : target.IsArray ? target.GetElementType() : target.IsGenericType ? target.GetGenericArguments()[0] : null;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element ?? typeof(object)));
                for (int i = 0; i < count; i++)
                {
                    list.Add(ReadValue(reader, element));
                }
                // An array member gets a real array of the element type; any other target receives
                // the List<T> itself.
                if (target != null && target.IsArray)
                {
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            case (byte)TypeCode.Boolean: return reader.ReadBoolean();
            case (byte)TypeCode.Char: return reader.ReadChar();
            case (byte)TypeCode.SByte: return reader.ReadSByte();
            case (byte)TypeCode.Byte: return reader.ReadByte();
            case (byte)TypeCode.Int16: return reader.ReadInt16();
            case (byte)TypeCode.UInt16: return reader.ReadUInt16();
            case (byte)TypeCode.Int32: return reader.ReadInt32();
            case (byte)TypeCode.UInt32: return reader.ReadUInt32();
            case (byte)TypeCode.Int64: return reader.ReadInt64();
            case (byte)TypeCode.UInt64: return reader.ReadUInt64();
            case (byte)TypeCode.Single: return reader.ReadSingle();
            case (byte)TypeCode.Double: return reader.ReadDouble();
            case (byte)TypeCode.Decimal: return reader.ReadDecimal();
            case (byte)TypeCode.String: return reader.ReadString();
            // No length is stored, so after an unknown tag the rest of the stream cannot be found.
            default: throw new InvalidDataException("AbstractStorage found an unknown tag " + tag);
        }
    }

    /// <summary>
    /// Reads the named members into target; a member it no longer has is only read past.
    /// </summary>
    static object ReadMembers(BinaryReader reader, object target)
    {
        List<MemberInfo> members = GetStoredMembers(target.GetType());
        // The stored count drives the loop, so members added since the save are never touched.
        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            string name = reader.ReadString();
            // Matched by name only: a renamed member loses its saved value and the old one is read
            // past.
            MemberInfo member = members.Find(m => m.Name == name);
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            object value = ReadValue(reader, type);
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else if (property != null && property.CanWrite)
            {
                property.SetValue(target, value);
            }
        }
        return target;
    }

    /// <summary>
    /// Returns the first match in assembly order, or null, which makes Activator.CreateInstance
    /// throw in ReadValue.
    /// </summary>
    static Type FindType(string fullName)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(fullName);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace TrafficRacerUtility
{
    /// <summary>
    /// Binary file of every field (public or not) of [Serializable] objects, BinaryFormatter-like.
    /// Reading a missing, foreign or broken file throws.
    /// </summary>
    public static class DataSerializer
    {
        private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite)
        {
            using (var writer = new BinaryWriter(File.Create(filePath)))
            {
                writer.Write(typeof(T).FullName);
                writeValue(writer, typeof(T), objectToWrite);
            }
        }

        public static T ReadFromBinaryFile<T>(string filePath)
        {
            using (var reader = new BinaryReader(File.OpenRead(filePath)))
            {
                if (reader.ReadString() != typeof(T).FullName)
                {
                    throw new InvalidDataException("Wrong data type in " + filePath);
                }

                return (T)readValue(reader, typeof(T));
            }
        }

        #region Writing
        private static void writeValue(BinaryWriter writer, Type type, object value)
        {
            if (type.IsEnum)
            {
                writer.Write(Convert.ToInt64(value));
                return;
            }

            if (type.IsPrimitive || type == typeof(decimal))
            {
                writePrimitive(writer, value);
                return;
            }

            if (!type.IsValueType)
            {
                writer.Write(value != null);
                if (value == null)
                {
                    return;
                }
            }

            if (type == typeof(string))
            {
                writer.Write((string)value);
            }
            else if (type.IsArray || isList(type))
            {
                var items = (IList)value;
                Type itemType = itemTypeOf(type);
                writer.Write(items.Count);
                foreach (object item in items)
                {
                    writeValue(writer, itemType, item);
                }
            }
            else
            {
                foreach (FieldInfo field in fieldsOf(type))
                {
                    writeValue(writer, field.FieldType, field.GetValue(value));
                }
            }
        }

        private static void writePrimitive(BinaryWriter writer, object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: writer.Write((bool)value); break;
                case TypeCode.Byte: writer.Write((byte)value); break;
                case TypeCode.SByte: writer.Write((sbyte)value); break;
                case TypeCode.Char: writer.Write((char)value); break;
                case TypeCode.Int16: writer.Write((short)value); break;
                case TypeCode.UInt16: writer.Write((ushort)value); break;
                case TypeCode.Int32: writer.Write((int)value); break;
                case TypeCode.UInt32: writer.Write((uint)value); break;
                case TypeCode.Int64: writer.Write((long)value); break;
                case TypeCode.UInt64: writer.Write((ulong)value); break;
                case TypeCode.Single: writer.Write((float)value); break;
                case TypeCode.Double: writer.Write((double)value); break;
                case TypeCode.Decimal: writer.Write((decimal)value); break;
                default: throw new NotSupportedException("Cannot serialize " + value.GetType());
            }
        }
        #endregion

        #region Reading
        private static object readValue(BinaryReader reader, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, reader.ReadInt64());
            }

            if (type.IsPrimitive || type == typeof(decimal))
            {
                return readPrimitive(reader, type);
            }

            if (!type.IsValueType && !reader.ReadBoolean())
            {
                return null;
            }

            if (type == typeof(string))
            {
                return reader.ReadString();
            }

            if (type.IsArray || isList(type))
            {
                int count = reader.ReadInt32();
                if (count < 0 || count > reader.BaseStream.Length)
                {
                    throw new InvalidDataException("Broken item count");
                }

                Type itemType = itemTypeOf(type);
                IList items = type.IsArray ? Array.CreateInstance(itemType, count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object item = readValue(reader, itemType);
                    if (type.IsArray)
                    {
                        items[i] = item;
                    }
                    else
                    {
                        items.Add(item);
                    }
                }

                return items;
            }

            object obj = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in fieldsOf(type))
            {
                field.SetValue(obj, readValue(reader, field.FieldType));
            }

            return obj;
        }

        private static object readPrimitive(BinaryReader reader, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return reader.ReadBoolean();
                case TypeCode.Byte: return reader.ReadByte();
                case TypeCode.SByte: return reader.ReadSByte();
                case TypeCode.Char: return reader.ReadChar();
                case TypeCode.Int16: return reader.ReadInt16();
                case TypeCode.UInt16: return reader.ReadUInt16();
                case TypeCode.Int32: return reader.ReadInt32();
                case TypeCode.UInt32: return reader.ReadUInt32();
                case TypeCode.Int64: return reader.ReadInt64();
                case TypeCode.UInt64: return reader.ReadUInt64();
                case TypeCode.Single: return reader.ReadSingle();
                case TypeCode.Double: return reader.ReadDouble();
                case TypeCode.Decimal: return reader.ReadDecimal();
                default: throw new NotSupportedException("Cannot deserialize " + type);
            }
        }
        #endregion

        #region Types
        private static bool isList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Type itemTypeOf(Type type)
        {
            return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        }

        //every instance field of a [Serializable] type and its bases, base first
        private static List<FieldInfo> fieldsOf(Type type)
        {
            if (!type.IsDefined(typeof(SerializableAttribute), false))
            {
                throw new NotSupportedException(type + " is not marked as Serializable");
            }

            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                fields.InsertRange(0, t.GetFields(FIELDS));
            }

            return fields;
        }
        #endregion
    }
}

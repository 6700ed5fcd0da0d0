/*
 * Base of the attributes that mark the saved members of a DataContainer. It gets and sets the
 * member for the container: Init and Upgrade give it its default, Serialize and Deserialize hand
 * its value to the subclass's SerializeImp and DeserializeImp. WriteValue and ReadValue map each
 * plain member type to the typed calls of the serializer.
 */
using System;
using System.Reflection;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.Data.Attributes
{
    /// <summary>
    /// Subclasses supply InitImp, SerializeImp and DeserializeImp. The public methods here read the
    /// member through reflection, pass its value with the declared type, and write the result back,
    /// so one subclass serves both fields and properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
        public string Name { get; private set; }

        public uint AddedOnVersion { get; private set; }

        protected PropertyAttribute(string name, uint addedOnVersion)
        {
            Name = name;
            AddedOnVersion = addedOnVersion;
        }

        public void Init(object target, FieldInfo field)
        {
            // The getter is passed as a delegate, so InitImp reads the current value only when it
            // needs it, for instance when there is no default.
            field.SetValue(target, InitImp(() => field.GetValue(target), field.FieldType));
        }

        public virtual void Init(object target, PropertyInfo property)
        {
            property.SetValue(target, InitImp(() => property.GetValue(target), property.PropertyType));
        }

        public bool Deserialize(object target, FieldInfo field, DataSerializerReader data, string context)
        {
            object ret;
            // The current value is passed on for subclasses that update a member in place. When
            // DeserializeImp fails, the member keeps its value.
            if (!DeserializeImp(data, context, field.GetValue(target), field.FieldType, out ret))
            {
                return false;
            }

            field.SetValue(target, ret);
            return true;
        }

        public bool Deserialize(object target, PropertyInfo property, DataSerializerReader data, string context)
        {
            object ret;
            // A plain value is read whole, so its getter (which may need members not read yet) is not called.
            if (!DeserializeImp(data, context, this is DataAttribute ? null : property.GetValue(target), property.PropertyType, out ret))
            {
                return false;
            }

            property.SetValue(target, ret);
            return true;
        }

        /// <summary>
        /// A member added after the stored version gets its default.
        /// </summary>
        public bool Upgrade(object target, FieldInfo field)
        {
            // Upgrade is Init under another name and always returns true: it overwrites the member
            // with its default, or keeps the member as it is when InitImp returns the current
            // value.
            Init(target, field);
            return true;
        }

        public bool Upgrade(object target, PropertyInfo property)
        {
            Init(target, property);
            return true;
        }

        public void Serialize(object target, FieldInfo field, DataSerializerWriter data, string context)
        {
            // The declared field type picks the write path, not the runtime type of the value, so
            // even a null value has a known type.
            SerializeImp(data, context, field.GetValue(target), field.FieldType);
        }

        public void Serialize(object target, PropertyInfo property, DataSerializerWriter data, string context)
        {
            SerializeImp(data, context, property.GetValue(target), property.PropertyType);
        }

        /// <summary>
        /// Returns the member's starting value; value reads the current one (a property's getter
        /// may not work yet while the container is being built).
        /// </summary>
        protected abstract object InitImp(Func<object> value, Type valueType);

        protected abstract bool DeserializeImp(DataSerializerReader data, string context, object value, Type valueType, out object ret);

        protected abstract void SerializeImp(DataSerializerWriter data, string context, object value, Type valueType);

        /// <summary>
        /// Returns false for a type the serializer has no typed call for.
        /// </summary>
        protected static bool WriteValue(DataSerializerWriter data, string context, string key, object value, Type type)
        {
            // Checked before the TypeCode switch because Type.GetTypeCode returns an enum's
            // underlying type code. Checking first stores every enum as an int, which matches the
            // ReadInt call in ReadValue. An enum value outside the int range makes Convert.ToInt32
            // throw OverflowException.
            if (type.IsEnum)
            {
                data.WriteInt(key, Convert.ToInt32(value), context);
                return true;
            }

            // Each cast unboxes to the exact primitive type, which matches because the switch is
            // on that same declared type.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: data.WriteBool(key, (bool)value, context); return true;
                case TypeCode.Byte: data.WriteByte(key, (byte)value, context); return true;
                case TypeCode.SByte: data.WriteSByte(key, (sbyte)value, context); return true;
                case TypeCode.Int16: data.WriteShort(key, (short)value, context); return true;
                case TypeCode.UInt16: data.WriteUShort(key, (ushort)value, context); return true;
                case TypeCode.Int32: data.WriteInt(key, (int)value, context); return true;
                case TypeCode.UInt32: data.WriteUInt(key, (uint)value, context); return true;
                case TypeCode.Int64: data.WriteLong(key, (long)value, context); return true;
                case TypeCode.UInt64: data.WriteULong(key, (ulong)value, context); return true;
                case TypeCode.Single: data.WriteFloat(key, (float)value, context); return true;
                case TypeCode.Double: data.WriteDouble(key, (double)value, context); return true;
                case TypeCode.Char: data.WriteChar(key, (char)value, context); return true;
                case TypeCode.String: data.WriteString(key, (string)value, context); return true;
                case TypeCode.Decimal: data.WriteDecimal(key, (decimal)value, context); return true;
                case TypeCode.DateTime: data.WriteDateTime(key, (DateTime)value, context); return true;
            }

            // Types with TypeCode.Object reach these checks. A Nullable<int>, for example, matches
            // none of them and ends in false.
            if (type == typeof(byte[]))
            {
                data.WriteBytes(key, (byte[])value, context);
                return true;
            }

            if (type == typeof(ShortGuid))
            {
                data.WriteShortGuid(key, (ShortGuid)value, context);
                return true;
            }

            // The interface test comes last, so any class implementing ICryptedData is written
            // through WriteCryptedData.
            if (typeof(ICryptedData).IsAssignableFrom(type))
            {
                data.WriteCryptedData(key, (ICryptedData)value, context);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Must mirror WriteValue, with the same order of checks and the same typed call for each
        /// type; otherwise a value would be read with a different call than the one that wrote it.
        /// </summary>
        protected static bool ReadValue(DataSerializerReader data, string context, string key, Type type, out object value)
        {
            if (type.IsEnum)
            {
                // The stored int is turned back into the enum by value. A number that matches no
                // named member still gives an enum value, not an error.
                value = Enum.ToObject(type, data.ReadInt(key, context));
                return true;
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: value = data.ReadBool(key, context); return true;
                case TypeCode.Byte: value = data.ReadByte(key, context); return true;
                case TypeCode.SByte: value = data.ReadSByte(key, context); return true;
                case TypeCode.Int16: value = data.ReadShort(key, context); return true;
                case TypeCode.UInt16: value = data.ReadUShort(key, context); return true;
                case TypeCode.Int32: value = data.ReadInt(key, context); return true;
                case TypeCode.UInt32: value = data.ReadUInt(key, context); return true;
                case TypeCode.Int64: value = data.ReadLong(key, context); return true;
                case TypeCode.UInt64: value = data.ReadULong(key, context); return true;
                case TypeCode.Single: value = data.ReadFloat(key, context); return true;
                case TypeCode.Double: value = data.ReadDouble(key, context); return true;
                case TypeCode.Char: value = data.ReadChar(key, context); return true;
                case TypeCode.String: value = data.ReadString(key, context); return true;
                case TypeCode.Decimal: value = data.ReadDecimal(key, context); return true;
                case TypeCode.DateTime: value = data.ReadDateTime(key, context); return true;
            }

            if (type == typeof(byte[]))
            {
                value = data.ReadBytes(key, context);
                return true;
            }

            if (type == typeof(ShortGuid))
            {
                value = data.ReadShortGuid(key, context);
                return true;
            }

            if (typeof(ICryptedData).IsAssignableFrom(type))
            {
                value = data.ReadCryptedData(key, context);
                return true;
            }

            // Returns null with false; the callers log the type and leave the member unchanged.
            value = null;
            return false;
        }
    }
}

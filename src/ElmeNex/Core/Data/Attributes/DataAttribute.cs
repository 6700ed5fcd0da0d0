/*
 * Marks a plain saved member of a DataContainer (numbers, bool, char, string, enums, DateTime,
 * byte[], ShortGuid, crypted values). Init and Upgrade set the default value given here; strings
 * can be stored Base64-encoded or encrypted with StringCipher.
 */
using System;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Debug;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.Data.Attributes
{
    /// <summary>
    /// Each member carrying this attribute goes through PropertyAttribute in three passes: Init and
    /// Upgrade call InitImp, Serialize calls SerializeImp, and Deserialize calls DeserializeImp. A
    /// string marked Base64 or encrypted takes its own path in the last two passes; every other
    /// type goes through WriteValue and ReadValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class DataAttribute : PropertyAttribute
    {
        /// <summary>
        /// Kept boxed as given; InitImp converts it to the member's type only when applied, so a
        /// default of 5 on a float member becomes 5f.
        /// </summary>
        private readonly object m_defaultValue;
        private readonly bool m_base64;
        /// <summary>
        /// Set only by the text-default constructor, while m_base64 is set only by the other one,
        /// so the two flags are never true together.
        /// </summary>
        private readonly bool m_encrypted;

        /// <summary>
        /// order is the version the member was added on; the editor arguments only concern the
        /// inspector.
        /// </summary>
        public DataAttribute(string name, uint order = 0, object defaultValue = null, bool preferBase64 = false
            , object editorData = null, bool editorReadOnly = false, bool editorShowEvenIfReadOnly = false, string editorTooltip = "")
            : base(name, order)
        {
            m_defaultValue = defaultValue;
            m_base64 = preferBase64;
        }

        /// <summary>
        /// A text member's default; `[Data("X", 1u, false)]` still binds to the form above.
        /// </summary>
        public DataAttribute(string name, string defaultValue, bool _encrypted = false)
            : base(name, 0)
        {
            m_defaultValue = defaultValue;
            m_encrypted = _encrypted;
        }

        protected override object InitImp(Func<object> value, Type valueType)
        {
            if (typeof(ICryptedData).IsAssignableFrom(valueType))
            {
                // A crypted member is never left null: when the current value is null an empty
                // instance of the declared type is made, and any default is applied as text
                // through StringValue.
                ICryptedData crypted = (value() ?? Activator.CreateInstance(valueType)) as ICryptedData;
                if (m_defaultValue != null)
                {
                    crypted.StringValue = Convert.ToString(m_defaultValue);
                }
                return crypted;
            }

            // With no default the member keeps what it already holds, such as the value from a
            // field initializer.
            if (m_defaultValue == null)
            {
                return value();
            }

            // An enum default is taken by numeric value, so 2 gives the member whose value is 2.
            // Any other default goes through Convert.ChangeType, which throws when it cannot
            // convert the default to the member's type.
            return valueType.IsEnum ? Enum.ToObject(valueType, m_defaultValue) : Convert.ChangeType(m_defaultValue, valueType);
        }

        protected override bool DeserializeImp(DataSerializerReader data, string context, object value, Type valueType, out object ret)
        {
            // Applies only when the declared type is exactly string. It must mirror the check in
            // SerializeImp, or a Base64 or ciphered text would be read back undecoded.
            if (valueType == typeof(string) && (m_base64 || m_encrypted))
            {
                ret = m_base64 ? data.ReadBase64(Name, context) : StringCipher.Decrypt(data.ReadString(Name, context));
                return true;
            }

            if (!ReadValue(data, context, Name, valueType, out ret))
            {
                Logger.LogError("[DataAttribute] - DeserializeImp: Do not know how to read {0} of type {1}", Name, valueType);
                // Returning false makes Deserialize leave the member as it was.
                return false;
            }

            return true;
        }

        protected override void SerializeImp(DataSerializerWriter data, string context, object value, Type valueType)
        {
            if (valueType == typeof(string) && (m_base64 || m_encrypted))
            {
                if (m_base64)
                {
                    // A null string is written as empty, so it reads back as "" rather than null.
                    data.WriteBase64(Name, (string)value ?? string.Empty, context);
                }
                else
                {
                    data.WriteString(Name, StringCipher.Encrypt((string)value), context);
                }
                return;
            }

            if (!WriteValue(data, context, Name, value, valueType))
            {
                // The read side only logs and returns false, but an unknown type here stops
                // serialization with an exception.
                throw new InvalidOperationException(string.Format("[DataAttribute] - SerializeImp: Do not know how to write {0} of type {1}", Name, valueType));
            }
        }
    }
}

/*
 * Base of ChildAttribute: a member holding a nested DataContainer, List<> or Dictionary<,>. It keeps
 * the child's preferences (Base64, own context, compression, cryptography), gives a null field an
 * empty instance of its type at Init, and offers the key and context helpers ChildAttribute uses.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;

namespace ElmeNex.Core.Data.Attributes
{
    public abstract class PropertyChildAttribute : PropertyAttribute
    {
        public bool ChildPreferBase64Enconde { get; private set; }

        public bool ChildPreferOwnContext { get; private set; }

        public bool ChildPreferCompression { get; private set; }

        public bool ChildPreferCryptography { get; private set; }

        /// <summary>
        /// The editor arguments only concern the inspector, which is not part of the game.
        /// </summary>
        protected PropertyChildAttribute(string name, uint order
            , bool preferBase64, bool preferOwnContext, bool preferCompression, bool preferCryptography
            , bool editorReadOnly, bool editorShowEvenIfReadOnly, string editorTooltip)
            : base(name, order)
        {
            ChildPreferBase64Enconde = preferBase64;
            ChildPreferOwnContext = preferOwnContext;
            ChildPreferCompression = preferCompression;
            ChildPreferCryptography = preferCryptography;
        }

        /// <summary>
        /// A child behind a property is left as the property gives it; it may be computed from
        /// other members.
        /// </summary>
        public override void Init(object target, PropertyInfo property)
        {
        }

        protected override object InitImp(Func<object> currentValue, Type valueType)
        {
            object value = currentValue();
            if (value != null || valueType.IsAbstract)
            {
                return value;
            }

            bool isCollection = valueType.IsGenericType &&
                (valueType.GetGenericTypeDefinition() == typeof(List<>) || valueType.GetGenericTypeDefinition() == typeof(Dictionary<,>));

            return isCollection || IsSameOrSubClass(valueType, typeof(DataContainer)) ? Activator.CreateInstance(valueType) : null;
        }

        protected static bool IsSameOrSubClass(Type type, Type baseType)
        {
            return type == baseType || type.IsSubclassOf(baseType);
        }

        /// <summary>
        /// Keys are only decorated for an editor view; the game writes them as they are.
        /// </summary>
        protected string TransformKey(bool isEditor, string key, Type type, bool isTemp, bool editorReadOnly, string editorTooltip)
        {
            return key;
        }

        protected string TransformCustomName(bool isEditor, string key, Type type)
        {
            return key;
        }

        /// <summary>
        /// A child that prefers its own context gets one named by key when the serializer allows
        /// several contexts; otherwise it stays in the parent's context.
        /// </summary>
        protected string CheckAndCreateContext<TC>(DataSerializer<TC> data, string context, string key) where TC : IDataContext
        {
            if (!ChildPreferOwnContext || !data.CAPA.IsMultiContextEnabled)
            {
                return context;
            }

            if (!data.HasContext(key))
            {
                data.CreateContext(key, null);
            }

            return key;
        }

        protected bool ReadKeyValue(DataSerializerReader data, string context, string key, Type type, out object value)
        {
            if (!ReadValue(data, context, key, type, out value))
            {
                Logger.LogError("[PropertyChildAttribute] - ReadKeyValue: Do not know how to read {0}", type);
                return false;
            }

            return true;
        }

        protected void WriteKeyValue(DataSerializerWriter data, string context, string key, object value, Type type)
        {
            if (!WriteValue(data, context, key, value, type))
            {
                Logger.LogError("[PropertyChildAttribute] - WriteKeyValue: Do not know how to write {0}", type);
            }
        }
    }
}

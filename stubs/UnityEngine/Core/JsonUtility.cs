/* Stand-in for UnityEngine.JsonUtility, handed on to Newtonsoft.Json with the engine's rules: only the
 * serialized fields (see Serialized) are written and read, never properties or dictionaries; engine
 * objects are left out; reading replaces lists; an empty text reads as null. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        /// <summary>
        /// A primitive, string or array is written as Newtonsoft writes it, unlike Unity, which
        /// supports only a MonoBehaviour, ScriptableObject or plain [Serializable] class or struct
        /// here.
        /// </summary>
        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonConvert.SerializeObject(obj, Settings);
        }

        /// <summary>
        /// FromJson hands even a MonoBehaviour or ScriptableObject type to Newtonsoft to build,
        /// unlike Unity, which throws an ArgumentException for these types and needs
        /// FromJsonOverwrite.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                IEnumerable<FieldInfo> members = Serialized.IsEngine(objectType)
                    ? objectType.GetFields(BindingFlags.Instance | BindingFlags.Public)
                    : Serialized.Fields(objectType);
                return members.Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
            }

            /// <summary>Every object is written field by field (a [Serializable] dictionary too), and told of it.</summary>
            protected override JsonContract CreateContract(Type objectType)
            {
                if (!typeof(System.Collections.IDictionary).IsAssignableFrom(objectType) && !(objectType.IsClass && Serialized.IsPlainObject(objectType)))
                {
                    return base.CreateContract(objectType);
                }
                JsonObjectContract contract = CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}

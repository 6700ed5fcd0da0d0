/*
 * Base of DataContainer: saves and loads a whole container under a key, and knows each container
 * class by its token so that a load with no instance at hand builds the right one. A class's
 * current version is the highest DataClass version along its chain of container classes, so a
 * class always writes a version that covers the members it inherits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Debug;

namespace ElmeNex.Core.Data
{
    public abstract class DataContainerFactory
    {
        protected const string TOKEN_TOKEN = "token";

        protected sealed class ClassData
        {
            public string Token;
            public uint InheritedCurrentVersion;
        }

        private static readonly Dictionary<Type, ClassData> s_classData = new Dictionary<Type, ClassData>();
        private static Dictionary<string, Type> s_tokens;

        protected abstract bool Deserialize(DataSerializerReader data, string context, string dataToken);

        protected abstract bool Serialize(DataSerializerWriter data, string context, string nameInParent);

        public static bool Serialize(DataSerializerWriter data, string context, string key, DataContainer item)
        {
            return ((DataContainerFactory)item).Serialize(data, context, key);
        }

        /// <summary>
        /// Reads the container stored under key into item, or into a new instance of the class its
        /// token names when item is null. Throws NoDataException for an unknown token.
        /// </summary>
        public static bool Deserialize(DataSerializerReader data, string context, string key, ref DataContainer item)
        {
            data.BeginRead(context, key);

            string token = data.ReadString(TOKEN_TOKEN, context);
            if (ReferenceEquals(item, null))
            {
                item = Activator.CreateInstance(FindType(token)) as DataContainer;
            }

            bool ret = ((DataContainerFactory)item).Deserialize(data, context, token);

            data.EndRead(context, key);
            return ret;
        }

        protected static ClassData GetClassData(Type type)
        {
            lock (s_classData)
            {
                ClassData ret;
                if (!s_classData.TryGetValue(type, out ret))
                {
                    ret = new ClassData { Token = GetToken(type) };
                    for (Type t = type; t != typeof(DataContainer) && t != null; t = t.BaseType)
                    {
                        DataClassAttribute attribute = t.GetCustomAttribute<DataClassAttribute>(false);
                        if (attribute != null)
                        {
                            ret.InheritedCurrentVersion = Math.Max(ret.InheritedCurrentVersion, attribute.Version);
                        }
                    }
                    s_classData.Add(type, ret);
                }
                return ret;
            }
        }

        private static string GetToken(Type type)
        {
            DataClassAttribute attribute = type.GetCustomAttribute<DataClassAttribute>(false);
            return attribute != null ? attribute.Token : type.Name;
        }

        private static Type FindType(string token)
        {
            Type type;
            if ((s_tokens == null || !s_tokens.TryGetValue(token, out type)) && !ScanTypes().TryGetValue(token, out type))
            {
                throw new NoDataException(string.Format("[DataContainerFactory] - Deserialize: No container class for the token {0}", token));
            }
            return type;
        }

        private static Dictionary<string, Type> ScanTypes()
        {
            Dictionary<string, Type> tokens = new Dictionary<string, Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types.Where(t => t.IsSubclassOf(typeof(DataContainer)) && !t.IsAbstract && !t.ContainsGenericParameters))
                {
                    tokens[GetToken(type)] = type;
                }
            }
            return s_tokens = tokens;
        }
    }
}

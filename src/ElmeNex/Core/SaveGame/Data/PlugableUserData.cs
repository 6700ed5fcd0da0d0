/*
 * User data that addons extend with data of their own (AddonUserData), kept and saved per addon.
 * An addon registers its data type; the data is created on first request. A type's addon name is
 * its type name without "AddonUserData", e.g. FacebookAddonUserData belongs to "Facebook".
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.SaveGame.Data
{
    [DataClass("PUD", 0, 0)]
    public abstract class PlugableUserData : DataContainer
    {
        private static readonly List<Type> s_addonUserDataTypes = new List<Type>();

        [Child("AddonsData")]
        protected Dictionary<string, AddonUserData> AddonsData;

        public static void RegisterAddonUserData(Type type)
        {
            lock (s_addonUserDataTypes)
            {
                if (!s_addonUserDataTypes.Contains(type))
                {
                    s_addonUserDataTypes.Add(type);
                }
            }
        }

        /// <summary>
        /// Null when no addon of that name registered a data type.
        /// </summary>
        public AddonUserData GetAddonData(string token)
        {
            AddonUserData data;
            if (!AddonsData.TryGetValue(token, out data) || data == null)
            {
                Type type = s_addonUserDataTypes.Find(t => t.Name.Replace("AddonUserData", string.Empty) == token);
                if (type != null)
                {
                    data = (AddonUserData)Activator.CreateInstance(type);
                    AddonsData[token] = data;
                }
            }
            return data;
        }
    }
}

/*
 * Stand-in support for the sign-in services (Facebook, Google Play Games): the one local user they
 * sign in. It is named by the environment variables LOCAL_USER_ID, LOCAL_USER_NAME and
 * LOCAL_USER_LOCALE, or, when LOCAL_USER_ID is unset, by the file local_user.json
 * ({"id": ..., "name": ..., "locale": ...}) in Application.persistentDataPath. Neither gives no user.
 */
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    internal sealed class LocalUserSetting
    {
        public const string FileName = "local_user.json";

        public string Id;
        public string Name;
        public string Locale;

        /// <summary>
        /// Read on every call, so a change of the setting shows at the next sign-in. Null when no
        /// user is set; the name defaults to the id, the locale to the system's.
        /// </summary>
        public static LocalUserSetting Read()
        {
            string id = Environment.GetEnvironmentVariable("LOCAL_USER_ID");
            string name = Environment.GetEnvironmentVariable("LOCAL_USER_NAME");
            string locale = Environment.GetEnvironmentVariable("LOCAL_USER_LOCALE");
            if (string.IsNullOrEmpty(id))
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (!File.Exists(path))
                {
                    return null;
                }
                JObject json = JObject.Parse(File.ReadAllText(path));
                id = (string)json["id"];
                name = (string)json["name"];
                locale = (string)json["locale"];
                if (string.IsNullOrEmpty(id))
                {
                    return null;
                }
            }
            if (string.IsNullOrEmpty(locale))
            {
                locale = CultureInfo.CurrentCulture.Name.Replace('-', '_');
            }
            return new LocalUserSetting
            {
                Id = id,
                Name = string.IsNullOrEmpty(name) ? id : name,
                Locale = locale.Length == 0 ? "en_US" : locale
            };
        }
    }
}

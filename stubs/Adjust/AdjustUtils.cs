/*
 * Stand-in for the Adjust SDK's helpers (analytics attribution) that the callback records in src
 * (AdjustEventSuccess, AdjustSessionSuccess, AdjustSessionFailure) use: the keys of the native
 * answers, value look-ups, and the JSON response as a dictionary or compact text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.adjust.sdk
{
    public static class AdjustUtils
    {
        public const string KeyAdid = "adid";
        public const string KeyMessage = "message";
        public const string KeyTimestamp = "timestamp";
        public const string KeyEventToken = "eventToken";
        public const string KeyJsonResponse = "jsonResponse";
        public const string KeyWillRetry = "willRetry";

        public static string TryGetValue(Dictionary<string, string> dictionary, string key)
        {
            string value;
            return dictionary.TryGetValue(key, out value) ? value : null;
        }

        public static string GetJsonString(JSONNode node, string key)
        {
            JSONNode value = node[key];
            return value == null ? null : value.Value;
        }

        /// <summary>Objects become nested dictionaries; every other value its text.</summary>
        public static void WriteJsonResponseDictionary(JSONClass jsonObject, Dictionary<string, object> output)
        {
            foreach (JProperty property in ((JObject)jsonObject.Token).Properties())
            {
                JSONNode node = JSONNode.Wrap(property.Value);
                if (node is JSONClass)
                {
                    Dictionary<string, object> child = new Dictionary<string, object>();
                    WriteJsonResponseDictionary((JSONClass)node, child);
                    output[property.Name] = child;
                }
                else
                {
                    output[property.Name] = node.Value;
                }
            }
        }

        public static string GetJsonResponseCompact(Dictionary<string, object> dictionary)
        {
            return dictionary == null ? string.Empty : JsonConvert.SerializeObject(dictionary, Formatting.None);
        }
    }
}

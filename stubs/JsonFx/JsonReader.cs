/*
 * Stand-in for JsonFx's JsonReader, handed on to Newtonsoft.Json. Read untyped (object or
 * Dictionary<string, object>), JSON objects come back as Dictionary<string, object>, arrays as
 * object[], numbers as long or double and strings (dates too) as strings; other types are filled
 * from the JSON by Newtonsoft.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    public class JsonReader
    {
        private readonly string input;

        public JsonReader(string input)
        {
            this.input = input;
        }

        /// <summary>Reads the stream to its end now, leaving it open.</summary>
        public JsonReader(Stream input)
        {
            using (StreamReader reader = new StreamReader(input, System.Text.Encoding.UTF8, true, 1024, true))
                this.input = reader.ReadToEnd();
        }

        public static T Deserialize<T>(string value)
        {
            return new JsonReader(value).Deserialize<T>();
        }

        public T Deserialize<T>()
        {
            if (string.IsNullOrWhiteSpace(input))
                return default(T);
            JsonTextReader reader = new JsonTextReader(new StringReader(input))
            {
                DateParseHandling = DateParseHandling.None
            };
            JToken token = JToken.Load(reader);
            if (typeof(T) == typeof(object) || typeof(T) == typeof(Dictionary<string, object>) || typeof(T) == typeof(object[]))
                return (T)Plain(token);
            return token.ToObject<T>();
        }

        private static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array:
                    return token.Select(Plain).ToArray();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}

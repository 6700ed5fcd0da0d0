/*
 * Stand-in for the small JSON reader bundled with the Adjust SDK (analytics attribution), as the
 * callback records in src use it: Parse gives a node (null for empty or malformed text), a node's
 * members by key and AsObject for an object node. Handed on to Newtonsoft.Json.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.adjust.sdk
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                return JSONNode.Wrap(JToken.Parse(text));
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class JSONNode
    {
        internal readonly JToken Token;

        internal JSONNode(JToken token)
        {
            Token = token;
        }

        /// <summary>The member of an object node, or null.</summary>
        public JSONNode this[string key]
        {
            get
            {
                JObject jsonObject = Token as JObject;
                JToken member;
                return jsonObject != null && jsonObject.TryGetValue(key, out member) ? Wrap(member) : null;
            }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>A plain value's text (null for JSON null); an object or array as compact JSON.</summary>
        public string Value
        {
            get
            {
                JValue value = Token as JValue;
                if (value == null)
                {
                    return Token.ToString(Formatting.None);
                }
                return value.Value == null ? null : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }

        internal static JSONNode Wrap(JToken token)
        {
            return token is JObject ? new JSONClass((JObject)token) : new JSONNode(token);
        }
    }

    public class JSONClass : JSONNode
    {
        internal JSONClass(JObject jsonObject) : base(jsonObject)
        {
        }
    }
}

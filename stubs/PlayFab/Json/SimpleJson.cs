/*
 * Stand-in for the PlayFab SDK's JSON layer (PlayFab.Json) that PlayFab.SimpleJson in src calls:
 * the serializer interface, the strategy type it passes on, and SimpleJson, handed on to
 * Newtonsoft.Json (no strategy changes the output here).
 */
using Newtonsoft.Json;

namespace PlayFab.Json
{
    public interface ISerializer
    {
        T DeserializeObject<T>(string json);

        T DeserializeObject<T>(string json, object jsonSerializerStrategy);

        string SerializeObject(object json);

        string SerializeObject(object json, object jsonSerializerStrategy);
    }

    public interface IJsonSerializerStrategy
    {
    }

    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T DeserializeObject<T>(string json, IJsonSerializerStrategy jsonSerializerStrategy)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObject(object json, IJsonSerializerStrategy jsonSerializerStrategy)
        {
            return JsonConvert.SerializeObject(json);
        }
    }
}

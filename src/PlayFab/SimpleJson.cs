/*
 * Provides a static entry point for JSON serialization that forwards every call to a replaceable
 * ISerializer. That serializer defaults to SimpleJsonInstance, which in turn calls
 * Json.SimpleJson.
 */
using PlayFab.Json;

namespace PlayFab {
    public class SimpleJson {
        /// <summary>
        /// This is static and shared, so a value set through Instance applies to every later call
        /// in the process. Setting it to null makes later calls throw.
        /// </summary>
        private static ISerializer _instance = new SimpleJsonInstance();

        public static ISerializer Instance
        {
            get { return _instance; }
	        set { _instance = value; }
        }

        public static T DeserializeObject<T>(string json)
        {
            return _instance.DeserializeObject<T>(json);
        }

        public static T DeserializeObject<T>(string json, object jsonSerializerStrategy) {
            return _instance.DeserializeObject<T>(json, jsonSerializerStrategy);
        }

        public static string SerializeObject(object json)
        {
            return _instance.SerializeObject(json);
        }

        public static string SerializeObject(object json, object jsonSerializerStrategy)
        {
            return _instance.SerializeObject(json, jsonSerializerStrategy);
        }
    }

    public class SimpleJsonInstance : ISerializer 
    {
        public T DeserializeObject<T>(string json)
        {
            return Json.SimpleJson.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The strategy is cast to IJsonSerializerStrategy, so any other non-null object throws
        /// InvalidCastException, while null passes the cast.
        /// </summary>
        public T DeserializeObject<T>(string json, object jsonSerializerStrategy) {
            return Json.SimpleJson.DeserializeObject<T>(json, (IJsonSerializerStrategy)jsonSerializerStrategy);
        }

        public string SerializeObject(object json)
        {
            // An explicit null strategy is passed here, and the cast selects the overload that
            // takes a strategy.
            return Json.SimpleJson.SerializeObject(json, (IJsonSerializerStrategy)null);
        }

        public string SerializeObject(object json, object jsonSerializerStrategy)
        {
            return Json.SimpleJson.SerializeObject(json, (IJsonSerializerStrategy)jsonSerializerStrategy);
        }
    }
}

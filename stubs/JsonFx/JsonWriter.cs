/*
 * Stand-in for JsonFx's JsonWriter, handed on to Newtonsoft.Json: an object graph (dictionaries,
 * lists, arrays, plain objects' public members) written as JSON to a string or a stream.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        public JsonWriter(Stream output)
        {
            TextWriter = new StreamWriter(output, new UTF8Encoding(false), 1024, true);
        }

        public JsonWriterSettings Settings { get; } = new JsonWriterSettings();

        /// <summary>Buffers what Write writes; the caller flushes it.</summary>
        public TextWriter TextWriter { get; }

        public static string Serialize(object value)
        {
            StringWriter writer = new StringWriter();
            Serializer(false).Serialize(writer, value);
            return writer.ToString();
        }

        public void Write(object value)
        {
            Serializer(Settings.PrettyPrint).Serialize(TextWriter, value);
        }

        private static JsonSerializer Serializer(bool prettyPrint)
        {
            return JsonSerializer.Create(new JsonSerializerSettings
            {
                Formatting = prettyPrint ? Formatting.Indented : Formatting.None,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            });
        }
    }

    public class JsonWriterSettings
    {
        public bool PrettyPrint { get; set; }
    }
}

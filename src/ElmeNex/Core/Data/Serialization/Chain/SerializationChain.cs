/*
 * Saves a child container through the chain: the container is written to bytes with the binary
 * stream back end, the capabilities' links that serve the child's preferences transform the bytes
 * in order, and the result is stored with the names of the links used. A load undoes the links in
 * reverse order and reads the container back from the bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Core.Data.Serialization.Chain
{
    public sealed class SerializationChain
    {
        private const string STREAM_SERIALIZER = "BinaryStream";
        private const string STREAM_TOKEN = "stream";
        private const string CHAIN_CONTEXT = "chain";

        public bool Serialize(DataSerializerWriter data, string nameInParent, DataContainer item, string context,
            bool preferBase64Enconde, bool preferCompression, bool preferCryptography)
        {
            MemoryStream stream = new MemoryStream();
            DataSerializerWriter writer = DataSerializerFactory.CreateWriter(STREAM_SERIALIZER, new Dictionary<string, object> { { STREAM_TOKEN, stream } }, null);
            if (!DataContainerFactory.Serialize(writer, CHAIN_CONTEXT, nameInParent, item))
            {
                return false;
            }

            byte[] bytes = stream.ToArray();
            List<string> used = new List<string>();
            foreach (SerializationLink link in data.CAPA.ChainData.OfType<SerializationLink>().Where(l => l.WillBeUse(preferBase64Enconde, preferCompression, preferCryptography)))
            {
                link.PrepareToSave();
                if (!link.Serialize(bytes, out bytes))
                {
                    return false;
                }
                used.Add(link.GetType().FullName);
            }

            data.WriteString(LinksKey(nameInParent), string.Join(",", used), context);
            data.WriteBytes(ValueKey(nameInParent), bytes, context);
            return true;
        }

        public bool Deserialize(DataSerializerReader data, string nameInParent, string context, ref DataContainer item)
        {
            string links = data.ReadString(LinksKey(nameInParent), context);
            byte[] bytes = data.ReadBytes(ValueKey(nameInParent), context);

            foreach (string name in links.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Reverse())
            {
                ISerializationLink link = (ISerializationLink)Activator.CreateInstance(Type.GetType(name));
                if (!link.Deserialize(bytes, out bytes))
                {
                    return false;
                }
            }

            DataSerializerReader reader = DataSerializerFactory.CreateReader(STREAM_SERIALIZER, new Dictionary<string, object> { { STREAM_TOKEN, new MemoryStream(bytes) } }, null);
            return DataContainerFactory.Deserialize(reader, CHAIN_CONTEXT, nameInParent, ref item);
        }

        private static string LinksKey(string nameInParent)
        {
            return string.Format("{0} (links)", nameInParent);
        }

        private static string ValueKey(string nameInParent)
        {
            return string.Format("{0} (chain)", nameInParent);
        }
    }
}

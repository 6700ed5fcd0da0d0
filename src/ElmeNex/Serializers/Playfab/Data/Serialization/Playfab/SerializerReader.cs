/*
 * Reads save data from the PlayFab player-data record. It wraps the record's text in an in-memory
 * UTF-8 stream and hands parsing to an inner JSON stream reader created through the serializer
 * factory. A context request reuses an existing inner context when there is one and otherwise
 * creates one, wrapping either in a ContextReader. SetParametersImpl copies the record's install
 * id and last-update time into the conflict data, and Close closes the inner reader before the
 * memory stream.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Serializers.FileSystem.Addons;
using ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream;
using ElmeNex.Serializers.Playfab.Addons;

namespace ElmeNex.Serializers.Playfab.Data.Serialization.Playfab
{
    public sealed class SerializerReader : SerializerImpl<DataContextReader>
    {
        DataSerializerReader m_innerSerializer;

        public SerializerReader() : base()
        {
            // The stream is built only when none is set yet, and its contents are the PlayFab
            // helper's Data string encoded as UTF-8.
            if (m_stream == null)
            {
                m_stream = new MemoryStream(Encoding.UTF8.GetBytes((m_backendAddon as PlayfabSerializerBackendAddon).PlayfabHelper.playfabPlayerData.Data));
                m_stream.Flush();
                m_stream.Seek(0, SeekOrigin.Begin);
            }

            JsonStreamDataSerializerCapa lJsonStreamCapa = new JsonStreamDataSerializerCapa();
            m_innerSerializer = DataSerializerFactory.CreateReader(JsonStreamSerializerBackendAddon.JSONSTREAM_TOKEN, m_parameters, lJsonStreamCapa);
        }

        protected override void SetParametersImpl()
        {
            var playfabPlayerData = (m_backendAddon as PlayfabSerializerBackendAddon).PlayfabHelper.playfabPlayerData;
            ConflictData.InstallId = playfabPlayerData.InstallId;
            ConflictData.LastUpdated = playfabPlayerData.LastUpdated;
        }

        public override IEnumerator Close()
        {
            yield return m_innerSerializer.Close();

            m_stream.Close();
        }

        protected override DataContextReader CreateInstanceImpl(string context, Dictionary<string, object> parameters)
        {
            if (m_innerSerializer.HasContext(context))
            {
                return new ContextReader(m_innerSerializer.GetContext(context));
            }

            return new ContextReader(m_innerSerializer.CreateContext(context, parameters));

        }
    }
}

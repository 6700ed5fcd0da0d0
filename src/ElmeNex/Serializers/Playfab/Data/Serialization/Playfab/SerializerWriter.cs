/*
 * Writes save data to PlayFab. An inner JSON stream writer writes the save text into an in-memory
 * stream, and Close hands that stream to the PlayFab helper to upload in chunks, tagged with the
 * conflict install id. A context request reuses or creates an inner context, wrapping it in a
 * ContextWriter.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Serializers.FileSystem.Addons;
using ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream;
using ElmeNex.Serializers.Playfab.Addons;
using UnityEngine;

namespace ElmeNex.Serializers.Playfab.Data.Serialization.Playfab
{
    public sealed class SerializerWriter : SerializerImpl<DataContextWriter>
    {
        DataSerializerWriter m_innerSerializer;

        public SerializerWriter() : base()
        {
            if (m_stream == null)
            {
                m_stream = new MemoryStream();
            }

            JsonStreamDataSerializerCapa lJsonStreamCapa = new JsonStreamDataSerializerCapa();
            m_innerSerializer = DataSerializerFactory.CreateWriter(JsonStreamSerializerBackendAddon.JSONSTREAM_TOKEN, m_parameters, lJsonStreamCapa);
        }

        public override IEnumerator Close()
        {
            // A chunk size of 9999 and a MaxValues of 10 apply unless the parameters carry
            // ChunkSize or MaxValues, which must be boxed ints or the cast throws.
            var chunkSize = 9999;
            var maxValues = 10;

            if (m_parameters.ContainsKey("ChunkSize"))
                chunkSize = (int)m_parameters["ChunkSize"];

            if (m_parameters.ContainsKey("MaxValues"))
                maxValues = (int)m_parameters["MaxValues"];

            var canClose = false;
            // The inner writer is closed first, so all the JSON is in the stream before it is
            // rewound to the start for upload.
            yield return m_innerSerializer.Close();

            m_stream.Flush();
            m_stream.Seek(0, SeekOrigin.Begin);

            (m_backendAddon as PlayfabSerializerBackendAddon).PlayfabHelper.SetUserData(m_stream, ConflictData.InstallId, chunkSize, maxValues, () => canClose = true);

            m_stream.Close();

            // Close finishes only after the helper calls its callback and sets canClose; without
            // that call the coroutine waits indefinitely.
            yield return new WaitUntil(() => { return canClose; });
        }

        protected override void SetParametersImpl()
        {
        }

        protected override DataContextWriter CreateInstanceImpl(string context, Dictionary<string, object> parameters)
        {
            if (m_innerSerializer.HasContext(context))
            {
                return new ContextWriter(m_innerSerializer.GetContext(context));
            }

            return new ContextWriter(m_innerSerializer.CreateContext(context, parameters));
        }
    }
}

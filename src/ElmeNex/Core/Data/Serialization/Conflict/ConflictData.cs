/*
 * What a back end knows about one side of a save conflict: whether it is used, the serializer and
 * capabilities that read it, its context, when it was last written and by which install.
 */
using System;

namespace ElmeNex.Core.Data.Serialization.Conflict
{
    public class ConflictData
    {
        public bool UseSerializer;
        public string SerializerName;
        public DataSerializerCapa Capa;
        public string DefaultContext;
        public DateTime LastUpdated;
        public string InstallId;
    }
}

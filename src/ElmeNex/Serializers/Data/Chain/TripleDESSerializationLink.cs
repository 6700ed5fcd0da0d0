/*
 * Encryption step that binds the generic symmetric-algorithm serialization link to TripleDES under
 * the SL3DES data class tag.
 */
using System.Security.Cryptography;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SL3DES", 0, 0)]
    public sealed class TripleDESSerializationLink : SymmetricAlgorithmSerializationLink<TripleDES>
    {
        public TripleDESSerializationLink()
        {
        }
    }
}

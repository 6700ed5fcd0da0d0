/*
 * Encryption step that binds the generic symmetric-algorithm serialization link to DES under the
 * SLDES data class tag.
 */
using System.Security.Cryptography;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLDES", 0, 0)]
    public sealed class DESSerializationLink : SymmetricAlgorithmSerializationLink<DES>
    {
        public DESSerializationLink()
        {
        }
    }
}

/*
 * Encryption step that binds the generic symmetric-algorithm serialization link to RC2 under the
 * SLRC2 data class tag.
 */
using System.Security.Cryptography;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLRC2", 0, 0)]
    public sealed class RC2SerializationLink : SymmetricAlgorithmSerializationLink<RC2>
    {
        public RC2SerializationLink()
        {
        }
    }
}

/*
 * Encryption step that binds the generic symmetric-algorithm serialization link to Aes under the
 * SLAES data class tag.
 */
using System.Security.Cryptography;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLAES", 0, 0)]
    public sealed class AESSerializationLink : SymmetricAlgorithmSerializationLink<Aes>
    {
        public AESSerializationLink()
        {
        }
    }
}

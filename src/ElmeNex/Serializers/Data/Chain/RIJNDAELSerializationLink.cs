/*
 * Encryption step that binds the generic symmetric-algorithm serialization link to Rijndael under
 * the SLRIJNDAEL data class tag.
 */
using System.Security.Cryptography;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLRIJNDAEL", 0, 0)]
    public sealed class RIJNDAELSerializationLink : SymmetricAlgorithmSerializationLink<Rijndael>
    {
        public RIJNDAELSerializationLink()
        {
        }
    }
}

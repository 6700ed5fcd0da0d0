using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Serializers.FileSystem.Addons.Config
{
    /// <summary>
    /// Binary Stream Serializer Addon class.
    /// </summary>
    [DataClass("BINARYCFG")]
    public sealed class BinaryStreamSerializerAddonConfig : SerializerAddonConfig
    {

    }
}

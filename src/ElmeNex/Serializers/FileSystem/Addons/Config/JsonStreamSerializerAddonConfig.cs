using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Serializers.FileSystem.Addons.Config
{
    /// <summary>
    /// Json Serializer Addon class.
    /// </summary>
    [DataClass("JSONCFG")]
    public sealed class JsonStreamSerializerAddonConfig : SerializerAddonConfig
    {
    }
}

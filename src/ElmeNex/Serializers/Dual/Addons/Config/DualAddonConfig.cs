/*
 * Empty addon configuration type that the dual serializer addon returns from CreateAddonConfig.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Addons.Config;

namespace ElmeNex.Serializers.Dual.Addons.Config
{
    [DataClass("DUALCFG", 1, 0)]
    public sealed class DualAddonConfig : SerializerAddonConfig
    {
        public DualAddonConfig()
        {
        }
    }
}

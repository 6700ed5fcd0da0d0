/*
 * Named data versions for the version arguments of the data attributes.
 */
namespace ElmeNex.Core.Data.Attributes
{
    public static class DataVersion
    {
        public const uint V0 = 0;
        public const uint V1 = 1;
    }
}

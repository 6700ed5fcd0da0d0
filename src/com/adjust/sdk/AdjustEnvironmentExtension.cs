/*
 * Maps an AdjustEnvironment to its lowercase name. Any value other than Sandbox or Production
 * yields "unknown".
 */
namespace com.adjust.sdk
{   
    public static class AdjustEnvironmentExtension
    {
        public static string ToLowercaseString(this AdjustEnvironment adjustEnvironment)
        {
            switch (adjustEnvironment)
            {
                case AdjustEnvironment.Sandbox: return "sandbox";
                case AdjustEnvironment.Production: return "production";
                default: return "unknown";
            }
        }
    }
}

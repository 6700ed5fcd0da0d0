/*
 * Stand-in for the Adjust SDK's environment kinds (analytics attribution), named by
 * AdjustEnvironmentExtension in src.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }
}

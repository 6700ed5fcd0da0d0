/* Stand-in for the engine's device information: the machine the program runs on. */
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
    }
}

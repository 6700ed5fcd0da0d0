/* Stand-in for the engine's UI outline effect. */
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}

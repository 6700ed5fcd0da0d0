/* Stand-in for the engine's UI graphic that masks can clip. */
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}

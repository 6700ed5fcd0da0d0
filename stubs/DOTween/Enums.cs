/* Stand-in for DOTween's enums: the ease curves and rotation modes the game names. */
namespace DG.Tweening
{
    /// <summary>Unset takes DOTween's default, OutQuad.</summary>
    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic
    }

    /// <summary>Fast turns the shortest way to the given angles; LocalAxisAdd turns by them.</summary>
    public enum RotateMode
    {
        Fast, LocalAxisAdd
    }
}

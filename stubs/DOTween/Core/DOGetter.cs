/* Stand-in for DOTween's getter and setter delegates, through which DOTween.To reads and writes a value. */
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

// Stand-in for the DOTween tweening library: the easing functions a tween can use.
namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        OutCubic,
        OutCirc,
        OutBounce
    }
}

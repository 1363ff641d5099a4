// Stand-in for Unity UI Extensions' EasingCore.Ease: the easing curves a scroll may follow.
namespace UnityEngine.UI.Extensions.EasingCore
{
    public enum Ease { Linear, OutCubic }
}

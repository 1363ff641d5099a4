// Stand-in for Unity UI Extensions' FancyGridViewContext: the base of a grid view's shared cell context.
namespace UnityEngine.UI.Extensions
{
    public class FancyGridViewContext { }
}

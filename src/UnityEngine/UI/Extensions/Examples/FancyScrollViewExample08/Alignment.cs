/*
 * Vertical alignment choices, with Upper as the zero default.
 */
namespace UnityEngine.UI.Extensions.Examples.FancyScrollViewExample08
{
    enum Alignment
    {
        Upper = default,
        Middle,
        Lower,
    }
}

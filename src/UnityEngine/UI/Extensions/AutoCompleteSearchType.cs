/*
 * Picks the autocomplete search approach: array sorting or LINQ.
 */
namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType
    {
        ArraySort,
        Linq
    }
}

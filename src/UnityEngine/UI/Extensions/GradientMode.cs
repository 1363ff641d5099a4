using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Determines how colors get calculated
    /// </summary>
    public enum GradientMode
    {
        /// <summary>
        /// Gradient is calculated globally
        /// </summary>
        Global,
        /// <summary>
        /// Gradient is calculated for each line separately (ie vertical/horizontal will fit the individual lines)
        /// </summary>
        Local
    }
}

using UnityEngine;
namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Determines the resolution used to draw line
    /// </summary>
    public enum ResolutionMode
    {
        /// <summary>
        /// Draws the line without using resolution to scale the segments
        /// </summary>
        None,
        /// <summary>
        /// Draws the line with resolution applied to each individual segment (speed varies by length)
        /// </summary>
        PerSegment,
        /// <summary>
        /// Draws the line with resolution applied to the entire line (Speed is constant, regardless of length)
        /// </summary>
        PerLine
    }
}

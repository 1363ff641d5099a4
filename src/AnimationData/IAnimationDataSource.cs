/*
 * Supplies a list of typed items, a parameter map and a list of float durations for animation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AnimationData
{
    public interface IAnimationDataSource<T>
    {
        List<T> GetItems();

        Dictionary<string, object> GetParameters(bool isAnimWithDialog);

        List<float> GetDurations();
    }
}

/*
 * Four polygon animation kinds numbered 1 to 4, so the default value 0 names none of them.
 */
using UnityEngine;
namespace UIAnimation
{
    public enum PolygonAnimationType
    {
        InitToTrarget = 1,
        DynamicToTarget = 2,
        InitToDynamic = 3,
        DynamicToNextDynamic = 4
    }
}

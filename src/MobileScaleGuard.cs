/*
 * Component that only stores a serialized base scale, defaulting to one.
 */
using UnityEngine;

public class MobileScaleGuard : MonoBehaviour
{
    [Tooltip("Mobile Pass 导出后该通用组件的基准 localScale")]
    public Vector3 BaseScale = Vector3.one;
}

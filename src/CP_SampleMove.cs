/*
 * Snaps this object onto the target's position after each frame's Update movement.
 */
using UnityEngine;

public class CP_SampleMove : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        transform.position = target.position;
    }
}

/*
 * Declares an empty component set to run in edit and play mode.
 */
using UnityEngine;

[ExecuteAlways]
public class MM_MiniMapCreator : MonoBehaviour {
}

using UnityEngine;

/// <summary>
/// Drag handle of a UI panel; the UI camera is the one its canvas is seen through.
/// </summary>
public class Draggable : MonoBehaviour
{
	public enum DragMode { }

	public Camera m_kUICamera;
}

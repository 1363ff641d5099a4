using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag handle of a UI panel; the UI camera is the one its canvas is seen through.
/// </summary>
public class Draggable : MonoBehaviour
{
	public enum DragMode { }

	public Camera m_kUICamera;

	/// <summary>
	/// Hands the event on to the other UI objects under the pointer, all but the sender.
	/// </summary>
	public static void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function, GameObject sender) where T : IEventSystemHandler
	{
		if (EventSystem.current == null)
			return;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, results);
		foreach (RaycastResult result in results)
		{
			if (result.gameObject != sender)
				ExecuteEvents.Execute(result.gameObject, data, function);
		}
	}
}

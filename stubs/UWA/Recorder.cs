// Stand-in for the UWA GOT recorder (UWA.UWARecorder): the mouse presses and releases handed to it are
// kept in order with the object under the pointer (nothing is uploaded).
using System.Collections.Generic;
using UnityEngine;

namespace UWA.UWARecorder
{
    public class Recorder
    {
        public struct MouseEvent
        {
            public bool down;
            public Vector2 position;
            public GameObject target;
        }

        public static Recorder Instance { get; } = new Recorder();

        public List<MouseEvent> mouseEvents { get; } = new List<MouseEvent>();

        public void OnMouseDown(Vector2 position, GameObject target) => mouseEvents.Add(new MouseEvent { down = true, position = position, target = target });

        public void OnMouseUp(Vector2 position, GameObject target) => mouseEvents.Add(new MouseEvent { down = false, position = position, target = target });
    }
}

namespace UWA.UWARecorder.Utils
{
    public static class LogUtil
    {
        public static void LogVerbose(string message) => Debug.Log(message);
    }
}

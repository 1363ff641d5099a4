// Stand-in for TextMesh Pro's input field as the game's TMP package has it: its text, and the static onFocusChanged
// event tells when a field gains or loses the keyboard (no field takes focus here, so it is never raised).
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public static event Action<bool> onFocusChanged;
        public string text { get; set; } = "";
    }
}

/*
 * Reports a member event; the marshaller sizes the user-ID array from count, the second argument.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace VoiceChat
{
    public delegate void MemberEventCallback(int eventID, int count, [MarshalAs(UnmanagedType.LPArray,SizeParamIndex = 1)] string[] userIDList);
}

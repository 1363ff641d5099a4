/*
 * Reports one local and a list of remote JitterBufferParam quality values.
 */
using Obf_l;
using System.Collections.Generic;
using UnityEngine;

namespace VoiceChat
{
    public delegate void NetworkQualityCallback(JitterBufferParam localQuality, List<JitterBufferParam> remoteQuality);
}

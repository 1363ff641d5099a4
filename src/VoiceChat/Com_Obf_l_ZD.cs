using System.Collections.Generic;
using UnityEngine;

namespace VoiceChat
{
    /// <summary>
    /// Local quality is passed separately from the remote list.
    /// </summary>
    public delegate void NetworkQualityCallback(Obf_yD localQuality, List<Obf_yD> remoteQuality);
}

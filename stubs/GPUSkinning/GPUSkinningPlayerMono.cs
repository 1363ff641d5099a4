// Stand-in for the GPUSkinning library's player component (GPUSkinningPlayerMono, GPUSkinningPlayer): clips are asked for by name; nothing is skinned or drawn.
using UnityEngine;

public class GPUSkinningPlayer
{
    string m_PlayingClip;

    // Nothing is animated, so a cross-fade switches to the named clip at once.
    public void CrossFade(string clipName, float fadeLength) => m_PlayingClip = clipName;
}

public class GPUSkinningPlayerMono : MonoBehaviour
{
    GPUSkinningPlayer m_Player;

    public GPUSkinningPlayer Player => m_Player ??= new GPUSkinningPlayer();
}

/*
 * Serializable data for sprite animations. Each AnimData holds a name, a play type, the name of
 * the animation to follow it, and its frame sprites. A ScriptableObject asset stores a list of
 * these beside a list of ints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HUDUber
{
    [System.Serializable]
    public class AnimData
    {
        [SerializeField]
        public string animName;
        [SerializeField]
        public AnimPlayType playType;
        [SerializeField]
        public string nextAnimName;

        [SerializeField]
        public List<Sprite> spriteList = new List<Sprite>();
    }

    public class MeshUIAnimConfig : ScriptableObject
    {
        [SerializeField]
        public List<AnimData> animGroupList = new List<AnimData>();
        [SerializeField]
        public List<int> guidList = new List<int>();
    }
}

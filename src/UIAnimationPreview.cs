/*
 * Serializable lists of preview entries, each pairing a UIAnimationCommonTrigger with a trigger
 * type, delay, description and reset flag. The component itself has no behaviour.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UIAnimation;
using UnityEngine;
using XLua;

/// <summary> RT_Script_UIAnimationPreview 预览动效物件 </summary>
[Serializable]
public class UIAnimationPreviewItem
{
        public UIAnimationCommonTrigger commonTrigger;
        public CommonTriggerType triggerType;
        public float delay;
        public string description;
        public bool resetOnPlay = true;    // 节点先Reset，然后播放动效 
}

public class UIAnimationPreview : MonoBehaviour
{
        public List<UIAnimationPreviewItem> previewItems = new List<UIAnimationPreviewItem>();
}

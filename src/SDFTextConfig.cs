/*
 * Asset that serializes a list of SDF_Conifg entries, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SDFTextConfig : ScriptableObject
{
    /// <summary>
    /// 配置表列表
    /// </summary>
    [SerializeField] public List<SDF_Conifg> configList = new List<SDF_Conifg>();
}

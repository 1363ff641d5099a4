/*
 * A Unity asset holding key and sort-order pairs, plus m_kNowMaxSortingOrder, which starts at 100.
 */
using System.Collections.Generic;
using UnityEngine;
public class GFX_LayerSetting : ScriptableObject
{
    [System.Serializable]
    public struct GfxAssetKeyAndSortingOrder
    {
        public string Key;
        public int SortOrder;
    }

    public int m_kNowMaxSortingOrder = 100;
    public List<GfxAssetKeyAndSortingOrder> items = new List<GfxAssetKeyAndSortingOrder>();

}

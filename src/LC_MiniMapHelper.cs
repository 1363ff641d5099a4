/*
 * Holds per-entry animation state for map objects in a static dictionary keyed by ulong. Alongside
 * it sit static text fields, input fields and a transform used for on-screen diagnostics and test
 * positions. ClearAnimationInfos disposes every entry before emptying the dictionary.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MiniMapAnimationData : HappyEngine.Base.IPool, System.IDisposable //动画路线
{
    /// <summary>
    /// Restores every field to its declared default so a pooled instance can be reused.
    /// </summary>
    public void Revive()
    {
        transformAsset = null;
        posAsset = Vector3.zero;
        sizeAsset = Vector2.zero;

        isOnlineAnimationPlaying = false;
        bUpdateByCamera = false;
        lastAnimationModuleID = 0;
    }

    /// <summary>
    /// Only drops the transform reference; the other fields keep their values until Revive.
    /// </summary>
    public void Dispose()
    {
        this.transformAsset = null;
    }

    public Transform transformAsset;
    public Vector3 posAsset = Vector3.zero;
    public Vector2 sizeAsset = Vector2.zero;

    public bool isOnlineAnimationPlaying = false; //运行时中进行记录
    public bool bUpdateByCamera = false;
    public int lastAnimationModuleID = 0;
}

public class LC_MiniMapHelper
{
    public static float testOffsetVaule = 15;
    private static Dictionary<ulong, MiniMapAnimationData> _animationData = new Dictionary<ulong, MiniMapAnimationData>();

    public static void ClearAnimationInfos()
    {
        foreach (var item in _animationData)
        {
            item.Value.Dispose();
        }

        _animationData.Clear();
    }

    public static TextMeshProUGUI _animationMapInfoText = null; //用来显示地图ID等信息，方便定位问题
    public static TextMeshProUGUI _animationPlayInfoText = null;
    public static TextMeshProUGUI _videoTestInfoText = null;

    public static TMP_InputField _specifyInputField = null;
    public static TMP_InputField _specifyInputFieldRotate = null;
    public static bool bStopAnimationTimer = false;
    public static int _specifyX = 4; //用来控制小地图冲水动画的测试位置
    public static int _specifyY = 4; //用来控制小地图冲水动画的测试位置
    public static Transform _cameraTrans1 = null; //用来镜头拉伸、旋转的测试,目前上下拉伸
}

/*
 * About every 0.2 seconds, runs a Lua chunk that loads the gmglobalmock module and calls its
 * UpdateAnchorPos.
 */
using UnityEngine;
using HappyEngine.Base;

public class TestUpdateAnchorPos : MonoBehaviour
{
    private const float DelayTickTime = 0.2f;
    private float _mAccumulateTime;
    private RD_Texture2DAsset _mCachedResource;
    
    void Start()
    {
        _mAccumulateTime = 0;
        _mCachedResource = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetCachedResource();
    }

    // Update is called once per frame
    private void Update()
    {
        _mAccumulateTime += Time.deltaTime;
            
        if (_mAccumulateTime > DelayTickTime)
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.DoString("local GMDCallBackDefine = require \"gmglobalmock\"   GMDCallBackDefine.UpdateAnchorPos()");
            // Resetting to zero drops any overshoot, so the calls come slightly less often than
            // every 0.2 seconds.
            _mAccumulateTime = 0f;
        }
    }
}

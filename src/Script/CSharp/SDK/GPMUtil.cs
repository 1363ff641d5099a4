/*
 * Singleton that exposes performance-monitoring hooks to C# and, for the members marked for
 * export, to Lua. Each method body is empty, returns a fixed value or only writes a console line,
 * so calls have no effect beyond that, and the getters report a disabled, zero state.
 */
using System.Collections;
using HappyEngine.Base;
using UnityEngine;

namespace Script.CSharp.SDK
{
    /// <summary>
    /// GPM 性能监控工具（空实现）
    /// </summary>
    [LuaWhiteList]
    public class GPMUtil : Singleton<GPMUtil>
    {
        [LuaExportWhiteList]
        public void MarkLevelLoad(string sceneName)
        {
            
        }


        [LuaExportWhiteList]
        public void MarkLevelLoadCompleted()
        {
         
        }


        /// <summary>
        /// An iterator that ends at once; run as a coroutine, it completes without yielding a
        /// frame.
        /// </summary>
        IEnumerator DelayRoutine()
        {
            yield break;
        }


        void OnInitResult(bool success)
        {
            
        }


        [LuaExportWhiteList]
        public void SetUserId(string userId)
        {
             
        }


        public void SetTargetFrameRate(uint frameRate)
        {
          
        }


        public void SetQuality(int level)
        {
         
        }


        public void SetOpenId(string openId)
        {
          
        }


        public void BeginTag(string tag)
        {
         
        }

        /// <summary>
        /// 性能数据采集结束
        /// </summary>
        public void EndPerfCollection()
        {
         
        }

        public void EndTag()
        {
         
        }


        public void PostValue(int key, int value)
        {
          
        }

        

        public void PostEvent(string category, string key, string value, string extra)
        {
        
        }


        public float GetMetric(int type)
        {
            // Returns 0 for every type.
            return 0;
        }

        /// <summary>
        /// GPM DeepTrace开始
        /// </summary>
        public void StartDeepTrace()
        {
            // Only writes a fixed line to the Unity console, as StopDeepTrace does for the end.
            Debug.Log("GPM DeppTrace Start");
        }


        /// <summary>
        /// GPMDeepTrace结束
        /// </summary>
        public void StopDeepTrace()
        {
            Debug.Log("GPM DeppTrace End");
        }


        public void EnableFeatures(bool first, bool second)
        {
         
        }


        public void SetSampleInterval(float interval, bool enabled)
        {
          
        }


        public void SetLogEnabled(bool enabled)
        {
         

        }


        public void SetServerId(int serverId)
        {
        
        }        
        


        public void SetZoneId(string zoneId)
        {
            
        }


        public void SetCustomTag(string tag)
        {
            
        }

        public bool IsEnabled()
        {
            // Always returns false, so callers that gate work on this check skip that work.
            return false;
        }
    }
}

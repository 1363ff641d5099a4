/*
 * Plays frame-by-frame UI animations on Image objects by swapping atlas UV rects over time. Init
 * loads a config asset and turns each named animation into an AnimUVData entry. PlayAnim binds an
 * Image to one of those entries through an id stored on the Image. UpdateLogic, called each tick,
 * picks each playing image's frame from elapsed time, then loops, chains to a next animation, or
 * clears and drops finished ones. StopAnim either removes an entry at once or lets a looping one
 * finish its cycle.
 */
using HappyEngine.Base;
using System.Collections.Generic;
using UnityEngine;

namespace HUDUber
{
    /// <summary>
    /// Per-image playback state; the UV and atlas lists are references to an AnimUVData's lists,
    /// not copies.
    /// </summary>
    public class AnimPlayInfo
    {
        public Image                m_kImage;                 // 针对那个图片
        public List<Rect>           m_kUVList;                // 帧的具体UV数据：序列开始时载入
        public List<int>            m_kAtlasIdxList;          // 帧具体所图集索引 
        public string               m_kNextAnim;              // 序列播放结束后继续播放的动画
        public AnimPlayType         m_ePlayType;              // 序列播放类型
        public float                m_fStartTime;             // 开始时间：游戏当前时间
    }

    /// <summary>
    /// Frame data for one named animation, built once in Init; the two lists are read in step by
    /// frame index.
    /// </summary>
    public class AnimUVData
    {
        public List<Rect>           m_kUVList;
        public List<int>            m_iAtlasIdxList;
        public AnimPlayType         m_ePlayType;
        public string               m_kNextAnim;
    }

    /// <summary>
    /// 1. 管理播放UI动画的类
    /// 2. 目前支持UI图集的序列帧动画
    /// </summary>
    public partial class MeshUIAnimManager : SingletonMonoBehaviour<MeshUIAnimManager>
    {
        /// <summary>
        /// Keyed by the id held in Image.m_iPlayAnimIdx; one entry per playing image.
        /// </summary>
        public Dictionary<int, AnimPlayInfo> m_kPlayInfoMap;
        public Dictionary<string, AnimUVData> m_kAnimUVDataMap;
        private List<int> m_iPlayAnimIdxList; // 播放结束的ID
        public static Rect NoneRect = new Rect(0, 0, 0, 0);
        public  static float FramePerSecond = 12;
        /// <summary>
        /// Starts at 1, so the 0 that StopAnim writes back is never a freshly issued id.
        /// </summary>
        private static int _playAnimId = 1;

        public void Init()
        {
            m_kPlayInfoMap = new Dictionary<int, AnimPlayInfo>();
            m_kAnimUVDataMap = new Dictionary<string, AnimUVData>();
            m_iPlayAnimIdxList = new List<int>();

            // The callback fills m_kAnimUVDataMap, and PlayAnim ignores any name not yet in it; a
            // later entry with the same animName overwrites an earlier one.
            UT_ResourceLoadManager.Instance.BaseLoadUObject("meshuianimconfig.asset", 7, (obj) =>
            {
                MeshUIAnimConfig config = obj as MeshUIAnimConfig;
                if (config)
                {
                    List<AnimData> kAnimList = config.animGroupList;
                    for (int i = 0; i < kAnimList.Count; i++)
                    {
                        AnimData kConfig = kAnimList[i];
                        AnimUVData kAnimUvData = new AnimUVData();
                        kAnimUvData.m_kUVList = new List<Rect>(kConfig.spriteList.Count);
                        kAnimUvData.m_iAtlasIdxList = new List<int>();
                        WriteSpriteListHelper(kConfig,kAnimUvData);
                        kAnimUvData.m_kNextAnim = kConfig.nextAnimName;
                        kAnimUvData.m_ePlayType = kConfig.playType;
                        m_kAnimUVDataMap[kConfig.animName] = kAnimUvData;
                    }
                }
                else
                {
                    Debug.LogError("meshuianimconfig.asset is Null");
                }
                  
            });
           
        }

        public void UnInit()
        {

        }

        public void UpdateLogic()
        {
            Dictionary<int, AnimPlayInfo>.ValueCollection kValues = m_kPlayInfoMap.Values;
            m_iPlayAnimIdxList.Clear();
            float fCurTime = Time.time;
            foreach (AnimPlayInfo info in kValues)
            {
                Image kImg = info.m_kImage;             
                // With FramePerSecond 12, 0.5 s after start gives frame 6; the cast truncates, so
                // each frame holds for 1/12 s.
                int uvIdx = (int)((fCurTime - info.m_fStartTime) * FramePerSecond);              
                if (uvIdx >= info.m_kUVList.Count)
                {
                    // Loop restarts from frame 0 by resetting the start time to now.
                    if (info.m_ePlayType == AnimPlayType.Loop)
                    {
                        uvIdx = 0;
                        info.m_fStartTime = fCurTime;
                    }
                    else if (info.m_ePlayType == AnimPlayType.Once)
                    {
                        string kNextAnim = info.m_kNextAnim;
                        // With no next animation, or one not in the map, the image is cleared and
                        // its id queued for removal after the loop.
                        if (string.IsNullOrEmpty(kNextAnim) || !m_kAnimUVDataMap.ContainsKey(kNextAnim))
                        {
                            kImg.MainSprite.UvRect = NoneRect;     // 强制设置None
                            m_iPlayAnimIdxList.Add(kImg.m_iPlayAnimIdx);             
                            continue;
                        }
                        // PlayAnim finds this image's existing entry and refills it in place,
                        // restarting timing; no key is added or removed, so the enumeration stays
                        // valid.
                        PlayAnim(kImg, kNextAnim);
                        continue;
                    }
                }
                kImg.m_iAtlasIdx = info.m_kAtlasIdxList[uvIdx];
                kImg.MainSprite.UvRect = info.m_kUVList[uvIdx];
                // The job draws from the image's draw data, so the frame's UVs go there too.
                kImg.SetDrawData();
            }

            // Removal waits until here because a Dictionary cannot be modified while its Values
            // are being enumerated.
            for (int i = 0; i < m_iPlayAnimIdxList.Count; i++)
            {
                m_kPlayInfoMap.Remove(m_iPlayAnimIdxList[i]);
            }
        }

        public void PlayAnim(Image kTargetImage, string kAnim)
        {
            if (!m_kAnimUVDataMap.ContainsKey(kAnim))
            {
                return;
            }
            AnimUVData kAnimData = m_kAnimUVDataMap[kAnim];
            int iPlayAnimIdx = kTargetImage.m_iPlayAnimIdx;
            AnimPlayInfo info = null;
            // An image already playing keeps its id and entry, so the new animation replaces the
            // old one; otherwise a fresh id is issued and stored on the image.
            if (m_kPlayInfoMap.ContainsKey(iPlayAnimIdx))
            {
                info = m_kPlayInfoMap[iPlayAnimIdx];
            }
            else
            {
                iPlayAnimIdx = GetUniqueID(); // 获取动画编号，重新注册动画和编号关系
                kTargetImage.m_iPlayAnimIdx = iPlayAnimIdx;  // 设置一个动画编号
                info = new AnimPlayInfo();
                m_kPlayInfoMap[iPlayAnimIdx] = info;
            }
            info.m_kImage = kTargetImage;
            info.m_kImage.MainSprite.m_eType = MeshUISprite.Type.Cell;       // 必须是单一大小的渲染类型， UV Rect设置比较彻底
            info.m_ePlayType = kAnimData.m_ePlayType;
            info.m_kNextAnim = kAnimData.m_kNextAnim;
            info.m_kUVList = kAnimData.m_kUVList;
            info.m_kAtlasIdxList = kAnimData.m_iAtlasIdxList;
            info.m_fStartTime = Time.time; // 动画开始时间
        }

        /// <summary>
        /// bForce removes the entry, clears the UV rect and resets the id to 0 at once; otherwise a
        /// Loop entry becomes Once, so UpdateLogic finishes the current cycle and then chains or
        /// clears.
        /// </summary>
        public void StopAnim(Image kTargetImage, bool bForce = false)
        {           
            AnimPlayInfo info = null;
            if (m_kPlayInfoMap.TryGetValue(kTargetImage.m_iPlayAnimIdx, out info))
            {
                if (bForce)
                {
                    m_kPlayInfoMap.Remove(kTargetImage.m_iPlayAnimIdx); // 强制删除动画播放
                    kTargetImage.MainSprite.UvRect = NoneRect;
                    kTargetImage.m_iPlayAnimIdx = 0;
                }
                else
                {
                    if (info.m_ePlayType == AnimPlayType.Loop) // 序列播放结束，然后恢复动画，next动画标记为NONE，所以到最后一帧会设置为NONE，
                    {
                        info.m_ePlayType = AnimPlayType.Once;
                    }
                }               
            }
        }

        private static int GetUniqueID()
        {
            return _playAnimId++;
        }
    }
}

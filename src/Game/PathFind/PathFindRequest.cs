/*
 * Holds the state of one pooled path search, from its start to its final report. Create takes an
 * instance from HObjectPool and sets a fresh id, the endpoints, the start time and the callback.
 * The search fills the area list, visited indices and path, reports interim results through
 * NotifyProgress and ends with Finish. Release pushes the request back to the pool, and Dispose
 * empties it, returning its path points to their own pool.
 */
using System;
using System.Collections.Generic;
using CSCommon.map.Temp;
using HappyEngine.Base;
using UnityEngine;


namespace Game.PathFind
{
    public class PathFindRequest : IPool, IDisposable
    {
        /// <summary>
        /// Create pre-increments this, so the first id handed out is 2; Dispose sets an id back to
        /// 0.
        /// </summary>
        private static int s_iNextId = 1;

        public int m_iId;
        // 回调: 请求id, 进度, 路径点
        public Action<int, float, List<PathPoint>> m_kCallback;
        public Vector3 m_vStart;
        public Vector3 m_vEnd;
        public float m_fStartTime;
        public float m_fFinishTime;
        public PathFindStateEnum m_eState;
        public int m_iSearchCount;
        public int m_iStepCount;
        public float m_fProgress;
        private bool m_bFinished;

        public List<PathPoint> m_kPath = new List<PathPoint>(64);
        public List<int> m_kAreaList = new List<int>(32);
        public List<int> m_kVisitedList = new List<int>(32);
        public PathPoint m_kStartPoint = new PathPoint();
        public PathPoint m_kEndPoint = new PathPoint();
        public PathPoint m_kCurrentPoint = new PathPoint();
        public int m_iCurrentIndex = -1;
        public int m_iLastIndex = -1;
        public List<int> m_kExtraList = new List<int>(16);

        public static PathFindRequest Create(Vector3 start, Vector3 end, Action<int, float, List<PathPoint>> callback)
        {
            PathFindRequest request = HObjectPool<PathFindRequest>.Pop();
            request.m_iId = ++s_iNextId;
            request.m_vStart = start;
            request.m_vEnd = end;
            request.m_fStartTime = Time.timeSinceLevelLoad;
            request.m_fFinishTime = 0f;
            request.m_kCallback = callback;
            return request;
        }

        public static void Release(PathFindRequest request)
        {
            HObjectPool<PathFindRequest>.Push(request);
        }

        public void Dispose()
        {
            m_iId = 0;
            // The request owns its path points, so they go back to the PathPoint pool before the
            // list is cleared.
            foreach (PathPoint point in m_kPath)
            {
                HObjectPool<PathPoint>.Push(point);
            }
            m_kPath.Clear();
            m_kCallback = null;
            m_kAreaList.Clear();
            m_iCurrentIndex = -1;
            m_iLastIndex = -1;
            m_kVisitedList.Clear();
            m_iSearchCount = 0;
            m_iStepCount = 0;
            m_eState = PathFindStateEnum.None;
            m_bFinished = false;
            m_kStartPoint.Reset();
            m_kEndPoint.Reset();
            m_kCurrentPoint.Reset();
        }

        /// <summary>
        /// Resets only the search cursors and the visited list; path, areas, state and the finished
        /// flag stay as they are.
        /// </summary>
        public void Revive()
        {
            m_iSearchCount = 0;
            m_iCurrentIndex = -1;
            m_iLastIndex = -1;
            m_kVisitedList.Clear();
        }

        public void SetAreaList(List<int> areas)
        {
            m_kAreaList.Clear();
            // Copies the ids, so later changes to the caller's list don't reach the request.
            foreach (int area in areas)
            {
                m_kAreaList.Add(area);
            }
        }

        public void AddVisited(int index)
        {
            m_kVisitedList.Add(index);
        }

        // 通知当前进度
        public void NotifyProgress()
        {
            // The callback gets the live m_kPath list, which Dispose later clears, so a receiver
            // must copy it to keep it.
            m_kCallback?.Invoke(m_iId, m_fProgress, m_kPath);
        }

        // 完成寻路, 只通知一次
        public void Finish()
        {
            if (m_bFinished)
            {
                return;
            }
            m_bFinished = true;
            // The callback runs before m_fFinishTime is stamped, so reading it inside the callback
            // still gives the 0 set by Create.
            m_kCallback?.Invoke(m_iId, 1f, m_kPath);
            m_fFinishTime = Time.timeSinceLevelLoad;
        }

        public void AppendPath(List<PathPoint> points)
        {
            foreach (PathPoint point in points)
            {
                // Each point is copied into a pooled instance, which leaves the caller's points
                // untouched and in the caller's ownership.
                PathPoint copy = HObjectPool<PathPoint>.Pop();
                copy.CopyFrom(point);
                m_kPath.Add(copy);
            }
        }
    }
}

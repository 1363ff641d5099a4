/*
 * Adapts the global download speed limit from measured throughput and server round-trip time. Tick
 * must be called regularly. Once UpdateInterval seconds of game time have passed since the last
 * measurement, UpdateSpeed reads the limiter's cumulative byte count and publishes the speed to
 * JobDefine. It may then raise the limit when throughput nears it, or lower it when the round-trip
 * time is high. The constructor sets a starting limit of 20 MB/s.
 */
using UnityEngine;

using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.Resource.JobManagerSystem;
using HappyEngine.HLAsset;

namespace Script.CSharp.Utility
{
    public class GlobalDownRateLimiterAsyncManager :Singleton<GlobalDownRateLimiterAsyncManager>
    {
        /// <summary>
        /// 1024 * 1024 * 20 = 20MB
        /// </summary>
        const long m_maxBpsBytes= 1024L * 1024 * 20;
        const long m_adjustmentBytes = 1024L * 100;
        const long m_maxWithoutAdjustmentBytes = 1024L * 1024 * 10;
        const long m_reserveBytes = 1024L * 1000;
        
        const float UpdateInterval = 1.0f;

        
        const float IncreaseThreshold = 0.8f;

        
        const float RemainingRatio = 0.5f;

        
        const float RttDecreaseRatio = 0.7f;

        
        const float RttThreshold = 150;

        
        
        long m_lastTotalBytes;
        
        /// <summary>
        /// Time of the last measurement that saw new bytes. It stays put while nothing downloads,
        /// so the next measurement averages over the whole idle gap: 5 MB arriving after 10 idle
        /// seconds reads as 0.5 MB/s.
        /// </summary>
        float m_lastTime;
        /// <summary>
        /// Delta of the last measurement that passed the speed and remaining-bytes checks. It is 0
        /// until then, which turns the wait check off.
        /// </summary>
        long m_lastDeltaBytes;

        public GlobalDownRateLimiterAsyncManager()
        {
            GlobalDownRateLimiter.Instance.Init(m_maxBpsBytes, UpdateInterval);
        }
        
        
        public void Tick()
        {
            float timeNow = Time.time;
            float deltaTime = timeNow - m_lastTime;
            if ( deltaTime >= UpdateInterval)
            {
                UpdateSpeed(deltaTime,timeNow);
            }
        }
        
        void CheckLowSpeed()
        {
            if (JobDefine.DownSpeed < 0.1f && m_lastDeltaBytes > 0)
            {
                Debug.LogWarning($"[Adaptive] Download speed is too low: {JobDefine.DownSpeed} KB/s, last delta bytes: {m_lastDeltaBytes}");
                JobDefine.DownSpeed = 0;
                JobDefine.Bandwidth = 0;
            }
        }
        
        bool ShouldWaitForRemaining()
        {
            GlobalDownRateLimiter.Instance.GetRemainingDownloadBytes(out ulong remainingBytes);
            // Example: with a last delta of 2,000,000 bytes, 900,000 remaining bytes is below the
            // 1,000,000 half, so this round's adjustment is skipped.
            if (remainingBytes > 0 && m_lastDeltaBytes > 0 && remainingBytes < m_lastDeltaBytes * RemainingRatio)
            {
                Debug.Log($" [Adaptive] Remaining download bytes {remainingBytes} is less than 50% of last delta bytes {m_lastDeltaBytes}, waiting for more data.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// 统计并自动调速
        /// </summary>
        /// <param name="deltaTime"></param>
        /// <param name="timeNow"></param>
        void UpdateSpeed(float deltaTime,float timeNow)
        {
            // 已下载的总字节数
            long currTotalBytes = GlobalDownRateLimiter.Instance.GetTotalDownloadedBytes();
            // 这段时间下载的字节数
            long deltaBytes = currTotalBytes - m_lastTotalBytes;
           

            if (deltaBytes <= 0)
            {
                JobDefine.DownSpeed = 0; JobDefine.Bandwidth = 0;
                return;
            }

            // 平均下载速度：B/s
            float speedInBytes = deltaBytes / deltaTime;
            // Example: 2,097,152 bytes in 1.0 s gives 2048 KB/s and 16 Mbps.
            float speedInKB = speedInBytes / 1024f;
            float speedInMbps = (speedInBytes * 8f) / (1024f * 1024f);
            
            JobDefine.DownSpeed = speedInKB;
            JobDefine.Bandwidth = speedInMbps;
            
            m_lastTotalBytes = currTotalBytes;
            m_lastTime = timeNow;
            
            // Below 100 KB/s (102,400 B/s) the speed is still published, but the limit is left
            // alone.
            if (speedInBytes < m_adjustmentBytes)
            {
                return;
            }
            
            if (ShouldWaitForRemaining())
            {
                return;
            }
            
            
            m_lastDeltaBytes = deltaBytes;
            
            ulong curMaxBpsBytes = GlobalDownRateLimiter.Instance.GetLimitBps();
            // The first clamp caps a raise at 10 MB, but never lowers a limit already above it.
            if (speedInBytes >= curMaxBpsBytes * IncreaseThreshold)
            {
                ulong valueNew = curMaxBpsBytes + (ulong)m_reserveBytes;
                valueNew = (ulong)Mathf.Clamp(valueNew, m_adjustmentBytes, Mathf.Max(m_maxWithoutAdjustmentBytes, curMaxBpsBytes));
                GlobalDownRateLimiter.Instance.SetLimitBps(valueNew);
            }
            
            if(SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetServerRttValue()>RttThreshold)
            {
                // Uses the limit read before any raise, so when both branches run, this one wins.
                // For example, 20 MB/s times 0.7 is about 14 MB/s, which is clamped down to 10
                // MB/s.
                ulong newValue = (ulong)(curMaxBpsBytes * RttDecreaseRatio);
                newValue = (ulong)Mathf.Clamp(newValue, m_adjustmentBytes, m_maxWithoutAdjustmentBytes);
                GlobalDownRateLimiter.Instance.SetLimitBps(newValue);
            }
        }
    }
}

/*
 * Tracks the status of asset load requests for statistics. Each request is stored by asset name in
 * a concurrent map, and a second map from hash key to asset name lets later updates identify a
 * request by hash alone. Callers record a start, may bind a hash key, then push status changes by
 * name or by hash. GetAssetReqStats periodically counts the requests in each status. The writers
 * are compiled only when ASSET_REQ_STATISTIC is defined, but the count is always compiled, so
 * without that symbol it reports zeros.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace  HappyEngine.Runtime.Resource
{
    public class AssetStatisticInfo
    {
        public enum AssetQuestStatus
        {
            Start,
            Loading,
            Error,
            Finished,
        }

        /// <summary>   
        /// hashKey --> assetName
        /// </summary>
        static readonly ConcurrentDictionary<string, string> s_hashKeyToAssetName = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Holds the latest status per asset name; each update overwrites the previous one, so each
        /// asset is counted once, in its current state.
        /// </summary>
        static readonly ConcurrentDictionary<string, AssetQuestStatus> s_assetStatus = new ConcurrentDictionary<string, AssetQuestStatus>();

        [Conditional("ASSET_REQ_STATISTIC")]
        public static void RecordAssetReqStart(string assetName)
        {
            s_assetStatus[assetName] = AssetQuestStatus.Start;
            // Maps the name to itself so that an update by a hash key equal to the name resolves
            // before any BindHashKey call.
            s_hashKeyToAssetName[assetName] = assetName;
        }

        [Conditional("ASSET_REQ_STATISTIC")]
        public static void BindHashKey(string assetName, string hashKey)
        {
            // Replaces the name-to-itself entry with a hash-key entry, so from here on the hash
            // key, not the name, resolves to the asset.
            s_hashKeyToAssetName[hashKey] = assetName;
            s_hashKeyToAssetName.TryRemove(assetName, out _);
        }

        [Conditional("ASSET_REQ_STATISTIC")]
        public static void UpdateAssetReqStatus(AssetQuestStatus status, string assetName = null, string hashKey = null)
        {
            // A non-empty assetName takes precedence; hashKey is used only when the name is null
            // or empty.
            if (!string.IsNullOrEmpty(assetName))
            {
                s_assetStatus[assetName] = status;
            }
            else if (!string.IsNullOrEmpty(hashKey))
            {
                if (s_hashKeyToAssetName.TryGetValue(hashKey, out var boundAssetName))
                {
                    s_assetStatus[boundAssetName] = status;
                }
                else
                {
                    UnityEngine.Debug.LogError($"UpdateAssetReqStatus err: hashKey not found, hashKey={hashKey}, status={status}");
                }
            }
            else
            {
                UnityEngine.Debug.LogError($"UpdateAssetReqStatus err: assetName={assetName}, hashKey={hashKey}, status={status}");
            }
        }

        [Conditional("ASSET_REQ_STATISTIC")]
        public static void ClearAssetReq(string assetName = null, string hashKey = null)
        {
        }

        static int s_sampleCounter = 0;

        public static void GetAssetReqStats(out int startCount, out int loadingCount, out int errorCount, out int finishedCount)
        {
            startCount = loadingCount = errorCount = finishedCount = 0;
            // Only every 100th call counts. Calls 1 to 99 return all zeros; the 100th counts and
            // resets the counter, and the cycle repeats.
            s_sampleCounter++;
            if (s_sampleCounter < 100)
            {
                return;
            }

            s_sampleCounter = 0;
            foreach (var pair in s_assetStatus)
            {
                switch (pair.Value)
                {
                    case AssetQuestStatus.Start:
                        startCount++;
                        break;
                    case AssetQuestStatus.Loading:
                        loadingCount++;
                        break;
                    case AssetQuestStatus.Error:
                        errorCount++;
                        break;
                    case AssetQuestStatus.Finished:
                        finishedCount++;
                        break;
                }
            }
        }
    }
}

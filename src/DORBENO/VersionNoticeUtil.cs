/*
 * Fetches notice lists and notice details through two request hooks supplied at startup, and
 * downloads each notice's images with UnityWebRequest in coroutines. A list request goes out
 * through DORBENOReq, and its JSON reply is turned into VersionNotice objects by TryParseListStr.
 * A detail request takes a handle id and registers an allDone callback under it. On success it
 * fills the notice and queues one download per resource usage into _resCache, adding each key to
 * the handle's pending set. Update must be called every frame: it starts the queued downloads,
 * then fires allDone for any handle whose pending set has emptied and recycles that id. All state
 * is held in static tables, which Reset clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using HappyEngine;
using HappyEngine.Base;
using Newtonsoft.Json;
using RO3.SealedLoginFallback;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Version;

namespace DORBENO
{
    [LuaWhiteList]
    public class VersionNoticeUtil
    {
        #region 公告相关

        /// <summary>
        /// Appended to the timestamp text in _BuildSign before hashing, so changing it changes
        /// every sign header sent.
        /// </summary>
        private const string _EncSalt = "SIGN_SALT_PLACEHOLDER";
        private const int SuccessCode = 200;
        private const int ResInfoCapacity = 100;
        /// <summary>
        /// In seconds, as UnityWebRequest.timeout expects. It applies to the list GET and to each
        /// image download attempt.
        /// </summary>
        private const int RequestTimeout = 10;

        /// <summary>
        /// Forwards to the hook stored by InitNoticeUtilFromCsharp. Before init that hook is null,
        /// so the request is dropped and onComplete is never called.
        /// </summary>
        private static void DORBENOReq(string dorbenoPath, Action<bool, string> onComplete,
            Dictionary<string, string> headers = null, Dictionary<string, string> body = null, string callbackKey = null)
        {
            _DorbenoGetDelegate?.Invoke(dorbenoPath, onComplete, headers, body, callbackKey);
        }

        private static DorbenoGetDelegate _DorbenoGetDelegate = null;


        /// <summary>
        /// Keyed by resKey and set to true while that resource is queued or downloading. QExist
        /// reads it so that AddNotice admits a key only once until RemoveResInfo drops it.
        /// </summary>
        private static Dictionary<string, bool> _qResLoad = new Dictionary<string, bool>();
        /// <summary>
        /// Holds the in-flight request for each resKey. Entries are disposed and removed by
        /// FinishOneRes, or all at once by Reset.
        /// </summary>
        private static Dictionary<string, UnityWebRequest> _sResLoads = new Dictionary<string, UnityWebRequest>();


        private static List<ResInfo> _resInfoList = new List<ResInfo>(100);

        /// <summary>
        /// Downloads queued by AddNotice and waiting for the next Update, where StartNewRes starts
        /// and removes them.
        /// </summary>
        private static List<ResInfo> _resCache = new List<ResInfo>();

        /// <summary>
        /// Describes one resource download. resKey is "{handleId}_{usage}", so handle 3 with usage
        /// 2 gives "3_2", one key per handle and usage. The callback gets the notice and usage
        /// after the bytes have been stored on the notice.
        /// </summary>
        [Serializable]
        public struct ResInfo
        {
            public int handleId;
            public VersionNotice notice;
            public string resKey;
            public int usage;
            public string resUrl;
            public Action<VersionNotice, int> callback;
        }

        #region  API相关

        /// <summary>
        /// Overwritten with LauncherConfig.ZoneName by InitNoticeUtilFromCsharp and sent as
        /// channel_code in list queries.
        /// </summary>
        private static string _zoneName = "seaTest";
        /// <summary>
        /// Prefix for the list and detail paths. While it is empty, requests go out as the bare
        /// path such as "/notice-list?..."; mappingCallback replaces it only with a non-empty
        /// notice_url.
        /// </summary>
        private static string _baseUrl = "";

        private static string _dorbenoPrefix = "/notice-list";
        private static string _noticeDetail = "/notice-detail";

        /// <summary>
        /// Maps a handle id to the resKeys still pending for it. An empty set means every resource
        /// of that handle has finished, which is what ResCallbackChecker looks for.
        /// </summary>
        private static Dictionary<int, HashSet<string>> _sHandleDic = new Dictionary<int, HashSet<string>>();
        /// <summary>
        /// One open detail request, keyed by handle id. notice is the same object that the detail
        /// reply and the resource downloads fill, and allDone receives it at the end.
        /// </summary>
        [Serializable]
        public struct AllDoneCallbackInfo
        {
            public int handleId;
            public long noticeId;
            public VersionNotice notice;
            public Action<VersionNotice> callback;
        }

        /// <summary>
        /// Entries are added by ShowNoticeDetail and removed either by FinishAllDoneCallback on a
        /// failed detail or by ResCallbackChecker once the resources are done.
        /// </summary>
        private static Dictionary<int, AllDoneCallbackInfo> _sAllDoneCallbackDic =
            new Dictionary<int, AllDoneCallbackInfo>();

        /// <summary>
        /// handleIdCounter
        /// </summary>
        private static int _sCounter = 1;

        /// <summary>
        /// Freed handle ids, handed out first-in first-out before the counter grows. If ids 1 and 2
        /// are freed in that order while the counter is at 3, the next three handles get 1, 2, then
        /// 3.
        /// </summary>
        private static readonly Queue<int> _sReuseList = new Queue<int>();

        /// <summary>
        /// Hook that fetches raw bytes for a URL; callbackKey is passed through to it unchanged.
        /// </summary>
        public delegate void GetDorbenoResDelegate(string url, Action<bool, byte[]> onComplete,
            Dictionary<string, string> headers = null, Dictionary<string, string> body = null,
            string callbackKey = null);

        /// <summary>
        /// Hook that fetches text for the list and detail paths; onComplete receives a success flag
        /// and the reply body.
        /// </summary>
        public delegate void DorbenoGetDelegate(string dorbenoPath, Action<bool, string> onComplete,
            Dictionary<string, string> headers = null, Dictionary<string, string> body = null,
            string callbackKey = null);

        private static GetDorbenoResDelegate _GetDorbenoResDelegate = null;

        [LuaExportWhiteList]
        public static void Reset()
        {
            // After Reset every table is empty, so the next Update and AddNotice work on them again.
            _qResLoad.Clear();
            _resInfoList.Clear();
            _resCache.Clear();
            _sHandleDic?.Clear();
            _sAllDoneCallbackDic?.Clear();
            _sReuseList.Clear();
            _sCounter = 1;
            // Requests still in flight are disposed before the table is cleared.
            foreach (var request in _sResLoads.Values)
            {
                request?.Dispose();
            }

            _sResLoads.Clear();
        }

        /// <summary>
        /// Must run before ShowNoticeList or ShowNoticeDetail, since both send through the hooks
        /// stored here. It also resets the base URL to empty and logs whether each hook was
        /// supplied.
        /// </summary>
        public static void InitNoticeUtilFromCsharp(GetDorbenoResDelegate getDorbenoResDelegate, DorbenoGetDelegate dorbenoGetDelegate)
        {
            var zone = HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.ZoneName;
            _GetDorbenoResDelegate = getDorbenoResDelegate;
            _DorbenoGetDelegate = dorbenoGetDelegate;
            _zoneName = zone;
            ResetBaseUrl();

            HappyEngine.GS_Debug.LogFormat(
                $"[RecoveryOffline][Notice Init] dorbenoGetReady={dorbenoGetDelegate != null} resourceGetReady={getDorbenoResDelegate != null} channel_code={_zoneName}");
        }

        /// <summary>
        /// Starts the coroutines for downloads queued since the last call, then runs the completion
        /// check for handles.
        /// </summary>
        public static void Update()
        {
            StartNewRes();
            ResCallbackChecker();
        }


        /// <summary>
        /// Sends no headers or body to the byte hook; nothing happens when the hook is unset.
        /// </summary>
        private static void DORBENOGetDorbenoResDelegateRequest(string url, Action<bool, byte[]> onComplete,
            string callbackKey)
        {
            _GetDorbenoResDelegate?.Invoke(url, onComplete, null, null, callbackKey);
        }

        private static void ResetBaseUrl()
        {
            _baseUrl = "";
        }

        /// <summary>
        /// Ids start at 1 and are never zero or negative, so the handleId &lt;= 0 checks elsewhere
        /// never match an id issued here.
        /// </summary>
        private static int _GetHandleId()
        {
            if (_sReuseList.Count > 0)
            {
                return _sReuseList.Dequeue();
            }

            return _sCounter++;
        }

        /// <summary>
        /// Ignores ids of zero or below, so only ids issued by _GetHandleId go back into the pool.
        /// </summary>
        private static void RecycleHandleId(int handleId)
        {
            if (handleId <= 0)
            {
                return;
            }

            _sReuseList.Enqueue(handleId);
        }

        private static bool TryGetAllDoneCallback(int handleId, out AllDoneCallbackInfo allDoneCallbackInfo)
        {
            return _sAllDoneCallbackDic.TryGetValue(handleId, out allDoneCallbackInfo);
        }


        /// <summary>
        /// Used on every failed detail path. It runs allDone with the notice as it stands and
        /// removes the handle from both tables, so ResCallbackChecker will not fire it again. It
        /// then recycles the id; an exception from the callback is logged so this cleanup still
        /// happens.
        /// </summary>
        private static void FinishAllDoneCallback(int handleId)
        {
            if (!_sAllDoneCallbackDic.TryGetValue(handleId, out AllDoneCallbackInfo allDoneCallbackInfo))
            {
                HappyEngine.GS_Debug.LogError(
                    $"FinishAllDoneCallback, Failed to get all done callback, handleId:{handleId}");
                return;
            }

            try
            {
                allDoneCallbackInfo.callback?.Invoke(allDoneCallbackInfo.notice);
            }
            catch (Exception e)
            {
                HappyEngine.GS_Debug.LogError(
                    $"FinishAllDoneCallback, Failed to invoke callback, handleId:{handleId}, error:{e.Message}\n{e.StackTrace} ");
            }

            _sAllDoneCallbackDic.Remove(handleId);
            _sHandleDic.Remove(handleId);
            RecycleHandleId(handleId);
        }

        /// <summary>
        /// Whole Unix seconds in UTC, read afresh on every access; _BuildSign turns it into the
        /// timestamp header text.
        /// </summary>
        private static long _TIMESTAMP => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// Keeps the previous base URL when data is null or notice_url is null or empty.
        /// </summary>
        private static void mappingCallback(MappingDataJson data)
        {
            string notice_url = data?.notice_url;
            _baseUrl = string.IsNullOrEmpty(notice_url) ? _baseUrl : notice_url;
        }

        #region 公告列表

        /// <summary>
        /// Builds a GET URL on the base URL plus "/notice-list", carrying notice_type, language and
        /// channel_code, each escaped by MakeQueryUrl.
        /// </summary>
        private static string _BuildNoticeListUrl(string zone, string language, string noticeType)
        {
            string path = _baseUrl + _dorbenoPrefix;

            // 构建请求体
            var body = new Dictionary<string, string>(3);
            body["notice_type"] = noticeType;
            body["language"]    = language;
            body["channel_code"] = zone;

            return MakeQueryUrl(path, body);
        }

        /// <summary>
        ///     构建详情URL
        /// </summary>
        /// <param name="id"> </param>
        /// <param name="language"> </param>
        /// <returns>string</returns>
        private static string _BuildDetailUrl(long id, string language)
        {
            // The id is sent as its decimal text, so id 42 becomes id=42 next to the escaped
            // language.
            string path = _baseUrl + _noticeDetail;

            // 构建请求体
            var body = new Dictionary<string, string>(1);
            body["id"] = id.ToString();
            body["language"] = language;

            return MakeQueryUrl(path, body);
        }

        /// <summary>
        /// Returns path unchanged for an empty body. Otherwise it appends "?" and each escaped
        /// key=value followed by "&amp;", then drops the final "&amp;", so {"id":"5"} on
        /// "/notice-detail" gives "/notice-detail?id=5".
        /// </summary>
        private static string MakeQueryUrl(string path, Dictionary<string, string> body)
        {
            if (body.IsNullOrEmpty())
                return path;

            var sb = new StringBuilder(path);

            sb.Append("?");
            foreach (var kvp in body)
            {
                sb.AppendFormat("{0}={1}&", UnityWebRequest.EscapeURL(kvp.Key),
                    UnityWebRequest.EscapeURL(kvp.Value));
            }

            // 移除最后的&
            if (sb[sb.Length - 1] == '&')
            {
                sb.Length--;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Wraps the routine with RegionalBootstrap.WrapLogin and returns it. Nothing is sent until
        /// the caller runs the result as a coroutine.
        /// </summary>
        private static IEnumerator GetRemote(string url, Action<string> onComplete)
        {
            return RO3.SealedLoginFallback.RegionalBootstrap.WrapLogin(_GetRemoteRoutine(url, onComplete), null);
        }

        /// <summary>
        /// Checks the rewritten URL against RecoveryNoticePolicy and answers null when the policy
        /// refuses it. Otherwise it makes up to three GETs signed with sign and timestamp headers.
        /// Connection and protocol errors wait two seconds and retry, and the third such failure
        /// delivers null. Any other result ends the loop and delivers downloadHandler.text.
        /// </summary>
        private static IEnumerator _GetRemoteRoutine(string url, Action<string> onComplete)
        {
            if (!RecoveryNoticePolicy.RecoveryNotice_IsAllowedNoticeRequest(RO3.SealedLoginFallback.RegionalBootstrap.RewriteUrl(url)))
            {
                RecoveryNotice_RejectRemote(onComplete);
                yield break;
            }

            // Computed once before the loop, so all three attempts send the same timestamp and
            // sign.
            var sign = _BuildSign(out var ts);
            var tryCount = 3;
            while (tryCount > 0)
            {
                tryCount--;

                using (var request = UnityWebRequest.Get(RO3.SealedLoginFallback.RegionalBootstrap.RewriteUrl(url)))
                {
                    // 设置超时（可选）
                    request.timeout = RequestTimeout;

                    // Redirect responses are not followed.
                    request.redirectLimit = 0;

                    // 添加请求头
                    request.SetRequestHeader("sign", sign);
                    request.SetRequestHeader("timestamp", ts);

                    // 发送请求并等待完成
                    yield return request.SendWebRequest();

                    if (request.result == UnityWebRequest.Result.ConnectionError ||
                        request.result == UnityWebRequest.Result.ProtocolError)
                    {
                        // tryCount goes 2, 1, 0 across the attempts, so only the third failure
                        // reaches this branch and reports null.
                        if (tryCount <= 0)
                        {
                            GS_Debug.LogError(
                                $"{SealedFallbackRuntime.RedactDiagnostic($"Notice Web Request Error: {request.error} ")}");

                            try
                            {
                                onComplete?.Invoke(null);
                            }
                            catch (Exception e)
                            {
                                GS_Debug.LogError(
                                    $"{SealedFallbackRuntime.RedactDiagnostic($"GetRemoteData, Failed to invoke callback, url:{url}, error:{e.Message}\n{e.StackTrace} ")}");
                            }
                        }
                        else
                        {
                            yield return WaitRetryInterval();
                        }
                    }
                    else
                    {
                        try
                        {
                            onComplete?.Invoke(request.downloadHandler.text);
                        }
                        catch (Exception e)
                        {
                            GS_Debug.LogError(
                                $"{SealedFallbackRuntime.RedactDiagnostic($"GetRemoteData, Failed to invoke callback, url:{url}, error:{e.Message}\n{e.StackTrace} ")}");
                        }

                        break;
                    }
                }
            }
        }

        private static void RequestNoticeList(string zone, string language, string noticeType,
            Action<bool, string> onComplete)
        {
            DORBENOReq(_BuildNoticeListUrl(zone, language, noticeType), onComplete);
        }

        /// <summary>
        /// Sends the stored zone with the given language and type. The callback gets null on
        /// transport failure or parse failure, and TryParseListStr also fails on a non-200 code or
        /// an empty list. Exceptions thrown by the callback are caught and logged here.
        /// </summary>
        [LuaExportWhiteList]
        public static void ShowNoticeList(
            string language, string noticeType, Action<List<VersionNotice>> callback)
        {
            RequestNoticeList(_zoneName, language, noticeType, (success, str) =>
            {
                try
                {
                    if (success)
                    {
                        List<VersionNotice> baseContentList;
                        var res = TryParseListStr(str, out baseContentList);
                        if (res)
                        {
                            callback?.Invoke(baseContentList);
                        }
                        else
                        {
                            callback?.Invoke(null);
                        }
                    }
                    else
                    {
                        callback?.Invoke(null);
                    }
                }
                catch (Exception e)
                {
                    GS_Debug.LogError(
                        $"ShowNoticeList, Failed to invoke callback, language:{language}, noticeType:{noticeType}, error:{e.Message}\n{e.StackTrace}");
                }
            });
        }

        /// <summary>
        /// Returns false for null or empty text, for JSON that fails to parse, for a code other
        /// than 200, and for an empty notice_list. On success each entry becomes a new
        /// VersionNotice through SetBaseInfo, in list order.
        /// </summary>
        public static bool TryParseListStr(string listStr, out List<VersionNotice> versionNotices)
        {
            versionNotices = null;
            if (string.IsNullOrEmpty(listStr))
            {
                return false;
            }

            try
            {
                NoticeList notice = JsonConvert.DeserializeObject<NoticeList>(listStr);

                if (notice.code == 200)
                {
                    var baseContentList = notice.data.notice_list;

                    if (baseContentList.IsNullOrEmpty())
                    {
                        return false;
                    }

                    versionNotices = new List<VersionNotice>(baseContentList.Count);

                    foreach (var content in baseContentList)
                    {
                        VersionNotice versionNotice = new VersionNotice();
                        versionNotice.SetBaseInfo(content);
                        versionNotices.Add(versionNotice);
                    }

                    HappyEngine.GS_Debug.LogFormat($"[RecoveryOffline][Notice TryParseListStr success] count={versionNotices.Count}");

                    return true;
                }
                else
                {
                    HappyEngine.GS_Debug.LogError(
                        $"Request noticeList Failed {notice.code} {notice.message}");
                    return false;
                }
            }
            catch (Exception e)
            {
                GS_Debug.LogError(
                    $"TryParseListStr, Failed to parse listStr, listStr:{listStr}, error:{e.Message}\n{e.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Runs once per Update. A handle with a registered allDone fires when its pending set is
        /// empty. Handles that have an empty set but no allDone entry are also cleared and
        /// recycled. The callbacks run over a copy of the table, since one may open another
        /// notice or Reset.
        /// </summary>
        private static void ResCallbackChecker()
        {
            var resList = new List<int>();
            foreach (var pair in _sAllDoneCallbackDic.ToList())
            {
                var handleId = pair.Key;
                // A handle that has allDone but no entry here is skipped. This is its state while
                // the detail reply is still outstanding, because AddResInfo creates the entry only
                // after a successful detail.
                if (_sHandleDic.TryGetValue(handleId, out HashSet<string> resKeys))
                {
                    if (resKeys == null || resKeys.Count == 0)
                    {
                        resList.Add(handleId);
                        var allDoneCallbackInfo = pair.Value;
                        try
                        {
                            allDoneCallbackInfo.callback?.Invoke(allDoneCallbackInfo.notice);
                        }
                        catch (Exception error)
                        {
                            GS_Debug.LogError(
                                $"Invoke notice callback Error: {error.Message}\n{error.StackTrace} ");
                        }
                    }
                }
            }

            // Also collects emptied handles that never had an allDone, such as those made by
            // BuildResInfo, so their ids are recycled too.
            foreach (var pair in _sHandleDic)
            {
                if (pair.Value == null || pair.Value.Count == 0)
                {
                    resList.Add(pair.Key);
                }
            }

            // Distinct is needed because one handle can be collected by both passes above, and
            // recycling it twice would let two requests share an id. A handle that a callback's
            // Reset already dropped is not recycled either.
            foreach (var handleId in resList.Distinct())
            {
                _sAllDoneCallbackDic.Remove(handleId);
                if (_sHandleDic.Remove(handleId))
                {
                    RecycleHandleId(handleId);
                }
            }

            resList.Clear();
        }

        /// <summary>
        /// Walks backwards so that RemoveAt leaves the indices still to be visited unchanged. As a
        /// result, downloads start in reverse order of queueing.
        /// </summary>
        private static void StartNewRes()
        {
            for (int i = _resCache.Count - 1; i >= 0; i--)
            {
                StartSingleRes(_resCache[i]);
                _resCache.RemoveAt(i);
            }
        }

        /// <summary>
        /// True when the key is absent or marked false, so a key can be queued. It is false only
        /// while a download under that key is outstanding.
        /// </summary>
        private static bool QExist(string key)
        {
            if (!_qResLoad.TryGetValue(key, out var res))
            {
                return true;
            }

            return !res;
        }

        /// <summary>
        /// Marks the key outstanding and queues it. A key already outstanding is dropped entirely:
        /// it is neither queued again nor added to a pending set. With a handle id of zero or below
        /// the download is queued but not tracked, so no allDone waits for it.
        /// </summary>
        private static void AddNotice(ResInfo resInfo, Action<VersionNotice, int> callback)
        {
            if (QExist(resInfo.resKey))
            {
                _qResLoad[resInfo.resKey] = true;
                _resCache.Add(resInfo);
                if (resInfo.handleId <= 0)
                {
                    return;
                }

                if (_sHandleDic.TryGetValue(resInfo.handleId, out HashSet<string> set))
                {
                    set.Add(resInfo.resKey);
                }
                else
                {
                    set = new HashSet<string>() { resInfo.resKey };
                    _sHandleDic.TryAdd(resInfo.handleId, set);
                }
            }
        }

        /// <summary>
        /// Creates an empty pending set first. A notice with no resources therefore shows up at the
        /// next Update as an emptied handle, and its allDone fires there. Two resources with the
        /// same usage share one key, so the second is dropped while the first is outstanding.
        /// </summary>
        private static void AddResInfo(int handleId, VersionNotice content, Action<VersionNotice, int> callback)
        {
            var resList = content.GetAllResData();

            _sHandleDic.TryAdd(handleId, new HashSet<string>());
            if (resList.IsNullOrEmpty())
            {
                return;
            }

            foreach (var resPair in resList)
            {
                var resData = resPair.Value;
                ResInfo ri = new ResInfo()
                {
                    handleId = handleId,
                    resUrl = resData.download_url,
                    notice = content,
                    usage = resData.usage,
                    resKey = $"{handleId}_{resData.usage}",
                    callback = callback,
                };
                AddNotice(ri, callback);
            }
        }

        /// <summary>
        /// Queues the single resource picked by proc under a fresh handle without allDone;
        /// ResCallbackChecker recycles that handle once the download finishes. When GetRes returns
        /// false, nothing is queued and the callback is never called.
        /// </summary>
        [LuaExportWhiteList]
        public static void BuildResInfo(
            VersionNotice content, int proc, Action<VersionNotice, int> callback)
        {
            if (content.GetRes(proc, out var resData))
            {
                var handleId = _GetHandleId();

                ResInfo resInfo = new ResInfo()
                {
                    handleId = handleId,
                    resUrl = resData.download_url,
                    notice = content,
                    usage = resData.usage,
                    resKey = $"{handleId}_{resData.usage}",
                    callback = callback,
                };
                AddNotice(resInfo, callback);
            }
        }

        /// <summary>
        /// The 2×2 size is only a starting size, since LoadImage resizes the texture to the decoded
        /// image. On decode failure the out value is null.
        /// </summary>
        [LuaExportWhiteList]
        public static bool TryLoadTextureFromBytes(byte[] bytes, out Texture2D texture2D)
        {
            if (bytes.IsNullOrEmpty())
            {
                texture2D = null;
                return false;
            }

            texture2D = new Texture2D(2, 2);

            // 将 PNG 数据加载到纹理中
            if (texture2D.LoadImage(bytes))
            {
                return true;
            }
            else
            {
                texture2D = null;
                return false;
            }
        }

        [LuaExportWhiteList]
        public static bool TryLoadSpriteFromBytes(byte[] bytes, out Sprite sprite)
        {
            if (bytes.IsNullOrEmpty())
            {
                sprite = null;
                return false;
            }

            if (TryLoadTextureFromBytes(bytes, out Texture2D texture2D))
            {
                // The sprite covers the whole texture, with its pivot at the centre.
                sprite = Sprite.Create(texture2D,
                    new Rect(0, 0, texture2D.width, texture2D.height),
                    new Vector2(0.5f, 0.5f));
                return true;
            }

            sprite = null;
            return false;
        }

        /// <summary>
        /// When the bytes cannot be decoded, the image's sprite is set to null, clearing whatever
        /// it showed before.
        /// </summary>
        public static void LoadSpriteFromBytes(Image image, byte[] data)
        {
            TryLoadSpriteFromBytes(data, out var sprite);
            image.sprite = sprite;
        }

        /// <summary>
        /// 获取公告详细信息
        /// </summary>
        /// <param name="id"> </param>
        /// <param name="language"> </param>
        /// <param name="handleId"> </param>
        /// <param name="callback"> </param>
        private static void BuildResInfoById(
            long id, string language, int handleId, Action<bool, string> callback)
        {
            var url = _BuildDetailUrl(id, language);
            // The callbackKey joins the handle id and the full detail URL, for example "4_"
            // followed by the URL.
            DORBENOReq(url, callback, null, null, $"{handleId}_{url}");
        }

        /// <summary>
        /// Clears the outstanding flag so the same key can be queued again. It removes the key from
        /// the handle's pending set, which is what lets ResCallbackChecker see the handle as done,
        /// and disposes any request held for the key.
        /// </summary>
        private static void RemoveResInfo(ResInfo resInfo)
        {
            _qResLoad.Remove(resInfo.resKey);
            if (resInfo.handleId > 0 && _sHandleDic.TryGetValue(resInfo.handleId, out var resKeys))
            {
                resKeys.Remove(resInfo.resKey);
            }

            FinishOneRes(resInfo.resKey);
        }

        /// <summary>
        /// A key with no stored request is ignored.
        /// </summary>
        private static void FinishOneRes(string resKey)
        {
            if (_sResLoads.TryGetValue(resKey, out UnityWebRequest value))
            {
                value.Dispose();
                value = null;
                _sResLoads.Remove(resKey);
            }
        }

        public static IEnumerator RequestResource(ResInfo resInfo)
        {
            return RO3.SealedLoginFallback.RegionalBootstrap.WrapLogin(_RequestResourceRoutine(resInfo), null);
        }

        /// <summary>
        /// Every path through the routine ends in exactly one RemoveResInfo followed by
        /// ResCallbackWrap; the bytes are null when the URL is empty, the policy refuses it, or all
        /// three attempts fail. A request already stored under the key is awaited instead of
        /// starting a new one. A failed attempt disposes its request through FinishOneRes, so the
        /// next attempt creates a fresh one.
        /// </summary>
        private static IEnumerator _RequestResourceRoutine(ResInfo resInfo)
        {
            var key = resInfo.resKey;
            var url = RO3.SealedLoginFallback.RegionalBootstrap.RewriteUrl(resInfo.resUrl);
            if (url.IsNullOrEmpty())
            {
                RemoveResInfo(resInfo);
                ResCallbackWrap(resInfo.notice, resInfo.usage, null, resInfo.callback);
            }
            else if (RecoveryNoticePolicy.RecoveryNotice_IsAllowedNoticeImageRequest(url))
            {
                // Trimmed only after the policy check, so the check saw the text with any
                // surrounding whitespace.
                url = url.Trim();
                var tryCount = 3;
                while (tryCount > 0)
                {
                    tryCount--;
                    if (!_sResLoads.TryGetValue(key, out var www))
                    {
                        www = UnityWebRequest.Get(url);
                        www.timeout = RequestTimeout;
                        www.redirectLimit = 0;
                        // Not yielded here; the loop below polls isDone once per frame instead.
                        www.SendWebRequest();
                        _sResLoads[key] = www;
                    }

                    while (!www.isDone)
                    {
                        yield return null;
                    }

                    if (www.result != UnityWebRequest.Result.Success)
                    {
                        if (tryCount <= 0)
                        {
                            HappyEngine.GS_Debug.LogError($"Error downloading images: {www.error} ");

                            RemoveResInfo(resInfo);
                            ResCallbackWrap(resInfo.notice, resInfo.usage, null, resInfo.callback);
                        }
                        else
                        {
                            FinishOneRes(key);
                            yield return WaitRetryInterval();
                        }
                    }
                    else
                    {
                        // A successful result with no data counts as a failed attempt and is
                        // retried the same way.
                        var data = www.downloadHandler.data;
                        if (data == null)
                        {
                            if (tryCount <= 0)
                            {
                                HappyEngine.GS_Debug.LogError(
                                    $"Download image error, image data is null ");

                                RemoveResInfo(resInfo);
                                ResCallbackWrap(resInfo.notice, resInfo.usage, null, resInfo.callback);
                            }
                            else
                            {
                                FinishOneRes(key);
                                yield return WaitRetryInterval();
                            }
                        }
                        else
                        {
                            // The bytes are read before RemoveResInfo disposes the request, and
                            // the pending key is removed before the callback runs.
                            RemoveResInfo(resInfo);
                            ResCallbackWrap(resInfo.notice, resInfo.usage, data, resInfo.callback);
                            break;
                        }
                    }
                }
            }
            else
            {
                RemoveResInfo(resInfo);
                ResCallbackWrap(resInfo.notice, resInfo.usage, null, resInfo.callback);
            }
        }


        /// <summary>
        /// Runs the wrapped routine on CoroutineManager.Instance.
        /// </summary>
        private static void StartSingleRes(ResInfo resInfo)
        {
            CoroutineManager.Instance.StartCoroutine(RequestResource(resInfo));
        }

        public static IEnumerator WaitRetryInterval()
        {
            // WaitForSeconds uses scaled time, so the wait never ends while Time.timeScale is
            // zero.
            yield return new WaitForSeconds(2);
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Hashes the UTF-8 bytes of value followed by salt with MD5. The 16 hash bytes are written
        /// as 32 uppercase hex digits.
        /// </summary>
        private static string _ComputeSign(string value, string salt)
        {
            string input = value + salt;
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// The out value is exactly the text that was hashed, so the sign and timestamp headers
        /// must be sent as a pair.
        /// </summary>
        private static string _BuildSign(out string str_time)
        {
            str_time = _TIMESTAMP.ToString();
            return _ComputeSign(str_time, _EncSalt);
        }

        private static void RecoveryNotice_RejectRemote(Action<string> callback)
        {
            // Sends the callback null in place of a reply; an exception it throws is logged rather
            // than propagated.
            HappyEngine.GS_Debug.LogFormat($"[RecoveryOffline][Notice direct GET blocked]");

            try
            {
                callback?.Invoke(null);
            }
            catch (Exception exception)
            {
                HappyEngine.GS_Debug.LogException(exception);
            }
        }

        #endregion

        #region wish相关

        /// <summary>Обёртывает возврат созданной карточки обратным вызовом.</summary>
        private static void DataCallbackWrap(VersionNotice baseContent, NoticeData noticeData, Action<VersionNotice> callback)
        {
            // The notice is filled from the detail before the callback runs, so the callback sees
            // the detail content. A throwing callback is only logged, so the caller still goes on
            // to queue resources.
            baseContent.SetOtherInfo(noticeData);

            try
            {
                callback?.Invoke(baseContent);
            }
            catch (Exception e)
            {
                GS_Debug.LogError(
                    $"DataCallbackWrap, Failed to invoke callback, noticeId:{baseContent.GetId()}, error:{e.Message}\n{e.StackTrace}");
            }
        }

        /// <summary>Принимает отдельный байтовый сегмент в составе загрузки.</summary>
        private static void ResCallbackWrap(VersionNotice baseContent, int usage, byte[] data,
            Action<VersionNotice, int> callback)
        {
            // The bytes, null on failure, are stored on the notice under usage before the
            // per-resource callback runs.
            baseContent.SetResCallback(usage, data);
            try
            {
                callback?.Invoke(baseContent, usage);
            }
            catch (Exception e)
            {
                GS_Debug.LogError(
                    $"ResCallbackWrap, Failed to invoke callback, noticeId:{baseContent.GetId()}, usage:{usage}, error:{e.Message}\n{e.StackTrace}");
            }
        }

        [LuaExportWhiteList]
        public static void ShowNoticeDetail(VersionNotice notice, Action<VersionNotice> callback,
            Action<VersionNotice, int> proc,
            Action<VersionNotice> allDone)
        {
            // The allDone entry is stored before the request is sent, so the reply lambda can find
            // it by handle id.
            var handleId = _GetHandleId();
            var noticeId = notice.GetId();
            _sAllDoneCallbackDic[handleId] = new AllDoneCallbackInfo()
            {
                handleId = handleId,
                noticeId = noticeId,
                notice = notice,
                callback = allDone,
            };

            BuildResInfoById(noticeId, notice.GetLanguage(), handleId, (success, noticeStr) =>
            {
                // Reaches here when Reset or a finished handle removed the entry before the reply
                // arrived; the reply is then ignored apart from the log.
                if (!TryGetAllDoneCallback(handleId, out AllDoneCallbackInfo allDoneCallbackInfo))
                {
                    HappyEngine.GS_Debug.LogError($"Failed to get all done callback, handleId:{handleId}");
                    return;
                }

                // This is the same notice object that was passed in, so callback, proc and allDone
                // all see one object being filled.
                var content = allDoneCallbackInfo.notice;
                if (success)
                {
                    if (string.IsNullOrEmpty(noticeStr))
                    {
                        // allDone still runs, with the notice unchanged by any detail data.
                        FinishAllDoneCallback(handleId);
                        HappyEngine.GS_Debug.LogError($"Failed to get notice,noticeStr is empty{noticeId}");
                        return;
                    }

                    // A null or empty body never reaches here. Any other unparseable text ends the
                    // request like a failed one.
                    Notice noticeData;
                    try
                    {
                        noticeData = JsonConvert.DeserializeObject<Notice>(noticeStr);
                    }
                    catch (Exception e)
                    {
                        FinishAllDoneCallback(handleId);
                        HappyEngine.GS_Debug.LogError($"Failed to parse notice, id:{noticeId}, error:{e.Message}");
                        return;
                    }
                    // Any code other than 200 ends the handle as a failure, with allDone run on
                    // the unfilled notice.
                    if (noticeData.code == 200)
                    {
                        // The notice is filled from the detail before its resources are queued, so
                        // content.GetAllResData reflects the detail response.
                        DataCallbackWrap(content, noticeData.data, callback);
                        AddResInfo(handleId, content, proc);
                    }
                    else
                    {
                        FinishAllDoneCallback(handleId);
                        HappyEngine.GS_Debug.LogError(
                            $"Failed to get notice, return code is failed: id:{noticeId} cod:{noticeData.code}");
                    }
                    
                }
                else
                {
                    FinishAllDoneCallback(handleId);
                    HappyEngine.GS_Debug.LogError($"Failed to get notice, not success: id:{noticeId}");
                }
            });
        }

        #endregion


        public static void SaveFile(byte[] data, string fileName)
        {
            // Creates the notice directory on first use; an existing file of the same name is
            // overwritten.
            if (!Directory.Exists(AppConst.NoticeDataDir))
            {
                Directory.CreateDirectory(AppConst.NoticeDataDir);
            }

            File.WriteAllBytes(Path.Join(AppConst.NoticeDataDir, fileName), data);
        }

        public static bool TryLoadFileByName(string fileName, out byte[] data)
        {
            // Returns false with null data when the file is missing; read errors are thrown to the
            // caller.
            var filePath = Path.Join(AppConst.NoticeDataDir, fileName);
            if (File.Exists(filePath))
            {
                data = File.ReadAllBytes(filePath);
                return true;
            }

            data = null;
            return false;
        }

        #endregion

        /// <summary>
        /// Shape of the data object in the list reply; TryParseListStr reads notice_list from it.
        /// </summary>
        [Serializable]
        public struct ListData
        {
            public List<NoticeBaseContent> notice_list;
        }

        /// <summary>
        /// Shape of the detail reply; only code and data are read, and data goes to SetOtherInfo.
        /// </summary>
        [Serializable]
        public struct Notice
        {
            public long code;
            public string message;
            public string current_time;
            public NoticeData data;
        }

        /// <summary>
        /// One entry of notice_list, handed to VersionNotice.SetBaseInfo.
        /// </summary>
        [Serializable]
        public struct NoticeBaseContent
        {
            public string language;
            public int notice_type;
            public string channel_code;
            public long id;
            public long priority;
            public bool auto_show;
            public string title;
            public long open_from;
            public long open_to;
            public int show_type;
            public string tab_image;
            public string bg_image;
            public List<NoticeResource> resource_list;
        }

        /// <summary>
        /// Detail fields handed to VersionNotice.SetOtherInfo, including the content text.
        /// </summary>
        [Serializable]
        public struct NoticeData
        {
            public string language;
            public int notice_type;
            public string channel_code;
            public long priority;
            public string title;
            public long open_from;
            public long open_to;
            public long id;
            public bool auto_show;
            public string content;
        }

        /// <summary>
        /// Shape of the list reply; code must be 200 for its notice_list to be used.
        /// </summary>
        [Serializable]
        public struct NoticeList
        {
            public long code;
            public string message;
            public long current_time;
            public ListData data;
        }

        /// <summary>
        /// One downloadable file listed in a notice's resource_list.
        /// </summary>
        [Serializable]
        public struct NoticeResource
        {
            public int usage;
            public string file_type;
            public string download_url;
            public string uid;
        }

        #endregion
    }
}

/*
 * Holds one notice's metadata and downloadable resources, which are keyed by integer usage code,
 * for display code that reaches it through the Lua-exported getters. SetBaseInfo copies the base
 * fields and registers resource entries with URL and type but no bytes. A later download step
 * hands the bytes back through SetResCallback. SetOtherInfo stores the converted body text and
 * clears the show-getted flag. A new instance starts with no resources, auto-show off, show-getted
 * true and the test flag true.
 */
using System;
using System.Collections.Generic;
using HappyEngine;
using Newtonsoft.Json;
using ResourceString = Google.Protobuf.WellKnownTypes.BytesValue;

namespace DORBENO
{
    [HappyEngine.LuaWhiteList]
    public class VersionNotice
    {
        /// <summary>
        /// 公告资源类型
        /// 
        /// 实际使用的 ResUsageMap 怎么给值
        /// 在 VersionNoticeUtil 文件里
        /// </summary>
        public enum ResUsage
        {
            NormalTitle = 10001,//普通公告 的标签
            NormalBackground = 10002,//普通公告 的背景
            Background = 20001,//指向类型为background公告
        }

        //公告类型
        private int mNoticeType;

        private string mLanguage;

        //渠道号
        private string mChannelCode;

        //公告标题
        private string mTitle;

        //公告内容
        private string mContent;

        //公告开始时间
        private long mOpenFrom;

        //公告结束时间
        private long mOpenTo;

        //优先级
        private long mPriority;

        //公告id
        private long mId;

		[System.Serializable]
		public struct ResData
		{
			/// <summary>
			/// Matches the key the entry is stored under in mRes, so lookups by usage and by this
			/// field agree.
			/// </summary>
			public int usage;
			public string file_type;//支持 string
			public string download_url;
			public string uid;
			/// <summary>
			/// Stays null from AddRes until SetResCallback stores the downloaded bytes; the
			/// resource getters rely on that null.
			/// </summary>
			public byte[] content;
		}

		//资源方面
		private Dictionary < int, ResData > mRes;

		private bool mIsAutoShow;
		/// <summary>
		/// True from the constructor until SetOtherInfo sets it false; no other shown code changes
		/// it.
		/// </summary>
		private bool mIsShowGetted;

		//是否自动显示
		[LuaExportWhiteList]
		public bool IsAutoShow()
		{
			return mIsAutoShow;
		}

		//构造函数
		public VersionNotice()
		{
			mIsShowGetted = true;
			mIsNeedResShowed = false;
			mRes = new Dictionary<int, ResData>();

            mIsAutoShow = false;

			mInitAsTest = true;
		}

		//当收到公告 标题 和 内容 时
		public void SetOtherInfo(VersionNoticeUtil.NoticeData noticeData)
		{
			// The body arrives as HTML and is stored already converted to Unity rich text, so
			// GetContent never returns the raw HTML.
			mContent = Utils.Html2UnityRich.Convert2UnityRich(noticeData.content);
            mIsShowGetted = false;
		}

        /// <summary>
        /// 添加资源 不下载
        /// </summary>
        private void AddRes(VersionNoticeUtil.NoticeResource noticeResource)
		{
			var loadData = new ResData();
			loadData.download_url = noticeResource.download_url;
			loadData.file_type = noticeResource.file_type;
			loadData.usage = noticeResource.usage;
			loadData.uid = noticeResource.uid;

			// Indexer assignment replaces any earlier entry with the same usage, so if
			// resource_list repeats a usage, the last one wins.
			mRes[noticeResource.usage] = loadData;
		}

        private void AddRes(string url, ResUsage usage, string file_type)
        {
            ResData loadData = new ResData
            {
                download_url = url,
                file_type = file_type,
                usage = (int)usage
            };
            // SetBaseInfo calls this after the resource_list loop, so a tab or background image
            // replaces any list entry with usage 10001 or 10002.
            mRes[(int) usage] = loadData;
        }

        /// <summary>
        /// 返回信息对应的资源
        /// </summary>
        public bool GetRes(int id, out ResData resData)
		{
			return mRes.TryGetValue(id, out resData);
		}
        
        [LuaExportWhiteList]
        public bool GetBytesRes(int usage, out byte[] bytes)
        {
            // Returns true for a registered resource even before download, with bytes then null;
            // callers must check for null as well as the return value.
            if (GetRes(usage, out var resData))
            {
                bytes = resData.content;
                return true;
            }

            bytes = null;
            return false;
        }

		public bool GetUid(int id, out string uid)
		{
			ResData data;
			if (GetRes(id, out data))
			{
				uid = data.uid;
				return true;
			}

			// Gives an empty string on a miss, whereas GetUrl and GetFileType give null.
			uid = "";
			return false;
		}

		public bool GetUrl(int id, out string url)
		{
			ResData data;
			if (GetRes(id, out data))
			{
				url = data.download_url;
				return true;
			}

			url = null;
			return false;
		}

		public bool GetFileType(int id, out string fileType)
		{
			ResData data;
			if (GetRes(id, out data))
			{
				fileType = data.file_type;
				return true;
			}

			fileType = null;
			return false;
		}

		//存储信息
		public void SetBaseInfo(VersionNoticeUtil.NoticeBaseContent baseInfo)
		{
			mTitle = baseInfo.title;
			mOpenFrom = baseInfo.open_from;
			mOpenTo = baseInfo.open_to;
			mPriority = baseInfo.priority;
			mId = baseInfo.id;
			mChannelCode = baseInfo.channel_code;
			mLanguage = baseInfo.language;
			mNoticeType = baseInfo.notice_type;
			mId = baseInfo.id;
			mIsAutoShow = baseInfo.auto_show;
            // mShowType is what GetResType later returns.
            mShowType = baseInfo.show_type;

            //下载所用到的资源
            if (baseInfo.resource_list != null)
            {
	            foreach (var res in baseInfo.resource_list)
	            {
		            AddRes(res);
	            }
            }

            //添加title资源
            if (!string.IsNullOrEmpty(baseInfo.tab_image))
            {
	            AddRes(baseInfo.tab_image, ResUsage.NormalTitle, "image");
            }
            
            //添加content背景
            if (!string.IsNullOrEmpty(baseInfo.bg_image))
            {
	            AddRes(baseInfo.bg_image, ResUsage.NormalBackground, "image");
            }
        }

        //下载资源后放回
        public void SetResCallback(int id, byte[] content)
		{
			// The indexer throws KeyNotFoundException if the id was never registered by
			// SetBaseInfo. ResData is a struct, so this is a copy; without the write-back on the
			// next lines, the bytes would be lost.
			ResData reference = mRes[id];
			reference.content = content;
			mRes[id] = reference;
		}

        /// <summary>
        /// 优先级大于为高 优先级小为低 
        /// </summary>
        /// <returns></returns>
		[LuaExportWhiteList]
		public long GetPriority()
		{
			return mPriority;
		}

        [LuaExportWhiteList]
        public long GetId()
        {
            return mId;
        }

        [LuaExportWhiteList]
        public int GetNoticeType()
        {
            return mNoticeType;
        }

        public string GetLanguage()
        {
            return mLanguage;
        }

        public string GetChannelCode()
        {
            return mChannelCode;
        }

        [LuaExportWhiteList]
        public string GetTitle()
        {
            return mTitle;
        }

        [LuaExportWhiteList]
        public string GetContent()
        {
            return mContent;
        }

        [LuaExportWhiteList]
        public long GetOpenFrom()
        {
            return mOpenFrom;
        }

        [LuaExportWhiteList]
        public long GetOpenTo()
        {
            return mOpenTo;
        }

        public Dictionary<int, ResData> GetAllResData()
        {
            // Returns the live dictionary rather than a copy, so a caller's changes alter this
            // notice's resources.
            return mRes;
        }

        [LuaExportWhiteList]
        public int GetResType()
        {
            return mShowType;
        }

        [LuaExportWhiteList]
        public bool IsShowGetted()
        {
            return mIsShowGetted;
        }

        private int mShowType;
        
        [LuaExportWhiteList]
        public bool IsResNeedShowed(int usage)
        {
            // No entry gives true, an entry not yet downloaded (null content) gives true, and
            // stored bytes give false, even an empty array.
            if (GetBytesRes(usage, out var bytes))
            {
                if (bytes == null)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        private bool mIsNeedResShowed;
        
        //是否内测
        private bool mInitAsTest;
        [LuaExportWhiteList]
        public void InitAsTest(bool show)
        {
	        // Replaces the constructor's default of true.
	        mInitAsTest = show;
        }

        public bool GetInitAsTest()
        {
	        return mInitAsTest;
        }
    }
}

using UnityEngine;
using UnityEngine.Networking;

namespace Showcase
{
    /// <summary>
    /// Immutable description of one demo entry; fields are set only in the constructor and exposed
    /// read-only.
    /// </summary>
    class FunctionDemoInfo
    {
        /// <summary>
        /// 函数标题
        /// </summary>
        private readonly string title;
        /// <summary>
        /// 函数描述
        /// </summary>
        private readonly string description;
        /// <summary>
        /// 函数演示地址
        /// </summary>
        private readonly string demoUrl;

        /// <summary>
        /// 函数标题
        /// </summary>
        public string Title { get { return title; } }

        /// <summary>
        /// 函数描述
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// 函数演示地址
        /// </summary>
        public string DemoUrl { get { return demoUrl; } }

        /// <summary>
        /// Arguments are stored as given, with no null or empty check; url becomes DemoUrl.
        /// </summary>
        public FunctionDemoInfo(string title, string description, string url)
        {
            this.title = title;
            this.description = description;
            demoUrl = url;
        }
    }
}

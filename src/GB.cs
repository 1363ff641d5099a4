/// <summary>
/// Holds shared string constants for uploading profiler, function-analysis and PNG texture data
/// over HTTP: endpoint URLs, form field names, a content type and upload file names.
/// </summary>
public class GB
{
    // 浏览器远程上传性能分析工具
    public const string c_strBrowserRealtimeProfilerUploadApiUrl = "http://203.0.113.10:9527/profiler/upload";
    public const string c_strBrowserRealtimeProfilerUploadFileField = "file";
    public const string c_strBrowserRealtimeProfilerTagField = "tag";
    public const string c_strBrowserRealtimeProfilerMimeType = "text/plain";
    public const string c_strBrowserRealtimeProfilerFuncFileName = "func_data.bin";
    public const string c_strBrowserRealtimeProfilerPerfFileName = "perf_data.bin";

    // function_analysis工具
    public const string c_strBrowserRealtimeFunctionAnalysisApiUrl = "http://203.0.113.10:9527/func/upload";
    // 浏览器远程上传png
    public const string c_strBrowserRealtimeTextureUploadApiUrl = "http://203.0.113.10:9527/upload";
    /// <summary>
    /// Filled with string.Format; {0} is the only placeholder and becomes the last path segment.
    /// </summary>
    public const string c_strBrowserRealtimeTextureDownloadApiUrlFormat = "http://203.0.113.10:9527/download/{0}";
}

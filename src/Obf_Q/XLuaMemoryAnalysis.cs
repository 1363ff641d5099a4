/*
 * Exports a snapshot of an XLua LuaEnv's Lua heap to an XML file through LuaHeapAnalyzer, logs
 * summary counts to the Unity console, and then opens Windows Explorer with the file selected. The
 * shortcut methods build a timestamped path under Application.persistentDataPath and call Export.
 * Export checks its input, configures and runs the analyzer, and catches any exception, so a
 * failed scan is only logged. Before the path reaches Explorer it goes through GetLongPathName,
 * and the given path is used instead when that call fails or its result does not fit.
 */
using System;
using System.IO;
using System.Text;
using XLua;
using UnityEngine;

namespace Obf_Q
{
    /// <summary>
    /// XLua内存分析导出工具
    /// </summary>
    public static class XLuaMemoryAnalysis
    {
        /// <summary>
        /// 导出XLua内存数据（XML格式）
        /// </summary>
        /// <param name="luaEnv">LuaEnv实例</param>
        /// <param name="outputPath">输出文件路径</param>
        /// <param name="maxListCount">集合最大展开数</param>
        /// <param name="maxTableCount">table最大展开数</param>
        /// <param name="logProgress">是否输出扫描日志</param>
        /// <param name="prettyPrint">是否格式化XML</param>
        public static void Export(XLua.LuaEnv luaEnv, string outputPath, int maxListCount = 100, int maxTableCount = 100000000, bool logProgress = true, bool prettyPrint = false)
        {
            // A null env or an empty path logs an error and returns without scanning or writing;
            // no exception reaches the caller.
            if (luaEnv == null)
            {
                UnityEngine.Debug.LogError("[XLuaMemory] LuaEnv不能为null");
                return;
            }
            if (string.IsNullOrEmpty(outputPath))
            {
                UnityEngine.Debug.LogError("[XLuaMemory] 输出路径不能为空");
                return;
            }
            // Any exception from scanning, writing or logging is caught below and reported with
            // its stack trace, so the caller gets no signal of failure beyond the log.
            try
            {
                LuaHeapAnalyzer scanner = new LuaHeapAnalyzer();
                scanner.MaxDepth = maxListCount;
                scanner.MaxObjects = maxTableCount;
                scanner.AllowMultipleRef = prettyPrint;
                if (logProgress)
                {
                    // Progress messages are forwarded only when logProgress is set; otherwise
                    // LogCallback stays unassigned.
                    scanner.LogCallback = delegate (string message)
                    {
                        UnityEngine.Debug.Log("[XLuaMemory] " + message);
                    };
                }
                UnityEngine.Debug.Log("[XLuaMemory] 开始扫描Lua内存...");
                scanner.AnalyzeToFile(luaEnv, outputPath);
                UnityEngine.Debug.Log("[XLuaMemory] ✓ 扫描完成");
                UnityEngine.Debug.Log($"[XLuaMemory]   对象数: {scanner.ObjectCount}");
                // TotalSize is divided by 1048576 to give MiB, e.g. 3145728 gives "3.00 MB"; the float
                // cast keeps the fraction.
                UnityEngine.Debug.Log($"[XLuaMemory]   总内存: {(float)scanner.TotalSize / 1048576f:F2} MB");
                UnityEngine.Debug.Log($"[XLuaMemory]   循环引用: {scanner.CircularRefCount}");
                UnityEngine.Debug.Log($"[XLuaMemory]   引用数: {scanner.RefCount}");
                UnityEngine.Debug.Log("[XLuaMemory]   输出文件: " + outputPath);
                // The folder is opened only after a scan that threw nothing; errors from opening
                // it are logged as warnings inside OpenOutputFolder and never reach the outer
                // catch.
                OpenOutputFolder(outputPath);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("[XLuaMemory] 扫描失败: " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 使用GetLongPathName规范化路径
        /// </summary>
        /// <param name="shortPath">短路径</param>
        /// <param name="longPathBuffer">长路径缓冲区</param>
        /// <param name="bufferLength">缓冲区大小</param>
        /// <returns>路径长度</returns>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "GetLongPathName")]
        private static extern int GetLongPathName(string shortPath, StringBuilder longPathBuffer, int bufferLength);

        /// <summary>
        /// 自动打开输出目录并选中文件
        /// </summary>
        private static void OpenOutputFolder(string filePath)
        {
            try
            {
                // Explorer is launched only when the output file exists, so a missing file
                // silently skips this step.
                if (File.Exists(filePath))
                {
                    // Forward slashes are turned into backslashes because Unity paths such as
                    // persistentDataPath may use '/'; the path is quoted after /select so that a
                    // path with spaces stays one argument.
                    string text = NormalizePath(filePath.Replace('/', '\\'));
                    System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + text + "\"");
                    UnityEngine.Debug.Log("[XLuaMemory] 已打开输出目录");
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogWarning("[XLuaMemory] 无法打开目录: " + ex.Message);
            }
        }

        /// <summary>
        /// 规范化路径（使用Windows API）
        /// </summary>
        private static string NormalizePath(string path)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder(260);
                // GetLongPathName returns the copied length on success, 0 on failure, or the
                // needed size when the buffer is too small; only a result strictly between 0 and
                // 260 means the buffer was filled, so a return of 300 falls back to the input
                // path.
                if (GetLongPathName(path, stringBuilder, stringBuilder.Capacity) is int result && result > 0 && result < stringBuilder.Capacity)
                {
                    return stringBuilder.ToString();
                }
                return path;
            }
            catch
            {
                // If the kernel32 call cannot be made at all, for example where that DLL does not
                // exist, the input path is returned unchanged.
                return path;
            }
        }

        /// <summary>
        /// 快捷方法：导出到persistentDataPath（XML格式）
        /// </summary>
        /// <param name="luaEnv">LuaEnv实例</param>
        /// <param name="maxListCount">集合最大展开数</param>
        /// <param name="maxTableCount">table最大展开数</param>
        /// <returns>输出文件路径</returns>
        public static string ExportToPersistentDataPath(XLua.LuaEnv luaEnv, int maxListCount = 100, int maxTableCount = 100000000)
        {
            string text = Path.Combine(Application.persistentDataPath, "LuaMemoryAnalysis");
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            // The name carries local time only to the second, so two exports in the same second
            // produce the same path.
            string fileName = $"lua_memory_{DateTime.Now:yyyyMMdd_HHmmss}.xml";
            string text2 = Path.Combine(text, fileName);
            // Export runs with logging on and prettyPrint false here, and the path is returned
            // even when Export only logged a failure.
            Export(luaEnv, text2, maxListCount, maxTableCount);
            return text2;
        }

        /// <summary>
        /// 快捷方法：导出（默认参数，自动保存到persistentDataPath）
        /// </summary>
        public static string ExportDefault(XLua.LuaEnv luaEnv)
        {
            // Both limits take their defaults here: 100 and 100000000.
            return ExportToPersistentDataPath(luaEnv);
        }
    }
}

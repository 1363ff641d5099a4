/*
 * Runs the git command line synchronously in a given working-copy directory to check for remote
 * changes, pull, or discard local edits. Each method returns false when the directory is missing
 * or git cannot be started. Results are logged through Unity's Debug. Every call blocks the
 * calling thread until git exits. The check method chains two git runs: the count is only taken
 * after a successful fetch.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 这个是只进行比对以后的结果 提醒比对是否有需要更新的  并给出更新或强制拉去的信息
/// </summary>
public static class GitCheckResIn
{
    /// <summary>
    /// Fetches, then counts commits that differ between HEAD and origin/master. Returns true only
    /// when both git runs exit with 0 and the count is above zero.
    /// </summary>
    public static bool DownLoadUpdateInfo_bool(string sourceUrl)
    {
        if (Directory.Exists(sourceUrl) == false)
        {
            return false;
        }
        bool result = false;
        string fileName = "git";
        string arguments = "fetch";
        ProcessStartInfo pStartInfo = new ProcessStartInfo(fileName, arguments);
        pStartInfo.WorkingDirectory = sourceUrl;
        pStartInfo.CreateNoWindow = true;//不显示cmd窗口
        pStartInfo.UseShellExecute = false;//不启用shell启动进程
        pStartInfo.RedirectStandardError = true;
        pStartInfo.RedirectStandardOutput = true;
        pStartInfo.Verb = "runas"; // 需要管理员权限
        using (Process process = new Process())
        {
            process.StartInfo = pStartInfo;
            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }

            // Stderr is read in the background while stdout is read to the end, so neither pipe
            // can fill and block the other.
            var errTask = process.StandardError.ReadToEndAsync();
            string stroutput = process.StandardOutput.ReadToEnd();
            string strErr = errTask.Result;
            process.WaitForExit();
            // Only a successful fetch leads to the count; otherwise fetch's stderr is logged and
            // the result stays false.
            if (process.ExitCode == 0)
            {
                fileName = "git";
                // The three-dot range counts commits reachable from HEAD or origin/master but not
                // both, so being behind and being ahead both add to it; for example, 2 behind and
                // 1 ahead gives 3, and the method returns true.
                arguments = "rev-list --count HEAD...origin/master";
                pStartInfo = new ProcessStartInfo(fileName, arguments);
                pStartInfo.WorkingDirectory = sourceUrl;
                pStartInfo.CreateNoWindow = true;//不显示cmd窗口
                pStartInfo.UseShellExecute = false;//不启用shell启动进程
                pStartInfo.RedirectStandardError = true;
                pStartInfo.RedirectStandardOutput = true;
                pStartInfo.Verb = "runas"; // 需要管理员权限
                using (Process process2 = new Process())
                {
                    process2.StartInfo = pStartInfo;
                    process2.Start();
                    errTask = process2.StandardError.ReadToEndAsync();
                    stroutput = process2.StandardOutput.ReadToEnd();
                    strErr = errTask.Result;
                    process2.WaitForExit();
                    if (process2.ExitCode == 0)
                    {
                        // git prints the count followed by a newline, so the output is trimmed
                        // before parsing.
                        int version = int.Parse(stroutput.Trim());
                        if (version > 0)
                        {
                            result = true;
                            Debug.Log(sourceUrl + "可以更新");
                        }
                        else
                        {
                            Debug.Log(sourceUrl + "无更新");
                        }
                    }
                    else
                    {
                        Debug.Log(strErr);
                    }
                }
            }
            else
            {
                Debug.Log(strErr);
            }
        }

        return result;
    }

    /// <summary>
    /// Runs git pull and returns true when git exits with 0, logging its output; a nonzero exit
    /// logs an error naming the directory and returns false.
    /// </summary>
    public static bool GitPull_bool(string sourceUrl)
    {
        if (Directory.Exists(sourceUrl) == false)
        {
            return false;
        }

        bool result = false;
        string fileName = "git";
        string arguments = "pull";
        ProcessStartInfo pStartInfo = new ProcessStartInfo(fileName, arguments);
        pStartInfo.WorkingDirectory = sourceUrl;
        pStartInfo.CreateNoWindow = true;//不显示cmd窗口
        pStartInfo.UseShellExecute = false;//不启用shell启动进程
        pStartInfo.RedirectStandardError = true;
        pStartInfo.RedirectStandardOutput = true;
        pStartInfo.Verb = "runas"; // 需要管理员权限
        using (Process process = new Process())
        {
            process.StartInfo = pStartInfo;

            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }

            string stroutput = process.StandardOutput.ReadToEnd();
            string strErr = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode == 0)
            {
                result = true;
                Debug.Log(stroutput);
            }
            else
            {
                result = false;
                Debug.LogError(sourceUrl + "拉取Git失败");
            }
        }

        return result;
    }

    /// <summary>
    /// git checkout . overwrites tracked files in the working tree with their index versions, which
    /// discards unstaged edits and leaves untracked files in place. Returns true on exit code 0 and
    /// logs stderr otherwise.
    /// </summary>
    public static bool GitReset_bool(string sourceUrl)
    {
        if (Directory.Exists(sourceUrl) == false)
        {
            return false;
        }

        bool result = false;
        string fileName = "git";
        string arguments = "checkout .";
        ProcessStartInfo pStartInfo = new ProcessStartInfo(fileName, arguments);
        pStartInfo.WorkingDirectory = sourceUrl;
        pStartInfo.CreateNoWindow = true;//不显示cmd窗口
        pStartInfo.UseShellExecute = false;//不启用shell启动进程
        pStartInfo.RedirectStandardError = true;
        pStartInfo.RedirectStandardOutput = true;
        using (Process process = new Process())
        {
            process.StartInfo = pStartInfo;

            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }

            string stroutput = process.StandardOutput.ReadToEnd();
            string strErr = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode == 0)
            {
                result = true;
            }
            else
            {
                result = false;
                Debug.LogError(strErr);
            }
        }

        // Logged after any run that started, whatever the exit code; a missing directory or a
        // failed start returns before this line.
        Debug.Log("强制丢弃" + sourceUrl + "修改");
        return result;
    }
}

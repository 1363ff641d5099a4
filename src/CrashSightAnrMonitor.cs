/*
 * Watches for the Unity main thread stalling. A background thread adds the check interval to a
 * shared counter every tick, while a main-thread coroutine zeroes that counter and the reported
 * flag every tick. If the coroutine stops running, the counter reaches the threshold and one
 * report is made. Pause and resume events hold the counter at zero, and the quit event stops both
 * loops.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using Obf_U;

/*********************************************************************************
 * App ANR(Application Not Responding) 监控类
 * 
 * - 支持开启关闭监控
 * - 支持使用固定阈值检测ANR，默认阈值是5s，检测间隔为阈值的1/5
 * *******************************************************************************/
public class CrashSightAnrMonitor
{
    private static CrashSightMonoBehaviour monoBehaviour = CrashSightMonoBehaviour.Instance;

	private static int anrThresholdMs = 5000;
	/// <summary>
	/// StartMonitor sets this to a fifth of the threshold, at least 1 ms, and uses it as both the
	/// thread's sleep and the coroutine's wait.
	/// </summary>
	private static int checkIntervalMs = 1000;


	private static bool isPausedValue = false;
    protected static bool IsPaused
    {
        get { return isPausedValue; }
        private set { isPausedValue = value; }
    }
    private static int  elapsedMs = 0;
    private static bool anrReported = false;
    private static bool isMonitoring = false;

    private static Thread monitorThread;

    /** 启动CrashSight ANR监测，需要传入参数指定监控的阈值 */
    public static void StartMonitor(int thresholdMs = 5000)
    {
        // Repeat calls return here, so a threshold passed later is ignored while monitoring runs.
        if (isMonitoring) { return; }
        isMonitoring = true;

        anrThresholdMs = thresholdMs;
        // Integer division: 5000 gives 1000 ms, while any threshold below 5 gives 0, which
        // Math.Max raises to 1.
        checkIntervalMs = Math.Max(1, anrThresholdMs / 5);

        monoBehaviour.OnPause += () =>
        {
            IsPaused = true;
        };
        monoBehaviour.OnResume += () =>
        {
            IsPaused = false;
        };
        monoBehaviour.OnQuit += () =>
        {
            StopMonitor();
        };

        monitorThread = new Thread(MonitorLoop);
        monitorThread.Name = "CrashSight-ANR-Monitor";
        monitorThread.IsBackground = true;
        monitorThread.Priority = System.Threading.ThreadPriority.BelowNormal;
        monitorThread.Start();

        monoBehaviour.StartCoroutine(ResetCounterRoutine());
    }

    /** 关闭CrashSight ANR检测 */
    public static void StopMonitor()
    {
        isMonitoring = false;
    }

    private static IEnumerator ResetCounterRoutine()
    {
        Obf_Wg.Obf_xgC();

        WaitForSecondsRealtime wait = new WaitForSecondsRealtime(checkIntervalMs / 1000f);
        yield return wait;

        while (isMonitoring)
        {
            elapsedMs = 0;
            anrReported = false;
            yield return wait;
        }
    }

    private static void MonitorLoop()
    {
        try
        {
            while (isMonitoring)
            {
                // The tick is counted before sleeping, so with 5000 and 1000 the fifth tick
                // without a reset reaches 5000 and reports.
                elapsedMs += checkIntervalMs;
                Thread.Sleep(checkIntervalMs);

                if (IsPaused)//游戏处于暂停状态，重置当前计数
                {
                    elapsedMs = 0;
                }
                else if (elapsedMs >= anrThresholdMs && !anrReported)
                {
                    // The flag limits one stall to a single report until the coroutine clears it.
                    ReportAnr();
                    anrReported = true;
                }
            }
        }
        catch (Exception e_)
        {
            // Any exception ends the loop and then the thread, while the coroutine keeps running.
            Obf_xg.Obf_ZgC("CrashSightAnrMonitor meets an unknown error = \n" + e_.Message + "\n" + e_.StackTrace);
        }
    }

    private static void ReportAnr()
    {
        Obf_xg.Obf_YgC(String.Format("Application not responding for at least {0} ms.", anrThresholdMs));
        Obf_Wg.Obf_WgC(1);
    }
}

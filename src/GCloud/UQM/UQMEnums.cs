/// <summary>
/// Crash and jank reporting enums. Jank report options are bit flags, crash log levels run from
/// silent at 0 to verbose at 5, and crash callback method ids run from 1011 to 1014.
/// </summary>
public enum JankReportInfoOption
{
    /// <summary>
    /// JankOnlyBasicInfo is 0 and every other option is a distinct power of two, so options combine
    /// by OR. For example, JankSystemLog | JankCallbackInfo is 1 | 8 = 9.
    /// </summary>
    JankOnlyBasicInfo = 0,
    JankSystemLog = 1,
    JankCustomLog = 2,
    JankCustomKv = 4,
    JankCallbackInfo = 8,
    JankAutoDumpStack = 16,
    JankAndroidAllJavaStack = 32,
}

namespace GCloud.UQM
{
    public enum UQMCrashLevel
    {
        CSLogLevelSilent = 0,
        CSLogLevelError = 1,
        CSLogLevelWarn = 2,
        CSLogLevelInfo = 3,
        CSLogLevelDebug = 4,
        CSLogLevelVerbose = 5,
    }

    public enum UQMMethodNameID
    {
        UQM_CRASH_CALLBACK_EXTRA_DATA = 1011,
        UQM_CRASH_CALLBACK_EXTRA_MESSAGE = 1012,
        UQM_CRASH_CALLBACK_SET_LOG_PATH = 1013,
        UQM_CRASH_CALLBACK_LOG_UPLOAD_RESULT = 1014,
    }
} // namespace GCloud.UQM

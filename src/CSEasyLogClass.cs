/*
 * Two logging enums: how a report is delivered, and a severity scale that runs from LogSilent at 0
 * to LogVerbose at 5.
 */
using UnityEngine;

public enum CSReportType
{
    InterfaceReport,
    LogCallback,
    LogCallbackThreaded,
}

public enum CSLogSeverity
{
    LogSilent,
    LogError,
    LogWarning,
    LogInfo,
    LogDebug,
    LogVerbose,
}

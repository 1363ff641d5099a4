// Stand-in for the telemetry SDK's reporter (TlogReporter): there is no telemetry service here, so settings are accepted and nothing is sent.
using UnityEngine;

public static class TlogReporter
{
    public static void SetReportCategory(int type, int capability) { }
    public static void SetFloatParam(string key, float value) { }
    public static void SetIntParam(string key, int value) { }
    public static void SetBoolParam(string key, bool value) { }
    public static void SetVectorParam(string key, Vector3 value) { }
}

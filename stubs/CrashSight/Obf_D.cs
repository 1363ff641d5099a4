// Stand-in for the crash reporter SDK's agent (Obf_D) and its callback base (Obf_h): there is no crash service here, so calls are accepted, written to the console, and nothing is uploaded.
using System;

public static class Obf_D
{
    // Starts the agent for an app id and report server; no connection is made.
    public static void Init(string appId, string serverUrl) => Write("init " + appId + " " + serverUrl);

    // The callback that the agent asks for extra data when it writes a report; no report is written here.
    public static void SetCallback(Obf_h callback) { }

    // Reports an exception that the game caught.
    public static void Obf_S(string name, string message, string stackTrace) => Write("exception " + name + message + "\n" + stackTrace);

    // The user id attached to later reports.
    public static void Obf_T(string userId) => Write("user " + userId);

    // A custom key and value attached to later reports.
    public static void Obf_v(string key, string value) => Write("tag " + key + "=" + value);

    // One line of the custom log attached to later reports, at its severity.
    public static void Obf_Z<TSeverity>(TSeverity severity, string message) where TSeverity : Enum => Write(severity + ": " + message);

    // Stops the agent's log capture.
    public static void Obf_CA() => Write("closed");

    static void Write(string line) => Console.Out.WriteLine("[CrashSight] " + line);
}

// Asked by the agent for extra data when it writes a report.
public abstract class Obf_h
{
    public virtual string Obf_WaD(int eventId, int param) => null;
}

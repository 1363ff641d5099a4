using System.IO;
using UnityEngine;

/// <summary>
/// Paths of the client: Obf_A is the folder log files are saved in.
/// </summary>
public static class Obf_nA
{
    public static string Obf_A => Path.Combine(Application.persistentDataPath, "Log");
}

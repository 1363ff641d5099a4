/*
 * Picks a graphics quality tier for the running PC and caches it. Initialize loads a JSON table of
 * GPU name patterns from Resources using a small hand-written scanner. GetTier matches the device
 * name against that table and, when no pattern fits, falls back to a score built from VRAM, cores,
 * RAM and the Unity graphics tier. It then lowers the result through hardware caps and clamps it
 * to 2 to 4. All state is static, so the first GetTier result is reused until ResetCache is
 * called, and Initialize does its work only until one load succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PCGpuTierDetector
{
    private const int MIN_TIER = 2;
    private const int MAX_TIER = 4;
    private const float VRAM_RATIO_THRESHOLD = 0.5F;
    private const int INTEGRATED_VRAM_MAX_MB = 512;
    private const string DATABASE_FILE = "PCGPUInfoData.json";

    // runtime state
    private static int s_CachedTier = -1;
    /// <summary>
    /// Set only after LoadDatabase returns without throwing. A missing resource file still counts
    /// as initialized, with an empty list.
    /// </summary>
    private static bool s_Initialized = false;
    private static List<GpuEntry> s_Database;

    /// <summary>
    /// One table row. An entry with a Tier below 0 or an empty Pattern is rejected while parsing,
    /// and a VramMb of 0 or less turns off the VRAM check for that row.
    /// </summary>
    private struct GpuEntry
    {
        public string Vendor;
        public string Pattern;
        public int    Tier;
        public int    VramMb;
    }

    public static void Initialize()
    {
        if (s_Initialized)
            return;

        // The list is recreated on each attempt, so entries from a failed earlier attempt are
        // dropped.
        s_Database = new List<GpuEntry>();
        s_CachedTier = -1;

        try
        {
            LoadDatabase();
            s_Initialized = true;
            UnityEngine.Debug.LogFormat(
                "[PCGpuTierDetector] Initialized. Database entries: {0}",
                s_Database.Count);
        }
        catch (Exception e)
        {
            // After an exception s_Initialized stays false, so a later GetTier call with no cached
            // tier tries again.
            UnityEngine.Debug.LogErrorFormat(
                "[PCGpuTierDetector] Initialize failed: {0}", e.Message);
        }
    }

    public static int GetTier()
    {
        if (s_CachedTier >= 0)
            return s_CachedTier;

        // lazy load database if Initialize was not called explicitly
        if (!s_Initialized)
            Initialize();

        if (s_Database == null || s_Database.Count == 0)
        {
            UnityEngine.Debug.LogWarning(
                "[PCGpuTierDetector] Database empty, using default tier 3");
            // This default is cached and returned before the constraints and clamp run. An empty
            // or missing table therefore yields tier 3 whatever the hardware.
            s_CachedTier = 3;
            return s_CachedTier;
        }

        // hardware info
        string tDeviceName = SystemInfo.graphicsDeviceName;
        int tVramMb = SystemInfo.graphicsMemorySize;
        int tCpuCores = SystemInfo.processorCount;
        int tRamMb = SystemInfo.systemMemorySize;
        int tUnityTier = (int)Graphics.activeTier;

        UnityEngine.Debug.LogFormat(
            "[PCGpuTierDetector] HW Info: GPU={0}, VRAM={1}mb, CPU={2}cores, RAM={3}mb, UnityTier={4}",
            tDeviceName, tVramMb, tCpuCores, tRamMb, tUnityTier);

        // 1. database lookup
        int tDbTier = MatchDatabase(tDeviceName, tVramMb);

        // 2. fallback heuristic
        if (tDbTier < 0)
        {
            tDbTier = HeuristicTier(tVramMb, tCpuCores, tRamMb, tUnityTier);
            UnityEngine.Debug.LogFormat(
                "[PCGpuTierDetector] DB not matched, heuristic score -> Tier {0}", tDbTier);
        }

        // 3. penalty constraints
        tDbTier = ApplyConstraints(tDbTier, tDeviceName, tVramMb, tCpuCores, tRamMb);

        // 4. clamp
        tDbTier = UnityEngine.Mathf.Clamp(tDbTier, MIN_TIER, MAX_TIER);

        // The tier is cached even when it came from the heuristic. Only ResetCache forces a new
        // evaluation, and that evaluation reuses the table already loaded.
        s_CachedTier = tDbTier;
        UnityEngine.Debug.LogFormat(
            "[PCGpuTierDetector] => Tier {1} ({0}) for GPU: {2}",
            TierName(tDbTier), tDbTier, tDeviceName);

        return s_CachedTier;
    }

    /// <summary>
    /// Clears only the cached tier. The loaded table and s_Initialized stay, so the next GetTier
    /// re-reads the hardware against the same table.
    /// </summary>
    public static void ResetCache()
    {
        s_CachedTier = -1;
    }

    public static string GetTierName(int tier)
    {
        return TierName(tier);
    }

    /// <summary>
    /// Loads the database JSON from Resources
    /// </summary>
    private static void LoadDatabase()
    {
        // Resources.Load takes the name without its extension, so the constant's ".json" is
        // stripped before loading.
        TextAsset tJsonAsset = Resources.Load<TextAsset>(
            DATABASE_FILE.Replace(".json", ""));

        if (tJsonAsset == null)
        {
            UnityEngine.Debug.LogWarningFormat(
                "[PCGpuTierDetector] Database file not found: {0}", DATABASE_FILE);
            return;
        }

        ParseDatabase(tJsonAsset.text);
    }

    /// <summary>
    /// Parses JSON of the form {PCGPUInfo: [...]}
    /// </summary>
    private static void ParseDatabase(string json)
    {
        // find the "PCGPUInfo" key
        int tArrayKeyIndex = json.IndexOf("\"PCGPUInfo\"");
        if (tArrayKeyIndex < 0)
        {
            UnityEngine.Debug.LogError(
                "[PCGpuTierDetector] Invalid database format: missing PCGPUInfo key");
            return;
        }

        // The first '[' after the key is taken as the start of the array.
        int tArrayStart = json.IndexOf('[', tArrayKeyIndex);
        if (tArrayStart < 0)
        {
            UnityEngine.Debug.LogError(
                "[PCGpuTierDetector] Invalid database format: missing array bracket");
            return;
        }

        // find the matching closing bracket
        int tArrayEnd = tArrayStart + 1;
        // Counts nested brackets while ignoring any inside string literals, so a ']' within a
        // quoted value does not close the array. A backslash skips the next character, so an
        // escaped quote does not end the string.
        int tDepth = 1;  // array level
        bool tInsideString = false;
        while (tArrayEnd < json.Length && tDepth > 0)
        {
            char tC = json[tArrayEnd];
            if (tInsideString)
            {
                if (tC == '\\' && tArrayEnd + 1 < json.Length)
                {
                    tArrayEnd += 2;  // skip escaped character
                    continue;
                }
                if (tC == '"')
                    tInsideString = false;
            }
            else
            {
                if (tC == '"')
                    tInsideString = true;
                else if (tC == '[')
                    tDepth++;
                else if (tC == ']')
                    tDepth--;
            }
            tArrayEnd++;
        }

        // If the text ends while depth is still above 0, no matching ']' was found and no entries
        // are added.
        if (tDepth != 0)
        {
            UnityEngine.Debug.LogError(
                "[PCGpuTierDetector] Invalid database format: unclosed array bracket");
            return;
        }

        // After the loop tArrayEnd sits one past the closing ']'. For "[{}]" with tArrayStart 0 it
        // ends at 4, giving a length of 4 - 0 - 2 = 2, which is exactly "{}" without either
        // bracket.
        String tArrayContent = json.Substring(tArrayStart + 1, tArrayEnd - tArrayStart - 2);

        // split into objects {...}
        int tBrow = 0;  // brace level
        // Splits the array text into top-level objects by counting braces; nested objects stay
        // inside their parent's slice.
        int tObjectStart = -1;

        for (int tI = 0; tI < tArrayContent.Length; tI++)
        {
            char tC = tArrayContent[tI];

            if (tC == '{')
            {
                if (tBrow == 0)
                    tObjectStart = tI;
                tBrow++;
            }
            else if (tC == '}')
            {
                tBrow--;
                if (tBrow == 0 && tObjectStart >= 0)
                {
                    string tObjJson = tArrayContent.Substring(
                        tObjectStart, tI - tObjectStart + 1);

                    GpuEntry? tEntry = ParseEntry(tObjJson);
                    // Invalid entries are dropped without a message, and valid ones are appended
                    // in file order.
                    if (tEntry.HasValue)
                        s_Database.Add(tEntry.Value);

                    tObjectStart = -1;
                }
            }
        }
    }

    /// <summary>
    /// Parses one JSON entry object
    /// </summary>
    private static GpuEntry? ParseEntry(string json)
    {
        string tVendor  = ReadString(json, "Vendor");
        string tPattern = ReadString(json, "Pattern");
        int    tTier    = ReadNumber(json, "Tier");
        int    tVramMb  = ReadNumber(json, "VRAM_MB");

        // A missing Tier reads as -1 and is rejected like a negative one. A missing Vendor becomes
        // an empty string.
        if (String.IsNullOrEmpty(tPattern) || tTier < 0)
            return null;

        return new GpuEntry
        {
            Vendor = tVendor ?? "",
            Pattern = tPattern,
            Tier = tTier,
            VramMb = tVramMb
        };
    }

    /// <summary>
    /// Reads a string value from JSON
    /// </summary>
    private static string ReadString(string json, string key)
    {
        string tKey = "\"" + key + "\"";
        // Uses the first occurrence of the quoted key anywhere in the object text, then the first
        // '"' after the colon that follows it.
        int tKeyIdx = json.IndexOf(tKey);
        if (tKeyIdx < 0) return null;

        int tColon = json.IndexOf(':', tKeyIdx);
        if (tColon < 0) return null;

        int tQuoteStart = json.IndexOf('"', tColon + 1);
        if (tQuoteStart < 0) return null;

        int tI = tQuoteStart + 1;
        // Walks to the closing quote, stepping over backslash pairs, so the returned text keeps
        // any escape sequences as written. An unterminated string returns null.
        while (tI < json.Length)
        {
            if (json[tI] == '\\' && tI + 1 < json.Length) { tI += 2; continue; }
            if (json[tI] == '"') break;
            tI++;
        }
        if (tI >= json.Length) return null;

        return json.Substring(tQuoteStart + 1, tI - tQuoteStart - 1);
    }

    /// <summary>
    /// Reads a number value from JSON (truncated to int)
    /// </summary>
    private static int ReadNumber(string json, string key)
    {
        string tKey = "\"" + key + "\"";
        int tKeyIdx = json.IndexOf(tKey);
        if (tKeyIdx < 0) return -1;

        int tColon = json.IndexOf(':', tKeyIdx);
        if (tColon < 0) return -1;

        // Skips whitespace after the colon, then reads an optional minus sign, digits and an
        // optional fraction. For example, " 3.7," reads "3.7" and returns 3, while "-2" returns
        // -2.
        int tI = tColon + 1;
        while (tI < json.Length && Char.IsWhiteSpace(json[tI])) tI++;

        bool tNeg = false;
        if (tI < json.Length && json[tI] == '-') { tNeg = true; tI++; }

        var tSb = new System.Text.StringBuilder();
        if (tNeg) tSb.Append('-');

        while (tI < json.Length)
        {
            char tC = json[tI];
            if (Char.IsDigit(tC))
            {
                tSb.Append(tC);
                tI++;
                continue;
            }

            // A '.' counts only after something has been collected, so ".5" collects nothing and
            // returns -1.
            if (tC == '.' && tSb.Length > 0)
            {
                tSb.Append(tC);
                tI++;
                while (tI < json.Length && Char.IsDigit(json[tI]))
                {
                    tSb.Append(json[tI]);
                    tI++;
                }
            }
            break;
        }

        if (tSb.Length > 0)
        {
            // Casting the float to int truncates toward zero. Text that fails to parse also gives
            // -1.
            if (Single.TryParse(tSb.ToString(), out float tVal))
                return (int)tVal;
        }

        return -1;
    }

    /// <summary>
    /// Looks up the GPU name in the database, longest pattern wins
    /// </summary>
    private static int MatchDatabase(string deviceName, int vramMb)
    {
        if (String.IsNullOrEmpty(deviceName) || s_Database == null)
            return -1;

        // Upper-casing both sides makes the match case-insensitive. Any pattern contained in the
        // device name qualifies, the longest wins, and on equal length the earlier entry is kept.
        string tUpper = deviceName.ToUpperInvariant();
        GpuEntry? tBest = null;
        int tBestLen = 0;

        for (int i = 0; i < s_Database.Count; i++)
        {
            var tCur = s_Database[i];
            string tPattern = tCur.Pattern.ToUpperInvariant();
            if (tUpper.Contains(tPattern) && tPattern.Length > tBestLen)
            {
                tBest = tCur;
                tBestLen = tPattern.Length;
            }
        }

        if (!tBest.HasValue)
            return -1;

        var tResult = tBest.Value;
        int tTier = tResult.Tier;

        // VRAM check against the expected size
        if (tResult.VramMb > 0 && vramMb > 0)
        {
            // Runs only when both sizes are known. For example, an expected 8192 MB with 3072 MB
            // reported gives 0.375, below one half, so tier 4 drops to 3; a tier already at 2
            // stays at 2.
            float tRatio = (float)vramMb / tResult.VramMb;
            if (tRatio < 0.5F)
            {
                UnityEngine.Debug.LogFormat(
                    "[PCGpuTierDetector] VRAM validation: actual={0}mb expected={1}mb ratio={2:P0} < threshold, downgrade tier {3}->{4}",
                    vramMb, tResult.VramMb, tRatio, tTier, Mathf.Max(MIN_TIER, tTier - 1));
                tTier = Mathf.Max(MIN_TIER, tTier - 1);
            }
        }

        UnityEngine.Debug.LogFormat(
            "[PCGpuTierDetector] DB Match: pattern=\"{0}\" tier={1} (vram validated)",
            tResult.Pattern, tTier);

        return tTier;
    }

    /// <summary>
    /// Estimates the tier from hardware figures
    /// </summary>
    private static int HeuristicTier(int vramMb, int cpuCores, int ramMb, int unityTier)
    {
        // Up to 6 points. 16 GB of VRAM earns 3 in total because it also passes the 8 GB test, and
        // 12+ cores, a Unity tier of 4 or above, and 16 GB of RAM earn one point each.
        int tScore = 0;

        // VRAM
        if (vramMb >= 16384) tScore += 2;         // 16GB+
        if (vramMb >= 8192) tScore++;             // 8GB+

        // CPU
        if (cpuCores >= 12) tScore++;               // 12 cores+

        // UnityTier
        if (unityTier >= 4) tScore++;

        // RAM
        if (ramMb >= 16384) tScore++;

        // Tier (2-4)
        int tTier = tScore / 2 + MIN_TIER;
        // Every two points raise the tier by one above 2. A score of 3 (say 8 GB VRAM, 12 cores
        // and 16 GB RAM) gives 3 / 2 + 2 = 3, and a score of 6 gives 5, which the clamp cuts to 4.
        tTier = UnityEngine.Mathf.Clamp(tTier, MIN_TIER, MAX_TIER);

        UnityEngine.Debug.LogFormat(
            "[PCGpuTierDetector] Heuristic: vram={0} cpu={1} ram={2} unityTier={3} score={4} -> tier={5}",
            vramMb, cpuCores, ramMb, unityTier, tScore, tTier);
        return tTier;
    }

    private static int ApplyConstraints(int tier, string deviceName, int vramMb, int cpuCores, int ramMb)
    {
        // The caps apply in sequence and can only lower the tier, so the strictest cap met
        // decides. For example, tier 4 with 12000 MB of RAM falls to 3 at the RAM step, and 6
        // cores then leave it at 3.
        bool tIsInteg = IsIntegratedGpu(deviceName, vramMb);
        if (tIsInteg && tier > 2)
        {
            UnityEngine.Debug.LogFormat(
                "[PCGpuTierDetector] Constraint: integrated GPU cap tier {0}->{1}", tier, 2);
            tier = 2;
        }

        // RAM: <8GB caps at tier 2, <16GB caps at tier 3
        if (ramMb < 8192)
        {
            if (tier > 2)
            {
                UnityEngine.Debug.LogFormat(
                    "[PCGpuTierDetector] Constraint: RAM {0}MB < 8GB cap tier {1}->{2}", ramMb, tier, 2);
                tier = 2;
            }
        }
        else if (ramMb < 16384)
        {
            if (tier >= 4)
            {
                UnityEngine.Debug.LogFormat(
                    "[PCGpuTierDetector] Constraint: RAM {0}MB < 16GB cap tier {1}->3", ramMb, tier);
                tier = 3;
            }
        }

        // CPU: <4 cores caps at tier 2, <8 cores caps at tier 3
        if (cpuCores < 4)
        {
            if (tier > 2)
            {
                UnityEngine.Debug.LogFormat(
                    "[PCGpuTierDetector] Constraint: CPU {0}cores < 4 cap tier {1}->{2}", cpuCores, tier, 2);
                tier = 2;
            }
        }
        else if (cpuCores < 8)
        {
            if (tier >= 4)
            {
                UnityEngine.Debug.LogFormat(
                    "[PCGpuTierDetector] Constraint: CPU {0}cores < 8 cap tier {1}->3", cpuCores, tier);
                tier = 3;
            }
        }

        // VRAM: <4GB caps at tier 2, <6GB caps at tier 3
        if (!tIsInteg && vramMb > 0)
        {
            // The VRAM caps are skipped for integrated GPUs, which are already held at 2, and
            // whenever the reported size is 0 or negative.
            if (vramMb < 4096)
            {
                if (tier > 2)
                {
                    UnityEngine.Debug.LogFormat(
                        "[PCGpuTierDetector] Constraint: VRAM {0}MB < 4GB cap tier {1}->{2}", vramMb, tier, 2);
                    tier = 2;
                }
            }
            else if (vramMb < 6144)
            {
                if (tier >= 4)
                {
                    UnityEngine.Debug.LogFormat(
                        "[PCGpuTierDetector] Constraint: VRAM {0}MB < 6GB cap tier {1}->3", vramMb, tier);
                    tier = 3;
                }
            }
        }

        return tier;
    }

    private static bool IsIntegratedGpu(string deviceName, int vramMb)
    {
        if (String.IsNullOrEmpty(deviceName))
            return false;

        // Checks upper-cased name substrings first. A name with none of them still counts as
        // integrated when the reported VRAM is between 1 and 512 MB.
        string tName = deviceName.ToUpperInvariant();

        // Intel integrated graphics
        if (tName.Contains("UHD") || tName.Contains("IRIS") ||
            tName.Contains("HD GRAPHICS") || tName.Contains("INTEL(R) GRAPHICS"))
        {
            return true;
        }

        // AMD integrated graphics
        if (tName.Contains("RADEON GRAPHICS") &&
            !tName.Contains("RX ") && !tName.Contains("RADEON R"))
        {
            return true;
        }

        // very small VRAM
        if (vramMb > 0 && vramMb <= INTEGRATED_VRAM_MAX_MB)
            return true;

        return false;
    }

    private static string TierName(int tier)
    {
        // Names cover 0 to 4, though GetTier only returns 2 to 4. Any other value gives
        // "Unknown(n)".
        switch (tier)
        {
            case 0: return "Poor";
            case 1: return "Low";
            case 2: return "Normal";
            case 3: return "High";
            case 4: return "Extreme";
            default: return "Unknown(" + tier + ")";
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// Counts of resource loads by asset name, for profiling; cleared when the program ends.
/// </summary>
public class ResourceProfile
{
    private readonly Dictionary<string, int> m_kLoadCounts = new Dictionary<string, int>();

    public void Clear()
    {
        m_kLoadCounts.Clear();
    }
}

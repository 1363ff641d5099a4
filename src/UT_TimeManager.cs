using HappyEngine.Base;

/// <summary>
/// The game's clock, a component that the start puts on its own object.
/// </summary>
public class UT_TimeManager : SingletonMonoBehaviour<UT_TimeManager>
{
    /// <summary>
    /// Seconds of real time since the program started.
    /// </summary>
    public float GetProcessTime()
    {
        return UnityEngine.Time.realtimeSinceStartup;
    }
}

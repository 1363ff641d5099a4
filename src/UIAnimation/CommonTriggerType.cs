namespace UIAnimation
{
    /// <summary>
    /// Which common animation a UI element plays when triggered.
    /// </summary>
    public enum CommonTriggerType
    {
        AllMoveHome,
    }
}

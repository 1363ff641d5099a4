namespace UIAnimation
{
    /// <summary>
    /// The common animations a trigger plays on a node; AllMoveHome moves every item back home.
    /// </summary>
    public enum CommonTriggerType
    {
        AllMoveHome,
    }
}

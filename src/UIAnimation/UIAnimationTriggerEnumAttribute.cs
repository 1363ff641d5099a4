namespace UIAnimation
{
    /// <summary>
    /// Marks an enum whose values can trigger UI animations, with the group name and number written on it
    /// (for example "Item", 0).
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Enum)]
    public class UIAnimationTriggerEnumAttribute : System.Attribute
    {
        public string Name { get; }
        public int Order { get; }

        public UIAnimationTriggerEnumAttribute(string name, int order)
        {
            Name = name;
            Order = order;
        }
    }
}

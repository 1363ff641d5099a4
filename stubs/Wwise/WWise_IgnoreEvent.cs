// Stand-in for the Wwise scene integration's WWise_IgnoreEvent attribute (AKSceneSpace): a marker on methods whose calls post no sound event.
using System;

namespace AKSceneSpace
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public class WWise_IgnoreEventAttribute : Attribute
    {
    }
}

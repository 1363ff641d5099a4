// Stand-in for UnityEngine.PropertyName: a name compared by value.
namespace UnityEngine
{
    public struct PropertyName
    {
        readonly string m_Name;

        public PropertyName(string name) { m_Name = name; }

        public static implicit operator PropertyName(string name) => new PropertyName(name);
        public override string ToString() => m_Name ?? "";
    }
}

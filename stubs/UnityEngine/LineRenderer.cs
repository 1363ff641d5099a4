// Stand-in for UnityEngine.LineRenderer: the line's points are kept (nothing is drawn).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get => m_Positions.Length;
            set => System.Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];

        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }
}

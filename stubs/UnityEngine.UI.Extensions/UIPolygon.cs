// Stand-in for Unity UI Extensions' UIPolygon (with the project's dynamic distances): a regular polygon whose vertices lie at their own distances from the centre; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UIPolygon : MaskableGraphic
    {
        public int sides = 3;
        public float[] VerticesDistances = new float[3];
        // The project's build: the side count set in the inspector and the distances a tween moves to.
        public int m_OriginalSides = 3;
        public float[] DynamicVerticesDistances;

        public void DrawPolygon(int _sides, float[] _VerticesDistances)
        {
            sides = _sides;
            VerticesDistances = _VerticesDistances;
            SetVerticesDirty();
        }
    }
}

// Stand-in for the in-house quality system (HLQS.QS_QualitySystem): one module per type, created on first request; the driver detail level is a setting (3, the top level, unless a run sets it).
using System.Collections.Generic;

namespace HLQS
{
    public enum QS_ModuleType
    {
        RenderingLevel,
    }

    public class QS_QualitySystem
    {
        static QS_QualitySystem s_Instance;
        public static QS_QualitySystem Instance => s_Instance ?? (s_Instance = new QS_QualitySystem());

        readonly Dictionary<QS_ModuleType, object> m_Modules = new Dictionary<QS_ModuleType, object>();

        public int DriverDetailLevel { get; set; } = 3;
        public int GetDriverDetialLevel() => DriverDetailLevel;

        // Per frame: no device load is measured here, so the level never moves.
        public void Update() { }

        public T GetQSType<T>(QS_ModuleType type) where T : class, new()
        {
            if (!m_Modules.TryGetValue(type, out object module))
                m_Modules[type] = module = new T();
            return (T)module;
        }
    }

    public class QS_RenderLevel
    {
        public Render.QS_RenderLevel_RT RenderTexture { get; } = new Render.QS_RenderLevel_RT();
    }
}

// Stand-in for the quality system's device level (HLQS.QS_DevicesLevel): no device is graded, so the level stays at the lowest, 0, and never changes.
using System;

namespace HLQS
{
    public class QS_DevicesLevel
    {
        static QS_DevicesLevel s_Instance;

        public static QS_DevicesLevel GetInstance() => s_Instance ??= new QS_DevicesLevel();

        public event Action<int> QualityChange;

        public int GetQualityLevel() => 0;
    }
}

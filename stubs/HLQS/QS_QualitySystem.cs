// Stand-in for the quality system (HLQS.QS_QualitySystem): no device is graded here, so the driver's detail level is the lowest, 0.
namespace HLQS
{
    public class QS_QualitySystem
    {
        public static QS_QualitySystem Instance { get; } = new QS_QualitySystem();

        public int GetDriverDetialLevel() => 0;
    }
}

// Stand-in for the in-house engine's DOTS animation system (HappyEngine.DOTSAnimation settings, and the
// manager, named IxdeVio.DOTSAnimation by the scripts): its settings are kept; no manager runs here.
namespace HappyEngine.DOTSAnimation
{
    public enum BindPointJobScheduleMode
    {
        MergeBlend
    }

    public class DOTSAnimationManagerSettings
    {
        public static DOTSAnimationManagerSettings Instance { get; } = new DOTSAnimationManagerSettings();

        public bool allowAsyncLoading = true;
        public BindPointJobScheduleMode BindPointJobScheduleMode;
    }
}

namespace IxdeVio.DOTSAnimation
{
    public class DOTSAnimationManager
    {
        // Null: the animation system is not started here.
        public static DOTSAnimationManager Instance { get; private set; }

        public void Release() { }
    }
}

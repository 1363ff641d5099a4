// Stand-in for the old render system's animation manager (OldRenderSystem.RD_AnimationManager): nothing is animated, so its update has no work.
namespace OldRenderSystem
{
    public class RD_AnimationManager
    {
        public static RD_AnimationManager Instance { get; } = new RD_AnimationManager();

        public void Update(bool force) { }
    }
}

/// <summary>
/// The render layer's animation data pools (controller data, state data, clips); each is updated
/// every third frame. Nothing is animated here, so an update has no entries to age.
/// </summary>
public class RD_AnimationControllerDataPool
{
    public static RD_AnimationControllerDataPool Instance { get; } = new RD_AnimationControllerDataPool();

    public void Update(bool force) { }
}

public class RD_AnimationStateAdditionalDataPool
{
    public static RD_AnimationStateAdditionalDataPool Instance { get; } = new RD_AnimationStateAdditionalDataPool();

    public void Update(bool force) { }
}

public class RD_AnimationClipPool
{
    public static RD_AnimationClipPool Instance { get; } = new RD_AnimationClipPool();

    public void Update(bool force) { }
}

namespace UIAnimation
{
    /// <summary>
    /// An element the UI animator drives by hand: it plays, finishes, resets and is scrubbed to a
    /// time, and says how long it plays.
    /// </summary>
    public interface IUIAnimatorElement
    {
        float AnimLength { get; }
        void PlayAnim();
        void FinishAnim();
        void ResetAnim();
        void SimulateAnim(float fTime);
    }
}

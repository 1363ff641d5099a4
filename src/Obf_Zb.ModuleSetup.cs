using Script.CSharp.Utility;

/// <summary>
/// The module manager's other half: the modules' own set-up and the work done at the top of every
/// frame, before the game is ready too.
/// </summary>
public partial class Obf_Zb
{
    // 各个模块自身的初始化: the world stream's defaults for this device; UnInit turns its level
    // streaming off again.
    private void Obf_vT()
    {
        WS_WorldStreamProxy.Init();
    }

    // Every frame, loading or not: work handed over from other threads, and the download rate limit.
    private void Obf_cu()
    {
        Loom.Update();
        GlobalDownRateLimiterAsyncManager.Instance.Tick();
    }
}

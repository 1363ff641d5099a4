using HappyEngine.Base;

/// <summary>
/// Holds the shaders the render layer uses; Init readies it after the resource manager and Uninit
/// drops it.
/// </summary>
public class RD_ShaderManager : SingletonMonoBehaviour<RD_ShaderManager>
{
    public bool IsInit { get; private set; }

    public void Init()
    {
        IsInit = true;
    }

    public void Uninit()
    {
        IsInit = false;
    }
}

using HappyEngine.Base;

/// <summary>
/// A manager the module manager sets up with the settings and tears down at quit; it keeps nothing
/// beyond what its base does.
/// </summary>
public class Obf_Jb : Singleton<Obf_Jb>
{
}

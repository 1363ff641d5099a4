using HappyEngine.Base;

/// <summary>
/// A manager the module manager sets up after the network and tears down in UnInit; it keeps
/// nothing beyond what its base does.
/// </summary>
public class Obf_Ib : Singleton<Obf_Ib>
{
}

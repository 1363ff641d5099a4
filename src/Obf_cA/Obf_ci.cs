namespace Obf_CA {
    /// <summary>
    /// Base of the chat service adapters. The Tencent IM adapter (Obf_ei) is the one there is; what
    /// it offers it declares itself.
    /// </summary>
    public abstract class Obf_ci
    {
    }
}

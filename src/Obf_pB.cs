/// <summary>
/// Editor tooling hooks: set up with the other modules and ticked every frame; a player build has
/// no editor tools to drive, so both only count.
/// </summary>
public static class Obf_pB
{
    public static bool Obf_bInit;
    public static int Obf_iFrames;

    public static void Obf_ZX()
    {
        Obf_bInit = true;
    }

    public static void Obf_ay()
    {
        Obf_iFrames++;
    }
}

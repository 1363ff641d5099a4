// Stand-in for the XLua runtime's log switch (Obf_R.Obf_aF, the in-house XLua's settings): whether the runtime logs; the stand-in logs nothing of its own.
namespace Obf_R
{
    public static class Obf_aF
    {
        public static bool Obf_RMA;
    }
}

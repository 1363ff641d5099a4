// Stand-in for the byte-array pool (Obf_y.Obf_jd) that the Poco server packs messages into, over the shared .NET array pool: a rented array may be longer than asked.
using System.Buffers;

namespace Obf_y
{
    public static class Obf_jd
    {
        public static byte[] Obf_qf(int minimumLength) => ArrayPool<byte>.Shared.Rent(minimumLength);

        public static void Obf_Qf(byte[] array) => ArrayPool<byte>.Shared.Return(array);
    }
}

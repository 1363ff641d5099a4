namespace Obf_k {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The framing a TcpClientState reads and writes with: received bytes go in, whole messages
    /// come out, and a message is packed for sending.
    /// </summary>
    public interface
    Obf_fD
    {
        void Obf_PdD(Byte[] data);

        List<String> Obf_qdD();

        Byte[] Obf_yKA(ReadOnlySpan<byte> content, out Int32 length);

        Byte[] Obf_YKA(String content, out Int32 length);
    }
}

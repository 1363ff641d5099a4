/*
 * Splits a TCP byte stream into messages that each start with a 4-byte length, and builds such
 * frames for sending. Incoming chunks go to Obf_PdD, which appends them to a carry-over buffer and
 * moves each complete message into a list. Obf_qdD then hands that list over and starts a new one.
 * Bytes after the last complete frame stay buffered for the next call.
 */
namespace Obf_k {
    using System;
    using System.Text;
    using System.Collections.Generic;
    using Cysharp.Text;

    public class
    SimpleProtocolFilter : Obf_fD
    {
        #region buffer
        /// <summary>
        /// Holds received bytes not yet consumed as a complete frame.
        /// </summary>
        private Byte[]
        buffer = new Byte[0];
        #endregion

        #region headerSize
        private Int32
        headerSize = 4;
        #endregion

        #region messages
        /// <summary>
        /// Accumulates decoded messages until Obf_qdD swaps the list out.
        /// </summary>
        private List<String>
        messages = new List<String>();
        #endregion
        
        public
        SimpleProtocolFilter()
        {
            stringBuilder = ZString.CreateUtf8StringBuilder(false);
        }

        /// <summary>
        /// Reused by Obf_yKA, which clears it before each use, so bytes from one pack do not leak
        /// into the next.
        /// </summary>
        private Utf8ValueStringBuilder    stringBuilder;
        
        #region Obf_PdD
        public void
        Obf_PdD(Byte[] data)
        {
            this.buffer = Concat(this.buffer, data);

            // Runs only while more than the 4 header bytes are buffered, so a frame of body length
            // 0 is decoded only once at least one more byte has arrived.
            while (this.buffer.Length > this.headerSize)
            {
                var messageLength = BitConverter.ToInt32(this.buffer, 0);

                // A negative length, or one whose frame size would overflow Int32, discards
                // everything buffered.
                if (messageLength < 0 || messageLength > Int32.MaxValue - this.headerSize)
                {
                    this.buffer = new Byte[0];
                    break;
                }

                // Example: header 10 with 12 bytes buffered needs 14, so the loop waits for more
                // data.
                if (this.buffer.Length < messageLength + this.headerSize)
                {
                    break;
                }

                // Example: header 5 with 9 bytes buffered takes bytes 4 to 8 as the body and
                // leaves an empty buffer.
                var messageBytes = Slice(this.buffer, this.headerSize, messageLength + this.headerSize);
                var message  = Encoding.Default.GetString(messageBytes);

                this.messages.Add(message);
                this.buffer = Slice(
                    this.buffer,
                    messageLength + this.headerSize,
                    this.buffer.Length);
            }
        }
        #endregion

        #region Obf_qdD
        public List<String>
        Obf_qdD()
        {
            // Returns the filled list and replaces it, so each message is handed out once.
            var result = this.messages;
            this.messages = new List<String>(5);
            return result;
        }
        #endregion
        
        public Byte[]    
        Obf_yKA(ReadOnlySpan<byte> content, out Int32 length)
        {
            Obf_j.Obf_Rd.Obf_PkA("TcpServer.pack");
            stringBuilder.Clear();
            
            // The header holds the body length only, not counting its own 4 bytes.
            var header = BitConverter.GetBytes(content.Length);

            if (BitConverter.IsLittleEndian != true)
            {
                Array.Reverse(header);
            }
            
            
            ReadOnlySpan<Byte> headerSpan = header;
            stringBuilder.AppendLiteral(headerSpan);
            stringBuilder.AppendLiteral(content);
            
            
            // Copies the builder's bytes to a new array, so packed.Length is exactly header plus
            // content.
            var packed = stringBuilder.AsMemory().ToArray();
            length = packed.Length;

            Obf_j.Obf_Rd.Obf_qkA();
            return packed;
        }
        
        public Byte[]
        Obf_YKA(String content, out Int32 length)
        {
            Obf_j.Obf_Rd.Obf_PkA("TcpServer.pack");

            var body = Encoding.Default.GetBytes(content);
            var header = BitConverter.GetBytes(body.Length);

            if (BitConverter.IsLittleEndian != true)
            {
                Array.Reverse(header);
            }


            // Computed separately because the pooled array returned below may be longer than the
            // frame.
            length = header.Length + body.Length;
            var packed =   ConcatPooled(header, body);

            Obf_j.Obf_Rd.Obf_qkA();
            return packed;
        }

        /// <summary>
        /// Rents from the shared ArrayPool, so the result can exceed the combined length and bytes
        /// past it are unspecified.
        /// </summary>
        private static Byte[]
        ConcatPooled(Byte[] first, Byte[] second)
        {
            var result = System.Buffers.ArrayPool<Byte>.Shared.Rent(first.Length + second.Length);

            Buffer.BlockCopy(first, 0, result, 0, first.Length);
            Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
            return  result;
        }
    
        public static Byte[]    
        Concat(Byte[] first, Byte[] second)
        {
            var result = new Byte[first.Length + second.Length];

            Buffer.BlockCopy(first, 0, result, 0, first.Length);
            Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
            return  result;
        }

        /// <summary>
        /// Copies source[start, end), with end exclusive, into a new array of end minus start
        /// bytes.
        /// </summary>
        public static Byte[]    
        Slice(Byte[] source, Int32 start, Int32 end)
        {
            var count = end - start;
            var result = new Byte[count];
            Array.Copy(source, start, result, 0, count);

            return result;
        }
    }
}

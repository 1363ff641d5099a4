/*
 * Per-connection state that ties an accepted TcpClient to a receive buffer and to an Obf_fD
 * protocol instance. All three are required and fixed at construction, so each connection keeps
 * its own buffer and protocol for its whole life. The stream is fetched from the client on demand
 * instead of being stored.
 */
namespace Obf_k {
    using System;
    using System.Net.Sockets;

    public class 
    TcpClientState
    {
        public
        TcpClientState(TcpClient tcpClient, Byte[] buffer, Obf_fD prot)
        {
            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (prot == null)
            {
                throw new ArgumentNullException("prot");
            }

            this.TcpClient = tcpClient;
            // The caller's array is kept by reference, not copied, so whoever supplied it still
            // shares it.
            this.Buffer = buffer;
            this.Protocol = prot;
        }
        

        #region TcpClient
        public TcpClient TcpClient
        {
            get;
            private set;
        }
        #endregion

        #region Buffer
        public Byte[] Buffer
        {
            get;
            private set;
        }
        #endregion

        #region Protocol
        public Obf_fD Protocol
        {
            get;
            private set;
        }
        #endregion

        #region NetworkStream
        public NetworkStream NetworkStream
        {
            get
            {
                // Calls GetStream on every access, which throws InvalidOperationException once the
                // client is not connected.
                return this.TcpClient.GetStream();
            }
        }
        #endregion
    }
}

/*
 * Event data for a newly accepted TCP connection, holding the connected TcpClient, which must not
 * be null and is fixed after construction.
 */
namespace Obf_k {
    using System;
    using System.Net.Sockets;
            
    #region TcpClientConnectedEventArgs
    public class
    TcpClientConnectedEventArgs : EventArgs
    {
        public
        TcpClientConnectedEventArgs(TcpClient tcpClient)
        {
            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }
            this.TcpClient = tcpClient;
        }

        #region TcpClient
        public TcpClient TcpClient
        {
            get;
            private set;
        }
        #endregion
    }
    #endregion
}

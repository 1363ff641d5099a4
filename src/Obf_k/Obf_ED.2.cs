/*
 * Event data for one decoded message from a connected client, generic over the message type T. It
 * keeps the per-connection state, the TcpClient taken from that state and the decoded datagram,
 * each set once in the constructor.
 */
namespace Obf_k {
    using System;
    using System.Net.Sockets;
    
    #region TcpDatagramReceivedEventArgs
    public  class
    TcpDatagramReceivedEventArgs<T> : EventArgs
    {
        public
        TcpDatagramReceivedEventArgs(TcpClientState tcpClientState, T datagram)
        {
            this.ClientState = tcpClientState;
            // Read from the state here, so tcpClientState must not be null, or this line throws
            // before any property is set.
            this.TcpClient = tcpClientState.TcpClient;
            this.Datagram = datagram;
        }
        
        #region ClientState
        public TcpClientState ClientState
        {
            get;
            private set;
        }
        #endregion

        #region TcpClient
        public TcpClient TcpClient
        {
            get;
            private set;
        }
        #endregion

        #region Datagram
        public T Datagram
        {
            get;
            private set;
        }
        #endregion
    }
    #endregion
}

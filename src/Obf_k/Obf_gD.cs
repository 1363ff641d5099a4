/*
 * Runs a TCP server on a local address and port that accepts clients asynchronously, keeps each
 * connected client in a concurrent map keyed by its remote end point text, and reads from each
 * client in a loop that restarts itself after every completed read. Each chunk read is passed to
 * the client's protocol object and raised twice to subscribers, once as raw bytes and once decoded
 * with the Encoding property. Sending is either synchronous on the caller's thread or queued as a
 * task that writes large arrays in pauses between chunks. IsRunning is the shared switch: Start
 * must come before any send, and the accept and read callbacks stop once Stop clears it.
 */
namespace Obf_k {
    using System;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Net;
    using System.Net.Sockets;
    using UnityEngine;
    using global::Poco.TcpServer;

    #region AsyncTcpServer
    /// <summary>
    /// Owns one TcpListener and the map of client states; every accept, read and connect callback
    /// runs on I/O threads, so the map and the event fields are written from several threads at
    /// once.
    /// </summary>
    public class
    AsyncTcpServer : IDisposable
    {
        /// <summary>
        /// Largest number of bytes a background send writes in one call; static, so one value is
        /// shared by every server instance. The default, 2,097,152, is two mebibytes.
        /// </summary>
        public static Int32
        MaxChunkSize = 2_097_152;
        
        /// <summary>
        /// Pause in milliseconds passed to Thread.Sleep after each full chunk of a background send;
        /// it blocks the task's thread, not the caller.
        /// </summary>
        public static Int32
        ChunkInterval = 500;
        
        /// <summary>
        /// Binds to IPAddress.Any, so the listener takes connections on every local interface at
        /// the given port.
        /// </summary>
        public
        AsyncTcpServer(Int32 listenPort) : this(IPAddress.Any, listenPort)
        {
        }

        public
        AsyncTcpServer(IPEndPoint localEP) : this(localEP.Address, localEP.Port)
        {
        }

        public
        AsyncTcpServer(IPAddress localIPAddress, Int32 listenPort)
        {
            // The listener is created here but not started; nothing is accepted until Start is
            // called.
            this.Address = localIPAddress;
            this.Port = listenPort;
            // Encoding.Default is the platform's default encoding; callers who need a fixed text
            // encoding on both ends set this property before sending or subscribing to plaintext.
            this.Encoding = Encoding.Default;

            this.clients = new ConcurrentDictionary<String, TcpClientState>();
            this.listener = new TcpListener(this.Address, this.Port);
        }
        

        #region IsRunning
        /// <summary>
        /// Set only by Start and Stop; the accept and read callbacks check it first and quietly end
        /// their loops once it is false.
        /// </summary>
        public Boolean
          IsRunning
        {
            get;
            private set;
        }
        #endregion

        #region Address
        public IPAddress
          Address
        {
            get;
            private set;
        }
        #endregion

        #region Port
        public Int32
          Port
        {
            get;
            private set;
        }
        #endregion

        #region Encoding
        public Encoding
          Encoding
        {
            get;
            set;
        }
        #endregion
        
        #region listener
        private TcpListener
          listener;
        #endregion

        #region clients
        /// <summary>
        /// Keyed by RemoteEndPoint.ToString(), so two connections with the same address and port
        /// text share one slot and the newer one takes it.
        /// </summary>
        private ConcurrentDictionary<String, TcpClientState> 
        clients;
        #endregion

        #region disposed
        private Boolean
        disposed;
        #endregion

        #region Start
        /// <summary>
        /// Starts with a backlog of 10 pending connections.
        /// </summary>
        public AsyncTcpServer
        Start()
        {
            UnityEngine.Debug.Log("AsyncTcpServer.start server");
            return this.Start(10);
        }
        #endregion

        #region Start
        public AsyncTcpServer
        Start(Int32 backlog)
        {
            // Calling Start again while running does nothing, so the accept loop is never posted
            // twice.
            if (this.IsRunning)
            {
                return this;
            }

            // The flag is set before the first accept is posted so that a connection completing at
            // once is not dropped by the running check in HandleTcpClientAccepted.
            this.IsRunning = true;
            this.listener.Start(backlog);

            // Posts the first asynchronous accept; each later accept is posted from the callback,
            // so only one accept is pending at a time.
            this.ContinueAcceptTcpClient(this.listener);

            return this;
        }
        #endregion

        #region Stop
        public AsyncTcpServer
        Stop()
        {
            // Stopping a server that is not running returns without touching the listener or the
            // map.
            if (this.IsRunning != true)
            {
                return this;
            }


            try
            {
                // Closing the listener makes the pending accept complete with an exception, which
                // HandleTcpClientAccepted swallows because IsRunning is then false.
                this.listener.Stop();
                
                foreach(var clientState in this.clients.Values)
                {
                    // Disconnect(false) closes each socket without allowing reuse; a pending read
                    // on that client then completes and its callback sees IsRunning false or a
                    // closed stream.
                    clientState.TcpClient.Client.Disconnect(false);
                }
                
                this.clients.Clear();
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }
            catch(SocketException socketException)
            {
                UnityEngine.Debug.LogException(socketException);
            }
            
            // Cleared even when closing threw and was logged, so the server always reports itself
            // stopped after this call.
            this.IsRunning = false;
            return this;
        }
        #endregion

        #region ContinueAcceptTcpClient
        private void
        ContinueAcceptTcpClient(TcpListener tcpListener)
        {
            try
            {                
                // HandleTcpClientAccepted receives the listener back through the state argument,
                // which keeps the callback independent of the field.
                tcpListener.BeginAcceptTcpClient(this.HandleTcpClientAccepted, tcpListener);
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }
            catch(SocketException socketException)
            {
                UnityEngine.Debug.LogException(socketException);
            }
            // A listener that Stop has just closed is no longer listening; there is nothing more
            // to accept.
            catch(InvalidOperationException invalidOperationException)
            {
                UnityEngine.Debug.LogException(invalidOperationException);
            }
        }
        #endregion

        #region HandleTcpClientAccepted
        private void
        HandleTcpClientAccepted(IAsyncResult ar)
        {
            // After Stop, a completing accept neither registers the client nor posts another
            // accept, so the loop ends here.
            if (this.IsRunning != true)
            {
                return;
            }

            var tcpListener  = (TcpListener)ar.AsyncState;
            TcpClient tcpClient;
            try
            {
                tcpClient  = tcpListener.EndAcceptTcpClient(ar);
            }
            catch(Exception exception) when (exception is ObjectDisposedException || exception is SocketException)
            {
                // Stop closes the listener under a pending accept; while running, a failed accept
                // is logged and the next one is awaited.
                if (this.IsRunning)
                {
                    UnityEngine.Debug.LogException(exception);
                    this.ContinueAcceptTcpClient(tcpListener);
                }
                return;
            }


            // The TcpClient may not be actually connected 
            // because the EndAcceptTcpClient() method blocks until a TcpClient is ready to use.
            if (tcpClient.Connected != true)
            {
                // An accepted socket that is no longer connected is dropped without being
                // registered, and accepting simply goes on.
                this.ContinueAcceptTcpClient(tcpListener);
                return;
            }

            // One receive buffer per client, sized to the socket's receive buffer; it is reused by
            // every read for that client.
            var buffer  = new Byte[tcpClient.ReceiveBufferSize];
            var protocol  = new SimpleProtocolFilter();

            var internalClient  = new TcpClientState(tcpClient, buffer, protocol);

            var tcpClientKey  = tcpClient.Client.RemoteEndPoint.ToString();
            // Obf_IKA gets the key, the new state and a function returning that same new state, so
            // whichever slot it fills ends up holding this client's state.
            this.clients.Obf_IKA(tcpClientKey, internalClient, (key, value) => internalClient);
            
            // Subscribers hear of the client after it is in the map, so a handler may already send
            // to it or see it in SendToAll.
            this.RaiseClientConnected(tcpClient);
            
            var networkStream  = internalClient.NetworkStream;
            // Starts this client's read loop before the next accept is posted, so its first bytes
            // are not waited on behind other clients.
            this.ContinueReadBuffer(internalClient, networkStream);

            this.ContinueAcceptTcpClient(tcpListener);
        }
        #endregion

        #region HandleDatagramReceived
        private void
        HandleDatagramReceived(IAsyncResult ar)
        {
            if (this.IsRunning != true)
            {
                return;
            }

            try
            {
                // The state object came in as the BeginRead state in ContinueReadBuffer.
                var internalClient  = (TcpClientState)ar.AsyncState;
                
                // A client that reports itself disconnected ends its read loop here without being
                // removed from the map or raising ClientDisconnected.
                if (internalClient.TcpClient.Connected != true)
                {
                    return;
                }

                var networkStream  = internalClient.NetworkStream;
                var numberOfReadBytes = 0;

                try
                {
                    numberOfReadBytes = networkStream.EndRead(ar);
                }
                catch(Exception exception)
                {
                    UnityEngine.Debug.LogException(exception);
                    // A failed EndRead is treated like an orderly close by the peer: both lead to
                    // the zero-byte path below.
                    numberOfReadBytes   = 0;
                }
                
                // Zero bytes ends this client's loop: it is removed from the map,
                // ClientDisconnected is raised, and no further read is posted.
                if (numberOfReadBytes == 0)
                {
                    var tcpClientKey      = internalClient.TcpClient.Client.RemoteEndPoint.ToString();
                    this.clients.Obf_dKA(tcpClientKey,  out _);
                    this.RaiseClientDisconnected(internalClient.TcpClient);
                    return;
                }

                var receivedBytes  = new Byte[numberOfReadBytes];
                // The bytes are copied out because the shared buffer is overwritten by the next
                // read; with 300 bytes read into an 8,192-byte buffer, receivedBytes holds only
                // those first 300 bytes.
                Array.Copy(internalClient.Buffer, 0, receivedBytes, 0, numberOfReadBytes);

                
                // The protocol object sees every chunk before any subscriber does.
                internalClient.Protocol.Obf_PdD(receivedBytes);
                
                this.RaiseDatagramReceived(internalClient, receivedBytes);
                // The chunk is decoded on its own, so text that the network splits across two
                // reads reaches PlaintextReceived as two strings.
                this.RaisePlaintextReceived(internalClient, receivedBytes);
                // The next read is posted only after all handlers return, so one client's chunks
                // are handled one at a time and in order, and a slow handler delays that client's
                // next read.
                this.ContinueReadBuffer(internalClient, networkStream);
            }
            // A client closed while its read completes has no remote end point any more; that is
            // logged like the other failures rather than escaping the I/O callback.
            catch(Exception exception) when (exception is InvalidOperationException || exception is ObjectDisposedException || exception is SocketException)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }
        #endregion

        #region ContinueReadBuffer
        private void
        ContinueReadBuffer(TcpClientState internalClient, NetworkStream networkStream)
        {
            try
            {
                // Reads up to the whole buffer; HandleDatagramReceived continues the loop by
                // calling back into this method.
                networkStream.BeginRead(internalClient.Buffer, 0, internalClient.Buffer.Length, this.HandleDatagramReceived, internalClient);
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }
        }
        #endregion

        #region datagramReceived
        private EventHandler<TcpDatagramReceivedEventArgs<Byte[]>>
        datagramReceived;
        #endregion

        #region plaintextReceived
        private EventHandler<TcpDatagramReceivedEventArgs<String>>  
        plaintextReceived;
        #endregion

        #region DatagramReceived
        /// <summary>
        /// Subscription swaps the delegate field with a compare-and-swap loop instead of a lock, so
        /// adding a handler from one thread never loses a handler added at the same moment from
        /// another.
        /// </summary>
        public event EventHandler<TcpDatagramReceivedEventArgs<Byte[]>>
        DatagramReceived
        {
            add
            {
                EventHandler<TcpDatagramReceivedEventArgs<Byte[]>>    expected;
                var current  = this.datagramReceived;

                do
                {
                    expected = current;
                    var combined = (EventHandler<TcpDatagramReceivedEventArgs<Byte[]>>)Delegate.Combine(expected, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the value read; otherwise it returns the newer value and the loop combines
                    // again on top of it.
                    current = Interlocked.CompareExchange(ref this.datagramReceived, combined, expected);
                }
                while(current != expected);
            }

            remove
            {
                EventHandler<TcpDatagramReceivedEventArgs<Byte[]>>    expected;
                var current    = this.datagramReceived;

                do
                {
                    expected    = current;
                    var removed      = (EventHandler<TcpDatagramReceivedEventArgs<Byte[]>>)Delegate.Remove(expected, value);
                    // The same retry as in add: if another thread changed the field between the
                    // read and the swap, Delegate.Remove is run again on the newer list.
                    current    = Interlocked.CompareExchange(ref this.datagramReceived, removed, expected);
                }
                while(current != expected);
            }
        }
        #endregion

        #region PlaintextReceived
        /// <summary>
        /// Uses the same compare-and-swap loops as DatagramReceived, for the handlers of decoded
        /// text.
        /// </summary>
        public event EventHandler<TcpDatagramReceivedEventArgs<String>>
        PlaintextReceived
        {
            add
            {
                EventHandler<TcpDatagramReceivedEventArgs<String>>    expected;
                var current  = this.plaintextReceived;

                do
                {
                    expected  = current;
                    var combined     = (EventHandler<TcpDatagramReceivedEventArgs<String>>)Delegate.Combine(expected, value);
                    current  = Interlocked.CompareExchange(ref this.plaintextReceived, combined, expected);
                }
                while(current != expected);
            }

            remove
            {
                EventHandler<TcpDatagramReceivedEventArgs<String>>  expected;
                var current  = this.plaintextReceived;

                do
                {
                    expected  = current;
                    var removed      = (EventHandler<TcpDatagramReceivedEventArgs<String>>)Delegate.Remove(expected, value);
                    current  = Interlocked.CompareExchange(ref this.plaintextReceived, removed, expected);
                }
                while(current != expected);
            }
        }
        #endregion

        #region RaiseDatagramReceived
        private void
        RaiseDatagramReceived(TcpClientState sender, Byte[] datagram)
        {
            if (this.datagramReceived != null)
            {
                // Handlers run on the I/O thread that completed the read, so they are not on
                // Unity's main thread.
                this.datagramReceived(this, new TcpDatagramReceivedEventArgs<Byte[]>(sender, datagram));
            }
        }
        #endregion

        #region RaisePlaintextReceived
        private void
        RaisePlaintextReceived(TcpClientState sender, Byte[] datagram)
        {
            if (this.plaintextReceived != null)
            {
                // Decodes the whole chunk with the current Encoding each time, so changing
                // Encoding affects only chunks decoded after the change.
                this.plaintextReceived(this, new TcpDatagramReceivedEventArgs<String>(sender, this.Encoding.GetString(datagram, 0, datagram.Length)));
            }
        }
        #endregion

        #region clientConnected
        private EventHandler<TcpClientConnectedEventArgs>
        clientConnected;
        #endregion

        #region clientDisconnected
        private EventHandler<TcpClientDisconnectedEventArgs>
        clientDisconnected;
        #endregion

        #region ClientConnected
        /// <summary>
        /// Same compare-and-swap subscription as the received events, for handlers told of each
        /// registered client.
        /// </summary>
        public event EventHandler<TcpClientConnectedEventArgs>
        ClientConnected
        {
            add
            {
                EventHandler<TcpClientConnectedEventArgs>    expected;
                var current  = this.clientConnected;

                do
                {
                    expected = current;
                    var combined = (EventHandler<TcpClientConnectedEventArgs>)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange(ref this.clientConnected, combined, expected);
                }
                while(current != expected);
            }

            remove
            {
                EventHandler<TcpClientConnectedEventArgs>    expected;
                var current    = this.clientConnected;

                do
                {
                    expected    = current;
                    var removed      = (EventHandler<TcpClientConnectedEventArgs>)Delegate.Remove(expected, value);
                    current    = Interlocked.CompareExchange(ref this.clientConnected, removed, expected);
                }
                while(current != expected);
            }
        }
        #endregion

        #region ClientDisconnected
        /// <summary>
        /// Same compare-and-swap subscription, for handlers told when a client's read loop ends
        /// with zero bytes.
        /// </summary>
        public event EventHandler<TcpClientDisconnectedEventArgs>
        ClientDisconnected
        {
            add
            {
                EventHandler<TcpClientDisconnectedEventArgs>    expected;
                var current  = this.clientDisconnected;

                do
                {
                    expected  = current;
                    var combined     = (EventHandler<TcpClientDisconnectedEventArgs>)Delegate.Combine(expected, value);
                    current  = Interlocked.CompareExchange(ref this.clientDisconnected, combined, expected);
                }
                while(current != expected);
            }

            remove
            {
                EventHandler<TcpClientDisconnectedEventArgs>  expected;
                var current  = this.clientDisconnected;

                do
                {
                    expected  = current;
                    var removed      = (EventHandler<TcpClientDisconnectedEventArgs>)Delegate.Remove(expected, value);
                    current  = Interlocked.CompareExchange(ref this.clientDisconnected, removed, expected);
                }
                while(current != expected);
            }
        }
        #endregion

        #region RaiseClientConnected
        private void
        RaiseClientConnected(TcpClient tcpClient)
        {
            if (this.clientConnected != null)
            {
                this.clientConnected(this, new TcpClientConnectedEventArgs(tcpClient));
            }
        }
        #endregion

        #region RaiseClientDisconnected
        private void
        RaiseClientDisconnected(TcpClient tcpClient)
        {
            if (this.clientDisconnected != null)
            {
                this.clientDisconnected(this, new TcpClientDisconnectedEventArgs(tcpClient));
            }
        }
        #endregion

        #region GuardRunning
        private void
        GuardRunning()
        {
            if (this.IsRunning != true)
            {
                // Every send path calls this first, so sending before Start or after Stop throws
                // instead of writing.
                throw new InvalidProgramException("This TCP server has not been started yet.");
            }
        }
        #endregion

        #region SendAsync
        
        public void 
        SendAsync(TcpClient tcpClient, Byte[] datagram, Int32 length)
        {
            // This call and Obf_qkA at the end bracket the method, but an argument exception
            // thrown in between leaves before Obf_qkA runs.
            Obf_j.Obf_Rd.Obf_PkA("TcpServer.SendAsync");
            this.GuardRunning();

            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }

            if (datagram == null)
            {
                throw new ArgumentNullException("datagram");
            }
     
            try
            {
                var stream = tcpClient.GetStream();
                // When the stream cannot write, nothing is sent and no error is raised.
                if (stream.CanWrite)
                {
                    // Only the first length bytes are written, on a pool task, and pooled is true,
                    // so the array goes back to ArrayPool<byte>.Shared afterwards; a caller must
                    // not touch it once this returns.
                    Task.Factory.StartNew(() => { this.WriteInChunks(stream, datagram, 0, length, true); });
                }
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }

            Obf_j.Obf_Rd.Obf_qkA();
        }

        public void 
        SendAsync(TcpClient tcpClient, Byte[] datagram)
        {
            Obf_j.Obf_Rd.Obf_PkA("TcpServer.SendAsync");
            this.GuardRunning();

            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }

            if (datagram == null)
            {
                throw new ArgumentNullException("datagram");
            }
     
            try
            {
                var stream = tcpClient.GetStream();
                if (stream.CanWrite)
                {
                    // Writes the whole array with pooled false, so the caller keeps ownership;
                    // SendToAllAsync relies on this to hand one array to every client.
                    Task.Factory.StartNew(() => { this.WriteInChunks(stream, datagram, 0, datagram.Length, false); });
                }
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }

            Obf_j.Obf_Rd.Obf_qkA();
        }
        #endregion


        #region WriteInChunks
        private void
        WriteInChunks(NetworkStream stream, Byte[] datagram, Int32 offset, Int32 count, Boolean pooled)
        {
            var written = 0;
            var chunkIndex = 0;
            while (true)
            {   
                // Loops while more than one chunk's worth is left, so the last write is never
                // empty unless count itself is zero.
                if (count - written <= MaxChunkSize)
                {
                    break;
                }

                // Each chunk starts at MaxChunkSize times its index; for count 5,000,000 this
                // writes 2,097,152 bytes at 0 and 2,097,152 bytes at 2,097,152, sleeping 500 ms
                // after each.
                stream.Write(datagram, MaxChunkSize * chunkIndex, MaxChunkSize);
                Thread.Sleep(ChunkInterval);

                written += MaxChunkSize;
                chunkIndex++;
            }
            
            // Writes the remainder; in the example above that is 805,696 bytes starting at
            // 4,194,304. A count of exactly 2,097,152 skips the loop and goes out in this one
            // write.
            stream.Write(datagram, MaxChunkSize * chunkIndex, count - written);
            
            // Only an array packed into the pool (sent with its length) goes back to it; a
            // caller's own array, or one array sent to every client, is not the pool's.
            if (pooled)
            {
                System.Buffers.ArrayPool<byte>.Shared.Return(datagram);
            }
        }
        #endregion

        #region SendAsync
        public void 
        SendAsync(TcpClient tcpClient, String datagram)
        {
            // The full text is logged to the Unity console on every string send.
            UnityEngine.Debug.Log(datagram);
            this.SendAsync(tcpClient, this.Encoding.GetBytes(datagram));
        }
        #endregion

        #region SendToAllAsync
        public void 
        SendToAllAsync(Byte[] datagram)
        {
            this.GuardRunning();

            // Enumerating a ConcurrentDictionary is allowed while clients are added or removed; a
            // client that joins mid-loop may or may not be sent to.
            foreach(var clientState in this.clients.Values)
            {
                this.SendAsync(clientState.TcpClient, datagram);
            }
        }
        #endregion

        #region SendToAllAsync
        public void 
        SendToAllAsync(String datagram)
        {
            this.GuardRunning();
            this.SendToAllAsync(this.Encoding.GetBytes(datagram));
        }
        #endregion

        #region HandleDatagramWritten
        /// <summary>
        /// Completes a BeginWrite whose state argument is the TcpClient, logging close and I/O
        /// errors instead of letting them escape the callback.
        /// </summary>
        private void
        HandleDatagramWritten(IAsyncResult ar)
        {
            try
            {
                var tcpClient      = (TcpClient)ar.AsyncState;
                var networkStream  = tcpClient.GetStream();
                networkStream.EndWrite(ar);
                
                UnityEngine.Debug.Log("HandleDatagramWritten EndWrite(ar)");
                UnityEngine.Debug.Log(ar.IsCompleted);
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }
            catch(InvalidOperationException invalidOperationException)
            {
                UnityEngine.Debug.LogException(invalidOperationException);
            }
            catch(System.IO.IOException ioException)
            {
                UnityEngine.Debug.LogException(ioException);
            }
        }
        #endregion

        #region Send
        public void 
        Send(TcpClient tcpClient, Byte[] datagram)
        {
            this.GuardRunning();

            if (tcpClient == null)
            {
                throw new ArgumentNullException("tcpClient");
            }

            if (datagram == null)
            {
                throw new ArgumentNullException("datagram");
            }

            try
            {
                var stream = tcpClient.GetStream();
                if (stream.CanWrite)
                {
                    // Writes the whole array on the caller's thread and blocks until the socket
                    // accepts it, with no chunking or pauses.
                    stream.Write(datagram, 0, datagram.Length);
                }
            }
            catch(ObjectDisposedException objectDisposedException)
            {
                UnityEngine.Debug.LogException(objectDisposedException);
            }
        }
        #endregion

        #region Send
        public void
        Send(TcpClient tcpClient, String datagram)
        {
            // Encodes with the current Encoding; GuardRunning and the null checks happen in the
            // byte overload.
            this.Send(tcpClient, this.Encoding.GetBytes(datagram));
        }
        #endregion

        #region SendToAll
        public void
        SendToAll(Byte[] datagram)
        {
            this.GuardRunning();

            // Clients are written one after another on this thread, so a slow client delays every
            // client after it in the loop.
            foreach(var clientState in this.clients.Values)
            {
                this.Send(clientState.TcpClient, datagram);
            }
        }
        #endregion

        #region SendToAll
        public void
        SendToAll(String datagram)
        {
            this.GuardRunning();
            this.SendToAll(this.Encoding.GetBytes(datagram));
        }
        #endregion

        

        #region Members for IDisposable
        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void 
        Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. 
        /// Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void
        Dispose(Boolean disposing)
        {
            // The flag makes a second Dispose do nothing, so Stop is not run twice.
            if (this.disposed != true)
            {
                if (disposing)
                {
                    try
                    {
                        // Stop disconnects clients and clears the map before the listener
                        // reference is dropped.
                        this.Stop();
                        
                        if (this.listener != null)
                        {
                          // Clearing the listener means a later Start on this instance cannot
                          // reach a listener.
                          this.listener = null;
                        }
                    }
                    catch (SocketException socketException)
                    {
                        UnityEngine.Debug.LogException(socketException);
                    }
                }

                // Note disposing has been done.
                this.disposed = true;
            }
        }
        #endregion
    }
    #endregion
}

/*
 * Listens for TCP connections on an IPv4 endpoint and passes each accepted socket to a callback.
 * Start opens the socket and keeps one SocketAsyncEventArgs accepting in a loop. startAccept
 * handles synchronous completions inline, and asynchronous ones come back through the Completed
 * event, which starts the next accept. Stop closes the socket and drops the args, which ends the
 * loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LogicEngine {
  public class GTcpListenSocket {
    private          SocketAsyncEventArgs listenArg = new SocketAsyncEventArgs();
    private          Socket               listenSocket;
    private          GTcpSocketAcceptEvent onAccept;

    public bool Start(IPEndPoint addr, GTcpSocketAcceptEvent onAcceptProc) {
      try {
        if (listenArg == null) listenArg = new SocketAsyncEventArgs(); // если приходит после стоп начинает работать

        onAccept = onAcceptProc;
        listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        listenSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        listenSocket.Bind(addr);
        listenSocket.Listen(1000);
        listenArg.Completed += new EventHandler<SocketAsyncEventArgs>(acceptEventArgCompleted);
        startAccept();
        return true;
      } catch (Exception ex) {
        Error.AddError(ex);
        return false;
      }
    }
    public void Stop() {
      if (listenSocket != null) {
        listenSocket.Close();
        Interlocked.Exchange(ref listenSocket, null);
        Interlocked.Exchange(ref onAccept, null);
        if (listenArg != null) listenArg.Dispose(); // если закрыт - заново создать. пока просто закроем

        Interlocked.Exchange(ref listenArg, null);
      }
    }
    private void startAccept() {
      Socket sock = listenSocket;
      SocketAsyncEventArgs arg = listenArg;
      try {
        while (sock != null && arg != null) {
          arg.AcceptSocket = null;
          // True means the result will arrive through Completed. False means a connection was
          // already accepted, so it is handled here with a null sender and the handler does not
          // start a second accept loop.
          if (sock.AcceptAsync(arg)) break;
          acceptEventArgCompleted(null, arg);
          sock = listenSocket;
          if (listenArg != arg) break;
        }
      } catch (ObjectDisposedException) {
        // Stop closed the socket or released the args while the next accept was being started.
      }
    }

    private void acceptEventArgCompleted(object sender, SocketAsyncEventArgs e) {
      try {
        if (e.SocketError == SocketError.Success && e.AcceptSocket != null) {
          if (onAccept != null) onAccept(e.AcceptSocket);
        }
      } catch (Exception ex) {
        Error.AddError(ex);
      } finally {
        // Only event-driven completions restart accepting, and only while these args are still
        // current. Once Stop has set them to null, no new accept is issued.
        if (sender != null && e == listenArg) startAccept();
      }
    }
  }
}

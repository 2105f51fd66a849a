/*
 * Talks to one UDP server from a local port chosen at construction. The socket is connected to the
 * server. A receive loop hands each datagram to OnRead and re-arms itself after every read, and
 * Send posts an asynchronous send whose byte count goes to OnSend.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace LogicEngine {
  public class UDPClient {
    public DOnUdpClientSend OnSend;

    private readonly       UdpClient    cl         = null;

    public DOnUdpClientRead OnRead;            // событие на входящие команды
    protected IPEndPoint serverAddr;

    public UDPClient(string address, int port) {
      serverAddr = new IPEndPoint(IPAddress.Parse(address), port);
      IPEndPoint[] listeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners();
      int          localPort  = 30000;
      bool         found  = false;
      // Picks the first port from 30000 upward that is absent from a single snapshot of active UDP
      // listeners. For example, if 30000 and 30001 are listed, the scan settles on 30002.
      while (!found && localPort < 65535) {
        bool portInUse = false;
        foreach (IPEndPoint endPoint in listeners) {
          if (endPoint.Port == localPort) {
            localPort++;
            portInUse = true;
            break;
          }
        }

        if (!portInUse) found = true;
      }

      cl = new UdpClient(localPort);
      cl.Connect(serverAddr);
      initRead();
    }

    public void Close() {
      cl.Close();
    }

    private void initRead() {
      // Close releases the socket (Client becomes null); no receive is issued after that.
      if (cl.Client != null) cl.BeginReceive(onRead, null);
    }

    private void onRead(IAsyncResult e) {
      try {
        IPEndPoint    endPoint = null;
        byte[] data     = cl.EndReceive(e, ref endPoint);
        if (OnRead != null) OnRead(data);
      } catch (ObjectDisposedException) {
        // The pending receive ends this way when the client is closed.
      } finally {
        // Re-arming in finally keeps receiving even when OnRead throws; only the closed-socket
        // check in initRead ends the loop.
        initRead();
      }
    }


    public void Send(byte[] data) {
      cl.BeginSend(data, data.Length, onSend, null);
    }

    private void onSend(IAsyncResult e) {
      var size = cl.EndSend(e);
      if (OnSend != null) OnSend(size);
    }
  }
}

/*
 * Declares callback signatures for accepted sockets, TCP command handling on client and server
 * sides, UDP sends and reads, and completed SocketAsyncEventArgs operations.
 */
using System.Net;
using System.Net.Sockets;

namespace LogicEngine
{
    public delegate void GTcpSocketAcceptEvent(Socket socket);
    public delegate void OnCommandEvent(TcpBaseClient client, int comNum, byte[] data);
    public delegate void OnServerCommandEvent(TcpServerClient client, int comNum, byte[] data);
    public delegate void DUdpSend(byte[] data);
    /// <summary>
    /// Unlike DUdpSend, the destination endpoint is passed in with each call.
    /// </summary>
    public delegate void DUdpSendTo(IPEndPoint addr, byte[] data);
    public delegate void DOnUdpServerRead(UDPServer server, IPEndPoint addr, byte[] data);
    public delegate void DOnUdpClientRead(byte[] data);
    /// <summary>
    /// Only the sent byte count is passed.
    /// </summary>
    public delegate void DOnUdpClientSend(int size);
    public delegate void DOnEventCompleted(SocketAsyncEventArgs e);
}

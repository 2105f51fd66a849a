/*
 * Accepts TCP connections and keeps a list of TcpServerClient objects as a pool. AddUser runs for
 * each accepted socket and either reuses a FREE client or adds a new one whose commands are
 * forwarded to OnCommand. A one-second timer runs each non-free client's DoCheckTimer, which turns
 * closed or dropped clients back into FREE slots. Lookups and sends consider only clients whose
 * Use is USE.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Timer = System.Timers.Timer;

namespace LogicEngine {
  // класс работы с комманантным сервером

  public class TcpServer {
    private readonly        GTcpListenSocket     listenSocket = new GTcpListenSocket();

    private readonly        List < TcpServerClient > userList = new List<TcpServerClient>();
    public const int                        FREE_TIMEOUT = 1000; // милисекунд
    private readonly        Timer               checkTimer   = new Timer();

    public const int FREE = 1;

    public const int USE = 0;

    public OnServerCommandEvent OnCommand;

    /// <summary>
    /// Creates an idle server; nothing listens until Start is called.
    /// </summary>
    public TcpServer() { }

    public TcpServer(string ip, int port) {
      listenSocket.Start(new IPEndPoint(IPAddress.Parse(ip), port), AddUser);
      checkTimer.Interval = 1000;
      checkTimer.Elapsed  += onCheckTimer;
      checkTimer.Start();
    }

    public void AddUser(Socket sk) {
      foreach (TcpServerClient tcpServerClient in userList)
        if (Interlocked.CompareExchange(ref tcpServerClient.Use, USE, FREE) == FREE) {
          tcpServerClient.Start(sk);
          return;
        }

      // The wrapper casts the base client back to TcpServerClient before raising the server's own
      // OnCommand.
      TcpServerClient client = new TcpServerClient(sk) {
                                                    Server = this, OnCommand = delegate(TcpBaseClient cl, int num, byte[] data) {
                                                                                 if (OnCommand != null) OnCommand((TcpServerClient)cl, num, data);
                                                                               }
                                                  };
      userList.Add(client);
    }

    public void Start(IPEndPoint addr) {
      listenSocket.Start(addr, AddUser);
      checkTimer.Interval = 1000;
      checkTimer.Elapsed  += onCheckTimer;
      checkTimer.Start();
    }

    private void onCheckTimer(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs) {
      // The timer is disabled during a pass so passes cannot overlap, and the finally block
      // re-enables it even if a check throws.
      checkTimer.Enabled = false;
      try {
        // Clients with a pending deadline are checked too, because that check is what frees their
        // slots.
        for (int i = 0; i < userList.Count; i++)
          if (userList[i].Use != TcpServerClient.FREE)
            userList[i].DoCheckTimer();
      } finally {
        checkTimer.Enabled = true;
      }
    }

    public void SendToAllUsers(byte[] data) {
      for (int i = 0; i < userList.Count; i++)
        if (userList[i].Use == USE)
          userList[i].SendData(data);
    }


    public TcpServerClient GetClient(long id) {
      for (int i = 0; i < userList.Count; i++)
        if (userList[i].Use == USE && userList[i].ID == id)
          return userList[i];

      return null;
    }


    public TcpServerClient[] GetAllClients() {
      var res = new List<TcpServerClient>(userList.Count);
      for (int i = 0; i < userList.Count; i++)
        if (userList[i].Use == USE)
          res.Add(userList[i]);

      return res.ToArray();
    }


    /// <summary>
    /// Returns every pooled client, including FREE ones and those counting down, unlike
    /// GetAllClients.
    /// </summary>
    public TcpServerClient[] GetPoolClients() {
      return userList.ToArray();
    }

    public void SendByConID(long conID, byte[] com) {
      for (int i = 0; i < userList.Count; i++)
        if (userList[i].Use == USE && userList[i].ID == conID)
          userList[i].SendData(com);
    }
  }
}

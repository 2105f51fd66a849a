/*
 * Provides UDP sending with acknowledgement tracking. UDPServer receives datagrams on a bound
 * socket through one reused receive args object and sends through a pool of args, each marked by a
 * Use flag. UDPConfirm keeps a pool of UdpConfirmData entries for sent commands. AddConfirmList
 * records one, DelConfirm frees it by ID, and a 100 ms timer resends overdue entries and drops
 * them after too many tries.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Timer = System.Timers.Timer;

namespace LogicEngine {
  public class UdpEventArg: SocketAsyncEventArgs {
    /// <summary>
    /// 0 means free in the pool and 1 means a send is using these args; getEventArg claims them and
    /// onArgSend releases them.
    /// </summary>
    public     int                   Use         = 0;

    public byte[] DataBuffer = new byte[8192];
  }

  

  /// <summary>
  /// One tracked command: its ID, payload, first-send time and the delegate used to send it again.
  /// </summary>
  public class UdpConfirmData {
    public          long                 ID;
    public          byte[]               ComData;
    public          long                 SendTick;
    public          IPEndPoint           Addr;
    public          DUdpSend             UdpSend;
    public          DUdpSendTo           UdpSendTo;

    public                int        ReSendCount;

    public void Resend() {
      if (UdpSend != null)
        UdpSend(ComData);
      else if (UdpSendTo != null)
        UdpSendTo(Addr, ComData);
    }

    public void Clear() {
      Interlocked.Exchange(ref ID, 0);
      Interlocked.Exchange(ref ComData, null);
      Interlocked.Exchange(ref SendTick, 0);
      Interlocked.Exchange(ref Addr, null);
      Interlocked.Exchange(ref UdpSend, null);
      Interlocked.Exchange(ref UdpSendTo, null);
      Interlocked.Exchange(ref ReSendCount, 0);
    }

    /// <summary>
    /// New entries start at 1 because getData hands them out already claimed. 0 marks a free slot
    /// and 2 an entry being cleared.
    /// </summary>
    public         int          Use = 1;


    public void Free() {
      // Holding Use at 2 while clearing keeps the entry away from getData, which claims only 0,
      // and from the timer, which resends only 1.
      Interlocked.Exchange(ref Use, 2);
      Clear();
      Interlocked.Exchange(ref Use, 0);
    }
  }


  public class UDPConfirm {
    private readonly object                      locker          = new object();

    private readonly List < UdpConfirmData > confirmList = new List<UdpConfirmData>();

    public           int             ReSendInterval = 1000;

    public           int             ReSendCount    = 10;

    private          UdpConfirmData[] getList {
      get {
        lock (locker) {
          return confirmList.ToArray();
        }
      }
    }

    private readonly                   object      confirmLocker = new object();       // у каждого могут быть свои удп коннекты
    private readonly        Timer               checkTimer    = new Timer();

    public UDPConfirm() {
      checkTimer.Interval =  100;
      checkTimer.Elapsed  += onCheckTimer;
      checkTimer.Enabled  =  true;
    }

    private UdpConfirmData getData() {
      foreach (var d in getList)
        if (Interlocked.CompareExchange(ref d.Use, 1, 0) == 0) return d;

      var res = new UdpConfirmData();
      lock (locker) {
        confirmList.Add(res);
      }

      return res;
    }

    private void onCheckTimer(object sender, System.Timers.ElapsedEventArgs e) {
      checkTimer.Enabled = false;
      var tik = DateTime.Now.Ticks;
      foreach (var d in getList) {
        // Free pool entries (Use 0) wait for getData, not for a resend.
        if (d.Use != 1) continue;
        // DateTime ticks are 100 ns, so the default 1000 ms interval is 10,000,000 ticks. SendTick
        // is not changed on resend, so an overdue entry is resent on each 100 ms pass until its
        // count exceeds ReSendCount. With the default of 10, that is eleven resends before Free.
        if (tik - d.SendTick > ReSendInterval * 10000) {
          if (d.ReSendCount > ReSendCount) {
            Error.AddError(
                           "Send command " + ComDsp.DeserializeCommand(UdpProtocol.GetCommand(d.ComData)).CommandName + " to " + (d.Addr != null ? d.Addr.Address.ToString() : "server") + " failed", ""
                          );
            d.Free();
          } else {
            d.Resend();
            Interlocked.Increment(ref d.ReSendCount);
          }
        }
      }

      checkTimer.Enabled = true;
    }

    public void DelConfirm(long id) {
      if (id == 0) return;

      foreach (var d in getList)
        if (d.ID == id) {
          d.Free();
          return;
        }
    }

    /// <summary>
    /// The ID packs sequence into the first four bytes and comID into the next four. On a
    /// little-endian machine, sequence 5 and comID 7 give 0x0000000700000005, which DelConfirm must
    /// match exactly.
    /// </summary>
    public unsafe void AddConfirmList(int comID, int sequence, byte[] comData, IPEndPoint addr, DUdpSend send, DUdpSendTo sendTo) {
      byte[] bt = new byte[8];
      fixed (byte* p = &bt[0]) *(int*)p = sequence;

      fixed (byte* p = &bt[4]) *(int*)p = comID;

      long uin;
      fixed (byte* p = &bt[0]) uin = *(long*)p;

      var d = getData();
      d.ID          = uin;
      d.ComData     = comData;
      d.SendTick    = DateTime.Now.Ticks;
      d.Addr        = addr;
      d.UdpSend     = send;
      d.UdpSendTo   = sendTo;
    }
  }

  public class UDPServer {
    private readonly   List < UdpEventArg > argList = new List<UdpEventArg>();                                                                           // пулл евентов для отправки

    private readonly UdpEventArg                  readArg = new UdpEventArg();

    private readonly  Socket                     socket  = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

    private UdpEventArg getEventArg() {
      // Scans a copy of the pool and claims the first args whose Use moves from 0 to 1. A new one
      // is created already marked in use and wired to onArgSend.
      var lst = argList.ToArray();
      for (int i = 0; i < lst.Length; i++)
        if (Interlocked.CompareExchange(ref lst[i].Use, 1, 0) == 0)
          return lst[i];

      var res = new UdpEventArg {Use = 1};

      argList.Add(res);
      res.Completed += onArgSend;


      return res;
    }

    public void Start(string address, int port) {
      socket.Bind(new IPEndPoint(IPAddress.Parse(address), port));

      readArg.Completed  += onRead;
      readArg.DataBuffer =  new byte[8192];

      readArg.SetBuffer(readArg.DataBuffer, 0, readArg.DataBuffer.Length);
      initRead();
    }

    private void initRead() {
      readArg.RemoteEndPoint = new IPEndPoint(IPAddress.Any, 0);

      // A synchronous completion is handled here directly, and onRead then calls initRead again,
      // so the loop continues either way.
      if (!socket.ReceiveFromAsync(readArg)) onRead(null, readArg);
    }

    private void onRead(object sender, SocketAsyncEventArgs e) {
      try {
        if (e.RemoteEndPoint != null) {
          var remote = (IPEndPoint)e.RemoteEndPoint;
          if (e.SocketError == SocketError.Success && e.BytesTransferred > 0) {
            // The bytes are copied out because the next receive, issued in finally, reuses the
            // same buffer.
            var ar = new byte[e.BytesTransferred];
            Buffer.BlockCopy(e.Buffer, 0, ar, 0, e.BytesTransferred);
            try {
              if (OnRead != null) OnRead(this, remote, ar);
            } catch (Exception Exx) {
              Error.AddError(Exx);
            }
          }
        }
      } finally {
        initRead();
      }
    }

    public DOnUdpServerRead OnRead;              // событие на входящие команды

    public void Send(IPEndPoint addr, byte[] data) {
      var arg = getEventArg();
      arg.RemoteEndPoint = addr;
      // The caller's array becomes the send buffer without a copy, so it must stay unchanged until
      // the send completes.
      arg.SetBuffer(data, 0, data.Length);
      if (!socket.SendToAsync(arg)) onArgSend(null, arg);
    }

    public DOnEventCompleted OnSend;             // событие завершения отправки

    /// <summary>
    ///   евент пересылки закончен - это освобождение пула и callback клиенту
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void onArgSend(object sender, SocketAsyncEventArgs e) {
      // The args go back to the pool before OnSend runs, so a send started from the callback may
      // reuse them.
      Interlocked.Exchange(ref ((UdpEventArg)e).Use, 0);

      try {
        if (OnSend != null) OnSend(e);
      } catch (Exception Exx) {
        Error.AddError(Exx);
      }
		}
	}
}

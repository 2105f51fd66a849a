/*
 * A pooled server-side connection whose Use field is USE (0) while live and FREE (1) when the slot
 * can be reused. Any larger value is a Stopwatch-tick deadline after which DoCheckTimer releases
 * the slot. Start reuses the object for a new socket with a fresh ID, and both Close and a
 * detected disconnect set the deadline.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace LogicEngine {
  public class TcpServerClient : TcpBaseClient {
    public const int FREE = 1;

    public const int FREE_TIMEOUT = 1000;                               // милисекунд

    public const int USE = 0;

    public                          long                Use;
    public                          long                ID;
    public                          TcpServer           Server;

    public TcpServerClient(Socket sock) {
      Start(sock);
    }


    public void CleanData() {
      Interlocked.Exchange(ref readData, new byte[0]);
      ID = 0;
    }
    public void Start(Socket sock) {
      CleanData();
      Interlocked.Exchange(ref Use, USE);
      Interlocked.Exchange(ref workSocket, sock);
      Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
      Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
      ID = Uin.NewUIN;
      InitRead();
    }

    public void DoCheckTimer() {
      try {
        // Example: with a Stopwatch frequency of 10,000,000, a Close at tick 5,000,000 sets Use to
        // 15,000,000. One second later the data is cleared, the socket is closed and the slot is
        // marked FREE.
        if (Use > USE + 1 && Use < sw.ElapsedTicks) {
          CleanData();
          closeWorkSocket();
          Interlocked.Exchange(ref Use, FREE);
        }

        // A dropped connection gets a deadline FREE_TIMEOUT ms ahead, in Stopwatch ticks.
        if (!Connected && Use == USE) Interlocked.Exchange(ref Use, sw.ElapsedTicks + FREE_TIMEOUT * System.Diagnostics.Stopwatch.Frequency / 1000);

        CheckClient();
      } catch (Exception e) {
        Error.AddError(e);
      }
    }



    public override void Close() {
      try {
        Interlocked.Exchange(ref Use, sw.ElapsedTicks + FREE_TIMEOUT * System.Diagnostics.Stopwatch.Frequency / 1000);
        base.Close();
      } catch (Exception e) {
        Error.AddError(e);
      }
    }
  }
}

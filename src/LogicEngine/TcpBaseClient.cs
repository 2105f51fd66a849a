/*
 * Runs one TCP connection carrying framed commands, with keep-alive pings and blocking requests
 * that wait for a numbered answer. InitRead posts a receive with a pooled 8192-byte buffer. onRead
 * appends the bytes to readData, then either strips a leading ping or pulls complete frames
 * through TcpProtocol.GetCommand. Frames with flag bit 0x01 clear go to OnCommand and ComDsp, and
 * frames with it set are answers matched by command number, after which onRead reposts the
 * receive. SendRequest registers a WaitComItem, sends, and blocks on its event until setWaitAnswer
 * or stopWaitList sets it or the timeout passes. Subclasses create workSocket and call CheckClient
 * periodically for pings and the idle disconnect.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace LogicEngine
{
  public abstract class TcpBaseClient : ITPConnection
  {
    public bool Connected
    {
      get
      {
        return workSocket != null && workSocket.Connected;
      }
    }

    public string LocalIP
    {
      get
      {
        // Returns "" rather than throwing when there is no socket.
        if (workSocket != null) return ((IPEndPoint)workSocket.LocalEndPoint).Address.ToString();
        else return "";
      }
    }

    public int LocalPort
    {
      get
      {
        if (workSocket != null) return ((IPEndPoint)workSocket.LocalEndPoint).Port;
        else return 0;
      }
    }

    public string RemoteIP
    {
      get
      {
        if (workSocket != null) return ((IPEndPoint)workSocket.RemoteEndPoint).Address.ToString();
        else return "";
      }
    }

    public int RemotePort
    {
      get
      {
        if (workSocket != null) return ((IPEndPoint)workSocket.RemoteEndPoint).Port;
        else return 0;
      }
    }

    public long ConnectionID { get; set; }
    public long UserID { get; set;}
    public object Data { get; set; }

    private EventArgPool sendPool;
    private EventArgPool readPool;

    protected Socket workSocket;

    /// <summary>
    /// Called on the receive thread while readLocker is held, before ComDsp.ExecuteCommand, with
    /// the command number and the serialized command.
    /// </summary>
    public OnCommandEvent      OnCommand;
    /// <summary>
    /// Static and built by the first instance, then shared by every instance.
    /// </summary>
    private static byte []     ping_data = null;
    /// <summary>
    /// Stamped on every send, and lastReadPingTick on every received ping or command; CheckClient
    /// compares both against sw.
    /// </summary>
    protected long             lastSendPingTick = 0;
    protected long             lastReadPingTick = 0;

    /// <summary>
    /// OnDisconnect is raised by closeWorkSocket only when a socket existed.
    /// </summary>
    public Action OnConnect;
    public Action OnDisconnect;

    public void SendCommand(ITPCommand com)
    {
        SendCommand((long)com.CommandID, com.Serialize());
    }

    public void SendCommand(ITPCommand com, EComFlag comFlags)
    {
    }
    
    /// <summary>
    /// Flag 1 makes the peer treat the frame as the answer to its request; comNum must be the
    /// number that request arrived with.
    /// </summary>
    public void SendAnswer(ITPCommand com, int comNum)
    {
      SendAnswer((long)com.CommandID, com.Serialize(), comNum);
    }

    /// <summary>
    /// If no answer arrives in time, the bytes stored for the request are still answerCommand's, so
    /// the caller gets an equivalent of answerCommand back.
    /// </summary>
    public ITPCommand SendRequest(ITPCommand com, int timeOut, ITPCommand answerCommand)
    {
      return ComDsp.DeserializeCommand(SendRequest((long)com.CommandID, com.Serialize(), timeOut, answerCommand.Serialize())); 
    }

    /// <summary>
    /// Each instance gets its own send and receive pools and its own wait timer.
    /// </summary>
    protected TcpBaseClient()
    {
      if (ping_data == null)
      {
        ping_data = TcpProtocol.BuildComID(pingID);
      }

      sendPool = new EventArgPool(onSend);
      readPool = new EventArgPool(onRead);

      initWaitList();
    }

    /// <summary>
    /// The wait list is released first, so any thread blocked in SendRequest wakes. workSocket is
    /// cleared before Close so other threads see no socket, and OnDisconnect is raised even when
    /// Close throws.
    /// </summary>
    protected void closeWorkSocket()
    {
      stopWaitList();

      if (workSocket != null)
      {
        try
        {
          Socket ws = null;
          Interlocked.Exchange(ref ws, workSocket);
          Interlocked.Exchange(ref workSocket, null);  
          ws.Close();
        }
        catch (Exception)
        {
          Interlocked.Exchange(ref workSocket, null);  
        }

        if (OnDisconnect != null)
          OnDisconnect();
      }
    }

    /// <summary>
    /// Does nothing when there is no connected socket; a failed post is only logged and does not
    /// close the connection.
    /// </summary>
    protected void InitRead()
    {
      if (workSocket != null && workSocket.Connected)
      {
        try
        {
          // ReceiveAsync returns false when it completed at once (data was already waiting), and
          // then Completed is not raised, so the handler is called directly.
          var readArg = readPool.New();
          if (!workSocket.ReceiveAsync(readArg)) onRead(workSocket, readArg);
        }
        catch (Exception e)
        {
          Error.AddError(e);
        }
      }
    }
          
    /// <summary>
    /// One clock shared by all instances; every tick value in this class is in its ticks.
    /// </summary>
    protected static Stopwatch sw = Stopwatch.StartNew();
    private static long pingID = 844559345335116759L;
    /// <summary>
    /// Counted in Stopwatch ticks: 10 s, and DISCONNECT_INTERVAL is 40 s.
    /// </summary>
    private static long PING_INTERVAL = 10 * Stopwatch.Frequency;
    private static long DISCONNECT_INTERVAL = 40 * Stopwatch.Frequency;

    /// <summary>
    /// Bytes received but not yet consumed; a frame split across receives waits here until the rest
    /// arrives.
    /// </summary>
    protected byte [] readData = new byte[0];
    private object readLocker = new object();

    /// <summary>
    /// Zero bytes transferred means the peer closed the connection; like a socket error, it frees
    /// the object and closes without posting another receive.
    /// </summary>
    private void onRead(object sender, SocketAsyncEventArgs e)
    {
      if (workSocket == null) return;

      if (!workSocket.Connected || e.BytesTransferred == 0 || e.SocketError != SocketError.Success)
      {
        readPool.Free((TPEventArg)e);
        closeWorkSocket();
        return;
      }

      try
      {
        lock(readLocker)
        {
          // For example, 10 bytes already buffered plus 20 received give a 30-byte buffer with the
          // new bytes at offset 10.
          if (readData.Length == 0)
          {
            readData = new byte[e.BytesTransferred];
            Array.Copy(e.Buffer, readData, e.BytesTransferred);
          }else{
            int oldSize = readData.Length;

            Array.Resize(ref readData, readData.Length + e.BytesTransferred);
            Buffer.BlockCopy(e.Buffer, 0, readData, oldSize, e.BytesTransferred);
          }

          // Only the start of the buffer is checked. With a 30-byte buffer led by a ping, the
          // first 24 bytes are dropped and 6 kept; commands behind a ping stay buffered until the
          // next receive completes.
          if (TcpProtocol.GetComID(readData) == pingID)
          {
            Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);

            if (readData.Length - 16 - 8 > 0) //8-64 счетчик длины массива данных; aint-массив данных.
            {
              byte[] rest = new byte[readData.Length - 16 - 8];
              Array.Copy(readData, 16 + 8, rest, 0, rest.Length);
              readData = rest;
            }
            else
            {
              readData = new byte[0];
            }
          }
          else
          {
            byte[] command;
            int comNum;
            byte comFlags;
            string comError;
            // The loop runs while GetCommand reports a frame; it receives readData by ref so it
            // can take consumed bytes off the buffer.
            while (TcpProtocol.GetCommand(ref readData, out command, out comNum, out comFlags, out comError))
            {
              if(command != null)
              {
                // The frame's 8-byte command id precedes the serialized command, which starts
                // with its own id; handlers get the serialized command.
                command = command.AsSpan(8).ToArray();
                // Any command counts as a sign of life, just as a ping does.
                Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
                // Bit 0x01 marks an answer (set by SendAnswer); other frames are new commands.
                if ((comFlags & 0x01) == 0)
                {
                  if (OnCommand != null) OnCommand(this, comNum, command);
                  
                  ComDsp.ExecuteCommand(command, comNum, this);
                }
                else setWaitAnswer(comNum, command);
              }

              if (!String.IsNullOrEmpty(comError))
              {
                Error.AddError(comError);
              }
            }
          }
        }

      }
      catch (Exception eb)
      {
        Error.AddError(eb);
      }
      finally
      {
        // The object is returned and a new receive is posted even after a handler threw, so
        // reading continues; InitRead skips the post once the socket is gone.
        readPool.Free((TPEventArg)e);
        InitRead(); 
      }
    }

    /// <summary>
    /// For example, 12 s after the last send a ping goes out, and 41 s after the last receive the
    /// socket is closed.
    /// </summary>
    protected void CheckClient()
    {
      if (Connected)
      {
        if(sw.ElapsedTicks - lastSendPingTick >= PING_INTERVAL)
        {
          SendData(ping_data);
          Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
        }

        if (sw.ElapsedTicks - lastReadPingTick > DISCONNECT_INTERVAL)
        {
          closeWorkSocket();
        } 
      }
    }

    /// <summary>
    /// Data is dropped without notice when not connected. Stamping lastSendPingTick lets regular
    /// traffic postpone the next ping.
    /// </summary>
    public void SendData(byte[] data)
    {
      try
      {
        if (workSocket != null && Connected)
        {
          var sendArg = sendPool.New(data);
          // SendAsync returns false when it finished at once; Completed is then not raised, so
          // onSend is called directly.
          if (!workSocket.SendAsync(sendArg)) onSend(workSocket, sendArg);
          Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
        }
      }
      catch(Exception e)
      {
        Error.AddError(e);
      }
    }

    /// <summary>
    /// A failed send closes the connection; the object always goes back to the pool with its buffer
    /// removed.
    /// </summary>
    private void onSend(object sender, SocketAsyncEventArgs e)
    {
      try
      {
        if (e.SocketError != SocketError.Success && Connected) Close();
      }
      catch (Exception eb)
      {
        Error.AddError(eb);
      }
      finally
      {
        sendPool.FreeData((TPEventArg)e);
      }
    }

    public void SendCommand(long comID, byte[] data)
    {
      SendData(TcpProtocol.BuildCommand(comID, data));
    }

    public void SendAnswer(long comID, byte[] data, int comNum)
    {
      SendData(TcpProtocol.BuildCommand(comID, data, comNum, 1));
    }

    /// <summary>
    /// Blocks the caller for up to timeOut ms. It returns the received answer, the stored
    /// answerCommand on timeout or error, or null when stopWaitList removed the entry.
    /// </summary>
    public byte[] SendRequest(long comID, byte[] data, int timeOut, byte[] answerCommand)
    {
      try
      {
        int com_num = TcpProtocol.GetComNum;
        var wait = new AutoResetEvent(false);

        // Registered before sending, so an answer arriving at once still finds its entry.
        addWaitList(answerCommand, wait, com_num, timeOut);
        
        SendData(TcpProtocol.BuildCommand(comID, data, com_num, 0));

        wait.WaitOne(timeOut);

        return getWaitList(com_num);
      }
      catch (Exception e)
      {
        Error.AddError(e);
        return answerCommand;
      }
    }

    public virtual void Close()
    {
      try
      {
        // Dropping buffered bytes keeps a partial frame from being joined to data from a later
        // connection.
        Interlocked.Exchange(ref readData, new byte[0]); 

        closeWorkSocket();
      }
      catch(Exception e)
      {
        Error.AddError(e);
      }
    }


    /// <summary>
    /// Answer starts as the default answer and is replaced by setWaitAnswer; TimeOutTick is in sw
    /// ticks.
    /// </summary>
    class WaitComItem
    {
      public int ComNum;
      public byte[] Answer;
      public long TimeOutTick;
      public AutoResetEvent WaitEvent;
    };

    //wait command section
    Queue< WaitComItem > waitPool = new Queue< WaitComItem >();
    object waitLocker = new object();

    /// <summary>
    /// For example, t_out = 500 with Frequency 10,000,000 adds 5,000,000 ticks; the product is
    /// computed as a long.
    /// </summary>
    private WaitComItem waitNew(byte[] answ, AutoResetEvent waitEvent, int num, int t_out)
    {
      lock (waitLocker)
      {
        if (waitPool.Count > 0)
        {
          var item = waitPool.Dequeue();
          item.Answer = answ;
          item.ComNum = num;
          item.WaitEvent = waitEvent;
          // t_out is in ms, turned into Stopwatch ticks.
          item.TimeOutTick = sw.ElapsedTicks + t_out * Stopwatch.Frequency / 1000;
          return item;
        }
      }

      return new WaitComItem()
      {
        Answer = answ,
        ComNum = num,
        WaitEvent = waitEvent,
        TimeOutTick = sw.ElapsedTicks + t_out * Stopwatch.Frequency / 1000
      };
    }

    /// <summary>
    /// The item must already be out of waitList, since it goes straight back to the pool for reuse.
    /// </summary>
    private void waitFree(WaitComItem item)
    {
      Interlocked.Exchange(ref item.Answer, null);
      Interlocked.Exchange(ref item.WaitEvent, null);
      Interlocked.Exchange(ref item.ComNum, 0);
      Interlocked.Exchange(ref item.TimeOutTick, 0);
      item.Answer = null;

      lock (waitLocker)
      {
        waitPool.Enqueue(item);
      }
    }

    /// <summary>
    /// Keyed by command number; registering a number that is already present replaces the older
    /// entry.
    /// </summary>
    Dictionary<int, WaitComItem> waitList = new Dictionary<int, WaitComItem>();
    object wListLocker = new object();
    System.Timers.Timer waitTimer = new System.Timers.Timer();

    private void initWaitList()
    {
      waitTimer.Interval = 100;
      waitTimer.Elapsed += onWaitTimer;
      waitTimer.Start();
    }

    bool waitStarted = false;

    /// <summary>
    /// Sets every pending event so waiting callers wake, then clears the list, so their getWaitList
    /// returns null.
    /// </summary>
    private void stopWaitList()
    {
      waitStarted = false;
      waitTimer.Enabled = false;
      lock (wListLocker)
      {
        foreach (var wl in waitList.Values)
        {
          wl.WaitEvent.Set();
          waitFree(wl);
        }

        waitList.Clear();
      }
    }

    private void onWaitTimer(object sender, ElapsedEventArgs elapsedEventArgs)
    {
      // Disabled while the handler runs so ticks don't overlap; the finally block re-enables it
      // only while waitStarted is true.
      waitTimer.Enabled = false;
      try
      {
        WaitComItem item = null;
        lock (wListLocker)
        {
              
                  foreach (var wl in waitList.Values)
                  {
                      if (wl.TimeOutTick >= sw.ElapsedTicks)
                      {
                          item = wl;
                          break;
                      }
                  }

        
        }   

        if (item != null)
        {
         
            using (BackgroundWorker worker = new BackgroundWorker())
            {
              worker.DoWork += (source, args) =>
              {
                ((WaitComItem) source).WaitEvent.Set();
              };
        
              worker.RunWorkerAsync(item);
            }
        
        }
      }
      finally
      {
        if (waitStarted)
          waitTimer.Enabled = true;
      }
    }

    private void addWaitList(byte [] answ, AutoResetEvent waitEvent, int com_num, int tout )
    {
      lock(wListLocker)
      {
        var newWait = waitNew(answ, waitEvent, com_num, tout);
        waitList[com_num] = newWait;
      }
    }

    /// <summary>
    /// Removes and recycles the entry; returns null when the number has no entry.
    /// </summary>
    private byte [] getWaitList(int com_num)
    {
      lock(wListLocker)
      {
        byte[] ret = null;
        if (waitList.ContainsKey(com_num))
        {
          WaitComItem wi = waitList[com_num];
          ret = wi.Answer;
          waitList.Remove(wi.ComNum);
          waitFree(wi);
        }

        return ret;
      }
    }

    /// <summary>
    /// An answer whose number has no entry is dropped. The event is set outside the lock so the
    /// woken caller can take wListLocker in getWaitList.
    /// </summary>
    private void setWaitAnswer(int com_num, byte [] answer)
    {
      WaitComItem wi = null;
      lock (wListLocker)
      {
        if (waitList.ContainsKey(com_num))
        {
          waitList[com_num].Answer = answer;
          wi = waitList[com_num];
        }
      }

      if (wi != null) wi.WaitEvent.Set();
    }
  }
}

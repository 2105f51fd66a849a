/*
 * Keeps a client connection to one host and port alive. Connect stores the target, resets the ping
 * ticks and starts a thread that loops while checkConnect is set. When disconnected, the thread
 * opens a socket and connects synchronously. On success it raises OnConnect, posts a receive and
 * arms the check timer. Between checks or failed attempts it waits up to 2 s on autoEvent. The 100
 * ms check timer runs CheckClient for pings and the idle close, and re-arms only while connected,
 * leaving reconnection to the thread. Close and StopCheckConnect set autoEvent so the thread
 * wakes, sees checkConnect false and exits.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace LogicEngine
{
  public class TcpClient : TcpBaseClient , IDisposable
  {
    System.Timers.Timer checkTimer = new System.Timers.Timer();
    /// <summary>
    /// Milliseconds between connection checks; setting autoEvent cuts the wait short.
    /// </summary>
    int checkConnectTime = 2000;
    AutoResetEvent autoEvent = new AutoResetEvent(false);
    private string workIP;
    private int workPort;

    public void Dispose()
    {
      Close();
      checkTimer.Dispose();
      checkTimer = null;
    }

    public TcpClient()
    {
      checkTimer.Interval = CHECK_INTERVAL;
      checkTimer.Elapsed += onCheckTimer;
    }

    public TcpClient(string ip, int port)
    {
      checkTimer.Interval = CHECK_INTERVAL;
      checkTimer.Elapsed += onCheckTimer;

      // Returns before the connection exists; the attempt runs on the connect thread.
      Connect(ip, port);
    }

    public void Connect(string ip, int port)
    {
      workIP = ip;
      workPort = port;
      // Fresh ticks keep CheckClient from judging the new connection by old timestamps and closing
      // it at once.
      Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
      Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
      StartCheckConnect();
    }

    /// <summary>
    /// Disabled while running and re-enabled only when still connected, so after a drop the timer
    /// stays off until the connect thread arms it again.
    /// </summary>
    private void onCheckTimer(object sender, ElapsedEventArgs elapsedEventArgs)
    {
      checkTimer.Enabled = false;
      try
      {
        CheckClient();
      }
      finally
      {
        if(Connected) checkTimer.Enabled = true;
      }
    }

    /// <summary>
    /// The connect loop is stopped before the socket is closed, so it does not reconnect right
    /// afterwards.
    /// </summary>
    public override void Close()
    {
      try
      {
          StopCheckConnect();
        checkTimer.Enabled = false;
          checkConnect = false;
          autoEvent.Set();
          conThread = null;
        base.Close();
      }
      catch(Exception e)
      {
        Error.AddError(e);
      }
    }

    private const int CHECK_INTERVAL = 100;
    private Thread conThread = null;
    private bool   checkConnect = false;
    /// <summary>
    /// Set during an attempt so the loop does not start a second one.
    /// </summary>
    private bool   threadConnecting = false;
    
    public void StopCheckConnect()
    {
        checkConnect = false;
        // The connect thread ends by itself once woken with checkConnect false.
        autoEvent.Set();
    }
    
    public void StartCheckConnect()
    {
        conThread = new Thread(new ParameterizedThreadStart(onConnectThread));
        checkConnect = true;
        conThread.Start();
    }
    
    private void onConnectThread(object o)
    {
          while (checkConnect)
          {
            if (!Connected && !threadConnecting)
            {
                  try
                  {
                    threadConnecting = true;
                    // Clearing the buffer keeps bytes from the previous connection out of the new
                    // stream.
                    Interlocked.Exchange(ref readData, new byte[0]);
                    closeWorkSocket();
                    bool connected;  
                    try
                    {
                    
                      workSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);         
                      workSocket.Connect(workIP, workPort);

                      connected = workSocket.Connected;

                      
                    }
                    catch (Exception e)
                    {
                        connected = false;
                        Error.AddError(e);
                        // A failed attempt waits up to 2 s before retrying; Close wakes it early.
                        autoEvent.WaitOne(checkConnectTime);
                    }

                    if (connected)
                    {
                      // The 10 s ping and 40 s idle windows start from the moment of connection.
                      Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
                      Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
                      
                      if (OnConnect != null)
                      {
                          // Raised on a worker thread, so a handler that blocks does not hold up
                          // InitRead, which posts the receive that would deliver any answer the
                          // handler waits for.
                          using (BackgroundWorker worker = new BackgroundWorker())
                          {
                            worker.DoWork += (source, args) =>
                            {
                              OnConnect();
                            };
                      
                            worker.RunWorkerAsync();
                          }
                      }
                      
                      
                      InitRead();
                      checkTimer.Enabled = true;
                    }
                    
                  threadConnecting = false;
                  }
                  catch(Exception ex)
                  {
                      threadConnecting = false;
                      Error.AddError(ex);
                      autoEvent.WaitOne(checkConnectTime);
                  }
            }else{
              // While connected, the thread only wakes every 2 s or when autoEvent is set.
              autoEvent.WaitOne(checkConnectTime);
            }
          }

    }
  }

}

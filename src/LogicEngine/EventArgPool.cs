/*
 * Keeps a lock-protected queue of reusable SocketAsyncEventArgs so sockets need not allocate one
 * per send or receive. Each object is created with the pool's completion handler already attached.
 * New(data) fills an object with a private copy of the bytes, while a newly built object from
 * New() gets an 8192-byte receive buffer. Free returns an object with its buffer kept, and
 * FreeData returns it with its buffer removed. Close disposes whatever is queued at that moment.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace LogicEngine
{
  public class TPEventArg : SocketAsyncEventArgs
  {
    /// <summary>
    /// The array that is also set as the socket buffer, so completion handlers can reach the bytes
    /// through it.
    /// </summary>
    public byte[] Data;
  }

  public class EventArgPool
  {
    /// <summary>
    /// Subscribed to Completed only when an object is built; pooled objects keep the subscription,
    /// so reuse does not subscribe twice.
    /// </summary>
    EventHandler<SocketAsyncEventArgs> onEvent;
    Queue< TPEventArg > pool = new Queue< TPEventArg >();
    object poolLocker = new object();

    public EventArgPool(EventHandler<SocketAsyncEventArgs> exec)
    {
      onEvent = exec;
    }

    /// <summary>
    /// Keeps the buffer in place, which suits receive objects that are reused with the same array.
    /// </summary>
    public void Free(TPEventArg arg)
    {
      lock(poolLocker) pool.Enqueue(arg);
    }

    /// <summary>
    /// Drops the buffer because New(data) gives every reused object a fresh array of the data's
    /// length.
    /// </summary>
    public void FreeData(TPEventArg arg)
    {
      lock (poolLocker)
      {
        arg.Data = null;        
        arg.SetBuffer(null, 0 , 0);
        pool.Enqueue(arg);
      }
    }

    public TPEventArg New(byte[] data)
    {
      TPEventArg eventArg;

      lock (poolLocker)
      {
        if (pool.Count > 0)
        {
          eventArg = pool.Dequeue();
          eventArg.Data = new byte[data.Length];
          // The bytes are copied, so the caller may reuse its array while the send is pending; for
          // example, 30 bytes give a 30-byte buffer with offset 0 and count 30.
          Array.Copy(data, eventArg.Data, eventArg.Data.Length);
          eventArg.SetBuffer(eventArg.Data, 0, eventArg.Data.Length);
          return eventArg;
        }
      }


      eventArg = new TPEventArg();
      eventArg.Completed += onEvent;
      eventArg.Data = new byte[data.Length];
      Array.Copy(data, eventArg.Data, eventArg.Data.Length);
      eventArg.SetBuffer(eventArg.Data, 0, eventArg.Data.Length);

      return eventArg;
    }

    /// <summary>
    /// A queued object is returned exactly as it was freed, buffer included.
    /// </summary>
    public TPEventArg New()
    {
      TPEventArg eventArg;
      lock (poolLocker)
      {
        if (pool.Count > 0)
        {
          eventArg = pool.Dequeue();
          return eventArg;
        }
      }

      eventArg = new TPEventArg();
      eventArg.Completed += onEvent;
      eventArg.Data = new byte[8192];
      eventArg.SetBuffer(eventArg.Data, 0, eventArg.Data.Length);

      return eventArg;
    }

    /// <summary>
    /// Only objects sitting in the queue are disposed; objects still out in use are untouched. Each
    /// one is unhooked and disposed in its own try, so one failure is logged and the rest are still
    /// disposed.
    /// </summary>
    public void Close()
    {
      try
      {
        lock(poolLocker)
        {
          if (pool.Count > 0)
          {
            TPEventArg []args = pool.ToArray(); 
            for(int i=0; i < args.Length; i++)
            {
              if (args[i] != null)
              {
                try
                {
                  args[i].Data = null;
                  args[i].Completed -= onEvent;
                  args[i].SetBuffer(null, 0, 0);
                  args[i].Dispose();
                  args[i] = null;
                }
                catch (Exception e)
                {
                  Error.AddError(e);
                }
              }
            }

            pool.Clear();
          }
        }
      }
      catch (Exception e)
      {
        Error.AddError(e);
      }
    }
  }
}

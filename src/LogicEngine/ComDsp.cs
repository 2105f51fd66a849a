/*
 * Keeps a process-wide table of command handlers keyed by command id and routes commands to them.
 * Raw messages carry the id in their first four bytes. The handler registered for that id both
 * decodes the bytes into a command and executes it. All table access goes through listLocker,
 * while decoding and execution in ExecuteCommand happen after the lock is released.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
public static class ComDsp
{
    public static Dictionary<int, ITPCommand> ComList = new Dictionary<int, ITPCommand>();
    public static object listLocker = new object();

    public static bool Exists(int id)
    {
        lock (listLocker)
        {
            return ComList.ContainsKey(id);
        }
    }

    public static void AddCom(ITPCommand com)
    {
        lock (listLocker)
        {
            // A second registration with the same CommandID replaces the earlier handler.
            ComList[com.CommandID] = com;
        }
    }

    public static void RemoveCom(int id)
    {
        lock (listLocker)
        {
            ComList.Remove(id);
        }
    }

    public static ITPCommand DeserializeCommand(byte[] data)
    {
        // BitConverter reads in the machine's byte order and throws if data holds fewer than four
        // bytes.
        int ComNum = BitConverter.ToInt32(data, 0);
        lock (listLocker)
        {
            if (ComList.TryGetValue(ComNum, out var com))
            {
                return com.Deserialize(data);
            }
        }
        return null;
    }

    public static void ExecuteCommand(ITPCommand command, ITPConnection client = null)
    {
        ITPCommand handler;
        lock (listLocker)
        {
            // Only the lookup is locked; the handler runs outside the lock, so other threads can
            // register or dispatch while it executes.
            ComList.TryGetValue(command.CommandID, out handler);
        }
        
        if (handler != null)
        {
            if (command.Client == null) command.Client = client;
            handler.ExecuteCommand(command);
        }
    }
    /// <summary>
    /// The decoded command always takes client as its Client, whereas the overload above keeps an
    /// existing Client. It returns null when the id is not registered.
    /// </summary>
    public static ITPCommand ExecuteCommand(byte[] data, int comNum = 0, ITPConnection client = null)
    {
        int id = BitConverter.ToInt32(data, 0);
        ITPCommand command, handler;
        lock (listLocker)
        {
            ComList.TryGetValue(id, out handler);
        }

        if (handler != null)
        {
            command = handler.Deserialize(data);
            command.Client = client;
            command.Sequence = comNum;
            handler.ExecuteCommand(command);
            return command;
        }
        return null;
    }
} // ComDsp
}

/*
 * Runs one UDP endpoint and tracks each remote peer as a pooled UdpUser, found by address and
 * port. Incoming packets go through onRead, which binds or refreshes the sender's user, handles
 * confirmations, checks sequence order and executes commands through ComDsp, optionally relaying
 * them to the other peers. A one-second timer moves silent peers from active to draining and then
 * to free, after which GetFreeUser can hand them to a new sender. Use holds the shared state: 0
 * free, 1 active, 2 draining, and only active users receive or match packets. Start must run
 * before anything is received.
 */
using System.Collections.Generic;
using System.Net;
using System;
using System.Timers;

namespace LogicEngine
{
    public static class UdpComServer
    {
        public static Action<string> OnLog = null;
        private static UDPServer server = new UDPServer();


        /// <summary>
        /// DateTime ticks are 100 ns each. CheckUser marks an active user as draining after this
        /// much silence.
        /// </summary>
        static long FREE_INTERVAL = 1000000000L; //100s
        /// <summary>
        /// Further silence a draining user must see before it is cleared and made free.
        /// </summary>
        static long FREE_INTERVAL2 = 100000000L; //10s

        /// <summary>
        /// Returns a copy of the pool taken under the lock, so callers iterate without holding the
        /// lock and do not see users added afterwards.
        /// </summary>
        public static UdpUser[] AllUsers
        {
            get
            {
                lock (clientListLocker)
                {
                    return clientPool.ToArray();
                }
            }
        }

        /// <summary>
        /// Guards clientPool. Entries are only ever added; users are recycled through Use rather
        /// than removed.
        /// </summary>
        private static object clientListLocker = new object();
        private static List<UdpUser> clientPool = new List<UdpUser>();

        /// <summary>
        /// Claims the first user whose Use is 0 by atomically setting it to 1, so two threads
        /// cannot take the same user. When none is free, it creates a user already marked active
        /// and adds it to the pool.
        /// </summary>
        private static UdpUser GetFreeUser
        {
            get
            {
                var users = AllUsers;
                for (int i = 0; i < users.Length; ++i)
                {
                    if (System.Threading.Interlocked.CompareExchange(ref users[i].Use, 1, 0) == 0)// i.e. user.Use == 0) // not used
                    {
                        return users[i];
                    }
                }
                UdpUser newUser = new UdpUser() { Use = 1 };
                lock (clientListLocker)
                {
                    clientPool.Add(newUser);
                }
                return newUser;
            }
        }

        public static UDPConfirm Confirm = new UDPConfirm();

        /// <summary>
        /// Accepts comSeq only if it is newer than lastSeq. When a positive lastSeq meets a
        /// negative comSeq, the counter may have wrapped, so the unchecked difference decides:
        /// lastSeq 2147483647 and comSeq -2147483648 differ by 1 and pass, while lastSeq 5 and
        /// comSeq -3 give -8 and fail. With lastSeq 0, any positive sequence passes.
        /// </summary>
        private static bool checkSequence(int lastSeq, int comSeq)
        {
            if (lastSeq > 0 && comSeq < 0)
            {
                return unchecked(comSeq - lastSeq) > 0;
            }
            return (comSeq > lastSeq);
        }

        /// <summary>
        /// Two-step expiry. An active user silent for over FREE_INTERVAL becomes draining and has
        /// its ping time reset; a draining user silent for a further FREE_INTERVAL2 is cleared and
        /// made free. Draining users no longer match incoming packets, so a peer that returns in
        /// that window is bound to a different user.
        /// </summary>
        private static void CheckUser(UdpUser user)
        {
            if (user.Use == 1) // Free
            {
                if (DateTime.Now.Ticks - user.LastPingTick > FREE_INTERVAL)
                {
                    System.Threading.Interlocked.Exchange(ref user.LastPingTick, DateTime.Now.Ticks);
                    System.Threading.Interlocked.Exchange(ref user.Use, 2);
                }
            }
            else if (user.Use == 2) // State Free
            {
                if (DateTime.Now.Ticks - user.LastPingTick > FREE_INTERVAL2)
                {
                    // Clear runs before Use returns to 0, so GetFreeUser never hands out a user
                    // that still holds old state.
                    user.Clear();
                    System.Threading.Interlocked.Exchange(ref user.Use, 0);
                }
            }
        }

        /// <summary>
        /// The read handler is set before the server starts, so no packet arrives without it. The
        /// check timer then sweeps the users every second.
        /// </summary>
        public static void Start(string ip, int port)
        {
            server.OnRead = onRead;
            server.Start(ip, port);

            checkTimer = new Timer();
            checkTimer.Interval = 1000;
            checkTimer.Elapsed += onCheckTimer;
            checkTimer.Start();
        }

        private static Timer checkTimer;

        /// <summary>
        /// Sends com to every active user, building a separate packet for each. Its sequence comes
        /// from the command's counter when SelfSequence is set, otherwise from that user's counter.
        /// The flags byte mirrors the command's properties.
        /// </summary>
        public static void SendCommand(ITPCommand com)
        {
            EComFlag flags = EComFlag.None;
            if (com.SelfSequence)
                flags |= EComFlag.SelfSequence;
            if (com.Async)
                flags |= EComFlag.Async;
            if (com.NeedConfirm)
                flags |= EComFlag.ComConfirm;
            if (com.SendAll)
                flags |= EComFlag.SendAll;

            int sequence;
            var users = AllUsers;
            for (int i = 0; i < users.Length; ++i)
            {
                if (users[i].Use == 1 && users[i].Server != null)
                {
                    if (com.SelfSequence)
                        sequence = com.GetNewSequence;
                    else
                        sequence = users[i].GetNewSequence;

                    byte[] b = UdpProtocol.BuildData(flags, sequence, com);
                    users[i].Server.Send(users[i].Addr, b);
                }
            }
        }

        /// <summary>
        /// Relays b to every active user except the one at addr, comparing address text and port.
        /// onRead uses it to forward a packet to everyone but its sender.
        /// </summary>
        public static void SendData(byte[] b, IPEndPoint addr)
        {
            var users = AllUsers;
            for (int i = 0; i < users.Length; ++i)
            {
                if (users[i].Use == 1 && users[i].Server != null)
                {
                    if (users[i].Addr.Address.ToString() != addr.Address.ToString() || users[i].Addr.Port != addr.Port)
                        users[i].Server.Send(users[i].Addr, b);
                }
            }
        }

        /// <summary>
        /// Sends b only to the active user at addr and stops at the first match; nothing is sent if
        /// that peer is not active. The argument order is what separates this overload from the
        /// relay above.
        /// </summary>
        public static void SendData(IPEndPoint addr, byte[] b)
        {
            var users = AllUsers;
            for (int i = 0; i < users.Length; ++i)
            {
                if (users[i].Use == 1 && users[i].Server != null)
                {
                    if (users[i].Addr.Address.ToString() == addr.Address.ToString() && users[i].Addr.Port == addr.Port)
                    {
                        users[i].Server.Send(users[i].Addr, b);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the sender among active users by address and port and refreshes its ping time.
        /// An unknown sender claims a free user, with the claim time as its ConnectionID. A call
        /// with null data only does this binding and refresh.
        /// </summary>
        private static unsafe void onRead(UDPServer srv, IPEndPoint addr, byte[] data)
        {
            UdpUser user = null;
            var users = AllUsers;
            for (int i = 0; i < users.Length; ++i)
            {
                if (users[i].Use == 1 && users[i].Addr != null)
                {
                    if (users[i].Addr.Address.ToString() == addr.Address.ToString() && users[i].Addr.Port == addr.Port)
                    {
                        user = users[i];
                        user.LastPingTick = DateTime.Now.Ticks;
                        break;
                    }
                }
            }

            if (user == null)
            {
                user = GetFreeUser;
                user.LastPingTick = DateTime.Now.Ticks;
                user.ConnectionID = user.LastPingTick;
                user.Server = srv;
                user.Addr = addr;
            }
            if (data == null)
                return;

            UdpComData info = new UdpComData(data);
            if (OnLog != null)
            {
                // The flag digits in the log are, in order: kind (1 command, 2 confirmation),
                // confirmation requested, self sequence, async and send-all.
                string kind = info.IsCommand ? "1" : (info.IsConfirm ? "2" : "0");
                string needConfirm = info.IsNeedConfirm ? "1" : "0";
                string selfSequence = info.IsSelfSequence ? "1" : "0";
                string isAsync = info.IsAsync ? "1" : "0";
                string sendAll = info.IsSendAll ? "1" : "0";
                string length = data.Length.ToString("000");
                OnLog($"Server: Received data length = {length} Flags = {kind}{needConfirm}{selfSequence}{isAsync}{sendAll} Sequence = {info.Sequence} ComID = {info.ComID} ID = {info.ID}");
            }


            // A confirmation only clears the pending entry in Confirm, found by the packet's ID
            // (the long read from bytes 1–8, which spans both sequence and ComID). Nothing is
            // executed.
            if (info.IsConfirm == true)
            {
                Confirm.DelConfirm(info.ID);
                if (OnLog != null)
                    OnLog($"Server: Command Confirmation ComID = {info.ComID}");

            }
            else
            {
                // The confirmation goes out before any sequence check, so even a packet later
                // dropped as out of order is acknowledged.
                if (info.IsNeedConfirm == true)
                {
                    SendData(user.Addr, UdpProtocol.BuildConfirmation(info.ComID, info.Sequence));
                    if (OnLog != null)
                        OnLog($"Server: Need Confirm for ComID = {info.ComID} Sequence = {info.Sequence} sended.");
                }
                // Strips the 5-byte header. Null means the packet had no body, and it is reported
                // as garbage.
                byte[] comBytes = UdpProtocol.GetCommand(data);
                if (comBytes != null)
                {
                    // Async
                    if (info.IsAsync == true)
                    {
                        // Async commands skip every sequence check and run once for each packet
                        // received.
                        ITPCommand com = ComDsp.DeserializeCommand(comBytes);
                        if (OnLog != null)
                            OnLog("Server: Command " + com.CommandName + " received ");
                        com.Client = user;

                        if (info.IsSendAll == true)
                        {
                            // Before relaying, bytes 1–4 of the received buffer are overwritten in
                            // place with a new sequence from the command. That same buffer then
                            // goes to every other active user.
                            int newsec = com.GetNewSequence;
                            fixed (byte* p = &data[1])
                            {
                                *(int*)p = newsec;
                            }
                            SendData(data, addr);
                            if (OnLog != null)
                                OnLog("Server: Command " + com.CommandName + " Sendeed to All Users in group.");
                        }
                        ComDsp.ExecuteCommand(com, null);
                        if (OnLog != null)
                            OnLog("Server: Command " + com.CommandName + " Async executed.");
                    }
                    // ComSequence
                    else if (info.IsSelfSequence == true)
                    {
                        ITPCommand com = ComDsp.DeserializeCommand(comBytes);
                        com.Client = user;

                        // Ordering is per command: the packet must be newer than the command's
                        // LastSequence, which is stored before the command executes.
                        if (checkSequence(com.LastSequence, info.Sequence))
                        {
                            if (info.IsSendAll == true)
                            {
                                int newsec = com.GetNewSequence;
                                fixed (byte* p = &data[1])
                                {
                                    *(int*)p = newsec;
                                }
                                SendData(data, addr);
                                if (OnLog != null)
                                    OnLog("Server: Command " + com.CommandName + " Sendeed to All Users in group.");
                            }
                            com.LastSequence = info.Sequence;
                            ComDsp.ExecuteCommand(com, null);

                            if (OnLog != null)
                                OnLog("Server: Command " + com.CommandName + " ComSequence executed.");
                        }
                        else
                        {
                            if (OnLog != null)
                                OnLog("Server: Command " + com.CommandName + " Failed ComSequence <= LastSequence. " + info.Sequence + " <= " + com.LastSequence);
                        }
                    }
                    else// ServerSequence
                    {
                        // Ordering is per sender: the packet must be newer than this user's
                        // LastSequence, which is updated before relaying and execution.
                        if (checkSequence(user.LastSequence, info.Sequence))
                        {
                            user.LastSequence = info.Sequence;

                            if (info.IsSendAll == true)
                            {
                                for (int i = 0; i < users.Length; ++i)
                                {
                                    if (users[i].Use == 1 && users[i].Server != null && (users[i].Addr.Address.ToString() != addr.Address.ToString() || users[i].Addr.Port != addr.Port))
                                    {
                                        // Every user keeps its own outgoing counter, so each
                                        // recipient gets its own copy stamped with that user's
                                        // next sequence instead of one shared buffer.
                                        byte[] userData = (byte[])data.Clone();
                                        int newsec = users[i].GetNewSequence;
                                        fixed (byte* p = &userData[1])
                                        {
                                            *(int*)p = newsec;
                                        }
                                        users[i].Server.Send(users[i].Addr, userData);
                                    }
                                }
                                if (OnLog != null)
                                    OnLog("Server: Command Sended to All Users in group.");
                            }

                            ITPCommand com = ComDsp.DeserializeCommand(comBytes);
                            com.Client = user;
                            ComDsp.ExecuteCommand(com, null);
                            if (OnLog != null)
                                OnLog("Server: Command " + com.CommandName + " ServerSequence executed.");
                        }
                        else
                        {
                            if (OnLog != null)
                                OnLog("Server: Command Failed ServerSequence <= LastSequence. " + info.Sequence + " <= " + user.LastSequence);
                        }
                    }
                }
                else
                {
                    Error.AddError("Garbage Data length = " + data.Length, "");
                }
            }
        }

        /// <summary>
        /// Stops the timer for the sweep and restarts it in finally, so sweeps never overlap on
        /// thread-pool threads and the timer restarts even when a sweep throws.
        /// </summary>
        private static void onCheckTimer(object sender, ElapsedEventArgs e)
        {
            checkTimer.Stop();
            try
            {
                var users = AllUsers;
                for (int i = 0; i < users.Length; ++i)
                {
                    CheckUser(users[i]);
                }
            }
            finally
            {
                checkTimer.Start();
            }
        }
    }
}

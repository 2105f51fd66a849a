/*
 * Holds the per-peer state that UdpComServer pools (the bound endpoint, outgoing and incoming
 * sequence counters, the owning server and the Use state) and sends commands to that one peer.
 * Each outgoing packet takes the next sequence from the command or from this user. A packet that
 * needs confirmation is registered with UdpComServer.Confirm before it is sent, with sendData as
 * the resend path, so the entry already exists when a confirmation returns. Clear resets the state
 * when the pool frees the user.
 */
using System.Net;
using System.Linq;
using System.Threading;
using System.Timers;

namespace LogicEngine
{
    public class UdpUser : ITPConnection
    {
        /// <summary>
        /// Unbound address until UdpComServer.onRead binds the user to a sender.
        /// </summary>
        public IPEndPoint Addr = new IPEndPoint(IPAddress.Any, 0);
        private int currNewSequence = 0;
        private int lastSequence = 0;
        /// <summary>
        /// Atomic increment, so the first sequence after creation or Clear is 1.
        /// </summary>
        public int GetNewSequence { get { return Interlocked.Increment(ref currNewSequence); } }
        /// <summary>
        /// Last accepted incoming server sequence, checked and updated in UdpComServer.onRead.
        /// </summary>
        public int LastSequence { get { return lastSequence; } set { Interlocked.Exchange(ref lastSequence, value); } }

        public long LastPingTick;
        public UDPServer Server;
        /// <summary>
        /// Pool state: 0 free, 1 active, 2 draining. UdpComServer changes it with Interlocked
        /// calls.
        /// </summary>
        public int Use;
        public long ConnectionID { get; set; } = 0;
        public long UserID { get; set; } = 0;
        public string RemoteIP { get { return Addr.Address.ToString(); } }
        public object Data { get; set; } = null;

        /// <summary>
        /// Resets everything except Addr and Use: the caller sets Use back to 0, and Addr is
        /// replaced when the user is claimed again. With Server null, both SendCommand overloads
        /// send nothing.
        /// </summary>
        public void Clear()
        {
            currNewSequence = 0;
            lastSequence = 0;
            LastPingTick = 0;
            ConnectionID = 0;
            UserID = 0;
            Data = null;
            Server = null;
        }

        public void SendCommand(ITPCommand com)
        {
            if (Server != null)
            {
                int sequence;
                if (com.SelfSequence)
                    sequence = com.GetNewSequence;
                else
                    sequence = GetNewSequence;

                EComFlag flags = EComFlag.None;
                if (com.SelfSequence)
                    flags |= EComFlag.SelfSequence;
                if (com.Async)
                    flags |= EComFlag.Async;
                if (com.NeedConfirm)
                    flags |= EComFlag.ComConfirm;
                if (com.SendAll)
                    flags |= EComFlag.SendAll;
                byte[] b = UdpProtocol.BuildData(flags, sequence, com);
                if (com.NeedConfirm)
                    UdpComServer.Confirm.AddConfirmList(com.CommandID, sequence, b, Addr, null, sendData);
                Server.Send(Addr, b);
            }
        }

        /// <summary>
        /// Uses the caller's flags instead of the command's properties. Only SelfSequence and
        /// ComConfirm change what this method does; the other flags are just written into the
        /// packet.
        /// </summary>
        public void SendCommand(ITPCommand com, EComFlag comFlags)
        {
            if (Server != null)
            {
                int sequence;
                if ((comFlags & EComFlag.SelfSequence) != 0)
                    sequence = com.GetNewSequence;
                else
                    sequence = GetNewSequence;
                byte[] b = UdpProtocol.BuildData(comFlags, sequence, com);
                if (comFlags.HasFlag(EComFlag.ComConfirm))
                    UdpComServer.Confirm.AddConfirmList(com.CommandID, sequence, b, Addr, null, sendData);
                Server.Send(Addr, b);
            }
        }

        /// <summary>
        /// Resend callback for Confirm. It uses whatever Server the user has at the time of the
        /// call.
        /// </summary>
        private void sendData(IPEndPoint addr, byte[] data)
        {
            Server.Send(addr, data);
        }

        public void SendAnswer(ITPCommand com, int comSequence)
        {
        }

        public ITPCommand SendRequest(ITPCommand data, int timeOut, ITPCommand answerCommand)
        {
            return null;
        }
    }
}

/*
 * Acts as the client side of a UDP command channel: outgoing commands get a sequence number, are
 * packed with their flags and sent, and those wanting confirmation are first registered with a
 * confirm tracker together with the Send method. Incoming datagrams arrive through the base
 * class's OnRead hook and are parsed. A confirmation is sent back when one is asked for, and the
 * command then goes to OnCommand unless its sequence number is not newer than the last one
 * accepted. Confirmation packets only clear their tracker entry. The send counter is static, so
 * all instances draw from one stream, while the last received number is kept per connection.
 */
using System;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Client network
    /// </summary>
    public class UdpComClient : UDPClient, ITPConnection
    {
        /// <summary>
        /// Tracks packets sent with ComConfirm; entries are added in SendCommand and removed in
        /// onRead when a confirmation packet arrives.
        /// </summary>
        private UDPConfirm confirm = new UDPConfirm();

        public UdpComClient(string address, int port) :
            base(address, port)
        {
            // Uses the local creation time in ticks as the connection number; the server plays no
            // part in it.
            ConnectionID = DateTime.Now.Ticks;
            // Routes every datagram received by the base class into onRead.
            OnRead = this.onRead;
        }

        /// <summary>
        /// Cобытие для логов
        /// </summary>
        public Action<string> OnLog;

        /// <summary>
        /// Событие забора комманд с сервера
        /// </summary>
        public Action<ITPCommand> OnCommand;

        /// <summary>
        /// Новый номер последовательности для команды
        /// </summary>
        private static int currNewSequence = 0;
        /// <summary>
        /// Последняя полученная команда
        /// </summary>
        private int lastSequence = 0;

        /// <summary>
        /// Новый номер последовательности для команды atomic
        /// </summary>
        public int GetNewSequence
        {
            get
            {
                // The counter is static, so every client instance shares it. Interlocked.Increment
                // gives each concurrent caller a distinct value, starting at 1, and wraps from
                // int.MaxValue to int.MinValue, the wrap that checkSequence accepts as newer.
                return Interlocked.Increment(ref currNewSequence);
            }

        }

        /// <summary>
        /// Последняя полученная команда atomic
        /// </summary>
        public int LastSequence
        {
            // Writes are atomic through Interlocked.Exchange, while reads are a plain field read.
            set { Interlocked.Exchange(ref lastSequence, value); }
            get { return lastSequence; }
        }

        /// <summary>
        ///  номер коннекта с клиентом
        /// </summary>
        public long ConnectionID { get; set; } = 0;

        /// <summary>
        /// номер юзера на клиенте
        /// </summary>
        public long UserID { get; set; } = 0;

        /// <summary>
        // ip серкера
        /// </summary>
        public string RemoteIP
        {
            // Taken from the endpoint held in the base class's serverAddr.
            get { return serverAddr.Address.ToString(); }
        }

        /// <summary>
        /// Инициализация данных для подключения
        /// </summary> 
        public object Data { get; set; } = null;

        /// <summary>
        /// Decides whether an incoming sequence number is newer than the last accepted one.
        /// Normally this is a plain greater-than: with last 5, incoming 7 gives true and incoming 5
        /// gives false, so duplicates are dropped. A positive last value with a negative incoming
        /// one counts as a counter wrap and is accepted, e.g. last int.MaxValue and incoming
        /// int.MinValue.
        /// </summary>
        private bool checkSequence(int lastSeq, int comSeq)
        {
            if (lastSeq > 0 && comSeq < 0)
            {
                int lastPart = int.MaxValue - lastSeq;
                int currPart = Math.Abs(int.MinValue - comSeq);
                // The wrapped value lies lastPart + currPart + 1 steps after lastSeq, so it is newer.
                return true;
            }
            return comSeq > lastSeq;
        }

        private void onRead(byte[] data)
        {
            // A null buffer is ignored without logging or error.
            if (data == null)
                return;

            UdpComData serverData = new UdpComData(data);
            if (OnLog != null)
            {
                // Builds a five-digit flag string. The first digit is 1 for a command, 2 for a
                // confirmation and 0 otherwise, followed by one digit each for need-confirm,
                // self-sequence, async and send-all; e.g. a command needing confirmation that is
                // async gives 11010.
                string logFlagsInfo =
                    (serverData.IsCommand ? "1" : (serverData.IsConfirm ? "2" : "0")) +
                    (serverData.IsNeedConfirm ? "1" : "0") +
                    (serverData.IsSelfSequence ? "1" : "0") +
                    (serverData.IsAsync ? "1" : "0") +
                    (serverData.IsSendAll ? "1" : "0");

                // Pads the length to three digits, e.g. 42 becomes 042.
                string logLegth = data.Length.ToString("000");

                OnLog($"Client: Received data length = {logLegth} Flags = {logFlagsInfo} Sequence = {serverData.Sequence} ComID = {serverData.ComID} ID = {serverData.ID}");
            }
            if (serverData.IsConfirm)
            {
                // A confirmation carries no command, so once its pending entry is cleared
                // processing stops here.
                confirm.DelConfirm(serverData.ID);
                if (OnLog != null)
                    OnLog($"Client: Command Confirmation ComID = {serverData.ComID}");
                return;
            }
            else if (serverData.IsNeedConfirm)
            {
                // The confirmation goes out before the sequence checks below, so even a duplicate
                // or stale command is acknowledged.
                Send(UdpProtocol.BuildConfirmation(serverData.ComID, serverData.Sequence));
                if (OnLog != null)
                    OnLog($"Client: Need Confirm for ComID = {serverData.ComID} Sequence = {serverData.Sequence} sended.");
            }

            // A null result means the payload holds no command, and it is reported as garbage at
            // the end.
            byte[] com = UdpProtocol.GetCommand(data);
            if (com != null)
            {
                ITPCommand comDeserialize = ComDsp.DeserializeCommand(com);
                if (OnLog != null)
                {
                    OnLog($"Client: Command " + comDeserialize.CommandName + " received ");
                }
                // Async commands skip every sequence check, so they are delivered even when
                // duplicated or out of order.
                if (serverData.IsAsync)
                {
                    comDeserialize.Client = this;
                    if (OnCommand != null)
                    {
                        OnCommand(comDeserialize);

                    }
                    if (OnLog != null)
                    {
                        OnLog($"Client: Command " + comDeserialize.CommandName + " Async executed.");
                    }
                }
                else if (serverData.IsSelfSequence)
                {
                    // Self-sequenced commands are compared with the deserialized command's own
                    // LastSequence rather than this connection's value.
                    if (checkSequence(comDeserialize.LastSequence, serverData.Sequence))
                    {
                        comDeserialize.LastSequence = serverData.Sequence;
                        comDeserialize.Client = this;

                        if (OnCommand != null)
                        {
                            OnCommand(comDeserialize);

                        }
                        if (OnLog != null)
                        {
                            OnLog($"Client: Command " + comDeserialize.CommandName + " ComSequence executed.");
                        }
                    }
                    else if (OnLog != null)
                    {
                        OnLog($"Client: Command {comDeserialize.CommandName } Failed ComSequence <= LastSequence. {serverData.Sequence} <= {comDeserialize.LastSequence}");
                    }
                }
                else if (checkSequence(LastSequence, serverData.Sequence))
                {
                    // All other commands share the connection-wide LastSequence, so once a number
                    // is accepted every lower one is rejected, whatever the command type.
                    LastSequence = serverData.Sequence;
                    comDeserialize.Client = this;

                    if (OnCommand != null)
                    {
                        OnCommand(comDeserialize);

                    }
                    if (OnLog != null)
                    {
                        OnLog($"Client: Command " + comDeserialize.CommandName + " ReceivedSequence executed.");
                    }

                }
                else if (OnLog != null)
                {
                    OnLog($"Client: Command {comDeserialize.CommandName} Failed ReceivedSequence <= LastSequence. {serverData.Sequence} <= {LastSequence}");
                }

            }
            else
            {
                // Payloads without a command are reported through Error rather than OnLog.
                Error.AddError("Garbage Data length = " + data.Length, "");
            }
        }

        #region ITPConnection Members

        /// <summary>
        /// Отсыл команды серверу
        /// </summary>
        /// <param name="com">Команда</param>
        /// <param name="flags">Флаги команды</param>
        public void SendCommand(ITPCommand com, EComFlag flags)
        {
            int sequenсe;

            // SelfSequence numbers come from the command's own counter, and all others from the
            // static counter shared by every client.
            if ((flags & EComFlag.SelfSequence) != 0)
            {
                sequenсe = com.GetNewSequence;
            }
            else
            {
                sequenсe = GetNewSequence;
            }

            byte[] data = UdpProtocol.BuildData(flags, sequenсe, com);

            // The packet is registered before it is sent, so the entry already exists when a
            // confirmation returns; the built bytes and Send are handed to the tracker.
            if (flags.HasFlag(EComFlag.ComConfirm))
                confirm.AddConfirmList(com.CommandID, sequenсe, data, null, Send, null);

            Send(data);
        }

        public void SendCommand(ITPCommand com)
        {
            // Derives the flags for the other overload from the command's own properties, e.g.
            // NeedConfirm together with Async gives ComConfirm | Async.
            EComFlag flags = EComFlag.None;

            if (com.NeedConfirm)
                flags |= EComFlag.ComConfirm;

            if (com.SelfSequence)
                flags |= EComFlag.SelfSequence;

            if (com.Async)
                flags |= EComFlag.Async;

            if (com.SendAll)
                flags |= EComFlag.SendAll;

            SendCommand(com, flags);
        }

        /// <summary>
        /// Отправка ответа на команду
        /// </summary>
        /// <param name="com">Ответ</param>
        /// <param name="comNum">Номер команды для ответа</param>
        public void SendAnswer(ITPCommand com, int comNum)
        {
        }

        /// <summary>
        /// Отсыл команды и ожидание ответа
        /// </summary>
        /// <param name="data">Данные для отсылки</param>
        /// <param name="timeOut">Время ожидания в секундах 0 - без ограничений</param>
        /// <param name="answerCommand">Команду ответа(если null - до первой пришедшей)</param>
        /// <returns>Данные ответа</returns>
        public ITPCommand SendRequest(ITPCommand data, int timeOut, ITPCommand answerCommand)
        {
            return null;
        }

        #endregion ITPConnection Members
    }
}

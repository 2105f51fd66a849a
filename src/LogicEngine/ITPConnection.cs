namespace LogicEngine
{
    /// <summary>
    /// A link commands are sent over: a TCP client or server slot, the UDP client, or a UDP user
    /// on the server.
    /// </summary>
    public interface ITPConnection
    {
        long ConnectionID { get; set; }
        long UserID { get; set; }
        string RemoteIP { get; }
        object Data { get; set; }

        void SendCommand(ITPCommand com);
        void SendCommand(ITPCommand com, EComFlag comFlags);
        void SendAnswer(ITPCommand com, int comNum);
        ITPCommand SendRequest(ITPCommand com, int timeOut, ITPCommand answerCommand);
    }
}

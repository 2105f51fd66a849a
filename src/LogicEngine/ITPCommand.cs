namespace LogicEngine
{
    /// <summary>
    /// A command of the TCP/UDP library. A registered instance (ComDsp.AddCom) is the prototype
    /// for its CommandID: it decodes received bytes into a new command and executes it.
    /// Serialize() starts with the 4-byte CommandID, which ComDsp and UdpComData read first.
    /// </summary>
    public interface ITPCommand
    {
        int CommandID { get; }
        string CommandName { get; }

        /// <summary>
        /// The connection the command came from (set on receive) and answers go to.
        /// </summary>
        ITPConnection Client { get; set; }

        /// <summary>
        /// Number of the received frame (TCP request number), used to answer through SendAnswer.
        /// </summary>
        int Sequence { get; set; }

        /// <summary>
        /// The command's own sequence counter, used when SelfSequence is set.
        /// </summary>
        int GetNewSequence { get; }
        int LastSequence { get; set; }

        bool NeedConfirm { get; }
        bool SelfSequence { get; }
        bool Async { get; }
        bool SendAll { get; }

        byte[] Serialize();
        ITPCommand Deserialize(byte[] data);
        void ExecuteCommand(ITPCommand com);
    }
}

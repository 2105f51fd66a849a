using TinyMessenger;

/// <summary>
/// Sent by GameLogic for every command it runs: once before the command executes (Executed
/// false) and once after (Executed true). Sender is the command.
/// </summary>
public class LogicCommandMessage : ITinyMessage
{
    public object Sender { get; }
    public bool Executed { get; }

    public LogicCommandMessage(object sender, bool executed)
    {
        Sender = sender;
        Executed = executed;
    }
}

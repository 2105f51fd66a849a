namespace LogicEngine
{
    /// <summary>
    /// Diagnostic log of the game logic (loot rolls, face generation); goes to the Error.OnLog hook.
    /// </summary>
    public static class Log
    {
        public static void AddLog(string message)
        {
            Error.AddLog(message);
        }
    }
}

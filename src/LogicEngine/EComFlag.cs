using System;

namespace LogicEngine
{
    /// <summary>
    /// Flags byte at the start of a UDP datagram. TypeConfirm is 1, the value BuildConfirmation
    /// writes.
    /// </summary>
    [Flags]
    public enum EComFlag : byte
    {
        None = 0,
        TypeConfirm = 1,
        ComConfirm = 2,
        SelfSequence = 4,
        Async = 8,
        SendAll = 16
    }
}

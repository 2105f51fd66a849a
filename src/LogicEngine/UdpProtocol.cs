/*
 * Defines the packet layout shared by sender and receiver. Byte 0 holds the flag bits and bytes
 * 1–4 a sequence number; the rest is either a serialized command or, for confirmations, a ComID.
 * UdpProtocol writes these packets and UdpComData reads their header back. Integers are copied
 * through pointers in the machine's byte order.
 */
using System;

namespace LogicEngine
{
    /// <summary>
    /// Header view of a received packet. Any field the packet is too short to hold stays 0.
    /// </summary>
    public struct UdpComData
    {
        public bool IsCommand;
        public bool IsConfirm;
        public bool IsNeedConfirm;
        public bool IsSelfSequence;
        public bool IsSendAll;
        public bool IsAsync;
        public int Sequence;
        public int ComID;
        public long ID; // id команды или подтверждения

        public unsafe UdpComData(byte[] comData)
        {
            // Every field gets a value first because a struct constructor must assign all fields,
            // and the reads below are conditional.
            ID = 0;
            Sequence = 0;
            ComID = 0;
            // An empty packet counts as a command with no flags.
            EComFlag flags = comData.Length > 0 ? (EComFlag)comData[0] : EComFlag.None;
            IsConfirm = flags.HasFlag(EComFlag.TypeConfirm);
            IsCommand = !IsConfirm;
            IsNeedConfirm = (flags.HasFlag(EComFlag.ComConfirm));
            IsSelfSequence = flags.HasFlag(EComFlag.SelfSequence);
            IsSendAll = flags.HasFlag(EComFlag.SendAll);
            IsAsync = flags.HasFlag(EComFlag.Async);
            // ID needs 9 bytes and overlaps Sequence and ComID, reading bytes 1–8 as one long.
            if (comData.Length >= 1 + sizeof(long))
            {
                fixed (byte* p = &comData[1])
                {
                    ID = *(long*)p;
                }
            }
            if (comData.Length >= 1 + sizeof(int))
            {
                fixed (byte* p = &comData[1])
                {
                    Sequence = *(int*)p;
                }
            }

            // For a command packet, bytes 5–8 are the first bytes of the serialized command body.
            if (comData.Length >= 5 + sizeof(int))
            {
                fixed (byte* p = &comData[5])
                {
                    ComID = *(int*)p;
                }
            }
        }
    }

    public static class UdpProtocol
    {
        /// <summary>
        /// Returns the bytes after the 5-byte header as a new array, or null when data is null or
        /// has no body.
        /// </summary>
        public static byte[] GetCommand(byte[] data)
        {
            if ((data != null) && (data.Length > 5))
            {
                byte[] b = new byte[data.Length - 5];
                Array.Copy(data, 5, b, 0, b.Length);
                return b;
            }
            return null;
        }

        /// <summary>
        /// Prefixes the serialized command with the flags byte and the sequence. Flags are cast to
        /// a byte, so only flag bits below 256 survive.
        /// </summary>
        public static unsafe byte[] BuildData(EComFlag flags, int sequence, ITPCommand com)
        {
            byte[] comData = com.Serialize();

            byte[] data = new byte[comData.Length + 5];
            data[0] = (byte)flags;
            fixed (byte* p = &data[1])
            {
                *(int*)p = sequence;
            }
            Array.Copy(comData, 0, data, 5, comData.Length);

            return data;
        }

        //Size 9
        // 1b - Flags
        // 4b - Sequence
        // 4b - ComID
        public static unsafe byte[] BuildConfirmation(int comID, int sequence)
        {
            byte[] data = new byte[9];
            // Only TypeConfirm is set, which makes the receiver treat the packet as a confirmation
            // rather than a command.
            data[0] = (byte)EComFlag.TypeConfirm;
            fixed (byte* p = &data[1])
            {
                *(int*)p = sequence;
            }
            fixed (byte* p = &data[5])
            {
                *(int*)p = comID;
            }
            return data;
        }
    }
}

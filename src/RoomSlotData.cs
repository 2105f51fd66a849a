/*
 * Serializable holder for one untyped slot content value.
 */
using System;

using LogicEngine;

[Serializable]
public class RoomSlotData
{
    public object Content { get; set; }
}

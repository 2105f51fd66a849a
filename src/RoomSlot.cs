/*
 * Pairs a spire grid position with the room found there. Floor is the position's Y, and UpdateRoom
 * reads the room again from the spire at that position.
 */
using System;

using LogicEngine;

using UnityEngine;

[Serializable]
public class RoomSlot
{
    public DoubleInt Pos;

    public BaseRoom Room;

    public RoomType RoomType => Room?.Type;

    public int Floor => Pos.Y;

    public RoomSlot(BaseRoom room, DoubleInt pos)
    {
        Pos = pos;
        Room = room;
    }

    public void UpdateRoom()
    {
        Room = SM.Game.Spire.GetRoom(Pos);
    }
}

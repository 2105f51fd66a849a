/*
 * Places a room of one type at a position on the spire, once the spire says it can be built there.
 * The room's cost is then charged by queueing a magic score change of minus that cost.
 */
using LogicEngine;

namespace Cards;

public class BuildRoomCommand : ICommand
{
    public RoomType RoomType;
    public DoubleInt Pos;

    public BuildRoomCommand(RoomType roomType, DoubleInt pos)
    {
        RoomType = roomType;
        Pos      = pos;
    }

    public override void Execute()
    {
        BaseRoom room = SM.Game.Spire.CreateRoom(RoomType, Pos);
        int      cost = SM.Game.Spire.GetRoomCost(RoomType, Pos);
        SM.Game.Spire.Rooms.Add(room);
        SM.GameLogic.AddCommand(new ChangeMagicScoreCommand(-cost, SM.Game.ScoreContainer, RoomType));
    }

    public override bool CanExecute()
    {
        return SM.Game.Spire.CanBuildRoom(RoomType, Pos);
    }
}

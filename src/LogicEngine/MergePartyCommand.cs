/*
 * Merges one party into another. The constructor records whether the target is within
 * CONST.FIELD_OF_VIEW hexes of the player's party, and Execute hands the source party to
 * MergeTo.MergeParty.
 */
using DeInspektor.Attributes;
using LogicEngine;
using VALSAFEN;

namespace LogicEngine
{
    public class MergePartyCommand : ICommand
    {
        public Party MergeFrom;
        public Party MergeTo;
        public bool IsInPlayerView;
        public MergePartyCommand(Party from, Party to)
        {
            MergeFrom = from;
            MergeTo = to;
            // Computed once at construction from the positions at that time, which requires the
            // target party to be non-null when the command is created.
            IsInPlayerView = HexCoord.Distance(SM.Game.PlayerParty.Coord, MergeTo.Coord) <= CONST.FIELD_OF_VIEW;
        }

        public override void Execute()
        {
            MergeTo.MergeParty(MergeFrom);
        }

        public override bool CanExecute()
        {
            // Both parties must exist and have members.
            return MergeFrom != null
                   && !MergeFrom.Members.IsNullOrEmpty()
                   && MergeTo != null
                   && !MergeTo.Members.IsNullOrEmpty();
        }
    }
}

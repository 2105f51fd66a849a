/*
 * Marks as completed the campaign map that was current when this command was built, and resets
 * every game character's state. It then queues a switch back to the campaign state.
 */
using LogicEngine;

namespace Cards;

public class CompleteMapCommand : ICommand
{
    public CampaignMap CampaignMap;

    public CompleteMapCommand()
    {
        CampaignMap = SM.Game.Map.Settings.CampaignMap;
    }

    public override void Execute()
    {
        CompleteMap();

        foreach (var character in SM.Game.Characters)
        {
            character.ResetState();
        }

        SM.GameLogic.AddCommand(new NextStateCommand(new CampaignState()));
    }

    void CompleteMap()
    {
        SM.Game.Campaign.CompletedMap(CampaignMap);
    }

    public override bool CanExecute()
    {
        return true;
    }
}

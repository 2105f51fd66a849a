/*
 * Switches to the map start state and then builds the chosen campaign map, queueing both steps as
 * separate commands.
 */
using LogicEngine;

namespace Cards
{
    public class StartCampaignMapCommand : ICommand
    {
        public CampaignMap Map;

        public StartCampaignMapCommand(CampaignMap map)
        {
            Map = map;
        }

        public override void Execute()
        {
            SM.GameLogic.AddCommand(new NextStateCommand(new StartMapState()));
            // Map creation is wrapped in a command so that it is queued after the state change.
            SM.GameLogic.AddCommand(new SimpleActionCommand(() =>
            {
                MainLogic.CreateMap(CampaignMaps.GetGenerator(Map));
            }));
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}

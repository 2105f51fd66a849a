/*
 * A state that carries a CampaignMap and reports a fixed name from ToString.
 */
using LogicEngine;

namespace Cards
{
    public class StartMapState : State
    {
        public CampaignMap Map;

        public override string ToString()
        {
            return "StartMapState";
        }
    }
}

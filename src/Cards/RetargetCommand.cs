/*
 * Asks an encounter entity to pick its attack target again; the value GetAttackTarget returns is
 * discarded.
 */
using LogicEngine;

namespace Cards
{
    public class RetargetCommand : ICommand
    {
        public EncounterEntity Owner;

        public RetargetCommand(EncounterEntity encounterEntity)
        {
            Owner = encounterEntity;
        }

        public override void Execute()
        {
            Owner.GetAttackTarget();
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}

/*
 * Performs the removal that RetreatEntityCommand queues: it logs the retreat, takes the owner out
 * of the enemy and friend lists, fires the retreat events and queues a battle state check.
 */
using LogicEngine;
using static VALSAFEN.GM;
using System;

namespace Cards
{
    public class RetreatFromEncounterCommand : ICommand
    {
        public BaseEntity Owner;

        public static Action<EncounterEntityType> OnEntityRetreat;
        public static Action<Mage> OnMageRetreat;


        private CardBattleState battleState = CardBattleState.instance;

        public RetreatFromEncounterCommand(BaseEntity owner)
        {
            Owner = owner;
        }

        public override void Execute()
        {
            GameLogManager.AddLog(ToString(), false);
            // Only owners found among the enemies raise OnEntityRetreat.
            if (battleState.Enemies.Contains(Owner))
            {
                battleState.Enemies.Remove(Owner);
                OnEntityRetreat?.Invoke(Owner.Type);
            }
            // Removal from Friends is attempted for every owner, whether or not it is in the list.
            battleState.Friends.Remove(Owner);

            if (Owner is Mage mage)
            {
                OnMageRetreat?.Invoke(mage);
            }

            SM.GameLogic.AddCommand(new CheckBattleStateCommand());
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}

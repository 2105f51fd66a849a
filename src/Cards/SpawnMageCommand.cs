/*
 * Puts a party member into the battle as a mage: resets it, records the character as chosen, adds
 * the mage to the friendly side and queues a card draw after itself. Members that are not
 * Characters produce no mage, and Execute then does nothing.
 */
using LogicEngine;

namespace Cards
{
    public class SpawnMageCommand : ICommand
    {
        public Character Character;
        public Mage Mage;
        public int Slot;

        public static System.Action<Mage> OnMageSpawned;
        public override string ToString()
        {
            return $"{Mage} is spawned";
        }

        public SpawnMageCommand(IPartyMember member, int slot = -1)
        {
            Slot = slot;
            if (member is Character character)
            {
                Character = character;
                Mage = new Mage(character);
            }
        }

        public override void Execute()
        {
            if (Mage == null)
                return;
            Mage.Reset();
            CardBattleState.instance.ChosenMages.Add(Character);
            CardBattleState.instance.Friends.Add(Mage);
            // The draw is queued rather than done here, so it follows the spawn.
            SM.GameLogic.AddAfterCommand(new DrawNewCardsCommand(Mage), this);
            OnMageSpawned?.Invoke(Mage);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}

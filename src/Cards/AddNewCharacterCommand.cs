/*
 * Adds a character to the game's character list and to a moving party. The character is either
 * passed in directly or generated from a NewCharacter description on execution. Before adding, the
 * command queues each existing member's modifier-check commands for the new-character check to run
 * after it.
 */
using LogicEngine;

namespace Cards
{
    public class AddNewCharacterCommand : ICommand
    {
        public Character Character;
        private NewCharacter NewCharacter;
        private MovingParty MageParty;
        
        public override string ToString()
        {
            return $"Adding new character";
        }
        
        public AddNewCharacterCommand(NewCharacter newCharacter, MovingParty mageParty)
        {
            NewCharacter = newCharacter;
            MageParty = mageParty;
        }
        
        public AddNewCharacterCommand(Character character, MovingParty mageParty)
        {
            Character = character;
            MageParty = mageParty;
        }

        public override void Execute()
        {
            // Members are scanned before the newcomer joins, so only existing members' modifiers
            // react to the arrival.
            foreach (var member in MageParty.Members)
            {
                if (member is IHasModifiers hasModifiers)
                {
                    SM.GameLogic.AddAfterCommand(
                        hasModifiers.CreateCommandsForModifiers(eModifierCondition.ModifierCheck,
                            GameData.ModifierChecks_Obj.NewCharacter),
                        this);
                }
            }
            
            // The NewCharacter constructor leaves Character null, so generation happens here; the
            // Character constructor skips it.
            if (Character == null)
            {
                Character = CharacterGenerator.GenerateCharacter(NewCharacter);
            }
            
            SM.Game.Characters.Add(Character);
            MageParty.AddMember(Character);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}

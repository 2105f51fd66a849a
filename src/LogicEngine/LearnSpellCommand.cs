/*
 * Adds a spell to the game's known spells and then re-sorts the list by each spell's position in
 * GameData.ElementSpells.
 */
using System;
using UnityEngine;

namespace LogicEngine
{
    public class LearnSpellCommand : IPlayerCommand
    {
        public SpellType Spell;

        public override string ToString()
        {
            return $"COMMAND: Added spell {Spell}";
        }

        public override Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }

        public LearnSpellCommand(SpellType spell)
        {
            Spell = spell;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            SM.Game.KnownSpells.Add(Spell);
            // If ElementSpells is [A, B, C] and known spells are [C], adding A gives [C, A], which
            // sorts to [A, C]; a spell absent from ElementSpells has index -1 and sorts first.
            SM.Game.KnownSpells.Sort((a, b) => GameData.ElementSpells.IndexOf(a) - GameData.ElementSpells.IndexOf(b));
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}

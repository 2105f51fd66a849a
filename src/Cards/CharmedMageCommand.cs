/*
 * Forces a charmed mage to cast at once. The mage's spell scheme is marked complete, and one is
 * first built from a random known spell if the mage has none. The charm states are then stripped,
 * and target choice and spell play are queued right after this command.
 */
using LogicEngine;
using VALSAFEN;

namespace Cards;

public class CharmedMageCommand : ICommand
{
    public Mage Mage;

    public override string ToString()
    {
        return $"{Mage} is charmed";
    }

    public CharmedMageCommand(Mage mage)
    {
        Mage = mage;
    }

    public override void Execute()
    {
        if (Mage.SpellScheme.Value != null)
        {
            Mage.SpellScheme.Value.IsComplete.Value = true;
        }
        else
        {
            Mage.SpellScheme.Value = new SpellScheme(Mage, Mage.Character.SpellSystem.KnownSpells.PickRandom());
            Mage.SpellScheme.Value.IsComplete.Value = true;
        }

        foreach (StringValue state in GameData.ConditionTokens_Obj.Charm.States)
        {
            Mage.States.Remove(state);
        }

        PlaySpellData data = new()
        {
            Owner   = Mage,
            Target  = Mage.GetTarget(),
            Spell   = Mage.SpellScheme.Value.SpellType
        };

        // Both commands are inserted directly after this one, so the later insert ends up first:
        // the target choice runs before the spell is played on the shared data.
        SM.GameLogic.AddAfterCommand(new PlaySpellCommand(data), this);
        SM.GameLogic.AddAfterCommand(new ChooseTargetCommand(data), this);
    }

    public override bool CanExecute()
    {
        // Blindness, paralysis or a web on the mage stop the charm from forcing a cast.
        return Mage.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Blindness) == null &&
               Mage.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Paralysis) == null &&
               Mage.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Web) == null;
    }
}

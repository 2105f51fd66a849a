using System;
using LogicEngine;

namespace Cards;

/// <summary>
/// An enraged enemy picks and casts two attacks in a row.
/// </summary>
public class EnrageCommand : ICommand
{
    public Enemy Owner;

    public static Action OnEnrage;

    public EnrageCommand(Enemy owner)
    {
        Owner = owner;
    }

    public override void Execute()
    {
        OnEnrage?.Invoke();

        // ChooseAttack runs each time, so the two casts may use different attacks.
        for (int i = 0; i < 2; i++)
        {
            Owner.ChooseAttack();

            PlaySpellData data = new()
            {
                Owner   = Owner,
                Target  = Owner.GetTarget(),
                Spell   = Owner.Attack.Value.Attack.Spell
            };

            // The attack is forced to complete so it fires at once.
            Owner.Attack.Value.IsComplete.Value = true;
            // Each pair is inserted right after this command, so the second attack is queued ahead
            // of the first and the cast is placed ahead of its target choice.
            SM.GameLogic.AddAfterCommand(new ChooseTargetCommand(data), this);
            SM.GameLogic.AddAfterCommand(new PlaySpellCommand(data), this);
        }
    }

    public override bool CanExecute()
    {
        return Owner != null;
    }
}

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

        // Each attack is chosen and cast in its own step, so the second is chosen after the
        // first has fired (a cast clears the owner's attack), and attacks keep their order.
        ICommand anchor = this;
        for (int i = 0; i < 2; i++)
        {
            ICommand attack = new EnrageAttackCommand(Owner);
            SM.GameLogic.AddAfterCommand(attack, anchor);
            anchor = attack;
        }
    }

    /// <summary>
    /// Picks an attack and queues its target choice, then its cast, right after itself.
    /// </summary>
    class EnrageAttackCommand : ICommand
    {
        Enemy Owner;

        public EnrageAttackCommand(Enemy owner)
        {
            Owner = owner;
        }

        public override void Execute()
        {
            // ChooseAttack runs each time, so the two casts may use different attacks.
            Owner.ChooseAttack();
            if (Owner.Attack.Value == null)
                return;

            PlaySpellData data = new()
            {
                Owner   = Owner,
                Target  = Owner.GetTarget(),
                Spell   = Owner.Attack.Value.Attack.Spell
            };

            // The attack is forced to complete so it fires at once.
            Owner.Attack.Value.IsComplete.Value = true;
            this.Append(new ChooseTargetCommand(data)).Append(new PlaySpellCommand(data));
        }

        public override bool CanExecute()
        {
            return true;
        }
    }

    public override bool CanExecute()
    {
        return Owner != null;
    }
}

/*
 * Handles an entity dying in an encounter. It logs the death and moves an enemy from the live list
 * to the dead list. A mage is removed from the friends and gets a character death appended. Then
 * the entity is marked dead with its death type, and a battle state check is queued.
 */
using System;
using LogicEngine;

namespace Cards;

public class EncounterDeathCommand : ICommand
{
    CardBattleState battleState = CardBattleState.instance;

    public static Action<BaseEntity, DeathType> OnEntityDeath;
    public static Action<Mage>                  OnMageDeath;

    public object    Source;
    public BaseEntity Owner;
    public DeathType  DeathType;

    public override string ToString()
    {
        return $"{Owner} is Dead";
    }

    public EncounterDeathCommand(BaseEntity owner, DeathType deathType, object source = null)
    {
        Owner     = owner;
        DeathType = deathType;
        Source    = source;
    }

    public override void Execute()
    {
        VALSAFEN.GM.GameLogManager.AddLog(ToString(), false);

        if (battleState.Enemies.Contains(Owner))
        {
            battleState.Enemies.Remove(Owner);
            battleState.DeadEnemies.Add(Owner);
            // Listeners hear about enemy deaths with the death type, and about mage deaths
            // separately below.
            OnEntityDeath?.Invoke(Owner, DeathType);
        }

        if (Owner is Mage asMage)
        {
            battleState.Friends.Remove(Owner);
            OnMageDeath?.Invoke(asMage);
            this.Append(new CharacterDeathCommand(asMage.Character, Source));
        }

        Owner.DeathType = DeathType;
        Owner.Death();
        SM.GameLogic.AddCommand(new CheckBattleStateCommand());
    }

    public override bool CanExecute()
    {
        // An entity already marked dead is refused, so a second death command for it does nothing.
        return Owner != null && !Owner.IsDead.Value;
    }
}

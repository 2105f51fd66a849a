/*
 * Provides the base state and target choice for combat participants. Death and Revive flip
 * observable flags, and death also queues removal of any environmental effects that no entity in
 * the battle's enemy list still carries. State tags gate preparing and making attacks. To choose a
 * target, the battle's mages or enemies are filtered to those still in the encounter, with
 * taunting mages preferred. The list is then trimmed by target shape and one entry is picked at
 * random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LogicEngine;
using UniRx;

public abstract class BaseEntity : ICanDie, IHasTokenSystem
{
    public EncounterEntityType Type;
    [CanBeNull]
    public TokenSystem TokenSystem = new TokenSystem();
    public Observable<bool> IsDead = new Observable<bool>();
    public int RoundsInEncounter = 1;
    public List<EnviromentalEffectType> EnviromentalEffects = new List<EnviromentalEffectType>();
    public PlaySpellData AttackData;
    public Observable<bool> IsInEncounter = new Observable<bool>(true);
    public ReactiveCollection<StringValue> States = new ReactiveCollection<StringValue>();
    public ReactiveCollection<ConditionTokenType> ActiveTokens = new ReactiveCollection<ConditionTokenType>();
    public DeathType DeathType;

    public abstract TokenSystem GetTokenSystem { get; }
    public abstract List<EncounterEffect> GetEffects { get; }
    public abstract List<ConditionTokenType> GetImmuneTokens { get; }

    public bool GetIsDead()
    {
        return IsDead.Value;
    }

    public virtual void Death()
    {
        // Attackers subscribe to a target's IsInEncounter, so clearing it here is what makes them
        // queue a retarget.
        IsInEncounter.Value = false;
        IsDead.Value = true;

        RemoveEnviromentEfect();
    }

    /// <summary>
    /// For each of this entity's environmental effects, a removal command is queued only when no
    /// entry in CardBattleState's enemy list still lists that effect. This lets a shared effect
    /// outlive one holder.
    /// </summary>
    private void RemoveEnviromentEfect()
    {
        if(Type == null)
            return;
        
        foreach (var effect in EnviromentalEffects)
        {
            bool haveEffect = false;
            foreach (var enemy in Cards.CardBattleState.instance.Enemies)
            {
                if (enemy.EnviromentalEffects.Contains(effect))
                {
                    haveEffect = true;
                    break;
                }
            }

            if(!haveEffect)
                LogicEngine.SM.GameLogic.AddCommand(new Cards.RemoveEnviromentalEffectCommand(effect));
        }


    }

    public virtual void Revive()
    {
        // Only the dead flag is cleared; IsInEncounter stays false after a Death.
        IsDead.Value = false;
    }

    public virtual void NewTurn()
    {
    }

    /// <summary>
    /// The base class treats every entity as a friend; subclasses narrow this.
    /// </summary>
    public virtual bool IsFriendTo(BaseEntity entity)
    {
        return true;
    }

    public virtual bool CanPrepareAttack()
    {
        return !States.Contains(LogicEngine.Dictionary.Tags_Obj.LOCK_PREPARE_ATTACK);
    }

    public virtual bool CanAttack()
    {
        return !States.Contains(LogicEngine.Dictionary.Tags_Obj.LOCK_ATTACK);
    }

    /// <summary>
    /// Trims the candidate list in place by target shape. Pair drops the last entry when there are
    /// two or more, so [A,B,C] becomes [A,B]. Triple keeps only the middle entry, and only when
    /// exactly three remain, so [A,B,C] becomes [B]. Any other shape leaves the list unchanged.
    /// </summary>
    public void GetTarget<T>(List<T> targetList, eTarget targetType)
    {
        switch (targetType)
        {
            case eTarget.Pair:
                if (targetList.Count > 1)
                    targetList.RemoveAt(targetList.Count - 1);
                break;
            case eTarget.Triple:
                if (targetList.Count == 3)
                {
                    var enemy = targetList[1];
                    targetList.Clear();
                    targetList.Add(enemy);
                }

                break;
        }
    }
    
    public BaseEntity ChooseTargets(eTargetSide targetSide, eTarget targetType)
    {
        switch (targetSide)
        {
            // The Enemy side means the mages. If any remaining mage holds a Taunt token, only the
            // taunting mages are candidates.
            case eTargetSide.Enemy:

                var mages = Cards.BattleController.instance.Mages
                    .Where(x => x.Data != null && x.Data.IsInEncounter.Value).ToList();
                var taunt = mages.Where(x => x.Data.GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Taunt) != null).ToList();
                if (taunt.Count > 0)
                    mages = taunt;

                GetTarget(mages, targetType);

                var mage = GameUtils.GetRandom(mages);
                // A null pick yields null rather than throwing.
                return mage?.Data;

            // The Friend side means the battle's enemy list, with no taunt filter.
            case eTargetSide.Friend:

                var enemies = Cards.BattleController.instance.Enemies.Where(x => x.Data != null && x.Data.IsInEncounter.Value).ToList();
                GetTarget(enemies, targetType);

                var enemy = GameUtils.GetRandom(enemies);
                return enemy?.Data;
        }

        // Any other side chooses between the two groups with DM.RandomIn, and the taunt filter is
        // skipped.
        if (DM.RandomIn(1) == 0)
        {
            var mages = Cards.BattleController.instance.Mages
                .Where(x => x.Data != null && x.Data.IsInEncounter.Value).ToList();
            GetTarget(mages, targetType);

            var mage = GameUtils.GetRandom(mages);
            return mage?.Data;
        }
        else
        {
            var enemies = Cards.BattleController.instance.Enemies.Where(x => x.Data != null && x.Data.IsInEncounter.Value).ToList();
            GetTarget(enemies, targetType);

            var enemy = GameUtils.GetRandom(enemies);
            return enemy?.Data;
        }
    }
}

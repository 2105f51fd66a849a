/*
 * Adds attack rolling and target tracking to an entity defined by an EncounterEntityType.
 * ChooseAttack rolls a weighted attack from the type, wraps it in EncounterEntityAttack and calls
 * GetAttackTarget. GetAttackTarget builds the spell data, picks a target (with sides swapped under
 * Charm) and subscribes to that target's IsInEncounter. A change there queues a RetargetCommand.
 * EncounterEntityAttack tracks preparation progress against the attack's preparation time.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LogicEngine;
using UniRx;

public class EncounterEntity : BaseEntity
{
    public Observable<EncounterEntityAttack> Attack = new Observable<EncounterEntityAttack>();
        

    public override string ToString()
    {
        return $"{Type}";
    }

    public EncounterEntity(EncounterEntityType type)
    {
        Type = type;
        TokenSystem.Init(this);
    }

    public override TokenSystem GetTokenSystem => TokenSystem;
    public override List<EncounterEffect> GetEffects => Type.Effects;
    public override List<ConditionTokenType> GetImmuneTokens => Type.Immune;

    public void ChooseAttack()
    {
        var rolls = Type.Attacks;

        if (rolls.Count == 0)
            return;

        // When attacking is locked, only attacks whose spell targets All stay in the roll, so the
        // list may end up empty.
        if (!CanAttack())
        {
            rolls = new List<EncounterAttack>(Type.Attacks).Where(x => x.Spell.SpellTarget == eTarget.All).ToList();
        }
        
        var rollObjs = new List<clRollObj>();

        foreach (var attack in rolls)
        {
            // Each attack's Chance is passed to the roll as its Possibility.
            rollObjs.Add(new clRollObj()
            {
                Object = attack,
                Possibility = attack.Chance
            });
        }

        var rolledAttack = DM.Roll(rollObjs, false) as EncounterAttack;

        // A null roll leaves the previous Attack and AttackData untouched.
        if (rolledAttack != null)
            Attack.Value = new EncounterEntityAttack(rolledAttack);
        

        if (rolledAttack != null)
            GetAttackTarget();
    }

    public void GetAttackTarget()
    {
        // The old target's subscription is dropped before the data is rebuilt, so a retarget never
        // leaves the old target calling UpdateTarget.
        if(AttackData != null)
            TargetUnsubscribe();
            
        if(Attack.Value == null)
            return;
        
        AttackData = new PlaySpellData()
        {
            Owner = this,
            Spell = Attack.Value.Attack.Spell,
        };
            

        AttackData.Target = GetTarget();

        // With no target, AttackData stays set with a null Target and no subscription.
        // TargetUnsubscribe tolerates the null Target.
        if (AttackData.Target == null)
            return;

        AttackData.Targets = Cards.TargetManager.GetTargets(AttackData);
        AttackData.Target.IsInEncounter.OnChanged += UpdateTarget;
    }

    public void TargetUnsubscribe()
    {
        if (AttackData.Target != null)
            AttackData.Target.IsInEncounter.OnChanged -= UpdateTarget;
        AttackData = null;
    }

    /// <summary>
    /// Matches the Observable change signature; the old and new values are ignored.
    /// </summary>
    private void UpdateTarget(Observable<bool> arg1, bool arg2, bool arg3)
    {
        UpdateTarget();
    }

    public void UpdateTarget()
    {
        // Retargeting is queued as a game logic command rather than done inline.
        if (AttackData != null)
        {
            LogicEngine.SM.GameLogic.AddCommand(new Cards.RetargetCommand(this));
        }
    }

    public BaseEntity GetTarget()
    {
        var side = Attack.Value.Attack.Spell.TargetSide;
        var targetType = Attack.Value.Attack.Spell.SpellTarget;
        
        // Charm swaps Enemy and Friend; any other side passes through unchanged.
        if (GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Charm) != null)
        {
            switch (side)
            {
                case eTargetSide.Enemy:
                    side = eTargetSide.Friend;
                    break;
                case eTargetSide.Friend:
                    side = eTargetSide.Enemy;
                    break;
            }
        }
        return ChooseTargets(side, targetType);
    }
}

public class EncounterEntityAttack
{
    public EncounterAttack Attack;
    public int MaxPreparationTime => Attack.PreparationTime;
    public Observable<int> CurrentPreparationTime = new Observable<int>();
    public Observable<bool> IsComplete = new Observable<bool>();

    public EncounterEntityAttack(EncounterAttack attack)
    {
        Attack = attack;
        CurrentPreparationTime.OnChanged += OnChanged;
    }

    /// <summary>
    /// Complete once the counter reaches PreparationTime. For example, with a time of 3, values 0
    /// to 2 give false and 3 gives true. It is evaluated only when the value changes.
    /// </summary>
    private void OnChanged(Observable<int> obj, int oldVal, int newVal)
    {
        IsComplete.Value = newVal >= MaxPreparationTime;
    }
}

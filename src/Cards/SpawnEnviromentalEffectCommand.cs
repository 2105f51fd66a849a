/*
 * Adds an environmental effect to the battle state unless one of the same type is already active
 * or the state refuses new effects. A random effect type is resolved to one concrete type when the
 * command is constructed. Condition effects also add their modifiers and get at least one power,
 * and the created effect is kept in Effect.
 */
using LogicEngine;
using System;
using System.Linq;

namespace Cards
{
    public class SpawnEnviromentalEffectCommand : ICommand
    {
        public object Owner;
        public EnviromentalEffectType EffectType;
        public int Power;
        public int ConditionValue;

        public EnviromentalEffect Effect;

        public static Action<EnviromentalEffectType> OnSpawnEnviromentalEffect;

        public override string ToString()
        {
            return $"{EffectType} is spawned for {Power} rounds";
        }

        public SpawnEnviromentalEffectCommand(object owner, EnviromentalEffectType effectType, int power, int conditionValue = 0)
        {
            Owner = owner;
            if (effectType is RandomEnviromentalEffect randomEffect)
            {
                // Rolling happens in the constructor, so ToString and the duplicate check both see
                // the rolled type; a roll that is not an EnviromentalEffectType becomes null
                // through the as cast.
                effectType = DM.Roll(randomEffect.Effects) as EnviromentalEffectType;
            }
            EffectType = effectType;
            Power = power;
            ConditionValue = conditionValue;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }
            EnviromentalEffect effect;

            // An active effect of the same type blocks the spawn, and its power is left unchanged.
            if (CardBattleState.instance.Effects
                .Any(existingEffect => existingEffect.Type == EffectType))
            {
                return;
            }

            if (EffectType is EnviromentalConditionType condition)
            {
                effect = new EnviromentalCondition { Type = EffectType };
                CardBattleState.instance.AddModifiers(condition.Modifiers, effect);
                // A condition spawned with power 0 gets power 1, while other effects keep 0.
                if (Power == 0)
                {
                    Power = 1;
                }
            }
            else
            {
                effect = new EnviromentalEffect { Type = EffectType };
            }

            CardBattleState.instance.Effects.Add(effect);

            effect.Power.Value = Power;
            // Every spawned effect is marked permanent.
            effect.Permanent.Value = true;
            if (effect.Type.TriggerImmediately)
            {
                // For an effect with Period 3, Count starts at 2, one step short of the period.
                effect.Count.Value = effect.Type.Period - 1;
            }

            OnSpawnEnviromentalEffect?.Invoke(EffectType);

            Effect = effect;
        }

        public override bool CanExecute()
        {
            return CardBattleState.instance.CanSpawnEffect();
        }
    }

}

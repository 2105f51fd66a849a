/*
 * Removes an active environmental effect from the battle state and, for condition effects, the
 * modifiers they added. The effect can be given directly or looked up by type; the lookup takes
 * the first matching effect in the active list.
 */
using LogicEngine;
using System.Linq;

namespace Cards
{
    public class RemoveEnviromentalEffectCommand : ICommand
    {
        public EnviromentalEffect Effect;

        public static System.Action<EnviromentalEffectType> OnRemoveEnviromentalEffect;

        public override string ToString()
        {
            return $"Remove {Effect}";
        }

        public RemoveEnviromentalEffectCommand(EnviromentalEffect effect)
        {
            Effect = effect;
        }

        public RemoveEnviromentalEffectCommand(EnviromentalEffectType effectType)
        {
            // If no active effect has this type, Effect stays null.
            foreach (var effect in CardBattleState.instance.Effects)
            {
                if (effect.Type == effectType)
                {
                    Effect = effect;
                    return;
                }
            }
        }

        public override void Execute()
        {
            // Execute repeats the CanExecute check, so an effect already removed by an earlier
            // command is skipped and the removal event is not raised again.
            if (!CanExecute())
            {
                return;
            }
            // Listeners are told of the removal while the effect is still in the list.
            OnRemoveEnviromentalEffect?.Invoke(Effect.Type);
            CardBattleState.instance.Effects.Remove(Effect);
            if (Effect.Type is EnviromentalConditionType condition)
            {
                CardBattleState.instance.RemoveModifiers(condition.Modifiers);
            }
        }

        public override bool CanExecute()
        {
            if (!CardBattleState.instance.Effects.Contains(Effect))
            {
                return false;
            }

            return true;
        }
    }
}

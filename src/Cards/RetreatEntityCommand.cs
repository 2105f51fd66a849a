/*
 * Takes one entity out of the encounter: it marks the entity as no longer in the encounter, queues
 * the actual removal after itself and clears its encounter tokens. An unsafe retreat by a mage
 * also costs penalty tokens, collected from every enemy's retreat penalty and scaled by the mage's
 * modifiers and the difficulty setting. The Character constructor retreats that character's mage.
 */
using LogicEngine;
using System;
using System.Collections.Generic;

namespace Cards
{
    public class RetreatEntityCommand : ICommand
    {
        public BaseEntity Owner;
        public bool SafeRetreat;

        public static Action OnRetreat;

        public override string ToString()
        {
            return $"{Owner} is Retreated";
        }

        private CardBattleState battleState = CardBattleState.instance;

        public RetreatEntityCommand(BaseEntity owner, bool isSafeRetreat = false)
        {
            Owner = owner;
            SafeRetreat = isSafeRetreat;
        }

        public RetreatEntityCommand(Character disciple, bool isSafeRetreat = false) : this(disciple.GetMage, isSafeRetreat)
        {
        }

        public override void Execute()
        {
            // Clearing this flag first makes CanExecute false for any later retreat of the same
            // entity.
            Owner.IsInEncounter.Value = false;

            SM.GameLogic.AddAfterCommand(new RetreatFromEncounterCommand(Owner), this);

            if (!SafeRetreat)
            {
                if (Owner is Mage mage)
                {
                    // The factor starts at 1; a multiply modifier of 2 and a divide modifier of 4
                    // give 1 * 2 / 4 = 0.5.
                    float retreatDecrease = 1;

                    foreach (var item in mage.Character.Modifiers)
                    {
                        if (item.Modifier.Condition == eModifierCondition.ModifierCheck && item.Modifier.Object == GameData.ModifierChecks_Obj.MultiplyRetreat)
                        {
                            retreatDecrease *= item.Modifier.Value;
                        }
                        if (item.Modifier.Condition == eModifierCondition.ModifierCheck && item.Modifier.Object == GameData.ModifierChecks_Obj.DivideRetreat)
                        {
                            retreatDecrease /= item.Modifier.Value;
                        }
                    }

                    // A temporary token system collects the penalties of all enemies before any
                    // change is applied.
                    TokenSystem tokenSystem = new TokenSystem();
                    foreach (var entity in CardBattleState.instance.Enemies)
                    {
                        foreach (var item in entity.Type.RetreatPenalty)
                        {
                            tokenSystem.AddToken(item.Type, item.Power);
                        }
                    }

                    var difficultyMultiplyFatigue = SM.Game.GameSettings.GetDifficultyModifier(Dictionary.Tags_Obj.FATIGUE_RETREAT);

                    // A difficulty modifier of 2 halves the factor again: a penalty of 6 with
                    // factor 0.5 becomes floor(6 * 0.25) = 1.
                    retreatDecrease /= difficultyMultiplyFatigue;

                    foreach (var item in tokenSystem.Tokens)
                    {
                        // Penalties are queued after this command; flooring means a small scaled
                        // penalty can become 0.
                        SM.GameLogic.AddAfterCommand(TokenLogic.ChangeToken(Owner, item.Type, DM.FloorToInt(item.Power * retreatDecrease), "Retreat"), this);
                    }

                    OnRetreat?.Invoke();
                }
            }
            // Encounter tokens are cleared for every retreating entity, safe or not.
            Owner.TokenSystem.RemoveEncounterTokens();
        }

        public override bool CanExecute()
        {
            return Owner?.IsInEncounter.Value ?? false;
        }
    }
}

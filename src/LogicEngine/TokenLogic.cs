/*
 * Turns changes to condition tokens on game entities into lists of commands, and applies some
 * token effects directly. ChangeToken and GetAddCommands build commands for added power,
 * dispatching by token type ID through AddLogicDictionary; GetCheckCommands, GetExpireCommands and
 * GetRemoveCommands do the same for checks, expiry and removal through their own tables. Most add
 * handlers compare a token's power with a paired stat (Health, Courage, Endurance,
 * PoisonResistance, ImmuneSystem), and once it is reached they queue trait rolls plus a
 * RemoveTokenCommand that spends that much power. UpdateStats reruns those threshold checks when a
 * stat changes. The add and remove handlers for Blindness, Web, Charm and Paralysis come in pairs,
 * because removal must undo the states, active tokens and action counts that adding set directly.
 */
using System;
using System.Collections.Generic;
using Cards;
using VALSAFEN;
using UnityEngine;
using UnityEngine.Assertions;
using static LogicEngine.GameData;

namespace LogicEngine
{
    public static class TokenLogic
    {
        /// <summary>
        /// Raised with the token type when a handler fires its effect: on every added Blindness,
        /// Paralysis or Web, and when Damage, Poison, Infection, Fatigue or Fear reaches its stat.
        /// </summary>
        public static Action<ConditionTokenType> ActivatingToken;
        public static Action<ConditionTokenType> PropogatingToken;

        //----------------------------------------------------------------------------------------------------------
        //------------------------------ADDING----------------------------ADDING----------------------------ADDING---
        public static List<ICommand> ChangeToken(IHasTokenSystem target, ConditionTokenType tokenType, int power, object source)
        {
            // Each unit of positive power becomes its own ProcessAddingTokenCommand, so adding 3
            // yields three commands. Negative power yields one RemoveTokenCommand of 1 per unit,
            // so -2 gives two. Zero returns an empty list.
            var commands = new List<ICommand>();
            if (power > 0)
            {
                for (int i = 0; i < power; i++)
                {
                    commands.Add(new ProcessAddingTokenCommand(target, tokenType, source));
                }
            }

            if (power < 0)
            {
                for (int i = 0; i < Math.Abs(power); i++)
                {
                    commands.Add(new RemoveTokenCommand(target, tokenType, 1, source));
                }
            }

            return commands;
        }
        
        /// <summary>
        /// Builds the reactions to an incoming token. Rule reactions from every token already held
        /// come first, then the type's own handler from AddLogicDictionary, in that order in the
        /// returned list. addedPower is only passed through to the handler.
        /// </summary>
        public static List<ICommand> GetAddCommands(IHasTokenSystem obj, ConditionToken token, int addedPower, object source)
        {
            var commands = new List<ICommand>();

            foreach (var condition in obj.GetTokenSystem.Tokens)
            {
                foreach (var rule in condition.Type.Rules)
                {
                    if (rule.Type == TokenRuleTypes_Obj.Convert)
                    {
                        // A Convert rule fires only when the incoming type is its TokenTypeB. It
                        // always converts one unit, whatever addedPower is.
                        if (rule.TokenTypeB != token.Type) continue;
                        commands.Add(new ConvertTokenCommand(obj, rule.TokenTypeA, 1, rule.TokenTypeB, 1));
                    }
                    
                    // A held token's Remove rule strips ValueA of TokenTypeA each time a
                    // TokenTypeB arrives; a rule with ValueA 2 removes 2 per add.
                    if (rule.Type == TokenRuleTypes_Obj.Remove && rule.TokenTypeB == token.Type)
                    {
                        commands.Add(new RemoveTokenCommand(obj, rule.TokenTypeA, rule.ValueA, source));
                    }
                }
            }
            // Types without an entry get no type-specific effect beyond the rules above.
            if (AddLogicDictionary.ContainsKey(token.Type.ID))
            {
                commands.AddRange(AddLogicDictionary[token.Type.ID](obj, token, addedPower, source));
            }

            return commands;
        }
        
        /// <summary>
        /// oldValue is not read. For each watched stat, the paired token's power is first capped at
        /// newValue, then that token's threshold check is rerun and any commands are passed
        /// straight to SM.GameLogic.AddCommands.
        /// </summary>
        public static void UpdateStats(Character character, StatType stat, int oldValue, int newValue)
        {
            if (stat == Stats_Obj.PoisonResistance)
            {
                var poisonToken = character.TokenSystem.FindToken(ConditionTokens_Obj.Poison);
                if (poisonToken!=null)
                {
                    // Because of the cap, the power can't exceed newValue, so a check that reads
                    // the stat as newValue fires at most once. For example, Poison 7 against a new
                    // PoisonResistance of 4 drops to 4 and yields one roll that removes 4.
                    if (poisonToken.Power>newValue)
                    {
                        poisonToken.Power = newValue;
                    }
                    // newValue goes in as addedPower, which AddPoison ignores; the threshold is
                    // read from the character's stat itself.
                    var commands = AddPoison(character, poisonToken, newValue, null);
                    if (!commands.IsNullOrEmpty())
                    {
                        SM.GameLogic.AddCommands(commands);
                    }
                }
            }
            
            if (stat == Stats_Obj.ImmuneSystem)
            {
                var infectionToken = character.TokenSystem.FindToken(ConditionTokens_Obj.Infection);
                if (infectionToken!=null)
                {
                    if (infectionToken.Power>newValue)
                    {
                        infectionToken.Power = newValue;
                    }
                    var commands = AddInfection(character, infectionToken, newValue, null);
                    if (!commands.IsNullOrEmpty())
                    {
                        SM.GameLogic.AddCommands(commands);
                    }
                }
            }
            
            if (stat == Stats_Obj.Endurance)
            {
                var fatigueToken = character.TokenSystem.FindToken(ConditionTokens_Obj.Fatigue);
                if (fatigueToken!=null)
                {
                    if (fatigueToken.Power>newValue)
                    {
                        fatigueToken.Power = newValue;
                    }
                    // Endurance is paired with Fatigue, whose add handler is AddChaos.
                    var commands = AddChaos(character, fatigueToken, newValue, null);
                    if (!commands.IsNullOrEmpty())
                    {
                        SM.GameLogic.AddCommands(commands);
                    }
                }
            }
            
            if (stat == Stats_Obj.Health)
            {
                var damageToken = character.TokenSystem.FindToken(ConditionTokens_Obj.Damage);
                if (damageToken!=null)
                {
                    if (damageToken.Power>newValue)
                    {
                        damageToken.Power = newValue;
                    }
                    // Health calls CheckInjury directly instead of AddDamage, so the IDisciple
                    // test is skipped and this character is checked as given.
                    var injuryCommands = CheckInjury(character, damageToken, null);
                    if (!injuryCommands.IsNullOrEmpty())
                    {
                        SM.GameLogic.AddCommands(injuryCommands);
                    }
                }
            }
            
            if (stat == Stats_Obj.Courage)
            {
                var fearToken = character.TokenSystem.FindToken(ConditionTokens_Obj.Fear);
                if (fearToken!=null)
                {
                    if (fearToken.Power>newValue)
                    {
                        fearToken.Power = newValue;
                    }
                    var commands = AddFear(character, fearToken, newValue, null);
                    if (!commands.IsNullOrEmpty())
                    {
                        SM.GameLogic.AddCommands(commands);
                    }
                }
            }
        }

        /// <summary>
        /// Fires once Damage reaches Health. It rolls one injury trait, adding nothing if the roll
        /// returns null, and removes one Health's worth of Damage. With Damage 12 against Health 10
        /// that leaves 2. Only one injury is rolled, however far Damage exceeds Health.
        /// </summary>
        private static List<ICommand> CheckInjury(Character character, ConditionToken condition, object source)
        {
            var commands = new List<ICommand>();
            if (condition.Power >= character.GetStatValue(Stats_Obj.Health))
            {
                ActivatingToken?.Invoke(condition.Type);
                var injury = TraitRolls_Obj.InjuryRoll.Roll(character);
                if (injury != null)
                {
                    commands.Add(new AddTraitCommand(condition, character, injury, injury.DefaultDuration));
                }
                commands.Add(new RemoveTokenCommand(character, ConditionTokens_Obj.Damage, character.GetStatValue(Stats_Obj.Health), source));
            }
            return commands;
        }

        private static List<ICommand> AddDamage(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            // Only disciples are checked for injury; other token holders get no damage reaction
            // here.
            if (obj is IDisciple disciple)
            {
                commands.AddRange(CheckInjury(disciple.GetCharacter, condition, source));
            }

            return commands;
        }

        private static List<ICommand> AddInfection(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            // A zero ImmuneSystem value fires nothing, since the division below needs a positive stat.
            if (obj is IDisciple disciple && disciple.GetCharacter.GetStatValue(Stats_Obj.ImmuneSystem) > 0 && condition.Power >= disciple.GetCharacter.GetStatValue(Stats_Obj.ImmuneSystem))
            {
                ActivatingToken?.Invoke(condition.Type);
                // There is one disease roll per full multiple of ImmuneSystem, while the event
                // fires once. Infection 7 against ImmuneSystem 3 gives 2 rolls, each removing 3,
                // which leaves 1.
                int rolls = condition.Power / disciple.GetCharacter.GetStatValue(Stats_Obj.ImmuneSystem);
                for (int i = 0; i < rolls; i++)
                {
                    var disease = TraitRolls_Obj.DiseaseRoll.Roll(disciple.GetCharacter);
                    if (disease!=null)
                    {
                        commands.Add(new AddTraitCommand(condition, disciple.GetCharacter, disease, disease.DefaultDuration));
                    }
                    commands.Add(new RemoveTokenCommand(obj, ConditionTokens_Obj.Infection, disciple.GetCharacter.GetStatValue(Stats_Obj.ImmuneSystem), source));
                }
            }

            return commands;
        }
        
        private static List<ICommand> AddChaos(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            // The threshold needs IHasStats, but only an IDisciple receives the effects, so other
            // stat holders pass the test and get nothing.
            if (obj is IHasStats stats && stats.GetStatValue(Stats_Obj.Endurance) > 0 && condition.Power >= stats.GetStatValue(Stats_Obj.Endurance))
            {
                int statValue = stats.GetStatValue(Stats_Obj.Endurance);
                // An Endurance of zero never reaches here.
                int rolls = condition.Power / statValue;
                if (obj is IDisciple disciple)
                {
                    for (int i = 0; i < rolls; i++)
                    {
                        // Unlike the other handlers, the event fires once per roll. Each roll
                        // queues a MagicBurn trait with duration 0, a ChaosBurstCommand, a
                        // ChaosMagicCommand and the removal of one Endurance's worth of Fatigue.
                        // Fatigue 5 with Endurance 2 gives 2 rounds and leaves 1.
                        ActivatingToken?.Invoke(condition.Type);
                        commands.Add(new AddTraitCommand(condition, disciple.GetCharacter, Conditions_Obj.MagicBurn, 0));
                        commands.Add(new ChaosBurstCommand());
                        commands.Add(new ChaosMagicCommand(disciple));
                        commands.Add(new RemoveTokenCommand(obj, ConditionTokens_Obj.Fatigue, statValue, source));
                    }
                }
            }

            return commands;
        }
        
        private static List<ICommand> AddPoison(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            if (obj is IDisciple disciple && disciple.GetCharacter.GetStatValue(Stats_Obj.PoisonResistance) > 0 && condition.Power >= disciple.GetCharacter.GetStatValue(Stats_Obj.PoisonResistance))
            {
                ActivatingToken?.Invoke(condition.Type);
                // Works the same way as AddInfection: Poison 9 against PoisonResistance 4 gives 2
                // poison rolls, each removing 4, which leaves 1.
                int rolls = condition.Power / disciple.GetCharacter.GetStatValue(Stats_Obj.PoisonResistance);
                for (int i = 0; i < rolls; i++)
                {
                    var poison = TraitRolls_Obj.PoisonRoll.Roll(disciple.GetCharacter);
                    if (poison!=null)
                    {
                        commands.Add(new AddTraitCommand(condition, disciple.GetCharacter, poison, poison.DefaultDuration));
                    }
                    commands.Add(new RemoveTokenCommand(obj, ConditionTokens_Obj.Poison, disciple.GetCharacter.GetStatValue(Stats_Obj.PoisonResistance), source));
                }
            }

            return commands;        
        }
        
        private static List<ICommand> AddFear(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            Character characterClass = null;
            if (obj is IDisciple disciple)
            {
                characterClass = disciple.GetCharacter;
            }

            // No division happens here, so there is no positive-stat guard. Fear at or above
            // Courage spends one Courage's worth of Fear and changes mood using the Fear type's
            // Params[1], so that type must carry at least two Params. A retreat is added as well
            // when SM.GameLogic.IsEncounter() is true.
            if (characterClass != null && condition.Power >= characterClass.GetStatValue(Stats_Obj.Courage))
            {
                ActivatingToken?.Invoke(condition.Type);
                commands.Add(new RemoveTokenCommand(obj, GameData.ConditionTokens_Obj.Fear, characterClass.GetStatValue(GameData.Stats_Obj.Courage), source));
                commands.Add(new ChangeMoodCommand(characterClass, condition.Type.Params[1], condition.Type));

                if (SM.GameLogic.IsEncounter())
                {
                    commands.Add(new RetreatEntityCommand(characterClass));
                }
            }
            return commands;
        }

        
        /// <summary>
        /// Returns no commands and acts at once. When SM.GameLogic.IsEncounter() is true, adding
        /// Taunt to a disciple makes every Enemy in CardBattleState.instance.Enemies re-pick its
        /// target.
        /// </summary>
        private static List<ICommand> AddTaunt(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            
            if (SM.GameLogic.IsEncounter())
            {
                if (obj is IDisciple disciple)
                {
                    foreach (var enemy in CardBattleState.instance.Enemies)
                    {
                        // Entries that are not Enemy are skipped.
                        if (enemy is Enemy e)
                        {
                            e.UpdateTarget();
                        }
                    }
                }
            }
            
            return commands;
        }
        
        /// <summary>
        /// Acts at once and only when SM.GameLogic.IsEncounter() is true. An Enemy re-picks its
        /// target; a Mage gains each of the type's states and records the type as active.
        /// </summary>
        private static List<ICommand> AddCharm(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            
            if (SM.GameLogic.IsEncounter())
            {
                if (obj is Enemy enemy)
                {
                    enemy.UpdateTarget();
                }
                else if (obj is Mage mage)
                {
                    foreach (var stateValue in condition.Type.States)
                    {
                        mage.States.Add(stateValue);
                    }
                    mage.ActiveTokens.Add(condition.Type);
                }
            }
            
            return commands;
        }
        
        private static List<ICommand> AddBlindness(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            ActivatingToken?.Invoke(condition.Type);
            // Runs on every add, whatever the power. RemoveBlindness takes the same states and
            // active entry back off.
            if (obj is BaseEntity character)
            {
                foreach (var stateValue in condition.Type.States)
                {
                    character.States.Add(stateValue);
                }
                character.ActiveTokens.Add(condition.Type);
            }
            
            return commands;
        }
        
        private static List<ICommand> AddParalysis(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            ActivatingToken?.Invoke(condition.Type);
            if (obj is IDisciple disciple)
            {
                // A disciple's mage gets two extra ActionsPerformed and ActionsDefault instead of
                // states. Power is read from FindToken's result, so the Paralysis token must
                // already be in the system when this runs.
                if (obj.GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Paralysis).Power >= 1)
                {
                    // The +2 on each counter is reversed by RemoveParalysis, which takes 2 off
                    // ActionsDefault and lowers ActionsPerformed by 2.
                    disciple.GetMage.ActionsPerformed.Value += 2;
                    disciple.GetMage.ActionsDefault += 2;
                    disciple.GetMage.ActiveTokens.Add(condition.Type);
                }
            }
            else if (obj is BaseEntity character)
            {
                foreach (var stateValue in condition.Type.States)
                {
                    character.States.Add(stateValue);
                }
                character.ActiveTokens.Add(condition.Type);
            }
            
            return commands;
        }
        
        private static List<ICommand> AddWeb(IHasTokenSystem obj, ConditionToken condition, int addedPower, object source)
        {
            var commands = new List<ICommand>();
            ActivatingToken?.Invoke(condition.Type);
            // Web gives any BaseEntity the type's states and active entry; RemoveWeb undoes them.
            if (obj is BaseEntity character)
            {
                foreach (var stateValue in condition.Type.States)
                {
                    character.States.Add(stateValue);
                }
                character.ActiveTokens.Add(condition.Type);
            }
            
            return commands;
        }
        
        
        //----------------------------------------------------------------------------------------------------------
        //------------------------------REMOVING----------------------------REMOVING----------------------------REMOVING---
        static Dictionary<long, Func<IHasTokenSystem, ConditionToken, int, object, List<ICommand>>> AddLogicDictionary = new Dictionary<long, Func<IHasTokenSystem, ConditionToken, int, object, List<ICommand>>>
        {
            { ConditionTokens_Obj.Damage.ID, AddDamage },
            { ConditionTokens_Obj.Poison.ID, AddPoison },
            { ConditionTokens_Obj.Fear.ID, AddFear },
            { ConditionTokens_Obj.Fatigue.ID, AddChaos },
            { ConditionTokens_Obj.Infection.ID, AddInfection },
            { ConditionTokens_Obj.Blindness.ID, AddBlindness },
            { ConditionTokens_Obj.Paralysis.ID, AddParalysis },
            { ConditionTokens_Obj.Web.ID, AddWeb },
            { ConditionTokens_Obj.Taunt.ID, AddTaunt },
            { ConditionTokens_Obj.Charm.ID, AddCharm }
        };
        
        /// <summary>
        /// Runs per held token: first a type-specific check from CheckLogicDictionary, then each
        /// Produce rule whose ValueA threshold is met adds ValueB of TokenTypeB per full multiple
        /// of ValueA.
        /// </summary>
        public static List<ICommand> GetCheckCommands(IHasTokenSystem obj, object source)
        {
            var commands = new List<ICommand>();

            foreach (var condition in obj.GetTokenSystem.Tokens)
            {
                if (CheckLogicDictionary.ContainsKey(condition.Type.ID))
                {
                    commands.AddRange(CheckLogicDictionary[condition.Type.ID](obj, condition, source));
                }

                foreach (var rule in condition.Type.Rules)
                {
                    if (rule.Type == TokenRuleTypes_Obj.Produce && condition.Power >= rule.ValueA)
                    {
                        // With power 7, ValueA 3 and ValueB 2, rolls is 2 and 4 tokens are
                        // produced.
                        int rolls = condition.Power / rule.ValueA;
                        commands.Add(new AddedByTokenCommand(obj, condition.Type, rule.TokenTypeB, rule.ValueB * rolls));
                    }
                }
            }

            return commands;
        }

        /// <summary>
        /// Only Confusion has a check handler; other types go only through their Produce rules.
        /// </summary>
        public static readonly Dictionary<long, Func<IHasTokenSystem, ConditionToken, object, List<ICommand>>> CheckLogicDictionary = new Dictionary<long, Func<IHasTokenSystem, ConditionToken, object, List<ICommand>>>
        {
            { ConditionTokens_Obj.Confusion.ID, CheckConfusion },
        };
        private static List<ICommand> CheckConfusion(IHasTokenSystem obj, ConditionToken token, object source)
        {
            // Each check plays confusion once and spends one Confusion, so power 3 lasts three
            // checks if nothing else changes it.
            return new List<ICommand>(){ new PlayConfusionCommand(obj), new RemoveTokenCommand(obj, token.Type, 1, source)};
        }
        
        public static List<ICommand> GetExpireCommands(IHasTokenSystem obj, object source)
        {
            var commands = new List<ICommand>();

            foreach (var condition in obj.GetTokenSystem.Tokens)
            {
                foreach (var rule in condition.Type.Rules)
                {
                    // Each Expire rule on the type queues removal of one power, so a type that
                    // lists Expire twice loses 2 per call.
                    if (rule.Type == TokenRuleTypes_Obj.Expire)
                    {
                        commands.Add(new RemoveTokenCommand(obj, condition.Type, 1, source));
                    }
                }
            }

            return commands;
        }
        
        /// <summary>
        /// Types absent here, such as Damage or Poison, need no undo on removal. These entries
        /// reverse the direct changes made by the matching add handlers.
        /// </summary>
        public static readonly Dictionary<long, Func<IHasTokenSystem, ConditionTokenType, object, List<ICommand>>> RemoveLogicDictionary = new Dictionary<long, Func<IHasTokenSystem, ConditionTokenType, object, List<ICommand>>>
        {
            { ConditionTokens_Obj.Blindness.ID, RemoveBlindness },
            { ConditionTokens_Obj.Taunt.ID, RemoveTaunt },
            { ConditionTokens_Obj.Paralysis.ID, RemoveParalysis },
            { ConditionTokens_Obj.Web.ID, RemoveWeb },
            { ConditionTokens_Obj.Charm.ID, RemoveCharm }
        };

        /// <summary>
        /// Runs the type's undo handler, if it has one. Each shown handler changes state directly
        /// and returns an empty list.
        /// </summary>
        public static List<ICommand> GetRemoveCommands(IHasTokenSystem obj, ConditionTokenType tokenType, object source)
        {
            var commands = new List<ICommand>();
            
            if (RemoveLogicDictionary.ContainsKey(tokenType.ID))
            {
                commands.AddRange(RemoveLogicDictionary[tokenType.ID](obj, tokenType, source));
            }

            return commands;
        }
        
        /// <summary>
        /// Nothing is undone, since AddTaunt stored no state on the entity.
        /// </summary>
        private static List<ICommand> RemoveTaunt(IHasTokenSystem obj, ConditionTokenType tokenType, object source)
        {
            var commands = new List<ICommand>();

            return commands;
        }
        
        private static List<ICommand> RemoveCharm(IHasTokenSystem obj, ConditionTokenType tokenType, object source)
        {
            var commands = new List<ICommand>();

            // Removes each of the type's states and its active-token entry from any BaseEntity.
            if (obj is BaseEntity character)
            {
                foreach (var stateValue in tokenType.States)
                {
                    character.States.Remove(stateValue);
                }
                character.ActiveTokens.Remove(tokenType);
            }
            
            return commands;
        }
        
        private static List<ICommand> RemoveBlindness(IHasTokenSystem obj, ConditionTokenType tokenType, object source)
        {
            var commands = new List<ICommand>();
            
            if (obj is BaseEntity character)
            {
                foreach (var stateValue in tokenType.States)
                {
                    character.States.Remove(stateValue);
                }
                character.ActiveTokens.Remove(tokenType);
            }

            return commands;
        }
        
        private static List<ICommand> RemoveParalysis(IHasTokenSystem obj, ConditionTokenType tokenType, object source)
        {
            var commands = new List<ICommand>();

            if (obj is IDisciple disciple)
            {
                // Like AddParalysis, this reads the Paralysis token's power, so the token must
                // still be found with power at least 1 when this runs; otherwise the +2 action
                // counts stay.
                if (obj.GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Paralysis).Power >= 1)
                {
                    int newAmount = DM.GetMax(0, disciple.GetMage.ActionsPerformed.Value -2);
                    disciple.GetMage.ActionsPerformed.Value = newAmount;
                    // ActionsDefault drops by exactly the 2 that AddParalysis added.
                    disciple.GetMage.ActionsDefault -= 2;
                    disciple.GetMage.ActiveTokens.Remove(tokenType);
                }
            }
            else if (obj is BaseEntity character)
            {
                foreach (var stateValue in tokenType.States)
                {
                    character.States.Remove(stateValue);
                }
                character.ActiveTokens.Remove(tokenType);
            }

            return commands;
        }
        
        private static List<ICommand> RemoveWeb(IHasTokenSystem obj, ConditionTokenType tokenType, object source)
        {
            var commands = new List<ICommand>();

            // Web removal mirrors AddWeb: each state of the type and its active-token entry come
            // off.
            if (obj is BaseEntity character)
            {
                foreach (var stateValue in tokenType.States)
                {
                    character.States.Remove(stateValue);
                }
                character.ActiveTokens.Remove(tokenType);
            }

            return commands;
        }
    }
}

/*
 * Environmental effect that counts up toward its Power and exposes a ConditionToken built from the
 * first modifier of its EnviromentalConditionType. The token is created on first access, after
 * which its Power follows Count through a change subscription. Ability commands have the effect's
 * Power copied onto spawn commands. A self-removal command is appended when the type removes the
 * effect after triggering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using JetBrains.Annotations;
using LogicEngine;

public class EnviromentalCondition : EnviromentalEffect
{
    private ConditionToken conditionToken;
    

    public EnviromentalCondition() : base()
    {
    }

    public override string ToString()
    {
        return $"{Type} {Count.Value}/{Power.Value}";
    }

    public override List<ICommand> GetAbilityCommands()
    {
        var commands = base.GetAbilityCommands();

        foreach (var command in commands)
        {
            if (command is SpawnEnviromentalEffectCommand spawnEnviromentalEffectCommand)
            {
                spawnEnviromentalEffectCommand.Power = Power.Value;
            }
        }
        
        
        // The cast here is direct, so Type must be an EnviromentalConditionType. The property
        // below uses as and returns null instead.
        if(((EnviromentalConditionType)Type).RemoveAfterTrigger)
        {
            commands.Add(new RemoveEnviromentalEffectCommand(this));
        }

        return commands;
    }

    /// <summary>
    /// Ready once Count reaches Power, e.g. Count 3 with Power 3.
    /// </summary>
    public bool IsReady => Count.Value >= Power.Value;

    public ConditionTokenType ConditionTokenType
    {
        get
        { 
            var envType = (Type as EnviromentalConditionType);

            if (envType == null)
                return null;

            // Only the first modifier counts. A missing list, an empty list or a non-token object
            // gives null.
            return (envType.Modifiers?.FirstOrDefault()?.Object) as ConditionTokenType;
        }
    }

    public ConditionToken ConditionToken
    {
        get
        {
            // Creation also subscribes to Count, so the null check keeps it to one subscription
            // per instance.
            if (conditionToken == null)
                CreateConditionToken();

            return conditionToken;
        }
    }

    private void CreateConditionToken()
    {
        conditionToken = new ConditionToken()
        {
            Type = ConditionTokenType,
            Power = Count.Value
        };

        Count.OnChanged += UpdateConditinToken;
    }

    private void UpdateConditinToken(Observable<int> arg1, int arg2, int arg3)
    {
        conditionToken.Power = Count.Value;
    }
}

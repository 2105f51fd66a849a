/*
 * Environmental effect instance holding observable Power, Permanent and Count values. The effect
 * type builds ability commands from this instance and token commands from the current Power.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LogicEngine;

public class EnviromentalEffect
{
    public EnviromentalEffectType Type;
    public Observable<int> Power = new Observable<int>();
    public Observable<bool> Permanent = new Observable<bool>();
    public Observable<int> Count = new Observable<int>(0);

    public override string ToString()
    {
        return $"{Type} Duration:{Power.Value} Permanent:{Permanent.Value}";
    }

    public virtual List<ICommand> GetAbilityCommands()
    {
        return Type.GetAbilityCommands(this);
    }

    public virtual List<ICommand> GetTokenCommands()
    {
        return Type.GetTokenCommands(this, Power.Value);
    }
}

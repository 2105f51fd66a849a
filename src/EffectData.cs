/*
 * Serializable effect payload whose Power defaults to 1; Clone copies only Power into a new
 * EffectData.
 */
using System;
using LogicEngine;
using UniRx;


[Serializable]
public class EffectData
{
    public int Power = 1;

    public virtual  EffectData Clone()
    {
        return new EffectData()
        {
            Power = Power
        };
    }
}

/*
 * Serializable damage effect type with no members beyond those of EffectData.
 */
using System;
using LogicEngine;
using UniRx;


[Serializable]
public class DamageData : EffectData
{
}

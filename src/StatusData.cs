/*
 * Effect data extended with a power and a duration value.
 */
using System;

[Serializable]
public class StatusData : EffectData
{
    public int Power;
    public int Duration;
}

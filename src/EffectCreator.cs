/*
 * Creates an empty effect data object from its class name, StatusData or DamageData; any other
 * name returns null.
 */
using LogicEngine;
using UniRx;

public static class EffectCreator
{
    public static EffectData CreateData(string Name)
    {
        switch (Name)
        {
            case nameof(StatusData):
                return new StatusData();
            case nameof(DamageData):
                return new DamageData();
        }

        return null;
    }
}

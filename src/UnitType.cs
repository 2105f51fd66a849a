/// <summary>
/// Holds unit maximums, with health and morale both defaulting to 20.
/// </summary>
public class UnitType
{
    public int MaxHealth = 20;
    public int MaxMorale = 20;
}

/*
 * Encounter entity tied to a Location. After the base death handling, dying marks the location
 * completed and destroys it.
 */
using JetBrains.Annotations;
using LogicEngine;

public class LocationEntity : EncounterEntity
{
    public Location Location;

    public LocationEntity(EncounterEntityType type, Location location) : base(type)
    {
        Location = location;
    }

    /// <summary>
    /// The entity type is taken from the location's own type.
    /// </summary>
    public LocationEntity(Location location) : base(location.Type.EncounterEntity)
    {
        Location = location;
    }

    public override void Death()
    {
        base.Death();
        Location.IsCompleted = true;
        Location.DestroyLocation();
    }
}

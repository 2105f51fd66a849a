/*
 * Enemy entity that may be backed by a Creature. Its death also kills that creature when one is
 * set, and it counts only other Enemy instances as friends.
 */
using System;
using JetBrains.Annotations;
using LogicEngine;

public class Enemy : EncounterEntity
{
    public Creature Creature;

    public Enemy(EncounterEntityType type) : base(type)
    {
    }

    public Enemy(Creature creature) : base(creature.Type.EncounterEntity)
    {
        Creature = creature;
    }

    public override void Death()
    {
        base.Death();
        Creature?.Death();
    }

    public override bool IsFriendTo(BaseEntity entity)
    {
        return entity is Enemy;
    }
}

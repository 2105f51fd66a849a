using System;
using System.Collections.Generic;
using VALSAFEN;

namespace LogicEngine
{
    public partial class WinEncounterGoal : IHasCoord
    {
        /// <summary>
        /// Parties on the map that contain at least one target creature (see IsTarget);
        /// Coordinate reports the first of them.
        /// </summary>
        List<Party> _targetParties = new List<Party>();

        public WinEncounterGoal(GoalType goalType)
            : base(goalType)
        {
            // Only the first goal asset picks the target. A creature type resolves to its
            // encounter entity, an entity type is used directly, and a family sets Family instead;
            // any other asset type leaves both null, so no defeat will ever be counted.
            if (goalType.GoalAssets.Count > 0)
            {
                var assetsFirst = goalType.GoalAssets[0];
                if (assetsFirst != null)
                {
                    switch (assetsFirst)
                    {
                        case CreatureType creatureType:
                            Entity = creatureType.EncounterEntity;
                            break;
                        case EncounterEntityType entityType:
                            Entity = entityType;
                            break;
                        case CreatureFamily creatureFamily:
                            Family = creatureFamily;
                            break;
                    }
                }
            }

            // An optional second asset restricts kills to one manner of death. A non-DeathType
            // second asset yields null through the cast, which means any death counts.
            if (goalType.GoalAssets.Count > 1)
            {
                DeathType = goalType.GoalAssets[1] as DeathType;
            }

            // Event handlers are attached on construction, so every instance built this way must
            // later be unsubscribed or it keeps counting and stays referenced by the static
            // events.
            Subscribe();
        }

        public override void Subscribe()
        {
            Cards.EncounterDeathCommand.OnEntityDeath += EntityKilled;
            Cards.RetreatFromEncounterCommand.OnEntityRetreat += EntityRetreated;
            // Parties are matched by Entity, or by Family when no single entity is set.
            foreach (var party in SM.Game.Map.AIParties)
            {
                foreach (var member in party.Members)
                {
                    if (member is Creature creature && IsTarget(creature.Type.EncounterEntity))
                    {
                        _targetParties.Add(party);
                        party.Destroyed += PartyDestroyed;
                        // One matching member is enough; the break keeps a party from being added
                        // and hooked more than once.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Entity takes precedence over Family. A family is only checked when no single entity is
        /// set; an entity matches if any family member's encounter entity is it.
        /// </summary>
        bool IsTarget(EncounterEntityType entity)
        {
            if (Entity != null) return entity == Entity;
            if (Family == null || entity == null) return false;
            foreach (var type in Family.Creatures)
            {
                if (type.EncounterEntity == entity) return true;
            }
            return false;
        }

        public override void Unsubscribe()
        {
            Cards.EncounterDeathCommand.OnEntityDeath -= EntityKilled;
            Cards.RetreatFromEncounterCommand.OnEntityRetreat -= EntityRetreated;
            // The loop runs backwards because PartyDestroyed removes the party from
            // _targetParties while it is being walked.
            for (int i = _targetParties.Count - 1; i >= 0; i--)
            {
                Party party = _targetParties[i];
                PartyDestroyed(party);
            }
        }

        /// <summary>
        /// Detaches from the party and forgets it. Unsubscribe also calls this for parties that
        /// still exist.
        /// </summary>
        void PartyDestroyed(Party party)
        {
            party.Destroyed -= PartyDestroyed;
            _targetParties.Remove(party);
        }

        void EntityRetreated(EncounterEntityType entity)
        {
            // A retreat carries no death type, so it is passed as null. When DeathType is set, a
            // retreat never counts.
            EntityDefeated(entity, null);
        }

        /// <summary>
        /// A kill is matched on the killed entity's type, not on the instance.
        /// </summary>
        void EntityKilled(BaseEntity entity, DeathType death)
        {
            EntityDefeated(entity.Type, death);
        }

        void EntityDefeated(EncounterEntityType entity, DeathType death)
        {
            // With a required death type, any other manner of death, including null from a
            // retreat, is ignored.
            if (DeathType != null && DeathType != death)
            {
                return;
            }

            // A defeat of a target adds one.
            if (IsTarget(entity))
            {
                CurrentValue++;
            }

            // The check runs after every defeat, even one that did not match, so a goal already at
            // its target is set ready again.
            if (CheckCanComplete())
            {
                State = eGoalState.ReadyToComplete;
            }
        }

        public override bool CheckCanComplete()
        {
            // The target is reached or passed: with Type.Value 5, a CurrentValue of 5 or 6 both
            // complete. A target of zero or less is met before any defeat.
            CanComplete = CurrentValue >= Type.Value;
            return CanComplete;
        }

        #region IHasCoord

        public HexCoord Coordinate
        {
            get
            {
                // Points at the first tracked party. Once all are destroyed or unsubscribed, the
                // origin is used.
                if (!_targetParties.IsNullOrEmpty()) return _targetParties[0].Coord;
                return HexCoord.origin;
            }
            // The position always comes from the tracked parties, so assignments are ignored.
            set { }
        }

        #endregion

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID => WinEncounterGoal_ObjectID;
    }
}

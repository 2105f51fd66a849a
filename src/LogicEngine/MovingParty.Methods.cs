/*
 * Adds map movement, member death, merging and hunger behaviour to a Party. Move points are set
 * from the slowest member when the party forms and are refilled each turn. They are spent on each
 * move and drive the cached set of reachable hexes. Moving updates the position, makes nearby
 * creature parties refresh their behaviour and queues an alert check. Behaviour commands seen by
 * OnCommandExecute raise a pending alert state, which CheckAlertState applies during NewTurn.
 * Destroying a party ends the game once every player party is destroyed.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Group of persons that constitutes an nit on a map.
    /// members - group  Party
    /// </summary>
    public partial class MovingParty
    {
        /// <summary>
        /// Position and move points used for the last MoveArea computation; a change in either
        /// makes the cached area stale.
        /// </summary>
        private int cashedAreaMovePoints;
        /// <summary>
        /// Sentinel coord, so the first read of MoveArea computes the area whenever the party
        /// stands anywhere other than (-1,-1).
        /// </summary>
        private HexCoord cashedAreaIn = new HexCoord(-1, -1);

        public HashSet<HexCoord> MoveArea
        {
            get
            {
                // The area is recomputed only when the party has moved or its remaining points
                // changed; otherwise the same HashSet instance is returned.
                if (cashedAreaIn != Coord || cashedAreaMovePoints != MovePointsLeft)
                {
                    cashedAreaIn = Coord;
                    cashedAreaMovePoints = MovePointsLeft;
                    moveArea = MapLogic.GetAreaByMaxDistance(Coord, MovePointsLeft);
                }

                return moveArea;
            }
        }

        private HashSet<HexCoord> moveArea;
        
        public bool CanChooseAction(stChoiceData choiceData)
        {
            return true;
        }

        public override bool CanMove()
        {
            return base.CanMove() && MovePointsLeft > 0 &&
                   !IsOverburdened;
        }

        /// <summary>
        /// Queues a mood change for each member in Members that carries modifiers, with the killed
        /// member as the cause.
        /// </summary>
        public override void KillMember(IPartyMember member)
        {
            base.KillMember(member);

            foreach (var iPartyMember in Members)
            {
                IHasModifiers iHasModifiers = iPartyMember as IHasModifiers;
                if (iHasModifiers != null)
                {
                    int delta = CONST.DEATH_MOOD_PENALTY;
                    foreach (var modifierContainer in GameUtils.FilterModifiers(iHasModifiers, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.CharacterDeath))
                    {
                        // The base penalty is multiplied by every matching CharacterDeath
                        // modifier, so modifier values 2 and 3 give six times the penalty, and a
                        // value of 0 cancels it.
                        delta *= modifierContainer.Modifier.Value;
                    }

                    SM.GameLogic.AddCommand(new ChangeMoodCommand(iHasModifiers as IHasStats, delta, member));
                }
            }
        }

        public override void DestroyParty()
        {
            base.DestroyParty();
            MovePointsLeft = 0;

            // The party leaves the player list only when it has neither living nor dead members.
            if (Members.Count == 0 &&
                Dead.Count == 0)
            {
                if (SM.Game.Map != null)
                {
                    SM.Game.Map.PlayerParties.Remove(this);
                }
            }

            bool allParyysDestroyed = true;
            if (SM.Game.Map != null)
            {
                // If the list is empty or every party in it is destroyed, the flag stays true and
                // the game moves to its end state.
                foreach (Party party in SM.Game.Map.PlayerParties)
                {
                    if (!party.IsDestroyed)
                    {
                        allParyysDestroyed = false;
                        break;
                    }
                }

                if (allParyysDestroyed)
                {
                    SM.GameLogic.SetNextState(new GameEndState());
                }
            }
        }

        /// <summary>
        /// The new party only inherits the remaining move points; it gets no members and goes
        /// through the constructor's InitCreate.
        /// </summary>
        public MovingParty SplitParty()
        {
            return new MovingParty
            {
                MovePointsLeft = MovePointsLeft,
            };
        }

        public void MergeWith(MovingParty secondParty)
        {
            //Members
            foreach (IPartyMember member in secondParty.Members)
            {
                AddMember(member);
            }

            //MovePointsLeft
            if (secondParty.MovePointsLeft < MovePointsLeft)
            {
                MovePointsLeft = secondParty.MovePointsLeft;
            }

            //Inventory
            ItemLogic.MoveInventory(secondParty.Inventory, this.Inventory);

            //Destroy second Party
            if (secondParty.Members.Count == 0)
            {
                if (!IsPlayer)
                {
                    SM.Game.Map.AIParties.Remove(secondParty);
                }
                else
                {
                    SM.Game.Map.PlayerParties.Remove(secondParty);
                }
            }
        }

        /// <summary>
        /// The extra condition reads the party stored at the target coord.
        /// </summary>
        public override bool CanMoveTo(HexCoord coord)
        {
            // A hex that already holds a party cannot be entered, on top of the base rules.
            return base.CanMoveTo(coord) && MapUtils.CoordData(coord).Party == null;
        }

        public override void MoveTo(HexCoord target, Action OnArrive)
        {
            // The cost of the target hex is charged before Coord changes. Coord is set before the
            // creature check, so distances are measured from the new hex.
            SpendMovePoints(MapLogic.GetMoveCost(target));
            Coord = target;

            CheckStateForNearbyCreatures();
            SM.GameLogic.AddCommand(new CheckAlertStateCommand());

            base.MoveTo(target, OnArrive);
        }

        void CheckStateForNearbyCreatures()
        {
            // Creature parties whose visibility range reaches this party, range inclusive,
            // re-evaluate their movement behaviour.
            foreach (var party in SM.Game.Map.AIParties)
            {
                CreatureParty creatureParty = party as CreatureParty;
                if (creatureParty != null)
                {
                    if (HexCoord.Distance(party.Coord, Coord) <= creatureParty.GetVisibilityRange())
                    {
                        creatureParty.BehaviourController.UpdateMoveBehaviourType();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a pending state different from the current one is applied. The pending
        /// value is kept after it is applied and cleared on the next call, which finds the two
        /// equal and returns false.
        /// </summary>
        public bool CheckAlertState()
        {
            if (NewAlertState != eMoveBehaviour.None && AlertState != NewAlertState)
            {
                AlertState = NewAlertState;
                return true;
            }

            NewAlertState = eMoveBehaviour.None;
            return false;
        }

        private eMoveBehaviour NewAlertState; 
        /// <summary>
        /// Each behaviour command raises the pending alert state to its own level unless a pending
        /// state ranked higher in eMoveBehaviour's order is already set. This gives a per-turn
        /// priority that depends on the enum's value order. An attack command applies whenever the
        /// pending value does not exceed Attack.
        /// </summary>
        void OnCommandExecute(ICommand command)
        {
            switch (command)
            {
                case SetDefaultBehaviourCommand _:
                    if (NewAlertState > eMoveBehaviour.RandomWandering)
                    {
                        return;
                    }

                    NewAlertState = eMoveBehaviour.RandomWandering;
                    break;
                case SetFearBehaviourCommand _:
                    if (NewAlertState > eMoveBehaviour.Fear)
                    {
                        return;
                    }

                    NewAlertState = eMoveBehaviour.Fear;
                    break;
                case SetAlertBehaviourCommand _:
                    if (NewAlertState > eMoveBehaviour.Target)
                    {
                        return;
                    }

                    NewAlertState = eMoveBehaviour.Target;
                    break;
                case SetAttackBehaviourCommand _:
                    if (NewAlertState <= eMoveBehaviour.Attack)
                    {
                        NewAlertState = eMoveBehaviour.Attack;
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns the lowest per-member allowance, never more than the base constant; an empty
        /// party gets 0. With a base of 10 and characters modified by +2 and -3, the members give
        /// 12 and 7, so the result is 7. Non-Character members count as the base.
        /// </summary>
        public int GetMovePoints()
        {
            if (Members.Count == 0)
            {
                return 0;
            }

            int movePoints = CONST.PARTY_MOVE_POINTS;
            foreach (IPartyMember partyMember in Members)
            {
                int memberMovePoints = CONST.PARTY_MOVE_POINTS;
                if (partyMember is Character)
                {
                    Character character = partyMember as Character;

                    foreach (var modifierContainer in GameUtils.FilterModifiers(character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.ChangeMovePoints))
                    {
                        memberMovePoints += modifierContainer.Modifier.Value;
                    }
                }
                if (memberMovePoints < movePoints)
                {
                    movePoints = memberMovePoints;
                }
            }
            return movePoints;
        }

        /// <summary>
        /// Adds a fresh allowance and caps the total at that allowance. With 3 left and an
        /// allowance of 7 the result is 7, not 10; with -2 left it is 5.
        /// </summary>
        public void AddMovePoints()
        {
            var movePoints = GetMovePoints();

            MovePointsLeft += movePoints;

            if (MovePointsLeft > movePoints)
            {
                MovePointsLeft = movePoints;
            }
        }

        /// <summary>
        /// No lower bound is applied, so a cost above the remaining points leaves MovePointsLeft
        /// negative.
        /// </summary>
        public void SpendMovePoints(int cost)
        {
            MovePointsLeft -= cost;
        }

        public override void FormParty(HexCoord coord)
        {
            base.FormParty(coord);
            MovePointsLeft = GetMovePoints();
        }

        public void ChangeHunger(int value)
        {
            HungerSystem.ChangeHunger(value);
        }

        /// <summary>
        /// Order matters: hunger and members update first. Then commands for the current hex are
        /// queued, move points are refilled, and the pending alert state is applied before the base
        /// turn logic runs.
        /// </summary>
        public override void NewTurn()
        {
            List<ICommand> commands = new List<ICommand>();

            HungerSystem.NewTurn();

            foreach (IPartyMember character in Members)
            {
                character.NewTurn();
            }

            commands.AddRange(MapLogic.GetCoordCommands(this, Coord));

            if (commands.Count > 0)
            {
                SM.GameLogic.AddCommands(commands);
            }

            AddMovePoints();
            CheckAlertState();

            base.NewTurn();
        }

        /// <summary>
        /// Calculate food consumption for all characters in party
        /// </summary>
        /// <returns></returns>
        public int GetDailyConsumption()
        {
            int consumption = 0;

            foreach (IPartyMember member in Members)
            {
                if (member is Character)
                {
                    consumption += (member as Character).GetDailyConsumption();
                }
            }

            return consumption;
        }

        /// <summary>
        ///Calculate how many days num left so char was normal state
        /// </summary>
        /// <returns></returns>
        public int GetStarvationDaysCount()
        {
            // Returns -1 when already starving. Otherwise it divides sustenance plus the magnitude
            // of the state's larger bound by daily use, rounding up. With sustenance 7, a larger
            // bound of -2 and consumption 4, the result is ceil(9 / 4) = 3.
            if (HungerSystem.CurrentState == Dictionary.HungerStates_Obj.Starvation)
                return -1;

            int sustenanceToMax = Math.Max(Dictionary.HungerStates_Obj.Starvation.Min, Dictionary.HungerStates_Obj.Starvation.Max);

            int consumption = GetDailyConsumption();

            return (int)Math.Abs(Math.Ceiling((float) (HungerSystem.Sustenance + Math.Abs(sustenanceToMax)) / consumption));
        }

        public int GetHungerDaysCount()
        {
            // Same calculation as GetStarvationDaysCount but against the Hunger state's bounds,
            // returning -1 when already in that state.
            if (HungerSystem.CurrentState == Dictionary.HungerStates_Obj.Hunger)
                return -1;

            int sustenanceToMax = Math.Max(Dictionary.HungerStates_Obj.Hunger.Min, Dictionary.HungerStates_Obj.Hunger.Max);

            int consumption = GetDailyConsumption();

            return (int) Math.Abs(Math.Ceiling((float) (HungerSystem.Sustenance + Math.Abs(sustenanceToMax)) / consumption));
        }
        
        /// <summary>
        /// Looks at the members of the game's player party, not this party. It builds one mood
        /// change per Character whose DrivingForce matches, and returns the commands without
        /// queuing them.
        /// </summary>
        public List<ICommand> DrivingForceInfluence(DrivingForce force, int power)
        {
            List<ICommand> commands = new List<ICommand>();

            foreach (var partyMember in SM.Game.PlayerParty.Members)
            {
                Character character = partyMember as Character;

                if (character != null && character.DrivingForce == force)
                {
                    commands.Add(new ChangeMoodCommand(character, power, character.DrivingForce));
                }
            }

            return commands;
        }
    }
}

using System;
using System.Collections.Generic;
using UniRx;

namespace LogicEngine
{
    /// <summary>
    /// Quest goal of eGoalType.CompleteLocation: complete the map location of the goal's location
    /// type (the first goal asset). Each completion of that location counts once towards
    /// Type.Value. The location is looked up again on every Subscribe, and when one of its type is
    /// added to the map while it is not there (a place a map modifier puts there after the quest is
    /// given), so only the base goal fields are packed.
    /// </summary>
    public class LocationGoal : Goal, IPackable, IClonable
    {
        public clLocationType LocationType;
        public Location Location;
        private IDisposable placeAdded;

        public LocationGoal()
        {
        }

        public LocationGoal(GoalType goalType) : base(goalType)
        {
            if (goalType.GoalAssets.Count > 0)
                LocationType = goalType.GoalAssets[0] as clLocationType;

            Subscribe();
        }

        /// <summary>
        /// Takes the first map location of LocationType and listens for its completion; with none,
        /// looks again when a location of that type is added to the map.
        /// </summary>
        public override void Subscribe()
        {
            if (LocationType == null && Type != null && Type.GoalAssets.Count > 0)
                LocationType = Type.GoalAssets[0] as clLocationType;

            Location = null;
            foreach (var location in SM.Game.Map.Locations)
            {
                if (location.Type == LocationType)
                {
                    Location = location;
                    break;
                }
            }

            if (Location != null)
                Location.OnIsCompletedChanged += LocationCompleted;
            else if (placeAdded == null)
                placeAdded = SM.Game.Map.Locations.ObserveAdd().Subscribe(e => { if (Location == null && e.Value.Type == LocationType) Subscribe(); });
        }

        public override void Unsubscribe()
        {
            if (Location != null)
                Location.OnIsCompletedChanged -= LocationCompleted;
            placeAdded?.Dispose();
            placeAdded = null;
        }

        private void LocationCompleted(Location sender, bool oldvalue, bool newvalue)
        {
            if (newvalue)
                CurrentValue++;

            if (CheckCanComplete())
                State = eGoalState.ReadyToComplete;
        }

        public override bool CheckCanComplete()
        {
            CanComplete = CurrentValue >= Type.Value;
            return CanComplete;
        }

        public new static LocationGoal DeserializeObject(GBufferReader br)
        {
            var obj = new LocationGoal();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Same layout as Goal.UnPack (Type, State, CurrentValue), building a LocationGoal.
        /// </summary>
        public new static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                return null;
            }
            int packNum = (int)id;
            object o;
            if (objList.TryGetValue(packNum, out o))
                return o;
            if (packNum >= packList.Count)
                return null;
            var dict = packList[packNum];
            var goal = new LocationGoal();
            objList[packNum] = goal;
            if (dict.TryGetValue("Pack_Num", out o))
                goal.Pack_Num = Convert.ToInt32(o);
            if (dict.TryGetValue("Type", out o))
                goal.Type = (GoalType)ClassCreator.UnPack(o, packList, objList);
            if (dict.TryGetValue("State", out o))
            {
                eGoalState state;
                Enum.TryParse(Convert.ToString(o), out state);
                goal.State = state;
            }
            if (dict.TryGetValue("CurrentValue", out o))
                goal.CurrentValue = Convert.ToInt32(o);
            return goal;
        }
    }
}

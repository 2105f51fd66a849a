/*
 * MapLogic is a static helper around one shared HexMap, held in Map, which most methods read, so
 * Map must be assigned before they are called. It answers map queries such as biome, path, move
 * cost, distance to the edge and the parties standing on a hex. It builds encounter data when a
 * party enters a hex and collects the commands a hex produces when a party stays on it. It also
 * places locations together with their areas, dangers and protectors, spawns creature parties and
 * registers triggers and dangers. AddLocationToCoord may call CreateCreatureParty, which raises
 * CreaturePartySpawned; AddTrigger reads SM.Game.Map rather than Map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALSAFEN;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace LogicEngine
{
    public static class MapLogic
    {
        /// <summary>
        /// Shared map used by most methods here; while it is unassigned those calls throw
        /// NullReferenceException.
        /// </summary>
        public static HexMap Map;
        public const int heiSize = 10;
        public static int[][] heighmap;
        static int iterations;
        static List<int> lakeNum;
        static List<clBiomeType> allowedBiomeTypes = new List<clBiomeType>();
        static bool[][] freePoints;
        /// <summary>
        /// Raised by CreateCreatureParty both when a new party is formed and when creatures join a
        /// party already on the hex; it may have no subscribers, since it is invoked with ?.Invoke.
        /// </summary>
        public static System.Action<CreatureParty> CreaturePartySpawned;
        public class TCell
        {
            public int X;
            public int Y;


            public TCell(int x, int y)
            {
                X = x;
                Y = y;
            }
        }


        public static clBiomeType MapGetBiome(HexCoord coord){
            return Map.GetCoordData(coord).BiomeType;
        }
        /// <summary>
        /// Compares squared distance with squared radius, so no square root is needed and points on
        /// the boundary count as inside. For example, centre (0,0), radius 5 and point (3,4) give
        /// 9+16=25 &lt;= 25, so the result is true.
        /// </summary>
        public static bool IsInsideCircle(int X, int Y, int CenterX, int CenterY, int Radius){
            if ((CenterX - X) * (CenterX - X) + (CenterY - Y) * (CenterY - Y) <= Radius * Radius)
                                return true;
            return false;
        }
        /// <summary>
        /// Uses pi truncated to ten decimals, so 180 degrees returns 3.1415926535.
        /// </summary>
        public static double degToRad(double deg)
        {
            double pi = 3.1415926535;
            return deg * (pi/180);
        }
        
        public static List<HexCoord> MapGetPath(HexCoord from, HexCoord to){
            return Map.FindPath(from, to, false);
        }
        /// <summary>
        /// The item count is drawn once from DM.Random(Min, Max). Each item type's roll weight is
        /// (Rarity.Possibility - 25) + 2*Level, and only types with a positive weight enter the
        /// pool. For example, Possibility 30 at Level 3 gives 5+6=11, while Possibility 20 at Level
        /// 2 gives -1 and is left out.
        /// </summary>
        public static List<clItem> GenerateLoot(int Level, int Min, int Max, List<clItemGroup> Groups){
            var res = new List<clItem>();
            var ItemCount = DM.Random(Min, Max);
            Log.AddLog("Loot level: " + Level + ", items: " + ItemCount);
            List<clRollObj> RollObjs = new List<clRollObj>();
            foreach(var itemType in GameData.Items){
                var weight = (itemType.Rarity.Possibility - 25) + Level * 2;
                if (weight > 0) {
                    var inAllGroups = true;
                    // A null Groups skips the group filter; otherwise a type must belong to every
                    // listed group, so an empty list also lets every type through.
                    if (Groups != null)
                        foreach(var group in Groups){
                            if (!itemType.Groups.Contains(group)){
                                inAllGroups = false;
                                break;
                            }
                        }            
                    if (inAllGroups){
                        RollObjs.Add(new clRollObj{
                                Object = itemType,
                                Possibility = weight
                            });
                    }
                }
            }
            // A roll that returns null is skipped without a retry, so the result can hold fewer
            // than ItemCount items and can be empty, which only logs a warning.
            for (int j=0; j<ItemCount; j++){
                var item = new clItem();
                item.ItemType = DM.Roll(RollObjs, true) as clItemType;
                if (item.ItemType == null)
                    continue;
                item.Quantity = 1;
                // Integer division by 20 on top of the base quantity of 1. For example, with
                // Possibility 40, Level 5 and a random term of 0, the sum is 20+15=35, 35/20=1,
                // and the quantity is 2.
                item.Quantity += (item.ItemType.Rarity.Possibility / 2 + Level * 3 + DM.RandomOut(item.ItemType.Rarity.Possibility + Level * 3)) / 20;
                res.Add(item);
                Log.AddLog(item.ItemType.ToString() + " (" + item.Quantity + ")");
            }
            if (res.Count < 1) {
                Log.AddLog("!Warning! Empty loot!");
            }
            return res;
        }

        public static int GetMoveCost(HexCoord coord) {
            return MapUtils.CoordData(coord).BiomeType.MoveCost;
        }
        /// <summary>
        /// Chaos plays no part in the result; this returns the same value as the HexCoord overload.
        /// </summary>
        public static int GetMoveCost(int X, int Y, int Chaos) {
            return MapUtils.CoordData(new HexCoord(X, Y)).BiomeType.MoveCost;
        }
        /// <summary>
        /// Takes the smallest of the four gaps to the map borders. For example, on a 20x10 map the
        /// hex (3,7) gives min(3,17)=3 and min(7,3)=3, so the result is 3.
        /// </summary>
        public static int DistanceToTheEdge(HexCoord coord){
            int distanceX = Math.Min(coord.X, Map.SizeX - coord.X);
            int distanceY = Math.Min(coord.Y, Map.SizeY - coord.Y);
            return Math.Min(distanceX, distanceY);
        }

        /// <summary>
        /// Only a MovingParty gets real encounter data; any other party gets a StartEncounterData
        /// with no fields set.
        /// </summary>
        public static StartEncounterData GetEncounter(Party playerParty, HexCoord coord){
            //the only party that can be moved to specified coordinates is MovingParty
            if (playerParty is MovingParty mageParty) {
                CoordData coordData = MapUtils.CoordData(coord);
                //check parties
                //check danger and location
                List<Party> enemyParties = GetPartiesByCoordinate(coord);
                return GetEncounter(mageParty, enemyParties, coordData);
            }
            return new StartEncounterData {};
        }
        
        /// <summary>
        /// Starts as passive, then applies three steps in order: the first non-player
        /// CreatureParty, then an uncompleted location that has an encounter entity, then every
        /// danger on the hex. The order matters because the location step can only keep Passive or
        /// lower it to false; it never turns a creature's hostile result back to passive.
        /// </summary>
        static StartEncounterData GetEncounter(MovingParty mageParty, List<Party> enemyParties, CoordData coordData){
            StartEncounterData data = new StartEncounterData{
                Passive = true
            };
            if (enemyParties != null) foreach (Party enemyParty in enemyParties){
                if (!enemyParty.IsPlayer) {
                    if (enemyParty is CreatureParty creatureParty)
                    {
                        // Only the first creature party on the hex takes part in the encounter.
                        SetEncounterData(ref data, mageParty, coordData, creatureParty);
                        break;
                    }
                }
            }

            if (coordData.Location != null && !coordData.Location.IsCompleted && coordData.Location.Type.EncounterEntity != null){
                SetEncounterData(ref data, mageParty, coordData, coordData.Location);
            }

            foreach (Danger danger in coordData.Dangers){
                SetEncounterData(ref data, danger);
            }

            return data;
        }   

        
        /// <summary>
        /// HaveInitiative is always set here. Once Passive is false it stays false; otherwise it
        /// takes the location entity's IsPassive.
        /// </summary>
        static void SetEncounterData( ref StartEncounterData data,MovingParty mageParty, CoordData coordData, Location location){
            data.MageParty = mageParty;
            data.Location = location;
            data.Biome = coordData.BiomeType;
            data.HaveInitiative = true;
            
            if (!data.Passive)
                return;
            data.Passive = location.Type.EncounterEntity.IsPassive;
        }   
        /// <summary>
        /// A creature party makes the encounter active unless it has an override behaviour or uses
        /// Protection movement. A Protection party still makes it active when it stands on a
        /// location whose type is not shown on the map.
        /// </summary>
        static void SetEncounterData(ref StartEncounterData data, MovingParty mageParty, CoordData coordData, CreatureParty creatureParty){
            data.MageParty = mageParty;
            data.CreatureParty = creatureParty;
            if (data.CreatureParty.BehaviourController.OverrideBehaviour == null && data.CreatureParty.BehaviourController.MoveBehaviourType != eMoveBehaviour.Protection)
                data.Passive = false;
            if (data.CreatureParty.BehaviourController.MoveBehaviourType == eMoveBehaviour.Protection && (MapUtils.CoordData(data.CreatureParty.Coord)?.Location != null && !MapUtils.CoordData(data.CreatureParty.Coord).Location.Type.ShowOnMap))
                data.Passive = false;
            data.Biome = coordData.BiomeType;
        }
        /// <summary>
        /// The danger list is created the first time a danger is added, so Dangers stays null when
        /// the hex has none.
        /// </summary>
        static void SetEncounterData(ref StartEncounterData data, Danger danger){
            if (data.Dangers == null)
                data.Dangers = new List<Danger>();

            data.Dangers.Add(danger);
        }

        /// <summary>
        /// Collect commands after player staying on some coord
        /// </summary>
        public static List<ICommand> GetCoordCommands(Party playerParty, HexCoord coord, bool newDay = false){
            // newDay selects hex effects with TriggerOnStay and otherwise those without it, so
            // each effect fires in exactly one of the two modes. Commands are gathered in this
            // order: dangers, the location (only when uncompleted), a deposit collection command,
            // then the map triggers on the hex.
            List<ICommand> generatedCommands = new List<ICommand>();

            // A hex with no data yields an empty list, not null.
            if (MapUtils.CoordData(coord) == null)
                return generatedCommands;

            foreach (var danger in MapUtils.CoordData(coord).Dangers)
                foreach (var hexEffect in danger.Type.HexEffects){
                    if (newDay && hexEffect.TriggerOnStay || !newDay && !hexEffect.TriggerOnStay) {
                        foreach (var ability in hexEffect.Abilities){
                            generatedCommands.AddRange(ability.GetCommands(danger, null, null, danger));
                        }
                    }
                }
            
            Location location = MapUtils.CoordData(coord).Location;
            if (location != null && !location.IsCompleted) {
                foreach (var hexEffect in location.Type.HexEffects) {
                    if (newDay && hexEffect.TriggerOnStay || !newDay && !hexEffect.TriggerOnStay) { 
                        foreach (var ability in hexEffect.Abilities) {
                            generatedCommands.AddRange(ability.GetCommands(location, null, location, null));
                        }
                    }
                }
            }

            // A deposit that still has Count > 0 adds a collect command in both modes; this check
            // is separate from the IsCompleted test above.
            if (MapUtils.CoordData(coord)?.Location is Deposit deposit && deposit.Count > 0)
            {
                generatedCommands.AddRange(new Ability{ Type = GameData.AbilityBases_Obj.CollectDeposit }.GetCommands(deposit, null, deposit, null));
            }

            List<MapTrigger> triggers = MapUtils.CoordData(coord).MapTriggers;
            for(int i = 0; i < triggers.Count; i++){
                MapTrigger trigger = triggers[i];
                generatedCommands.AddRange(trigger.ActivateTrigger());
            }

            return generatedCommands;
        }

        /// <summary>
        /// Check the coordinate for stay parties.
        /// </summary>
        /// <param name="coord">The coordinate for check</param>
        /// <returns>The parties on the specifed coordinate</returns>
        public static List<Party> GetPartiesByCoordinate(HexCoord coord){
            // Returns null rather than an empty list when no party stands on the hex, so callers
            // must null-check; the GetEncounter overload does. Player parties come before AI
            // parties in the result.
            List<Party> parties = null;
            foreach (Party p in Map.PlayerParties){
                if (p.Coord == coord){
                    if (parties == null)
                        parties = new List<Party>();
                    parties.Add(p);
                }
            }
            foreach (Party p in Map.AIParties){
                if (p.Coord == coord){
                    if (parties == null)
                        parties = new List<Party>();
                    parties.Add(p);
                }
            }
            return parties;
        }

        /// <summary>
        /// Get coordinates that placed in max distance limit.
        /// </summary>
        /// <param name="startCoord">The start coordinate</param>
        /// <param name="distance"> Need distance</param>
        /// <param name="allowedBiome">Select coords with specifed biome</param>
        public static HashSet<HexCoord> GetAreaByMaxDistance(HexCoord startCoord, int distance, clBiomeType allowedBiome = null, bool useMovePoints = false){
            // Breadth-first search that returns every hex reached, including startCoord. Distance
            // counts steps, or with useMovePoints the sum of the MoveCost of each entered hex. In
            // step mode with distance 2, neighbours get 1 and are queued because 2-1>0, and their
            // neighbours get 2 and are added but not queued, giving a radius of 2.
            Queue<HexCoord> queue = new Queue<HexCoord>();
            HashSet<HexCoord> visited = new HashSet<HexCoord>();
            Dictionary<HexCoord,int> distances = new Dictionary<HexCoord, int>();
            queue.Enqueue(startCoord);
            visited.Add(startCoord);
            distances.Add(startCoord, 0);
            HexCoord current;
            CoordData curCoordData;
            int currentDistance = 0;
            int neighbourDistance = 0;
            while (queue.Count > 0){
                current = queue.Dequeue();
                currentDistance = distances[current];

                foreach (HexCoord coord in current.Neighbors()){
                    // In move-point mode a hex already reached is processed again when this path
                    // to it is cheaper. The second test only runs for hexes already in distances,
                    // which had non-null data when they were added.
                    if (!distances.ContainsKey(coord) || useMovePoints && distances[coord] > currentDistance + Map.GetCoordData(coord).BiomeType.MoveCost){
                        // The entry is removed first because Dictionary.Add throws on a duplicate
                        // key.
                        if (distances.ContainsKey(coord))
                            distances.Remove(coord);
                        curCoordData = Map.GetCoordData(coord);
                        
                        //if coordinate isn't null and current distance less then max distance
                        if (curCoordData != null && currentDistance < distance) {
                            //if allowedBiome isn't specified or allowedBiome similar current coord biome
                            if ((allowedBiome == null) || allowedBiome == curCoordData.BiomeType ) {
                                if (useMovePoints)
                                    neighbourDistance = currentDistance + curCoordData.BiomeType.MoveCost;
                                else 
                                    neighbourDistance = currentDistance + 1;
                                distances.Add(coord, neighbourDistance);
                            

                                visited.Add(coord);

                                // A hex is expanded only while budget remains. With move points, a
                                // hex whose cost overshoots the limit is still added when it is
                                // entered from a hex under the limit, but it is never expanded.
                                if (distance - neighbourDistance > 0)
                                    queue.Enqueue(coord);
                            }
                        }
                    }
                }
                    
            }

            return visited;
        }
        /// <summary>
        /// A null type returns null and leaves the hex unchanged. Coord is set on the new location
        /// before it is placed.
        /// </summary>
        public static Location AddLocationToCoord(clLocationType locationType,  HexCoord coord){
            if (locationType == null)
                return null;
            Location location = CreateLocation(locationType);
            location.Coord = coord;
            AddLocationToCoord(location, coord);

            return location;
        }
        public static Location CreateLocation(clLocationType locationType){
            Location location = null;
            if (locationType is DwellingType){
                location = new Dwelling{ Type = locationType };
            }else if (locationType is InterestPointType) {
                location = new InterestPoint{ Type = locationType };
            }else if (locationType is MoralStoryType){
                location = new MoralStory{ Type = locationType };
            }else{
                location = new Location{ Type = locationType };
            }

            return location;
        }
        /// <summary>
        /// Any existing location on the hex is removed first, so passing null clears the hex. When
        /// the type has an AreaType, a new Area gets one danger on each hex that HexUtils.GetDonut
        /// returns for the area type's MinDangers and MaxDangers values, and is then registered in
        /// Map.Areas. Protectors are spawned only when SM.Game exists.
        /// </summary>
        public static void AddLocationToCoord(Location location, HexCoord coord){
            var oldLocation = Map.GetCoordData(coord).Location;
            Map.RemoveLocation(oldLocation);
            if (location == null){
                return;
            }
            Map.AddLocation(coord, location);
            if (location.Type.AreaType != null){
                Area area = new Area(location.Type.AreaType, coord);
                location.Area = area;

                foreach (HexCoord curCoord in HexUtils.GetDonut(coord, location.Type.AreaType.MinDangers, location.Type.AreaType.MaxDangers))
                {
                    area.AddDanger(new Danger(area.Type.DangerType, area, curCoord));
                }

                Map.Areas.Add(area);
            }
            
            if (location.Type.SpawnProtection != null && SM.Game != null) {
                CreateCreatureParty(location.Type.SpawnProtection.GetCreatures(), coord, false);
            }
        }

        /// <summary>
        /// quantity is capped at the hex's CreatureSpace, and a cap of 0 returns null. For example,
        /// a request for 5 with space for 3 creates 3 creatures.
        /// </summary>
        public static CreatureParty CreateCreatureParty(CreatureType creatureType, HexCoord coord, int quantity, bool isStatic = false){
            if (MapUtils.CoordData(coord) == null) {
                return null;
            }
            List<Creature> creatures = new List<Creature>();
            quantity = DM.GetMin(quantity, MapUtils.CoordData(coord).CreatureSpace);
            if (quantity == 0)
                return null;
            for (int i = 0; i < quantity; i++) {
                creatures.Add(new Creature{ Type = creatureType });
            }
            return CreateCreatureParty(creatures, coord, isStatic); 
        }
        /// <summary>
        /// Each creature draws its own random type from the family, so a party can mix types.
        /// </summary>
        public static CreatureParty CreateCreatureParty(CreatureFamily creatureFamily, HexCoord coord, int quantity, bool isStatic = false){
            if (MapUtils.CoordData(coord) == null) {
                return null;
            }
            List<Creature> creatures = new List<Creature>();
            quantity = DM.GetMin(quantity, MapUtils.CoordData(coord).CreatureSpace);
            if (quantity == 0)
                return null;
            for (int i = 0; i < quantity; i++) {
                creatures.Add(new Creature{ Type = creatureFamily.PickRandom() });
            }
            return CreateCreatureParty(creatures, coord, isStatic); 
        }

        /// <summary>
        /// Takes the first min(count, CreatureSpace) types in list order and drops the rest. For
        /// example, 4 types with space for 2 keeps only the first two.
        /// </summary>
        public static CreatureParty CreateCreatureParty(List<CreatureType> creatureTypes, HexCoord coord, bool isStatic = false)
        {
            if (MapUtils.CoordData(coord) == null) {
                return null;
            }
            List<Creature> creatures = new List<Creature>();
            int quantity = DM.GetMin(creatureTypes.Count, MapUtils.CoordData(coord).CreatureSpace);
            if (quantity == 0)
                return null;
            for (int i = 0; i < quantity; i++) {
                creatures.Add(new Creature{ Type = creatureTypes[i] });
            }
            return CreateCreatureParty(creatures, coord, isStatic); 
        }
        /// <summary>
        /// The other overloads end here. If the hex already holds a party, the creatures join it;
        /// otherwise a new non-player party is formed on the hex. That party gets Protection
        /// movement when isStatic is set or when the hex's location type needs protection.
        /// </summary>
        public static CreatureParty CreateCreatureParty(List<Creature> creatures, HexCoord coord, bool isStatic = false){
            if (creatures.IsNullOrEmpty()) 
                return null;
            if (MapUtils.CoordData(coord) == null) {
                return null;
            }
            
            CreatureParty creatureParty = null;
            if (MapUtils.CoordData(coord).Party != null) {
                for (int i = creatures.Count - 1; i >= 0; i--) {
                    MapUtils.CoordData(coord).Party.AddMember(creatures[i]);
                }
                CreaturePartySpawned?.Invoke(MapUtils.CoordData(coord).Party as CreatureParty);
                creatureParty = MapUtils.CoordData(coord).Party as CreatureParty;
            } else {
                creatureParty = new CreatureParty(creatures);
                creatureParty.IsPlayer = false;
                if (isStatic || (MapUtils.CoordData(coord).Location != null && MapUtils.CoordData(coord).Location.Type.NeedProtection))
                    creatureParty.BehaviourController.MoveBehaviourType = eMoveBehaviour.Protection;
                creatureParty.FormParty(coord);
                CreaturePartySpawned?.Invoke(creatureParty);
            }

            // Reached with null when the party already on the hex is not a CreatureParty.
            if (creatureParty == null) return null;

            // During an encounter on the player's hex, new creatures join the battle. The battle's
            // creature party is set only if it has none yet, and a SpawnEnemyCommand is queued at
            // the front for each creature.
            if (SM.GameLogic.IsEncounter() && coord == SM.Game.PlayerParty.Coord) {
                if (Cards.CardBattleState.instance.CreatureParty == null)
                    Cards.CardBattleState.instance.CreatureParty = creatureParty;
                for (int i = 0; i < creatures.Count; i++) {
                    SM.GameLogic.AddCommandFirst(new Cards.SpawnEnemyCommand(creatures[i]));
                }
            }
            return creatureParty;
        }

        /// <summary>
        /// Keeps a single MapTrigger per trigger type in SM.Game.Map.Triggers, creating it on first
        /// use, and adds the hex to it.
        /// </summary>
        public static void AddTrigger(MapTriggerType triggerType, HexCoord coord){
            MapTrigger trigger = null;
            foreach(MapTrigger item in SM.Game.Map.Triggers){
                if (item.Type == triggerType){
                    trigger = item;
                    break;
                }
            }
            if (trigger == null){
                trigger = new MapTrigger();
                trigger.Type = triggerType;
                SM.Game.Map.Triggers.Add(trigger);

            }
            trigger.AddCoord(coord);
        }

        /// <summary>
        /// Returns null when the hex already has a danger of this type. Otherwise the danger joins
        /// the area of the first neighbouring danger of the same type whose ParentArea is set, so
        /// neighbouring dangers share one Area; without such a neighbour, a new Area anchored on
        /// this hex is created and registered.
        /// </summary>
        public static Danger AddDangerToCoord(AreaType areaType, HexCoord coord){
            DangerType dangerType = areaType.DangerType;
            if (Map.GetCoordData(coord).Dangers.Find(danger => danger.Type == dangerType) != null)
                return null;
            Area foundArea = null;
            foreach (HexCoord neighbor in coord.Neighbors()){
                CoordData coordData = Map.GetCoordData(neighbor);
                if (coordData?.HasDanger(dangerType) ?? false) {
                    foundArea = coordData.GetDanger(dangerType).ParentArea;
                    if (foundArea != null)
                        break;
                }

            }

            if (foundArea == null){
                foundArea = new Area();
                foundArea.Type = areaType;
                foundArea.Coord = coord;
                Map.Areas.Add(foundArea);
            }

            Danger danger = new Danger();
            danger.Coord = coord;
            danger.Type = dangerType;
            danger.ParentArea = foundArea;
            
            foundArea.AddDanger(danger);
            return danger;
        }

        /// <summary>
        /// Removal goes only through the danger's parent area, so ParentArea must be set.
        /// </summary>
        public static void RemoveDanger(Danger danger, HexCoord coord){
            danger.ParentArea.RemoveDanger(danger);
        }
    }

}

/*
 * Models a group of creatures that moves on the hex map under AI control, along with every
 * persistence format the group supports. Movement draws on a per-turn hex budget refilled from the
 * slowest member's speed. A hex can be entered only when its biome lies in the intersection of all
 * members' biomes and no danger, location or other party refuses it; moving into an occupied hex
 * queues a merge instead. The shared biome list and the visible area are cached, and are rebuilt
 * when a member of an uncached type appears or the coordinate changes. The same fields are written
 * and read as packed dictionaries, positional binary, keyed version-safe binary, a record stream
 * and a tag-based text form, with mod overlays; the packed, binary and tag-based readers finish
 * through OnAfterDeserialize, which drops invalid members and rebuilds caches.
 */
using Cards;
using DG.Tweening;
using VALSAFEN;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LogicEngine
{
    /// <summary>
    /// Party subclass for creature groups. Some members below cast every member to Creature
    /// (CanMoveTo, GetMainCreature) while others skip non-creature members with a type test. A
    /// non-creature member is therefore tolerated by the speed, range and strength queries, but
    /// makes those casts throw InvalidCastException.
    /// </summary>
    [Serializable]
    public class CreatureParty : Party, IPackable, IClonable
    {
        public bool IsInEncounter;
        public override string EditorObjectName { get ; set ; }
        /// <summary>
        /// The static identity comes from CreatureParty_ObjectID, which stays zero unless something
        /// assigns it, as Deserialize(ReadItem, true) does. Pack uses a nonzero, registered value
        /// to emit a reference instead of the party's fields.
        /// </summary>
        public override long Static_ObjectID { get { return CreatureParty_ObjectID; } }
        /// <summary>
        /// Hexes the party may still move this turn. FormParty and NewTurn set it to GetSpeed(),
        /// each MoveTo spends one and corrects for a speed change between biomes, DestroyParty
        /// zeroes it, and CanMove requires it to be above zero. None of the serializers in this
        /// class store it, so a freshly loaded or copied party has zero until NewTurn or FormParty
        /// runs.
        /// </summary>
        private int hexesLeft;
        /// <summary>
        /// Area from the last visibility query; it is valid for the coordinate held in
        /// cashedCoordIn.
        /// </summary>
        private HashSet<HexCoord> visibilityArea;

        private int maxWandering = 5;
        /// <summary>
        /// Coordinate for which visibilityArea was computed. Starting at (-1, -1) makes the first
        /// read of VisibilityArea compute the area, unless the party actually stands at (-1, -1).
        /// </summary>
        private HexCoord cashedCoordIn = new HexCoord(-1, -1);
        /// <summary>
        /// Cached intersection of member biomes. Biomes returns it while every creature member's
        /// type appears in _cachedCreatures.
        /// </summary>
        private List<clBiomeType> _biomes = new List<clBiomeType>();
        /// <summary>
        /// Creature types whose biome lists were folded into _biomes, each listed once. Biomes
        /// compares the current members against this list to decide whether the cache still fits.
        /// </summary>
        private List<CreatureType> _cachedCreatures = new List<CreatureType>();

        /// <summary>
        /// Static hook shared by every instance. The parameterless constructor raises it before
        /// InitCreate; the list-based and copy constructors do not raise it.
        /// </summary>
        public static Action<CreatureParty> OnObjectCreated;
        public override string ToString()
        {
            // GetMainCreature may choose among several main creatures, so two calls can name
            // different types for the same party. For an empty party the type interpolates as an
            // empty string.
            return $"Creature party {GetMainCreature()?.Type} | {Coord}";
        }

        /// <summary>
        /// Adopts each creature in list order and points its Party back at this party, so the
        /// members and the creature side agree from the start. This constructor neither raises
        /// OnObjectCreated nor calls InitCreate, and it does not claim a hex; FormParty does the
        /// map registration.
        /// </summary>
        public CreatureParty(List<Creature> creatures)
        {
            for (int i = 0; i < creatures.Count; i++)
            {
                Members.Add(creatures[i]);
                creatures[i].Party = this;
            }
            // The BehaviourController field initializer has already run before this body, so the
            // controller exists and only needs its owner set.
            BehaviourController.SetOwner(this);
        }

        /// <summary>
        /// Returns the biomes that every creature member can live in, or null with a log line when
        /// the party is empty. A cached list is reused when it is non-empty and each creature
        /// member's type is in _cachedCreatures; otherwise the list is rebuilt. Example: two
        /// members of type A cache [A]; adding a member of type B misses the cache and forces an
        /// intersection with B's biomes. The check only looks for uncached types, so removing a
        /// member leaves the earlier list in place.
        /// </summary>
        public override List<clBiomeType> Biomes
        {
            get
            {
                if (Members.Count == 0)
                {
                    UnityEngine.Debug.Log("No members in the party");
                    return null;
                }

                // An empty cached list never counts as a hit. A party whose members share no biome
                // therefore recomputes the intersection on every read.
                if (!_biomes.IsNullOrEmpty())
                {
                    bool isCached = true;

                    foreach (var member in Members)
                    {
                        if (member is Creature creature)
                        {
                            if (!_cachedCreatures.Contains(creature.Type))
                            {
                                isCached = false;
                                break;
                            }
                        }
                    }

                    if (isCached)
                    {
                        return _biomes;
                    }
                }
                // Fresh lists are created rather than cleared, so a list handed out earlier keeps
                // its contents for callers still holding it.
                _biomes = new List<clBiomeType>();
                _cachedCreatures = new List<CreatureType>();

                // The intersection starts from the main creature, which may be picked at random,
                // and then folds in every member. The main creature is intersected twice, which
                // does not change the result.
                _biomes = GetMainCreature()?.Type.Biomes;

                // GetMainCreature is called again here and may pick a different main creature than
                // the line above. This does not affect the result, because the loop below adds
                // every creature member's type anyway.
                _cachedCreatures.Add(GetMainCreature()?.Type);

                for (int i = 0; i < Members.Count; i++)
                {
                    if (Members[i] is Creature creature)
                    {
                        // Intersect keeps the distinct elements of the running list, in their
                        // current order, that also occur in the member's list. Example: {Forest,
                        // Swamp, Hills} intersected with {Hills, Forest, Plains} gives {Forest,
                        // Hills}.
                        _biomes = _biomes.Intersect(creature.Type.Biomes).ToList();

                        // Each type is kept once, so the cache check stays a simple membership
                        // test.
                        if(!_cachedCreatures.Contains(creature.Type))
                            _cachedCreatures.Add(creature.Type);
                    }
                }

                return _biomes;
            }
        }

        /// <summary>
        /// Set of hexes the party can see, rebuilt only when Coord differs from the coordinate it
        /// was last built for. The rebuild uses the largest member range in the biome under the
        /// party, together with that biome. Membership changes while the party stays on the same
        /// hex keep the old area.
        /// </summary>
        public HashSet<HexCoord> VisibilityArea
        {
            get
            {
                if (cashedCoordIn != Coord)
                {
                    cashedCoordIn = Coord;
                    visibilityArea = MapLogic.GetAreaByMaxDistance(Coord, GetVisibilityRange(), MapUtils.CoordData(Coord).BiomeType, false);
                }

                return visibilityArea;
            }
        }

        public override void MoveTo(HexCoord target, Action OnArrive)
        {
            // Each step spends one hex before the biome adjustment.
            hexesLeft--;

            // When the target biome gives the party a different speed, the budget shifts by the
            // difference. Example: budget 3, speed 3 here and 1 in the target gives 3 - 1 + (1 -
            // 3) = 0, so CanMove turns false. Moving from speed 2 into speed 4 with budget 2 gives
            // 2 - 1 + (4 - 2) = 3.
            if (GetSpeed(MapUtils.CoordData(Coord).BiomeType) != GetSpeed(MapUtils.CoordData(target).BiomeType))
            {
                hexesLeft += GetSpeed(MapUtils.CoordData(target).BiomeType) - GetSpeed(MapUtils.CoordData(Coord).BiomeType);
            }

            // The hex being left loses its occupant before Coord changes, so the party is not left
            // registered on the old hex.
            MapUtils.CoordData(Coord).Party = null;
            Coord = target;

            // An empty target is claimed. On an occupied target the occupant keeps the hex's Party
            // slot, and a MergePartyCommand pairing this party with the occupant is queued
            // instead.
            if(MapUtils.CoordData(Coord).Party == null)
            {
                MapUtils.CoordData(Coord).Party = this;
            }
            else
            {
                SM.GameLogic.AddCommand(new MergePartyCommand(this, MapUtils.CoordData(Coord).Party));
            }

            // Hex bookkeeping and the budget are updated before base.MoveTo receives the target
            // and the arrival callback.
            base.MoveTo(target, OnArrive);
        }

        /// <summary>
        /// Requires both the base conditions and a positive hex budget.
        /// </summary>
        public override bool CanMove()
        {
            return base.CanMove() && hexesLeft > 0;
        }

        /// <summary>
        /// Check can this party move to selected hex
        /// </summary>
        public override bool CanMoveTo(HexCoord coord)
        {
            // A hex is enterable only when all five tests pass: the base check; no danger on it
            // refuses any member type; no location on it refuses any member type; no party
            // occupies it; and its biome is in Biomes. If CoordData returns null, the danger test
            // evaluates null == true, which is false, so an unknown hex is rejected. Because
            // occupied hexes fail here, MoveTo's merge branch is reached only by callers that move
            // without this check.
            return base.CanMoveTo(coord) &&
                   !MapUtils.CoordData(coord)?.Dangers.Any(danger => Members.Cast<Creature>().Any(creature => !danger.CanEnter(creature.Type))) == true &&
                   !(MapUtils.CoordData(coord)?.Location != null && Members.Cast<Creature>().Any(creature => !MapUtils.CoordData(coord).Location.CanEnter(creature.Type))) &&
                   MapUtils.CoordData(coord)?.Party == null &&
                   Biomes.Contains(MapUtils.CoordData(coord)?.BiomeType);
        }

        /// <summary>
        /// Places the party on the map: after the base formation it joins the map's AI party list,
        /// claims the hex at coord and receives a full movement budget.
        /// </summary>
        public override void FormParty(HexCoord coord)
        {
            base.FormParty(coord);
            // AIParties gains the party here and loses it again in DestroyParty.
            SM.Game.Map.AIParties.Add(this);
            MapUtils.CoordData(coord).Party = this;
            // The budget is set last, from the biome under Coordinate as it stands after
            // base.FormParty.
            hexesLeft = GetSpeed();
        }

        /// <summary>
        /// Reduces Quantity by power and destroys the party once Quantity reaches zero or less; the
        /// value is not clamped. Example: Quantity 5 and power 7 leave -2 and destroy the party.
        /// With Quantity already 0, even power 0 destroys it.
        /// </summary>
        public void KillCreatures(int power)
        {
            Quantity -= power;
            if (Quantity <= 0)
                DestroyParty();
        }

        /// <summary>
        /// Undoes FormParty: the party leaves the AI party list, frees its hex, drops the card
        /// battle's reference to it and zeroes its budget.
        /// </summary>
        public override void DestroyParty()
        {
            base.DestroyParty();
            SM.Game.Map.AIParties.Remove(this);

            // The hex is cleared only if it still names this party. After a merge queued by MoveTo
            // the hex holds the other party, which must stay registered.
            if(MapUtils.CoordData(Coord).Party == this)
            {
                MapUtils.CoordData(Coord).Party = null;
            }

            // Only the battle's reference to this particular party is cleared; a battle holding
            // another party is left alone.
            if (CardBattleState.instance != null && CardBattleState.instance.CreatureParty == this)
                CardBattleState.instance.CreatureParty = null;

            // With a zero budget CanMove returns false, whatever the base state allows.
            hexesLeft = 0;
        }

        /// <summary>
        /// Refills the budget each turn from the biome under the party, discarding any unspent
        /// hexes instead of carrying them over.
        /// </summary>
        public override void NewTurn()
        {
            base.NewTurn();
            hexesLeft = GetSpeed();
        }

        /// <summary>
        /// Speed in the biome under Coordinate.
        /// </summary>
        public int GetSpeed()
        {
            return GetSpeed(MapUtils.CoordData(Coordinate).BiomeType);
        }

        /// <summary>
        /// Speed of the slowest creature member in the given biome. Example: speeds 3 and 2 give 2.
        /// With no creature members the result stays int.MaxValue; in MoveTo two such values
        /// cancel, so the budget adjustment is zero.
        /// </summary>
        public int GetSpeed(clBiomeType biome)
        {
            int speed = int.MaxValue;

            foreach (var member in Members)
            {
                if (member is Creature creature && creature.Type.GetSpeed(biome) < speed)
                    speed = creature.Type.GetSpeed(biome);
            }

            return speed;
        }

        /// <summary>
        /// Chance to move, taken as the lowest MoveChance among creature members and capped at 100;
        /// a controller in Protection mode pins it to 0. Example: members at 80 and 60 give 60, a
        /// member at 150 still yields 100, and a party without creatures yields 100.
        /// </summary>
        public override int MoveChance
        {
            get
            {
                if (BehaviourController.MoveBehaviourType == eMoveBehaviour.Protection)
                    return 0;
                
                int chance = 100;
                
                foreach (var member in Members)
                {
                    if (member is Creature creature && creature.Type.MoveChance < chance)
                        chance = creature.Type.MoveChance;
                }

                return chance;
            }
        }

        /// <summary>
        /// Chooses the party's movement behaviour. SetOwner links it back in the list-based
        /// constructor and in OnAfterDeserialize. The copy constructor reuses a registered static
        /// controller and copies any other, while CopyFrom shares the source's instance.
        /// </summary>
        public BehaviourController BehaviourController = new BehaviourController();

        /// <summary>
        /// The controller decides which MoveBehaviour applies.
        /// </summary>
        public override MoveBehaviour GetMoveBehaviour()
        {
            return BehaviourController.GetBehaviour();
        }

        /// <summary>
        /// Largest sight range among creature members in the biome under Coordinate, or 0 when
        /// there are none. Example: ranges 2 and 4 give 4.
        /// </summary>
        public int GetVisibilityRange()
        {
            int range = 0;

            foreach (var member in Members)
            {
                if (member is Creature creature && creature.Type.GetRange(MapUtils.CoordData(Coordinate).BiomeType) > range)
                {
                    range = creature.Type.GetRange(MapUtils.CoordData(Coordinate).BiomeType);
                }
            }

            return range;
        }

        /// <summary>
        /// Goes through VisibilityArea, so the first query after a move rebuilds the area.
        /// </summary>
        public bool IsHexInsideArea(HexCoord coord)
        {
            return VisibilityArea.Contains(coord);
        }
        

        public bool CanAttack()
        {
            return true;
        }

        /// <summary>
        /// Adds 2 for each member whose type is the GigglerAdult entry of GameData.Creatures_Obj;
        /// all other types add nothing. Example: three such members plus one other member give 6.
        /// </summary>
        public int GetStrength()
        {
            int strength = 0;
            foreach (var member in Members)
            {
                if (member is Creature creature)
                {
                    if (creature.Type == GameData.Creatures_Obj.GigglerAdult)
                        strength += 2;
                }
            }
            return strength;
        }

        /// <summary>
        /// Picks the party's representative creature, or returns null for an empty party. The pool
        /// is the members tagged MAIN_CREATURE when any exist, otherwise every member, and
        /// PickRandom chooses from that pool. Example: with two tagged members out of five, the
        /// choice falls between those two only. The pick is cast to Creature, so a non-creature
        /// drawn from the fallback pool throws.
        /// </summary>
        public Creature GetMainCreature()
        {
            if (Members.Count == 0)
            {
                return null;
            }
            
            var mainCreatures = Members.Where(member => member is Creature c 
                && c.Type.EncounterEntity.HasTag(Dictionary.Tags_Obj.MAIN_CREATURE));
            // IsNullOrEmpty enumerates the filter; when no member is tagged, the whole member list
            // becomes the pool.
            var collection = mainCreatures.IsNullOrEmpty() ? Members : mainCreatures;

            return (Creature)collection.PickRandom<IPartyMember>();
        }


        /// <summary>
        /// Pack bookkeeping: Pack_ID records the run this party was last packed in, and Pack_Num
        /// records its index in that run's list. A second reference during the same run is then
        /// emitted as "Name#Pack_Num" instead of a duplicate entry.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID = 0;

        /// <summary>
        /// Nonzero only for parties registered as static objects; Static_ObjectID returns it.
        /// </summary>
        public long CreatureParty_ObjectID = 0;


        ///======== InitCreate
        private void InitCreate()
        {
            // Links the inventory to its owner. InitCreate runs from the parameterless and copy
            // constructors, and OnAfterDeserialize calls SetInventoryOwner again after readers may
            // have replaced s_Inventory.
            SetInventoryOwner();

        }

        /// <summary>
        /// Repairs state after a reader has assigned fields. It walks Members backwards so that
        /// RemoveMember does not shift entries not yet visited, and drops null members and
        /// creatures whose Type is null. It then refills the biome cache and relinks the controller
        /// and inventory owners.
        /// </summary>
        private void OnAfterDeserialize()
        {
            for (int i = Members.Count - 1; i >= 0; i--)
            {
                IPartyMember member = Members[i];
                // Keeps a member when it is non-null and is not a creature lacking a Type;
                // non-creature members pass through unchanged.
                if (member != null && !(member is Creature creature && creature.Type == null))
                    continue;

                RemoveMember(member);
            }

            // Reading the property refills the biome cache at load time; for an empty party it
            // only logs and returns null.
            _ = Biomes;
            BehaviourController.SetOwner(this);
            SetInventoryOwner();
        }

        /// <summary>
        /// Signature of a field reader, which consumes one field's payload from the stream and
        /// stores it on the target party.
        /// </summary>
        private delegate void DReadCreaturePartyField(GBufferReader br, CreatureParty obj);


        /// <summary>
        /// Maps a field key to its reader. Each field is registered under two keys, one built from
        /// name and type and one from a pair of numbers, matching the two keys
        /// SerializeBinVersionSafe writes for each field. DeserializeFieldVersionSafe tries the
        /// first key it reads, then the second.
        /// </summary>
        private static Dictionary<string, DReadCreaturePartyField> ReadField;

        /// <summary>
        /// Fills ReadField once per process with readers for the eleven fields the version-safe
        /// writer emits. Members and Dead are not among them, so this format does not carry the
        /// member lists.
        /// </summary>
        static CreatureParty()
        {
            ReadField = new Dictionary<string, DReadCreaturePartyField>();

            // Coordinates are read by HexCoord's own version-safe reader rather than by the marker
            // scheme used for objects.
            ReadField[Utils.GetHash("Coord","HexCoord")] = ReadField[Utils.GetHash( 8294433799060996995,3394243165619188936)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            };
            // Object fields start with an int marker. -1 means null; -2 is followed by an int64
            // static ID looked up in ClassCreator.StaticObjects, where 0 or an unknown ID gives
            // null; any other value is an object hash. A hash already seen in this stream returns
            // the same instance, so shared references stay shared; otherwise a class name follows,
            // ClassCreator builds the object and its fields are read.
            ReadField[Utils.GetHash("s_Inventory","Inventory")] = ReadField[Utils.GetHash( 8582664323640739836,2818045275950947232)] = (GBufferReader br, CreatureParty obj) =>
            {
                int sHash = 0;
                sHash = br.ReadInt32();
                if (sHash == -1)
                {
                    obj.s_Inventory = null;
                }
                else if (sHash == -2)
                {
                    long stid = br.ReadInt64();
                    if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                        obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[stid];
                    else
                        obj.s_Inventory = null;
                }
                else if (br.ContainReadObject(sHash))
                    obj.s_Inventory = (Inventory)br.GetReadObject(sHash);
                else
                {
                    // If the class name does not produce an Inventory, the field becomes null and
                    // no body is read here.
                    obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                    if (obj.s_Inventory != null)
                    {
                        // The new object is registered before its own fields are read, so a
                        // reference back to it from inside those fields resolves to this instance
                        // instead of reading another copy.
                        br.AddToReadObject(sHash, obj.s_Inventory);
                        obj.s_Inventory.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same marker scheme as the inventory reader, producing a MoveBehaviour.
            ReadField[Utils.GetHash("Behaviour","MoveBehaviour")] = ReadField[Utils.GetHash( 8307449778234018634,4560783796203286785)] = (GBufferReader br, CreatureParty obj) =>
            {
                int sHash = 0;
                sHash = br.ReadInt32();
                if (sHash == -1)
                {
                    obj.Behaviour = null;
                }
                else if (sHash == -2)
                {
                    long stid = br.ReadInt64();
                    if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                        obj.Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[stid];
                    else
                        obj.Behaviour = null;
                }
                else if (br.ContainReadObject(sHash))
                    obj.Behaviour = (MoveBehaviour)br.GetReadObject(sHash);
                else
                {
                    obj.Behaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                    if (obj.Behaviour != null)
                    {
                        br.AddToReadObject(sHash, obj.Behaviour);
                        obj.Behaviour.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("BaseCoordinate","HexCoord")] = ReadField[Utils.GetHash( 5139116748288964791,3394243165619188936)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.BaseCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
            };
            // Same marker scheme, producing the Location stored as the party's base.
            ReadField[Utils.GetHash("Base","Location")] = ReadField[Utils.GetHash( 3683165102926252518,5989012621167745089)] = (GBufferReader br, CreatureParty obj) =>
            {
                int sHash = 0;
                sHash = br.ReadInt32();
                if (sHash == -1)
                {
                    obj.Base = null;
                }
                else if (sHash == -2)
                {
                    long stid = br.ReadInt64();
                    if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                        obj.Base = (Location)ClassCreator.StaticObjects[stid];
                    else
                        obj.Base = null;
                }
                else if (br.ContainReadObject(sHash))
                    obj.Base = (Location)br.GetReadObject(sHash);
                else
                {
                    obj.Base = ClassCreator.Create(br.ReadString()) as Location;
                    if (obj.Base != null)
                    {
                        br.AddToReadObject(sHash, obj.Base);
                        obj.Base.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Plain values are read directly, without a marker.
            ReadField[Utils.GetHash("IsPlayer","bool")] = ReadField[Utils.GetHash( 813463133951226984,3)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.IsPlayer = br.ReadBool();
            };
            ReadField[Utils.GetHash("IsDestroyed","bool")] = ReadField[Utils.GetHash( 3841291312544992505,3)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.IsDestroyed = br.ReadBool();
            };
            ReadField[Utils.GetHash("IsOverburdened","bool")] = ReadField[Utils.GetHash( 3986957387256146371,3)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.IsOverburdened = br.ReadBool();
            };
            ReadField[Utils.GetHash("ID","long")] = ReadField[Utils.GetHash( 3567536618255688389,8)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.ID = br.ReadInt64();
            };
            // Same marker scheme, producing the BehaviourController; a -1 marker leaves the party
            // without a controller.
            ReadField[Utils.GetHash("BehaviourController","BehaviourController")] = ReadField[Utils.GetHash( 3171679782245373334,2234930632956707510)] = (GBufferReader br, CreatureParty obj) =>
            {
                int sHash = 0;
                sHash = br.ReadInt32();
                if (sHash == -1)
                {
                    obj.BehaviourController = null;
                }
                else if (sHash == -2)
                {
                    long stid = br.ReadInt64();
                    if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                        obj.BehaviourController = (BehaviourController)ClassCreator.StaticObjects[stid];
                    else
                        obj.BehaviourController = null;
                }
                else if (br.ContainReadObject(sHash))
                    obj.BehaviourController = (BehaviourController)br.GetReadObject(sHash);
                else
                {
                    obj.BehaviourController = ClassCreator.Create(br.ReadString()) as BehaviourController;
                    if (obj.BehaviourController != null)
                    {
                        br.AddToReadObject(sHash, obj.BehaviourController);
                        obj.BehaviourController.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Last of the eleven registered fields.
            ReadField[Utils.GetHash("Quantity","int")] = ReadField[Utils.GetHash( 7856917582728525201,1)] = (GBufferReader br, CreatureParty obj) =>
            {
                obj.Quantity = br.ReadInt32();
            };
        }

        /// <summary>
        /// Every static factory and reader in this class that builds a party uses this constructor.
        /// OnObjectCreated subscribers see the party before InitCreate links its inventory and
        /// before any field is read.
        /// </summary>
        public CreatureParty() : base()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);

            InitCreate();
        }

        /// <summary>
        /// Count reduced by KillCreatures. The packed form, the record stream and CalcMaxSize treat
        /// 0 as absent; the binary and text forms write it unconditionally.
        /// </summary>
        public int Quantity = 0;

        /// <summary>
        /// Ignores goInDeep and asks the base for the shallow list only; GetAbilityFieldList below
        /// forwards the flag.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~CreatureParty()
        {
        }

        /// <summary>
        /// Shallow copy: afterwards this party and obj share the same Members and Dead lists,
        /// inventory, behaviour, base and controller. ID is copied as well, unlike the copy
        /// constructor, which issues a new one. A null source changes nothing, and the caches and
        /// movement budget are not touched.
        /// </summary>
        public void CopyFrom(CreatureParty obj)
        {
            if (obj == null)
                return;

            // The list is shared, so adding or removing a member through either party affects
            // both; each member's Party still names obj.
            Members = obj.Members;

            Dead = obj.Dead;

            Coord = obj.Coord;

            s_Inventory = obj.s_Inventory;

            Behaviour = obj.Behaviour;

            BaseCoordinate = obj.BaseCoordinate;

            Base = obj.Base;

            IsPlayer = obj.IsPlayer;

            IsDestroyed = obj.IsDestroyed;

            IsOverburdened = obj.IsOverburdened;

            ID = obj.ID;

            BehaviourController = obj.BehaviourController;

            Quantity = obj.Quantity;

        }

        /// <summary>
        /// Copy constructor. The member and dead lists are new but hold the same member objects,
        /// whose Party still names the source. Object fields registered in
        /// ClassCreator.StaticObjects are shared, others are copied through their own copy
        /// constructors, and the copy receives a fresh ID. A null source leaves only the field
        /// initializers' values. OnObjectCreated is not raised here, and the controller's owner is
        /// not set.
        /// </summary>
        public CreatureParty(CreatureParty obj)
        {
            if (obj == null)
                return;

            if (obj.Members != null)
            {
                Members = new clList<IPartyMember>();

                for (int z1 = 0; z1 < obj.Members.Count; z1++)
                {
                    Members.Add(obj.Members[z1]);
                }
            }
            else
                Members = null;

            if (obj.Dead != null)
            {
                Dead = new clList<IPartyMember>();

                for (int z1 = 0; z1 < obj.Dead.Count; z1++)
                {
                    Dead.Add(obj.Dead[z1]);
                }
            }
            else
                Dead = null;

            Coord = obj.Coord;

            if (obj.s_Inventory != null)
            {
                // Registered static objects are shared by reference so static data keeps a single
                // instance; only unregistered inventories are copied.
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID))
                    s_Inventory = obj.s_Inventory;
                else
                    s_Inventory = new Inventory(obj.s_Inventory);
            }
            else
                s_Inventory = null;

            if (obj.Behaviour != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Behaviour.Static_ObjectID))
                    Behaviour = obj.Behaviour;
                else
                    Behaviour = new MoveBehaviour(obj.Behaviour);
            }
            else
                Behaviour = null;

            BaseCoordinate = obj.BaseCoordinate;

            if (obj.Base != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Base.Static_ObjectID))
                    Base = obj.Base;
                else
                    Base = new Location(obj.Base);
            }
            else
                Base = null;

            IsPlayer = obj.IsPlayer;

            IsDestroyed = obj.IsDestroyed;

            IsOverburdened = obj.IsOverburdened;

            ID = Uin.NewUIN;

            if (obj.BehaviourController != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.BehaviourController.Static_ObjectID))
                    BehaviourController = obj.BehaviourController;
                else
                    BehaviourController = new BehaviourController(obj.BehaviourController);
            }
            else
                BehaviourController = null;

            Quantity = obj.Quantity;

            // InitCreate links the copied inventory to this party.
            InitCreate();

        }


        /// <summary>
        /// Resets the controller and Quantity before the base clears the rest.
        /// </summary>
        public override void Clear()
        {
            BehaviourController.Clear();
            Quantity = 0;

            base.Clear();
        }
        /// <summary>
        /// All three clone entry points build the copy through the copy constructor; they differ
        /// only in the static type they return.
        /// </summary>
        public CreatureParty Clone()
        {
            return new CreatureParty(this);
        }

        public object CloneObject()
        {
            return new CreatureParty(this);
        }

        public Party CloneParent()
        {
            return new CreatureParty(this);
        }

        /// <summary>
        /// Packs this party as the root of a new run. The run key is the current tick count, so
        /// Pack_ID values left by earlier runs normally do not match and every object is packed
        /// afresh. UnPackObject reads the list starting at entry 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();

            long packID = System.DateTime.Now.Ticks;

            Pack(list, packID);

            return list;
        }


        /// <summary>
        /// Returns a reference string "TypeName#n" and, the first time this party is seen in a run,
        /// adds a dictionary of its fields to packList. A registered static party returns "#" plus
        /// its static ID, and a party already packed in this run returns "#" plus its earlier
        /// index; only otherwise is a new entry created. Example: a first visit landing at index 3
        /// returns "CreatureParty#3", and a member pointing back to the party during the same run
        /// gets that same string.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {

            string retStr = GetType().Name;

            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return retStr + "#" + Static_ObjectID;

            if (Pack_ID == packID)
                return retStr + "#" + Pack_Num;

            Dictionary<string, object> p = new Dictionary<string, object>();

            int pi = Global.AddItem(packList, p);

            // Pack_ID and Pack_Num are stored before the members are packed, so a reference back
            // to this party met while packing them resolves to this entry instead of recursing.
            Pack_ID = packID;

            Pack_Num = pi;

            p["Pack_Num"] = pi;

            if (Members != null)
            {
                List<object> Members1 = new List<object>();

                int t1 = 0;
                while (t1 < Members.Count)
                {
                    IPartyMember v = Members[t1];
                    // Each member must implement IPackable, or the cast throws. Members are stored
                    // as the reference strings their Pack returns.
                    Members1.Add(((IPackable)v).Pack(packList, Pack_ID));
                    t1++;
                }

                p["Members"] = Members1;
            }
            if (Dead != null)
            {
                List<object> Dead1 = new List<object>();

                int t1 = 0;
                while (t1 < Dead.Count)
                {
                    IPartyMember v = Dead[t1];
                    Dead1.Add(((IPackable)v).Pack(packList, Pack_ID));
                    t1++;
                }

                p["Dead"] = Dead1;
            }

            // Coordinates are packed unconditionally, but object fields only when non-null; when
            // such a key is absent, UnPack leaves the field at the constructor's value.
            p["Coord"] = Coord.Pack(packList, Pack_ID);

            if (s_Inventory != null)
            {
                p["s_Inventory"] = s_Inventory.Pack(packList, Pack_ID);
            }

            if (Behaviour != null)
            {
                p["Behaviour"] = Behaviour.Pack(packList, Pack_ID);
            }

            p["BaseCoordinate"] = BaseCoordinate.Pack(packList, Pack_ID);

            if (Base != null)
            {
                p["Base"] = Base.Pack(packList, Pack_ID);
            }

            // IsPlayer is always written; the other flags, ID and Quantity only when they are not
            // at their defaults. ID goes in as a string, which UnPack turns back into a number
            // with Convert.ToInt64.
            p["IsPlayer"] = IsPlayer;

            if (IsDestroyed == true)
                p["IsDestroyed"] = IsDestroyed;

            if (IsOverburdened == true)
                p["IsOverburdened"] = IsOverburdened;

            if (ID != 0)
            {
                p["ID"] = ID.ToString();
            }

            if (BehaviourController != null)
            {
                p["BehaviourController"] = BehaviourController.Pack(packList, Pack_ID);
            }

            if (Quantity != 0)
                p["Quantity"] = Quantity;

            retStr += "#" + pi;

            return retStr;
        }

        /// <summary>
        /// Entry point for a packed list. It returns null for a null or empty list or a null first
        /// entry; otherwise it unpacks entry 0 with a fresh identity map shared by the whole
        /// unpack.
        /// </summary>
        public static CreatureParty UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> PackList2 = new Dictionary<int, object>();
                return (CreatureParty)UnPack(packList, 0, PackList2);
            }
            return null;
        }

        /// <summary>
        /// Resolves one id to an object. An id with nonzero upper 32 bits is a static object ID and
        /// returns the registered object or null; any other id is an index into packList. Example:
        /// id 5 has upper bits 0, so the object already built for 5 is returned, or else entry 5 is
        /// unpacked. An index beyond the list returns null, and a negative id shifts to -1 and
        /// takes the static path.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            Int32 ID32 = (Int32)id;
            bool idIsSimple = (id >> 32) == 0;
            if (!idIsSimple)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                object item;
                if (objList.TryGetValue(ID32, out item))
                {
                    return item;
                }
                else if (ID32 < packList.Count)
                {
                    var o = packList[ID32];

                    CreatureParty Creature = new CreatureParty();
                    // The new party is registered under its index before any field is read, so
                    // members that refer back to it receive this same instance.
                    objList[ID32] = Creature;

                    if (o.TryGetValue("Pack_Num", out item))
                    {
                        Creature.Pack_Num = System.Convert.ToInt32(item);
                    }

                    if (o.TryGetValue("Members", out item))
                    {
                        List<object> Members1 = (List<object>)item;
                        // Each member string goes through ClassCreator.UnPack with the shared
                        // objList, so an object referenced from several places is built once.
                        Creature.Members = new clList<IPartyMember>(Members1.Count);
                        foreach (var v in Members1)
                        {
                            Creature.Members.Add((IPartyMember)ClassCreator.UnPack(v, packList, objList));
                        }
                    }

                    if (o.TryGetValue("Dead", out item))
                    {
                        List<object> Dead1 = (List<object>)item;
                        Creature.Dead = new clList<IPartyMember>(Dead1.Count);
                        foreach (var v in Dead1)
                        {
                            Creature.Dead.Add((IPartyMember)ClassCreator.UnPack(v, packList, objList));
                        }
                    }

                    if (o.TryGetValue("Coord", out item))
                    {
                        Creature.Coord = (HexCoord)ClassCreator.UnPack(item, packList, objList);
                    }

                    if (o.TryGetValue("s_Inventory", out item))
                    {
                        Creature.s_Inventory = (Inventory)ClassCreator.UnPack(item, packList, objList);
                    }

                    if (o.TryGetValue("Behaviour", out item))
                    {
                        Creature.Behaviour = (MoveBehaviour)ClassCreator.UnPack(item, packList, objList);
                    }

                    if (o.TryGetValue("BaseCoordinate", out item))
                    {
                        Creature.BaseCoordinate = (HexCoord)ClassCreator.UnPack(item, packList, objList);
                    }

                    if (o.TryGetValue("Base", out item))
                    {
                        Creature.Base = (Location)ClassCreator.UnPack(item, packList, objList);
                    }

                    if (o.TryGetValue("IsPlayer", out item))
                    {
                        Creature.IsPlayer = System.Convert.ToBoolean(item);
                    }

                    if (o.TryGetValue("IsDestroyed", out item))
                    {
                        Creature.IsDestroyed = System.Convert.ToBoolean(item);
                    }

                    if (o.TryGetValue("IsOverburdened", out item))
                    {
                        Creature.IsOverburdened = System.Convert.ToBoolean(item);
                    }

                    if (o.TryGetValue("ID", out item))
                    {
                        Creature.ID = System.Convert.ToInt64(item);
                    }

                    if (o.TryGetValue("BehaviourController", out item))
                    {
                        Creature.BehaviourController = (BehaviourController)ClassCreator.UnPack(item, packList, objList);
                    }

                    if (o.TryGetValue("Quantity", out item))
                    {
                        Creature.Quantity = System.Convert.ToInt32(item);
                    }

                    // Prunes null or typeless members and rebuilds the caches once all fields are
                    // in place.
                    Creature.OnAfterDeserialize();
                    return Creature;
                }

            }

            return null;
        }
        /// <summary>
        /// File and byte wrappers around SerializeBin; the Zip variants compress the same bytes
        /// with Utils.CompressData.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            using GBufferWriter bw = new GBufferWriter();

            SerializeBin(bw);

            return bw.ToArray();
        }
        public override byte[] SerializeBinZip()
        {
            using GBufferWriter bw = new GBufferWriter();

            SerializeBin(bw);

            return Utils.CompressData(bw.ToArray());
        }
        /// <summary>
        /// Positional binary form: the class name, then each field in a fixed order with no field
        /// keys, so any change to the order on the writing or the reading side shifts every later
        /// read. Members and Dead are not written. Object fields use the marker scheme: -1 for
        /// null, -2 plus a static ID, or the object's HashID followed by its body the first time
        /// that id appears in this writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {

            // ClassID
            bw.Write("CreatureParty");

            // --------------- Coord
            Coord.SerializeBin(bw);

            // --------------- s_Inventory
            if (s_Inventory == null)
                bw.Write((Int32)(-1));
            else if (s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(s_Inventory.Static_ObjectID);
            }
            else
            {
                // AddToSaveObject runs before the body is written, so a later or nested reference
                // with the same HashID writes only the id.
                Int32 id = s_Inventory.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    s_Inventory.SerializeBin(bw);
                }
            }

            // --------------- Behaviour
            if (Behaviour == null)
                bw.Write((Int32)(-1));
            else if (Behaviour.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Behaviour.Static_ObjectID);
            }
            else
            {
                Int32 id = Behaviour.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Behaviour.SerializeBin(bw);
                }
            }

            // --------------- BaseCoordinate
            BaseCoordinate.SerializeBin(bw);

            // --------------- Base
            if (Base == null)
                bw.Write((Int32)(-1));
            else if (Base.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Base.Static_ObjectID);
            }
            else
            {
                Int32 id = Base.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Base.SerializeBin(bw);
                }
            }

            // --------------- IsPlayer
            bw.Write(IsPlayer);

            // --------------- IsDestroyed
            bw.Write(IsDestroyed);

            // --------------- IsOverburdened
            bw.Write(IsOverburdened);

            // --------------- ID
            bw.Write(ID);

            // --------------- BehaviourController
            if (BehaviourController == null)
                bw.Write((Int32)(-1));
            else if (BehaviourController.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(BehaviourController.Static_ObjectID);
            }
            else
            {
                Int32 id = BehaviourController.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    BehaviourController.SerializeBin(bw);
                }
            }

            // --------------- Quantity
            bw.Write(Quantity);
        }

        /// <summary>
        /// Version-safe file and byte wrappers; the Zip variants compress the result.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            using GBufferWriter bw = new GBufferWriter();

            SerializeBinVersionSafe(bw);

            return bw.ToArray();
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using GBufferWriter bw = new GBufferWriter();

            SerializeBinVersionSafe(bw);

            return Utils.CompressData(bw.ToArray());
        }

        /// <summary>
        /// Keyed binary form that lets a reader cope with added or removed fields. After the class
        /// name and a field count, each field is a block: a key built from numbers, a key built
        /// from name and type, a placeholder int, then the payload. The placeholder is then
        /// overwritten with the stream position just past the payload, so a reader that knows
        /// neither key can jump straight there.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // ClassID
            bw.Write("CreatureParty");

            // Field count read by DeserializeBinVersionSafe; it must equal the number of blocks
            // written below, which is eleven.
            bw.Write(11);

            // Position of the current block's placeholder.
            Int32 n_sizeBlok;

            // Position just past the current payload.
            Int32 l_sizeBlok;

            // --------------- Coord
            bw.Write(Utils.GetHash(8294433799060996995, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));

            // Writes a placeholder int at its own position. Only the slot matters; its value is
            // replaced once the payload's end is known.
            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            Coord.SerializeBinVersionSafe(bw);

            // Back-patch: remember the end, write it into the placeholder, then return to the end.
            // Example: a placeholder at 100 and a payload ending at 117 store 117 at position 100,
            // and writing resumes at 117.
            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- s_Inventory
            bw.Write(Utils.GetHash(8582664323640739836, 2818045275950947232));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            // Same marker scheme as the positional form, but nested bodies go through their
            // version-safe writers and so carry their own keyed blocks.
            if (s_Inventory == null)
                bw.Write((Int32)(-1));
            else if (s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(s_Inventory.Static_ObjectID);
            }
            else
            {
                Int32 id = s_Inventory.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    s_Inventory.SerializeBinVersionSafe(bw);
                }
            }

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- Behaviour
            bw.Write(Utils.GetHash(8307449778234018634, 4560783796203286785));
            bw.Write(Utils.GetHash("Behaviour", "MoveBehaviour"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            if (Behaviour == null)
                bw.Write((Int32)(-1));
            else if (Behaviour.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Behaviour.Static_ObjectID);
            }
            else
            {
                Int32 id = Behaviour.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Behaviour.SerializeBinVersionSafe(bw);
                }
            }

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- BaseCoordinate
            bw.Write(Utils.GetHash(5139116748288964791, 3394243165619188936));
            bw.Write(Utils.GetHash("BaseCoordinate", "HexCoord"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            BaseCoordinate.SerializeBinVersionSafe(bw);

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- Base
            bw.Write(Utils.GetHash(3683165102926252518, 5989012621167745089));
            bw.Write(Utils.GetHash("Base", "Location"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            if (Base == null)
                bw.Write((Int32)(-1));
            else if (Base.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(Base.Static_ObjectID);
            }
            else
            {
                Int32 id = Base.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Base.SerializeBinVersionSafe(bw);
                }
            }

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- IsPlayer
            bw.Write(Utils.GetHash(813463133951226984, 3));
            bw.Write(Utils.GetHash("IsPlayer", "bool"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            // A bool payload; the surrounding block still lets readers without this key skip it.
            bw.Write(IsPlayer);

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- IsDestroyed
            bw.Write(Utils.GetHash(3841291312544992505, 3));
            bw.Write(Utils.GetHash("IsDestroyed", "bool"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            bw.Write(IsDestroyed);

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- IsOverburdened
            bw.Write(Utils.GetHash(3986957387256146371, 3));
            bw.Write(Utils.GetHash("IsOverburdened", "bool"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            bw.Write(IsOverburdened);

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- ID
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            bw.Write(ID);

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- BehaviourController
            bw.Write(Utils.GetHash(3171679782245373334, 2234930632956707510));
            bw.Write(Utils.GetHash("BehaviourController", "BehaviourController"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            if (BehaviourController == null)
                bw.Write((Int32)(-1));
            else if (BehaviourController.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2));
                bw.Write(BehaviourController.Static_ObjectID);
            }
            else
            {
                Int32 id = BehaviourController.HashID;
                bw.Write(id);

                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    BehaviourController.SerializeBinVersionSafe(bw);
                }
            }

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;

            // --------------- Quantity
            bw.Write(Utils.GetHash(7856917582728525201, 1));
            bw.Write(Utils.GetHash("Quantity", "int"));

            n_sizeBlok = bw.Position;
            bw.Write(n_sizeBlok);

            // Final block; after the back-patch the stream sits right after the Quantity payload.
            bw.Write(Quantity);

            l_sizeBlok = bw.Position;
            bw.Position = n_sizeBlok;
            bw.Write(l_sizeBlok);
            bw.Position = l_sizeBlok;
        }

        /// <summary>
        /// A missing file is ignored and the party stays unchanged; the Zip variants decompress the
        /// data first.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] data = System.IO.File.ReadAllBytes(fileName);
                DeserializeBin(data);
            }
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] data = Utils.DecompressData(System.IO.File.ReadAllBytes(fileName));
                DeserializeBin(data);
            }
        }
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the positional form field by field, in SerializeBin's field order and without
        /// field keys, using the same marker scheme for object fields, then runs
        /// OnAfterDeserialize. Members and Dead are not read, so they keep their current contents
        /// until pruning.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Marker for each object field: -1, -2 or an object hash.
            Int32 id;

            // --------------- Coord
            Coord = HexCoord.DeserializeObjectVersionSafe(br);

            // --------------- s_Inventory
            id = br.ReadInt32();
            if (id == -1)
                s_Inventory = null;
            else if (id == -2)
            {
                Int64 stid = br.ReadInt64();
                if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                    s_Inventory = (Inventory)ClassCreator.StaticObjects[stid];
                else
                    s_Inventory = null;
            }
            else if (br.ContainReadObject(id))
                s_Inventory = (Inventory)br.GetReadObject(id);
            else
            {
                // A class name that ClassCreator cannot turn into an Inventory leaves the field
                // null.
                s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (s_Inventory != null)
                {
                    br.AddToReadObject(id, s_Inventory);
                    s_Inventory.DeserializeBinVersionSafe(br);
                }
            }

            // --------------- Behaviour
            id = br.ReadInt32();
            if (id == -1)
                Behaviour = null;
            else if (id == -2)
            {
                Int64 stid = br.ReadInt64();
                if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                    Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[stid];
                else
                    Behaviour = null;
            }
            else if (br.ContainReadObject(id))
                Behaviour = (MoveBehaviour)br.GetReadObject(id);
            else
            {
                Behaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                if (Behaviour != null)
                {
                    br.AddToReadObject(id, Behaviour);
                    Behaviour.DeserializeBinVersionSafe(br);
                }
            }
            // --------------- BaseCoordinate
            BaseCoordinate = HexCoord.DeserializeObjectVersionSafe(br);

            // --------------- Base
            id = br.ReadInt32();
            if (id == -1)
                Base = null;
            else if (id == -2)
            {
                Int64 stid = br.ReadInt64();
                if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                    Base = (Location)ClassCreator.StaticObjects[stid];
                else
                    Base = null;
            }
            else if (br.ContainReadObject(id))
                Base = (Location)br.GetReadObject(id);
            else
            {
                Base = ClassCreator.Create(br.ReadString()) as Location;
                if (Base != null)
                {
                    br.AddToReadObject(id, Base);
                    Base.DeserializeBinVersionSafe(br);
                }
            }
            // --------------- IsPlayer
            IsPlayer = br.ReadBool();

            // --------------- IsDestroyed
            IsDestroyed = br.ReadBool();

            // --------------- IsOverburdened
            IsOverburdened = br.ReadBool();

            // --------------- ID
            ID = br.ReadInt64();

            // --------------- BehaviourController
            id = br.ReadInt32();
            if (id == -1)
                BehaviourController = null;
            else if (id == -2)
            {
                Int64 stid = br.ReadInt64();
                if (stid != 0 && ClassCreator.StaticObjects.ContainsKey(stid))
                    BehaviourController = (BehaviourController)ClassCreator.StaticObjects[stid];
                else
                    BehaviourController = null;
            }
            else if (br.ContainReadObject(id))
                BehaviourController = (BehaviourController)br.GetReadObject(id);
            else
            {
                BehaviourController = ClassCreator.Create(br.ReadString()) as BehaviourController;
                if (BehaviourController != null)
                {
                    br.AddToReadObject(id, BehaviourController);
                    BehaviourController.DeserializeBinVersionSafe(br);
                }
            }
            // --------------- Quantity
            Quantity = br.ReadInt32();

            // Pruning and the cache rebuild run once every field has been read.
            OnAfterDeserialize();

        }

        /// <summary>
        /// These factories build a new party, which raises OnObjectCreated, and fill it from the
        /// positional form.
        /// </summary>
        public static CreatureParty DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }
        public static CreatureParty DeserializeObject(GBufferReader br)
        {
            CreatureParty obj = new CreatureParty();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads a field count and then that many keyed blocks, expecting the stream to sit at the
        /// count. Any exception stops reading, is logged through Error.AddError and makes the
        /// result false; fields assigned before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;

            try
            {
                int fc = br.ReadInt32(); //Fields count
                for (int i = 0; i < fc; ++i)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                res = false;
                Error.AddError(ex.Message, "");
            }

            return res;
        }
        /// <summary>
        /// Reads one keyed block. It tries the first key in ReadField, then the second, and if
        /// neither is known it logs and jumps to the block end recorded by the writer. For a known
        /// field the end position is not used, so the field's reader must consume exactly the
        /// payload the writer produced.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string FieldHash = br.ReadString();
            string FieldName = br.ReadString();
            int NextFieldPosition = br.ReadInt32();
            if (ReadField.ContainsKey(FieldHash))
            {
                ReadField[FieldHash](br, this);
            }
            else
            {
                // A missing first key is only logged; the second key can still find the reader.
                Error.AddError("DeserializeBinVersionSafe: HashID CreatureParty." + FieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(FieldName))
                {
                    ReadField[FieldName](br, this);

                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName CreatureParty." + FieldName + " not found. Goto next field.", "");
                    // Jumping to the back-patched end position keeps the following blocks aligned.
                    br.Position = NextFieldPosition;
                }
            }
            // Runs after every block, so a full record of eleven fields prunes members and
            // rebuilds the caches eleven times, the last time with every field set.
            OnAfterDeserialize();
        }

        /// <summary>
        /// Version-safe file wrappers; a missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] data = Utils.DecompressData(System.IO.File.ReadAllBytes(fileName));
                DeserializeBinVersionSafe(data);
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                byte[] data = System.IO.File.ReadAllBytes(fileName);
                DeserializeBinVersionSafe(data);
            }
        }
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// These factories build a new party, which raises OnObjectCreated, and fill it from the
        /// keyed form; the success flag is discarded.
        /// </summary>
        public static CreatureParty DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static CreatureParty DeserializeObjectVersionSafe(GBufferReader br)
        {
            CreatureParty obj = new CreatureParty();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Estimates how many progress steps Save will report, following Save's structure. Opening
        /// and closing count one step each, and coordinates add their own estimates. A nested
        /// object saved as a reference counts one step, the first encounter of any other nested
        /// object adds its full recursive estimate, and each non-default scalar adds one step.
        /// Example: leaving coordinates aside, a party with no object fields, every flag false, ID
        /// set and Quantity 4 adds 1 + 1 + 1 + 1.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            // Coord
            Coord.CalcMaxSize(pc);

            // s_Inventory
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    // Marking the object before recursing, keyed by GetHashCode like Save's
                    // ObjSet, counts each shared object once and stops a cycle from recursing
                    // forever.
                    pc.ObjSet.Add(s_Inventory.GetHashCode());
                    s_Inventory.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            // Behaviour
            if (Behaviour != null)
            {
                if (Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Behaviour.GetHashCode()))
                {
                    pc.ObjSet.Add(Behaviour.GetHashCode());
                    Behaviour.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            // BaseCoordinate
            BaseCoordinate.CalcMaxSize(pc);

            // Base
            if (Base != null)
            {
                if (Base.Location_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Base.GetHashCode()))
                {
                    pc.ObjSet.Add(Base.GetHashCode());
                    Base.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            // IsPlayer
            if (IsPlayer != false)
                pc.IncMax(1);

            // IsDestroyed
            if (IsDestroyed != false)
                pc.IncMax(1);

            // IsOverburdened
            if (IsOverburdened != false)
                pc.IncMax(1);

            // ID
            if (ID != 0)
                pc.IncMax(1);

            // BehaviourController
            if (BehaviourController != null)
            {
                if (BehaviourController.BehaviourController_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(BehaviourController.GetHashCode()))
                {
                    pc.ObjSet.Add(BehaviourController.GetHashCode());
                    BehaviourController.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
            // Quantity
            if (Quantity != 0)
                pc.IncMax(1);

            pc.MaxValue++;

        }

        /// <summary>
        /// Saves to a file through an in-memory FileStringSaver. When a ProgressCalc is given,
        /// CalcMaxSize first sets its total so progress can be reported against it. The root's hash
        /// is its GetHashCode written as an unsigned decimal string.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "CreatureParty", "1F51FB485006E50D", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            };

            System.IO.File.WriteAllBytes(fileName, data);

        }

        /// <summary>
        /// Writes the same record stream through a FileStringSaver opened on the file itself.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "CreatureParty", "1F51FB485006E50D", ((uint)GetHashCode()).ToString());
            };
        }

        /// <summary>
        /// Writes the party as records: an 'O' item opening the object, 'P' items for values and
        /// references, each nested object as its own opening and closing items, and a closing 'E'
        /// item carrying objID. An empty objID opens the object without class and field
        /// identifiers. Scalars are written only when they are not at their defaults, so Load
        /// leaves absent ones unchanged.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1F51FB485006E50D", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // Coord
            Coord.Save(fs, "Coord", "731BBF982E064383", ((uint)Coord.GetHashCode()).ToString());

            // s_Inventory
            if (s_Inventory != null)
            {
                // An object field is written in one of three ways: a 'P' item with its static ID
                // when it is registered; its full nested records the first time its hash appears
                // in this saver; or, after that, a 'P' item carrying only the hash, which Load
                // resolves to the instance it already built.
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "771BBFBABD0647FC", StaticID = s_Inventory.Inventory_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    // The hash is recorded before the nested save, so a reference back to the
                    // inventory from inside it is written as a hash item instead of recursing.
                    fs.ObjSet.Add(s_Inventory.GetHashCode());
                    s_Inventory.Save(fs, "s_Inventory", "771BBFBABD0647FC", ((uint)s_Inventory.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "s_Inventory", Hash = ((uint)s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "771BBFBABD0647FC" });
            }
            // Behaviour
            if (Behaviour != null)
            {
                if (Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Behaviour", ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "7349FD8EFD094B4A", StaticID = Behaviour.MoveBehaviour_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(Behaviour.GetHashCode()))
                {
                    fs.ObjSet.Add(Behaviour.GetHashCode());
                    Behaviour.Save(fs, "Behaviour", "7349FD8EFD094B4A", ((uint)Behaviour.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Behaviour", Hash = ((uint)Behaviour.GetHashCode()).ToString(), ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "7349FD8EFD094B4A" });
            }
            // BaseCoordinate
            BaseCoordinate.Save(fs, "BaseCoordinate", "4751CF74510638B7", ((uint)BaseCoordinate.GetHashCode()).ToString());

            // Base
            if (Base != null)
            {
                if (Base.Location_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Base", ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "331D3B259908C9E6", StaticID = Base.Location_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(Base.GetHashCode()))
                {
                    fs.ObjSet.Add(Base.GetHashCode());
                    Base.Save(fs, "Base", "331D3B259908C9E6", ((uint)Base.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Base", Hash = ((uint)Base.GetHashCode()).ToString(), ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "331D3B259908C9E6" });
            }
            // IsPlayer
            if (IsPlayer != false)
                fs.Write(new FSItem('P') { Name = "IsPlayer", FieldType = "Bool", FieldID = "0B4A00691109F468", Value = IsPlayer.ToString() });

            // IsDestroyed
            if (IsDestroyed != false)
                fs.Write(new FSItem('P') { Name = "IsDestroyed", FieldType = "Bool", FieldID = "354F0218C309CCF9", Value = IsDestroyed.ToString() });

            // IsOverburdened
            if (IsOverburdened != false)
                fs.Write(new FSItem('P') { Name = "IsOverburdened", FieldType = "Bool", FieldID = "3754849EB205A9C3", Value = IsOverburdened.ToString() });

            // ID
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });

            // BehaviourController
            if (BehaviourController != null)
            {
                if (BehaviourController.BehaviourController_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "BehaviourController", ClassID = "1F041191CB0602B6", FieldType = "Class", FieldID = "2C0411F52A061596", StaticID = BehaviourController.BehaviourController_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(BehaviourController.GetHashCode()))
                {
                    fs.ObjSet.Add(BehaviourController.GetHashCode());
                    BehaviourController.Save(fs, "BehaviourController", "2C0411F52A061596", ((uint)BehaviourController.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "BehaviourController", Hash = ((uint)BehaviourController.GetHashCode()).ToString(), ClassID = "1F041191CB0602B6", FieldType = "Class", FieldID = "2C0411F52A061596" });
            }
            // Quantity
            if (Quantity != 0)
                fs.Write(new FSItem('P') { Name = "Quantity", FieldType = "Int", FieldID = "6D0960E9EC0DF591", Value = Quantity.ToString() });


            // Load stops at this 'E' item.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

        }
        /// <summary>
        /// A missing file is ignored; the loader is disposed after reading.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg);
                using (fs) Load(fs);
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads records until an 'E' item or the end of the stream, dispatching on FieldID;
        /// unknown IDs are ignored. Each case reads its field when the record's type and class
        /// match, and otherwise skips records up to the closing item with the same FieldID,
        /// discarding any nested content. Inside a case the Mode test always passes, because 'E'
        /// items return before the switch.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {

            while (!sr.EndFile)
            {
                FSItem fsItem = sr.Read();

                if (fsItem.Mode == 'E')
                    return;

                switch (fsItem.FieldID)
                {
                    // Coord
                    case "731BBF982E064383":
                        {
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "2F1AC62CF80774C8")
                            {
                                // Nested coordinate records are read by the HexCoord constructor
                                // that takes the loader.
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "731BBF982E064383")
                                    Coord = new HexCoord(sr);
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "731BBF982E064383")
                                do
                                {
                                    // Discards the records of a field stored with an unexpected
                                    // type or class, up to that field's closing item.
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "731BBF982E064383") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // s_Inventory
                    case "771BBFBABD0647FC":
                        {
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "271BB53F72061BA0") // Class Inventory
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "771BBFBABD0647FC")
                                {
                                    long sID = 0;
                                    uint sHash = 0;
                                    Inventory obj = null;
                                    // Resolution order: a registered static ID comes first; then a
                                    // hash already loaded earlier in this stream; then, only for
                                    // an opening item rather than a 'P' reference, a new inventory
                                    // loaded from the records that follow. A 'P' reference whose
                                    // hash is unknown yields null.
                                    if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                        long.TryParse(fsItem.StaticID, out sID);
                                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                                        obj = (Inventory)ClassCreator.StaticObjects[sID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                            uint.TryParse(fsItem.Hash, out sHash);
                                        if (sHash != 0 && sr.Exists(sHash))
                                            obj = (Inventory)sr.Objects[sHash];
                                        else if (fsItem.Mode != 'P')
                                        {
                                            obj = new Inventory();
                                            // The new object is registered under its hash before
                                            // it loads, so references to it from inside its own
                                            // records resolve to it.
                                            if (sHash != 0)
                                                sr.Objects[sHash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    // The field is replaced even when resolution produced null.
                                    s_Inventory = obj;
                                }
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "771BBFBABD0647FC")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "771BBFBABD0647FC") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // Behaviour
                    case "7349FD8EFD094B4A":
                        {
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "3F4B28B2D60DF101") // Class MoveBehaviour
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "7349FD8EFD094B4A")
                                {
                                    long sID = 0;
                                    uint sHash = 0;
                                    MoveBehaviour obj = null;
                                    if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                        long.TryParse(fsItem.StaticID, out sID);
                                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                                        obj = (MoveBehaviour)ClassCreator.StaticObjects[sID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                            uint.TryParse(fsItem.Hash, out sHash);
                                        if (sHash != 0 && sr.Exists(sHash))
                                            obj = (MoveBehaviour)sr.Objects[sHash];
                                        else if (fsItem.Mode != 'P')
                                        {
                                            obj = new MoveBehaviour();
                                            if (sHash != 0)
                                                sr.Objects[sHash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    Behaviour = obj;
                                }
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "7349FD8EFD094B4A")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "7349FD8EFD094B4A") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // BaseCoordinate
                    case "4751CF74510638B7":
                        {
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "2F1AC62CF80774C8")
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "4751CF74510638B7")
                                    BaseCoordinate = new HexCoord(sr);
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "4751CF74510638B7")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "4751CF74510638B7") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // Base
                    case "331D3B259908C9E6":
                        {
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "531D3F3F7008D841") // Class Location
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "331D3B259908C9E6")
                                {
                                    long sID = 0;
                                    uint sHash = 0;
                                    Location obj = null;
                                    if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                        long.TryParse(fsItem.StaticID, out sID);
                                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                                        obj = (Location)ClassCreator.StaticObjects[sID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                            uint.TryParse(fsItem.Hash, out sHash);
                                        if (sHash != 0 && sr.Exists(sHash))
                                            obj = (Location)sr.Objects[sHash];
                                        else if (fsItem.Mode != 'P')
                                        {
                                            obj = new Location();
                                            if (sHash != 0)
                                                sr.Objects[sHash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    Base = obj;
                                }
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "331D3B259908C9E6")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "331D3B259908C9E6") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // IsPlayer
                    case "0B4A00691109F468":
                        {
                            // Bools are read from the item's value; an item whose FieldType is not
                            // "Bool" is skipped along with its records.
                            if (fsItem.FieldType == "Bool")
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "0B4A00691109F468")
                                    IsPlayer = fsItem.AsBool();
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "0B4A00691109F468")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "0B4A00691109F468") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // IsDestroyed
                    case "354F0218C309CCF9":
                        {
                            if (fsItem.FieldType == "Bool")
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "354F0218C309CCF9")
                                    IsDestroyed = fsItem.AsBool();
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "354F0218C309CCF9")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "354F0218C309CCF9") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // IsOverburdened
                    case "3754849EB205A9C3":
                        {
                            if (fsItem.FieldType == "Bool")
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "3754849EB205A9C3")
                                    IsOverburdened = fsItem.AsBool();
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "3754849EB205A9C3")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "3754849EB205A9C3") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // ID
                    case "31826FA7165422C5":
                        {
                            // The ID is read as a long.
                            if (fsItem.FieldType == "Long")
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "31826FA7165422C5")
                                    ID = fsItem.AsLong();
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "31826FA7165422C5")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "31826FA7165422C5") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // BehaviourController
                    case "2C0411F52A061596":
                        {
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "1F041191CB0602B6") // Class BehaviourController
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "2C0411F52A061596")
                                {
                                    long sID = 0;
                                    uint sHash = 0;
                                    BehaviourController obj = null;
                                    if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0")
                                        long.TryParse(fsItem.StaticID, out sID);
                                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                                        obj = (BehaviourController)ClassCreator.StaticObjects[sID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0")
                                            uint.TryParse(fsItem.Hash, out sHash);
                                        if (sHash != 0 && sr.Exists(sHash))
                                            obj = (BehaviourController)sr.Objects[sHash];
                                        else if (fsItem.Mode != 'P')
                                        {
                                            obj = new BehaviourController();
                                            if (sHash != 0)
                                                sr.Objects[sHash] = obj;
                                            obj.Load(sr);
                                        }
                                    }
                                    BehaviourController = obj;
                                }
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "2C0411F52A061596")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "2C0411F52A061596") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // Quantity
                    case "6D0960E9EC0DF591":
                        {
                            if (fsItem.FieldType == "Int")
                            {
                                if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "6D0960E9EC0DF591")
                                    Quantity = fsItem.AsInt();
                            }
                            else if (fsItem.Mode != 'E' || fsItem.Mode == 'E' && fsItem.FieldID != "6D0960E9EC0DF591")
                                do
                                {
                                    fsItem = sr.Read();
                                    if (fsItem.Mode == 'E' && fsItem.FieldID == "6D0960E9EC0DF591") break;
                                } while (!sr.EndFile);
                            break;
                        }
                    // An unknown FieldID consumes only the current record.
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Applies a mod text: it parses the text, takes the "CreatureParty" object and overlays it
        /// only when the object has fields. The parsed tree is freed even when applying throws, and
        /// the exception is passed on.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("CreatureParty");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            LoadMod(obj);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays only the keys present in the mod item and leaves everything else unchanged. For
        /// an object field, a ValueID switches the field to the object registered under that ID in
        /// ClassCreator.AllStaticObjects, and a zero or unknown ID changes nothing. Without a
        /// ValueID, the existing instance applies the mod itself.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // A null item is a no-op.
            if (sr == null) return;

            long sID = 0;
            ReadItem obj1 = null;

            // ----------- Coord
            if (sr.Exists("Coord"))
                Coord.LoadMod(sr);

            // ------------ s_Inventory
            if (sr.Exists("s_Inventory"))
            {
                obj1 = sr.ReadObject("s_Inventory");
                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) s_Inventory = (Inventory)ClassCreator.AllStaticObjects[sID];
                    }
                    else
                        s_Inventory.LoadMod(sr);
                }
            }

            // ------------ Behaviour
            if (sr.Exists("Behaviour"))
            {
                obj1 = sr.ReadObject("Behaviour");
                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) Behaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[sID];
                    }
                    else
                        Behaviour.LoadMod(sr);
                }
            }

            // ----------- BaseCoordinate
            if (sr.Exists("BaseCoordinate"))
                BaseCoordinate.LoadMod(sr);

            // ------------ Base
            if (sr.Exists("Base"))
            {
                obj1 = sr.ReadObject("Base");
                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) Base = (Location)ClassCreator.AllStaticObjects[sID];
                    }
                    else
                        Base.LoadMod(sr);
                }
            }

            // ----------- IsPlayer
            if (sr.Exists("IsPlayer"))
                IsPlayer = sr.ReadBoolean("IsPlayer");

            // ----------- IsDestroyed
            if (sr.Exists("IsDestroyed"))
                IsDestroyed = sr.ReadBoolean("IsDestroyed");

            // ----------- IsOverburdened
            if (sr.Exists("IsOverburdened"))
                IsOverburdened = sr.ReadBoolean("IsOverburdened");

            // ----------- ID
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");

            // ------------ BehaviourController
            if (sr.Exists("BehaviourController"))
            {
                obj1 = sr.ReadObject("BehaviourController");
                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) BehaviourController = (BehaviourController)ClassCreator.AllStaticObjects[sID];
                    }
                    else
                        BehaviourController.LoadMod(sr);
                }
            }

            // ----------- Quantity
            if (sr.Exists("Quantity"))
                Quantity = sr.ReadInt32("Quantity");

        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but calls InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject("CreatureParty");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            InitMod(obj);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Narrower overlay than LoadMod: it touches only the four object fields, and only through
        /// ValueID links into ClassCreator.AllStaticObjects. Coordinates, flags, ID, Quantity and
        /// in-place updates are ignored.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            long sID = 0;
            ReadItem obj1 = null;

            // ------------ s_Inventory
            if (sr.Exists("s_Inventory"))
            {
                obj1 = sr.ReadObject("s_Inventory");

                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) s_Inventory = (Inventory)ClassCreator.AllStaticObjects[sID];
                    }
                }
            }

            // ------------ Behaviour
            if (sr.Exists("Behaviour"))
            {
                obj1 = sr.ReadObject("Behaviour");

                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) Behaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[sID];
                    }
                }
            }

            // ------------ Base
            if (sr.Exists("Base"))
            {
                obj1 = sr.ReadObject("Base");

                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) Base = (Location)ClassCreator.AllStaticObjects[sID];
                    }
                }
            }

            // ------------ BehaviourController
            if (sr.Exists("BehaviourController"))
            {
                obj1 = sr.ReadObject("BehaviourController");

                if (obj1 != null)
                {
                    if (obj1.Exists("ValueID"))
                    {
                        sID = obj1.ReadInt64("ValueID"); if (sID != 0 && ClassCreator.AllStaticObjects.ContainsKey(sID)) BehaviourController = (BehaviourController)ClassCreator.AllStaticObjects[sID];
                    }
                }
            }

        }
        /// <summary>
        /// Serializes into a fresh writer and returns the text; an empty tag becomes
        /// "CreatureParty".
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "CreatureParty";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Tag-based text form: a named object with a class constant that Deserialize checks, and
        /// coordinates as nested objects. An object field is written either as an ObjectID field
        /// for a registered static object, or as a Hash field plus a nested body the first time
        /// that hash appears in this writer. Flags, ID and Quantity are written as plain fields.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "CreatureParty";

            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Deserialize compares ClassID with this same constant before reading any field.
            sw.WriteField("ClassID", 2256861176288175373);

            Coord.Serialize(sw, "Coord");

            // ---------------- s_Inventory
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    sw.WriteField("s_Inventory.ObjectID", s_Inventory.Inventory_ObjectID);
                }
                else
                {
                    sw.WriteField("s_Inventory.Hash", s_Inventory.GetHashCode());
                    // The body is written only on the first sight of the hash; later references
                    // carry just the hash, which Deserialize looks up among the objects it has
                    // already built.
                    if (!sw.ObjSet.Contains(s_Inventory.GetHashCode()))
                    {
                        s_Inventory.Serialize(sw, "s_Inventory");
                        sw.ObjSet.Add(s_Inventory.GetHashCode());
                    }
                }
            }
            // ---------------- Behaviour
            if (Behaviour != null)
            {
                if (Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    sw.WriteField("Behaviour.ObjectID", Behaviour.MoveBehaviour_ObjectID);
                }
                else
                {
                    sw.WriteField("Behaviour.Hash", Behaviour.GetHashCode());
                    if (!sw.ObjSet.Contains(Behaviour.GetHashCode()))
                    {
                        Behaviour.Serialize(sw, "Behaviour");
                        sw.ObjSet.Add(Behaviour.GetHashCode());
                    }
                }
            }
            BaseCoordinate.Serialize(sw, "BaseCoordinate");

            // ---------------- Base
            if (Base != null)
            {
                if (Base.Location_ObjectID != 0)
                {
                    sw.WriteField("Base.ObjectID", Base.Location_ObjectID);
                }
                else
                {
                    sw.WriteField("Base.Hash", Base.GetHashCode());
                    if (!sw.ObjSet.Contains(Base.GetHashCode()))
                    {
                        Base.Serialize(sw, "Base");
                        sw.ObjSet.Add(Base.GetHashCode());
                    }
                }
            }
            sw.WriteField("IsPlayer", IsPlayer, false);
            sw.WriteField("IsDestroyed", IsDestroyed, false);
            sw.WriteField("IsOverburdened", IsOverburdened, false);
            sw.WriteField("ID", ID);

            // ---------------- BehaviourController
            if (BehaviourController != null)
            {
                if (BehaviourController.BehaviourController_ObjectID != 0)
                {
                    sw.WriteField("BehaviourController.ObjectID", BehaviourController.BehaviourController_ObjectID);
                }
                else
                {
                    sw.WriteField("BehaviourController.Hash", BehaviourController.GetHashCode());
                    if (!sw.ObjSet.Contains(BehaviourController.GetHashCode()))
                    {
                        BehaviourController.Serialize(sw, "BehaviourController");
                        sw.ObjSet.Add(BehaviourController.GetHashCode());
                    }
                }
            }
            sw.WriteField("Quantity", Quantity);


            sw.WriteEndObject(tag_name);


        }

        /// <summary>
        /// Parses text and returns a new party filled from the object under tag_name; an empty tag
        /// means "CreatureParty". It returns null when there is no root or the object has no
        /// fields, and returns a default party rather than null when ClassID does not match.
        /// Exceptions propagate after the parsed tree is freed.
        /// </summary>
        public static CreatureParty Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "CreatureParty";

            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem obj = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                            // Constructing the party raises OnObjectCreated before any field is
                            // read.
                            CreatureParty parentObj = new CreatureParty();

                            if (obj.ReadInt64("ClassID") == 2256861176288175373)
                                parentObj.Deserialize(obj, isStatic);

                            return parentObj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the party from a parsed object. The member lists and object fields are reset
        /// first, so an absent key leaves a new empty inventory and controller, null Behaviour and
        /// Base, and default coordinates rather than the values from before the call. A null item
        /// yields just these defaults, and OnAfterDeserialize runs at the end in both cases.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {

            Members = new clList<IPartyMember>();
            Dead = new clList<IPartyMember>();
            Coord = new HexCoord();
            s_Inventory = new Inventory();
            Behaviour = null;
            BaseCoordinate = new HexCoord();
            Base = null;
            BehaviourController = new BehaviourController();

            if (sr != null)
            {
                int hash = 0;

                Int64 sID = 0;

                // With isStatic, a StaticObjectID makes this party a static object. It is
                // registered in ClassCreator.AllStaticObjects only when that ID is new there, so
                // the first registration wins; the & evaluates both sides.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    CreatureParty_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (CreatureParty_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CreatureParty_ObjectID)) ClassCreator.AllStaticObjects[CreatureParty_ObjectID] = this;
                }

                // --------------- Coord
                if (sr.Exists("Coord"))
                {
                    ReadItem oo = sr.ReadObject("Coord");
                    Coord = new HexCoord(oo, false);
                }

                // --------------- s_Inventory
                if (sr.Exists("s_Inventory.ObjectID"))
                {
                    // A static ObjectID that is zero or not registered in
                    // ClassCreator.StaticObjects leaves the fresh default inventory.
                    sID = sr.ReadInt64("s_Inventory.ObjectID");
                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                        s_Inventory = (Inventory)ClassCreator.StaticObjects[sID];
                }
                else if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
                {
                    hash = sr.ReadInt32("s_Inventory.Hash");
                    // A hash this reader has already built reuses that instance. Otherwise the
                    // nested object is deserialized and, for a nonzero hash, registered afterwards
                    // for later references.
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        s_Inventory = (Inventory)sr.StringReader.Objects[hash];
                    else
                    {
                        s_Inventory = new Inventory();

                        ReadItem o = sr.ReadObject("s_Inventory");
                        s_Inventory.Deserialize(o, isStatic);

                        if (hash != 0)
                            sr.StringReader.Objects[hash] = s_Inventory;
                    }
                }

                // --------------- Behaviour
                if (sr.Exists("Behaviour.ObjectID"))
                {
                    sID = sr.ReadInt64("Behaviour.ObjectID");
                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                        Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[sID];
                }
                else if (sr.Exists("Behaviour") || sr.Exists("Behaviour.Hash"))
                {
                    hash = sr.ReadInt32("Behaviour.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Behaviour = (MoveBehaviour)sr.StringReader.Objects[hash];
                    else
                    {
                        Behaviour = new MoveBehaviour();

                        ReadItem o = sr.ReadObject("Behaviour");
                        Behaviour.Deserialize(o, isStatic);

                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Behaviour;
                    }
                }

                // --------------- BaseCoordinate
                if (sr.Exists("BaseCoordinate"))
                {
                    ReadItem oo = sr.ReadObject("BaseCoordinate");
                    BaseCoordinate = new HexCoord(oo, false);
                }

                // --------------- Base
                if (sr.Exists("Base.ObjectID"))
                {
                    sID = sr.ReadInt64("Base.ObjectID");
                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                        Base = (Location)ClassCreator.StaticObjects[sID];
                }
                else if (sr.Exists("Base") || sr.Exists("Base.Hash"))
                {
                    hash = sr.ReadInt32("Base.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Base = (Location)sr.StringReader.Objects[hash];
                    else
                    {
                        Base = new Location();

                        ReadItem o = sr.ReadObject("Base");
                        Base.Deserialize(o, isStatic);

                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Base;
                    }
                }

                // --------------- IsPlayer
                IsPlayer = sr.ReadBoolean("IsPlayer");

                // --------------- IsDestroyed
                IsDestroyed = sr.ReadBoolean("IsDestroyed");

                // --------------- IsOverburdened
                IsOverburdened = sr.ReadBoolean("IsOverburdened");

                // --------------- ID
                ID = sr.ReadInt64("ID");

                // --------------- BehaviourController
                if (sr.Exists("BehaviourController.ObjectID"))
                {
                    sID = sr.ReadInt64("BehaviourController.ObjectID");
                    if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
                        BehaviourController = (BehaviourController)ClassCreator.StaticObjects[sID];
                }
                else if (sr.Exists("BehaviourController") || sr.Exists("BehaviourController.Hash"))
                {
                    hash = sr.ReadInt32("BehaviourController.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        BehaviourController = (BehaviourController)sr.StringReader.Objects[hash];
                    else
                    {
                        BehaviourController = new BehaviourController();

                        ReadItem o = sr.ReadObject("BehaviourController");
                        BehaviourController.Deserialize(o, isStatic);

                        if (hash != 0)
                            sr.StringReader.Objects[hash] = BehaviourController;
                    }
                }

                // --------------- Quantity
                Quantity = sr.ReadInt32("Quantity");

            }

            // Prunes members and rebuilds the caches after the reset and the reads.
            OnAfterDeserialize();

        }
    }



}

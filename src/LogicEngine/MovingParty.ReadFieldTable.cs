/*
 * Fills the static ReadField table that binary loading uses to restore each saved MovingParty
 * field onto an instance. Every handler is stored under two keys, one hashed from the field and
 * type names and one from a pair of numbers, and both keys lead to the same delegate. Plain fields
 * are read straight from the GBufferReader. Reference fields share one scheme: an Int32 marker of
 * -1 means null and -2 means an id into ClassCreator.StaticObjects. An index already read reuses
 * that object, and any other index creates the object from a type name and reads its body.
 */
namespace LogicEngine
{
    public partial class MovingParty
    {
        /// <summary>
        /// Runs once, before MovingParty is first used, so the table is complete before any party
        /// is loaded.
        /// </summary>
        static MovingParty()
        {
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(8294433799060996995L, 3394243165619188936L)] = delegate (GBufferReader br, MovingParty obj)
            {
                // HexCoord is read in place, with no null or shared-reference marker in front of
                // it.
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            };
            ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(8582664323640739836L, 2818045275950947232L)] = delegate (GBufferReader br, MovingParty obj)
            {
                // The marker is read first and decides which of the four layouts follows in the
                // stream.
                int count = -1;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.s_Inventory = null;
                }
                else if (count == -2)
                {
                    long id = br.ReadInt64();
                    // An id of 0 or one not registered as a static object yields null instead of
                    // an error.
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[id];
                    }
                    else
                    {
                        obj.s_Inventory = null;
                    }
                }
                else if (br.ContainReadObject(count))
                {
                    // An index already met in this read returns that same instance, so objects
                    // shared in the save stay shared after loading.
                    obj.s_Inventory = (Inventory)br.GetReadObject(count);
                }
                else
                {
                    // A type name follows the index. If it cannot be created, or is not an
                    // Inventory, the field stays null and its body is not read.
                    obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                    if (obj.s_Inventory != null)
                    {
                        // The object is registered under its index before its own fields are read,
                        // so references back to that index inside its body resolve to this same
                        // instance.
                        br.AddToReadObject(count, obj.s_Inventory);
                        obj.s_Inventory.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("Behaviour", "MoveBehaviour")] = ReadField[Utils.GetHash(8307449778234018634L, 4560783796203286785L)] = delegate (GBufferReader br, MovingParty obj)
            {
                int count = -1;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Behaviour = null;
                }
                else if (count == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        obj.Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[id];
                    }
                    else
                    {
                        obj.Behaviour = null;
                    }
                }
                else if (br.ContainReadObject(count))
                {
                    obj.Behaviour = (MoveBehaviour)br.GetReadObject(count);
                }
                else
                {
                    // Same four-way marker scheme as the inventory, applied to the movement
                    // behaviour.
                    obj.Behaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                    if (obj.Behaviour != null)
                    {
                        br.AddToReadObject(count, obj.Behaviour);
                        obj.Behaviour.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("BaseCoordinate", "HexCoord")] = ReadField[Utils.GetHash(5139116748288964791L, 3394243165619188936L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.BaseCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
            };
            ReadField[Utils.GetHash("Base", "Location")] = ReadField[Utils.GetHash(3683165102926252518L, 5989012621167745089L)] = delegate (GBufferReader br, MovingParty obj)
            {
                int count = -1;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Base = null;
                }
                else if (count == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        obj.Base = (Location)ClassCreator.StaticObjects[id];
                    }
                    else
                    {
                        obj.Base = null;
                    }
                }
                else if (br.ContainReadObject(count))
                {
                    obj.Base = (Location)br.GetReadObject(count);
                }
                else
                {
                    // The base location follows the same scheme, so a party can share its Location
                    // instance with other loaded objects.
                    obj.Base = ClassCreator.Create(br.ReadString()) as Location;
                    if (obj.Base != null)
                    {
                        br.AddToReadObject(count, obj.Base);
                        obj.Base.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("IsPlayer", "bool")] = ReadField[Utils.GetHash(813463133951226984L, 3L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.IsPlayer = br.ReadBool();
            };
            ReadField[Utils.GetHash("IsDestroyed", "bool")] = ReadField[Utils.GetHash(3841291312544992505L, 3L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.IsDestroyed = br.ReadBool();
            };
            ReadField[Utils.GetHash("IsOverburdened", "bool")] = ReadField[Utils.GetHash(3986957387256146371L, 3L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.IsOverburdened = br.ReadBool();
            };
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.ID = br.ReadInt64();
            };
            // The value is restored as saved, including a negative remainder left by overspending.
            ReadField[Utils.GetHash("MovePointsLeft", "int")] = ReadField[Utils.GetHash(1680402682147698970L, 1L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.MovePointsLeft = br.ReadInt32();
            };
            ReadField[Utils.GetHash("ActionsPerformed", "int")] = ReadField[Utils.GetHash(379811140093529829L, 1L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.ActionsPerformed = br.ReadInt32();
            };
            ReadField[Utils.GetHash("HasAction", "bool")] = ReadField[Utils.GetHash(4415037352871912088L, 3L)] = delegate (GBufferReader br, MovingParty obj)
            {
                obj.HasAction = br.ReadBool();
            };
            ReadField[Utils.GetHash("HungerSystem", "HungerSystem")] = ReadField[Utils.GetHash(999357991771871608L, 8060980223077920237L)] = delegate (GBufferReader br, MovingParty obj)
            {
                int count = -1;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.HungerSystem = null;
                }
                else if (count == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        obj.HungerSystem = (HungerSystem)ClassCreator.StaticObjects[id];
                    }
                    else
                    {
                        obj.HungerSystem = null;
                    }
                }
                else if (br.ContainReadObject(count))
                {
                    obj.HungerSystem = (HungerSystem)br.GetReadObject(count);
                }
                else
                {
                    // If the hunger system is null after loading, OnAfterDeserialize supplies a
                    // new one.
                    obj.HungerSystem = ClassCreator.Create(br.ReadString()) as HungerSystem;
                    if (obj.HungerSystem != null)
                    {
                        br.AddToReadObject(count, obj.HungerSystem);
                        obj.HungerSystem.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("AlertState", "eMoveBehaviour")] = ReadField[Utils.GetHash(8625884833094252262L, 5449369627417568659L)] = delegate (GBufferReader br, MovingParty obj)
            {
                // The enum is stored as its underlying Int32 and cast back without a range check.
                obj.AlertState = (eMoveBehaviour)br.ReadInt32();
            };

        }

    }
}

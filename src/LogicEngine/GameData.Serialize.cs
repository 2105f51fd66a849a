/*
 * Writes every static content table of GameData into a GStringWriter as one nested object, then
 * notifies any OnAfterSerialize listeners. Serialize opens an outer object and walks the tables in
 * a fixed order. Each list becomes a child object holding a Count and one field per non-null
 * element. RoomCostTable is written inline in the outer object instead. Each element is stored
 * either as its non-zero ObjectID or as its GetHashCode value. The writer's ObjSet is shared by
 * every table in the call and by nested element Serialize calls, and it keeps a hashed body from
 * being written twice, so the order of the table blocks decides which key holds each full body.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Diagnostics;
using LogicEngine;
using Debug = UnityEngine.Debug;


namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Writes every static content table of GameData as one tagged object on the given writer.
        /// Each table becomes a child object named after the table, holding a "Count" field and one
        /// entry per non-null element. An element with a non-zero ObjectID is written only as that
        /// ID. An element with an ObjectID of zero is written as a hash, and its full body is
        /// written the first time that hash is met on this writer. Listeners on OnAfterSerialize
        /// run once the closing tag has been written.
        /// </summary>
        public static void Serialize(GStringWriter sw, string tag_name)
        {
            // An empty tag name falls back to "GameData", so the outer object always has a
            // non-empty name. Only the empty string is replaced here; any other value, including
            // null, is passed on to WriteObject unchanged.
            if (tag_name == "")
            {
                // For example, Serialize(writer, "") produces an outer object named GameData,
                // while Serialize(writer, "Save") keeps the name Save for both the opening and the
                // closing tag.
                tag_name = "GameData";
            }
            // A null writer is replaced with a fresh one so that the rest of the method can run.
            // The parameter is passed by value, so the caller's own variable stays null and cannot
            // reach what is written to the replacement.
            if (sw == null)
            {
                // Every later call gets this replacement, including each element's own Serialize.
                // Within this call they all still share one writer and therefore one ObjSet.
                sw = new GStringWriter();
            }

            // Everything up to the matching WriteEndObject(tag_name) is nested inside this tag.
            // The begin and end calls must stay paired with the same name.
            sw.WriteObject(tag_name);

                // Each table follows the same pattern. A null table writes nothing, not even an
                // empty child object. An empty table writes the child object with Count 0 and no
                // entries. A reader can therefore tell a missing table apart from an empty one.
                if (Rooms != null)
                {
                    // The child object is opened before Count is written, so Count and every
                    // Rooms[i] entry sit inside the Rooms object. Each table block closes its own
                    // object before the next block opens one, so entries never spill into a
                    // neighbouring table.
                    sw.WriteObject("Rooms");
                    // Count is the list's full Count and includes null elements. Null elements
                    // write nothing, so the written indices can have gaps. For example, Count 3
                    // with Rooms[1] null writes Count=3 and entries only for Rooms[0] and
                    // Rooms[2].
                    sw.WriteField("Count", Rooms.Count);

                    // i <= Count - 1 covers the same range as i < Count. When Count is 0 the loop
                    // body does not run.
                    for (var i = 0; i <= Rooms.Count - 1; i++)
                    {
                        // A skipped null element leaves no placeholder. A reader must take the
                        // list length from Count, not from the number of entries it finds, or it
                        // will rebuild a shorter list with shifted positions.
                        if (Rooms[i] != null)
                        {
                            // Non-zero means the element is identified by its ID, so only the ID
                            // is stored and no body follows. Zero means it has no ID and must be
                            // stored in full.
                            if (Rooms[i].RoomType_ObjectID != 0)
                            {
                                // The index is part of the key. For example, Rooms[0] with
                                // RoomType_ObjectID 12 gives the field Rooms[0].ObjectID = 12, so
                                // reordering the list changes which key carries which ID even when
                                // the contents are unchanged.
                                sw.WriteField("Rooms[" + i + "].ObjectID", Rooms[i].RoomType_ObjectID);
                            }
                            else
                            {

                                // The hash is always written, even when the body is skipped below.
                                // A later occurrence of the same element therefore points back at
                                // the first full copy through this value.
                                sw.WriteField("Rooms[" + i + "].Hash", Rooms[i].GetHashCode());
                                // sw.ObjSet belongs to the writer, not to this table. It is shared
                                // across every table in this call and across anything else that
                                // serialises through the same writer. An element already written
                                // in full anywhere on this writer only gets its hash here.
                                if (!sw.ObjSet.Contains(Rooms[i].GetHashCode()))
                                {
                                    // The element writes its own body under the indexed name, for
                                    // example "Rooms[2]". That name is the one the matching hash
                                    // entry sits beside.
                                    Rooms[i].Serialize(sw, "Rooms[" + i + "]");
                                    // The hash is recorded only after the body has been written.
                                    // Two distinct objects that return the same GetHashCode share
                                    // one entry, and only the first of them is written in full.
                                    // For example, if Rooms[0] and Rooms[4] give equal hashes,
                                    // both write a Hash field but only Rooms[0] writes a body.
                                    sw.ObjSet.Add(Rooms[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // Closes the child object opened for this table. The name must match the
                    // WriteObject call above.
                    sw.WriteEndObject("Rooms");
                }

                // RoomActions uses Asset_ObjectID as its ID field, so the ID rule depends on that
                // field rather than on a RoomActions-named one.
                if (RoomActions != null)
                {
                    // RoomActions repeats the Rooms pattern exactly. Only the list, the tag text
                    // and the ID property differ, and this tag string must match the
                    // WriteEndObject string that closes the block.
                    sw.WriteObject("RoomActions");
                    // Count is the full list length, nulls included. For example, a RoomActions
                    // list of 4 with one null element still writes Count = 4 and then at most
                    // three entries.
                    sw.WriteField("Count", RoomActions.Count);

                    // The loop condition reads RoomActions.Count again on every pass, so the bound
                    // is the list length at each check, not a value saved before the loop.
                    for (var i = 0; i <= RoomActions.Count - 1; i++)
                    {
                        if (RoomActions[i] != null)
                        {
                            if (RoomActions[i].Asset_ObjectID != 0)
                            {
                                // An element with a non-zero Asset_ObjectID never touches ObjSet.
                                // It neither records a hash nor gets suppressed by one, so two
                                // elements with the same ID both write their ObjectID fields.
                                sw.WriteField("RoomActions[" + i + "].ObjectID", RoomActions[i].Asset_ObjectID);
                            }
                            else
                            {

                                // For example, RoomActions[3] with Asset_ObjectID 0 always writes
                                // RoomActions[3].Hash. If a Rooms element already recorded the
                                // same hash, nothing more is written for it.
                                sw.WriteField("RoomActions[" + i + "].Hash", RoomActions[i].GetHashCode());
                                if (!sw.ObjSet.Contains(RoomActions[i].GetHashCode()))
                                {
                                    // The element writes its own body through the same writer. Any
                                    // child objects, fields or ObjSet entries it adds land inside
                                    // the RoomActions child object and stay visible to every later
                                    // table.
                                    RoomActions[i].Serialize(sw, "RoomActions[" + i + "]");
                                    // GetHashCode is called up to three times for one element: for
                                    // the Hash field, the Contains check and this Add. The
                                    // deduplication holds only while the element returns the same
                                    // value each time.
                                    sw.ObjSet.Add(RoomActions[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // After this call, writing returns to the outer object. The next block's
                    // WriteObject therefore opens a sibling of RoomActions, not a child of it.
                    sw.WriteEndObject("RoomActions");
                }

                if (SpireConversations != null)
                {
                    // SpireConversations is the third table written. By now ObjSet can already
                    // hold hashes from Rooms and RoomActions, and a matching element here is
                    // written as a bare Hash field with no body.
                    sw.WriteObject("SpireConversations");
                    sw.WriteField("Count", SpireConversations.Count);

                    for (var i = 0; i <= SpireConversations.Count - 1; i++)
                    {
                        if (SpireConversations[i] != null)
                        {
                            if (SpireConversations[i].SpireConversation_ObjectID != 0)
                            {
                                // For example, SpireConversations[1] with
                                // SpireConversation_ObjectID 9 gives
                                // SpireConversations[1].ObjectID = 9. The key always ends in
                                // ".ObjectID", whatever the element's property is called.
                                sw.WriteField("SpireConversations[" + i + "].ObjectID", SpireConversations[i].SpireConversation_ObjectID);
                            }
                            else
                            {

                                sw.WriteField("SpireConversations[" + i + "].Hash", SpireConversations[i].GetHashCode());
                                if (!sw.ObjSet.Contains(SpireConversations[i].GetHashCode()))
                                {
                                    // The name given to the element, for example
                                    // "SpireConversations[1]", is exactly the prefix of the Hash
                                    // field written just before. This is how a body is tied to its
                                    // hash entry.
                                    SpireConversations[i].Serialize(sw, "SpireConversations[" + i + "]");
                                    // The hash is recorded only after Serialize returns, so the
                                    // body is complete on the writer before any later element can
                                    // treat that hash as already written.
                                    sw.ObjSet.Add(SpireConversations[i].GetHashCode());
                                }

                            }
                        }
                    }
                    sw.WriteEndObject("SpireConversations");
                }

                // RoomCostTable is a single object, not a list. It is not wrapped in its own child
                // object and has no Count field. Its ObjectID or Hash field is written directly at
                // the GameData level.
                if (RoomCostTable != null)
                {
                    // The same ID rule as for the list entries applies: a non-zero ID is stored
                    // alone, and a zero ID leads to a hash plus a single full body.
                    if (RoomCostTable.RoomCostTable_ObjectID != 0)
                    {
                        // This field lands in the outer object, between the SpireConversations and
                        // QuestStages child objects. A reader finds it by the fixed key
                        // RoomCostTable.ObjectID rather than inside a child object.
                        sw.WriteField("RoomCostTable.ObjectID", RoomCostTable.RoomCostTable_ObjectID);
                    }
                    else
                    {

                        // Without an index the field names are fixed, for example
                        // "RoomCostTable.Hash". There is only ever one such field at this level.
                        sw.WriteField("RoomCostTable.Hash", RoomCostTable.GetHashCode());
                        // This check shares sw.ObjSet with the tables around it. If an object with
                        // the same hash was already written in full earlier in this call, only the
                        // hash is written here.
                        if (!sw.ObjSet.Contains(RoomCostTable.GetHashCode()))
                        {
                            // The body uses the plain name RoomCostTable with no index. Because it
                            // sits directly in the outer object, a null RoomCostTable leaves no
                            // trace at all, not even a Count, unlike the list tables.
                            RoomCostTable.Serialize(sw, "RoomCostTable");
                            // This records the hash in the same ObjSet the list tables use. A
                            // later list element with an equal hash, for example in QuestStages,
                            // then writes only its Hash field.
                            sw.ObjSet.Add(RoomCostTable.GetHashCode());
                        }

                    }
                }

                if (QuestStages != null)
                {
                    // QuestStages is the first list after the inline RoomCostTable, so its child
                    // object follows RoomCostTable's fields in the outer object.
                    sw.WriteObject("QuestStages");
                    sw.WriteField("Count", QuestStages.Count);

                    for (var i = 0; i <= QuestStages.Count - 1; i++)
                    {
                        if (QuestStages[i] != null)
                        {
                            // QuestStage_ObjectID decides the branch. For example, a list of three
                            // stages with IDs 4, 0 and 0 writes one ObjectID field and two Hash
                            // fields, and at most two bodies.
                            if (QuestStages[i].QuestStage_ObjectID != 0)
                            {
                                sw.WriteField("QuestStages[" + i + "].ObjectID", QuestStages[i].QuestStage_ObjectID);
                            }
                            else
                            {

                                // Both elements in that example write a Hash field. If they return
                                // equal hash codes, only the first of them gets a body, so the
                                // second Hash field points back at the first key.
                                sw.WriteField("QuestStages[" + i + "].Hash", QuestStages[i].GetHashCode());
                                if (!sw.ObjSet.Contains(QuestStages[i].GetHashCode()))
                                {
                                    // The body is written under "QuestStages[i]" for the current
                                    // i, so its position depends on where the element sits in the
                                    // list.
                                    QuestStages[i].Serialize(sw, "QuestStages[" + i + "]");
                                    sw.ObjSet.Add(QuestStages[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes the QuestStages child object. Leaving it out would nest every
                    // later table inside QuestStages.
                    sw.WriteEndObject("QuestStages");
                }

                if (QuestGoals != null)
                {
                    // The QuestGoals block follows QuestStages. Its ID check uses
                    // GoalType_ObjectID, noted at the branch below.
                    sw.WriteObject("QuestGoals");
                    // For example, an empty QuestGoals list writes the QuestGoals object with
                    // Count = 0 and no entries, while a null QuestGoals writes nothing at all.
                    sw.WriteField("Count", QuestGoals.Count);

                    for (var i = 0; i <= QuestGoals.Count - 1; i++)
                    {
                        if (QuestGoals[i] != null)
                        {
                            // QuestGoals is keyed by GoalType_ObjectID, so any element with that
                            // ID set is stored by reference alone.
                            if (QuestGoals[i].GoalType_ObjectID != 0)
                            {
                                // For example, QuestGoals[2] with GoalType_ObjectID 31 gives
                                // QuestGoals[2].ObjectID = 31 and no body, whatever other fields
                                // the goal holds.
                                sw.WriteField("QuestGoals[" + i + "].ObjectID", QuestGoals[i].GoalType_ObjectID);
                            }
                            else
                            {

                                // An element whose GoalType_ObjectID is 0 is identified only by
                                // its hash, so its Hash field is written even when an earlier
                                // table has already stored the body.
                                sw.WriteField("QuestGoals[" + i + "].Hash", QuestGoals[i].GetHashCode());
                                if (!sw.ObjSet.Contains(QuestGoals[i].GetHashCode()))
                                {
                                    // The element body is nested inside the QuestGoals child
                                    // object under the key QuestGoals[i].
                                    QuestGoals[i].Serialize(sw, "QuestGoals[" + i + "]");
                                    sw.ObjSet.Add(QuestGoals[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // The closing tag must keep the exact text "QuestGoals" so that it pairs with
                    // the opening call above.
                    sw.WriteEndObject("QuestGoals");
                }

                if (QuestOriginators != null)
                {
                    // QuestOriginators comes after the quest stage and goal tables in the fixed
                    // order. Its zero-ID elements can therefore be suppressed by equal hashes
                    // recorded there.
                    sw.WriteObject("QuestOriginators");
                    sw.WriteField("Count", QuestOriginators.Count);

                    for (var i = 0; i <= QuestOriginators.Count - 1; i++)
                    {
                        if (QuestOriginators[i] != null)
                        {
                            // QuestOriginator_ObjectID selects the branch. Only the exact value 0
                            // leads to the hash path, and every other value, negative included, is
                            // stored as an ID.
                            if (QuestOriginators[i].QuestOriginator_ObjectID != 0)
                            {
                                sw.WriteField("QuestOriginators[" + i + "].ObjectID", QuestOriginators[i].QuestOriginator_ObjectID);
                            }
                            else
                            {

                                // For example, QuestOriginators[0] with ID 0 writes
                                // QuestOriginators[0].Hash first. Whether its body follows depends
                                // only on ObjSet.
                                sw.WriteField("QuestOriginators[" + i + "].Hash", QuestOriginators[i].GetHashCode());
                                if (!sw.ObjSet.Contains(QuestOriginators[i].GetHashCode()))
                                {
                                    // The originator body is written by its own Serialize, using
                                    // the index key as its name.
                                    QuestOriginators[i].Serialize(sw, "QuestOriginators[" + i + "]");
                                    sw.ObjSet.Add(QuestOriginators[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes QuestOriginators before the QuestType block opens its own child
                    // object.
                    sw.WriteEndObject("QuestOriginators");
                }

                // QuestType is a list despite its singular name, and it is written with a Count
                // like the other tables.
                if (QuestType != null)
                {
                    // The child object is tagged "QuestType", exactly as the property is named,
                    // with no plural form added.
                    sw.WriteObject("QuestType");
                    sw.WriteField("Count", QuestType.Count);

                    for (var i = 0; i <= QuestType.Count - 1; i++)
                    {
                        if (QuestType[i] != null)
                        {
                            // For example, QuestType with Count 2, where [0] has
                            // QuestType_ObjectID 6 and [1] has 0, writes Count = 2,
                            // QuestType[0].ObjectID = 6, QuestType[1].Hash and then, if the hash
                            // is new, a QuestType[1] body.
                            if (QuestType[i].QuestType_ObjectID != 0)
                            {
                                sw.WriteField("QuestType[" + i + "].ObjectID", QuestType[i].QuestType_ObjectID);
                            }
                            else
                            {

                                sw.WriteField("QuestType[" + i + "].Hash", QuestType[i].GetHashCode());
                                if (!sw.ObjSet.Contains(QuestType[i].GetHashCode()))
                                {
                                    // The body key uses the same "QuestType[" prefix as the Hash
                                    // key just written, so a reader can pair them.
                                    QuestType[i].Serialize(sw, "QuestType[" + i + "]");
                                    sw.ObjSet.Add(QuestType[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes the QuestType object. The tag string must match the opening
                    // "QuestType" exactly.
                    sw.WriteEndObject("QuestType");
                }

                if (AbilityBases != null)
                {
                    // AbilityBases follows the quest tables. Like every table block, it checks for
                    // null before touching Count, so a null list never throws here.
                    sw.WriteObject("AbilityBases");
                    sw.WriteField("Count", AbilityBases.Count);

                    for (var i = 0; i <= AbilityBases.Count - 1; i++)
                    {
                        if (AbilityBases[i] != null)
                        {
                            // AbilityBase_ObjectID selects the branch. A base with a non-zero ID
                            // is written as a single field inside the AbilityBases object.
                            if (AbilityBases[i].AbilityBase_ObjectID != 0)
                            {
                                sw.WriteField("AbilityBases[" + i + "].ObjectID", AbilityBases[i].AbilityBase_ObjectID);
                            }
                            else
                            {

                                // For example, AbilityBases[5] with ID 0 writes the field
                                // AbilityBases[5].Hash.
                                sw.WriteField("AbilityBases[" + i + "].Hash", AbilityBases[i].GetHashCode());
                                if (!sw.ObjSet.Contains(AbilityBases[i].GetHashCode()))
                                {
                                    // The base writes its own body through the same writer, so
                                    // nested objects it writes appear inside AbilityBases[5] and
                                    // before the next AbilityBases entry.
                                    AbilityBases[i].Serialize(sw, "AbilityBases[" + i + "]");
                                    sw.ObjSet.Add(AbilityBases[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes AbilityBases. The next block writes ModifierChecks as a sibling
                    // in the outer object.
                    sw.WriteEndObject("AbilityBases");
                }

                if (ModifierChecks != null)
                {
                    // ModifierChecks keeps the same layout: a child object, a Count, then one
                    // ObjectID or Hash field per non-null element.
                    sw.WriteObject("ModifierChecks");
                    sw.WriteField("Count", ModifierChecks.Count);

                    for (var i = 0; i <= ModifierChecks.Count - 1; i++)
                    {
                        if (ModifierChecks[i] != null)
                        {
                            // ModifierCheck_ObjectID selects the branch. For example, a check with
                            // ID 0 takes the hash path even when all its other fields are set.
                            if (ModifierChecks[i].ModifierCheck_ObjectID != 0)
                            {
                                sw.WriteField("ModifierChecks[" + i + "].ObjectID", ModifierChecks[i].ModifierCheck_ObjectID);
                            }
                            else
                            {

                                // A check is stored under ModifierChecks[i].Hash. If an equal hash
                                // was recorded earlier in this call, in any table, no body
                                // follows.
                                sw.WriteField("ModifierChecks[" + i + "].Hash", ModifierChecks[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ModifierChecks[i].GetHashCode()))
                                {
                                    // The body is written only on the first occurrence of its hash
                                    // on this writer, under the key of the element that got there
                                    // first.
                                    ModifierChecks[i].Serialize(sw, "ModifierChecks[" + i + "]");
                                    sw.ObjSet.Add(ModifierChecks[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ModifierChecks. Every WriteObject in this method is matched by
                    // one WriteEndObject with the same string.
                    sw.WriteEndObject("ModifierChecks");
                }

                if (ConditionTokens != null)
                {
                    // ConditionTokens follows ModifierChecks in the fixed order.
                    sw.WriteObject("ConditionTokens");
                    sw.WriteField("Count", ConditionTokens.Count);

                    for (var i = 0; i <= ConditionTokens.Count - 1; i++)
                    {
                        if (ConditionTokens[i] != null)
                        {
                            // The branch reads ConditionTokenType_ObjectID, not a property named
                            // after ConditionTokens. The output key still uses the table name:
                            // ConditionTokens[i].ObjectID.
                            if (ConditionTokens[i].ConditionTokenType_ObjectID != 0)
                            {
                                sw.WriteField("ConditionTokens[" + i + "].ObjectID", ConditionTokens[i].ConditionTokenType_ObjectID);
                            }
                            else
                            {

                                // For example, ConditionTokens[0] and ConditionTokens[2] with
                                // equal hash codes and zero IDs both write Hash fields, but only
                                // ConditionTokens[0] writes a body.
                                sw.WriteField("ConditionTokens[" + i + "].Hash", ConditionTokens[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ConditionTokens[i].GetHashCode()))
                                {
                                    // The first matching token writes its full body here, keyed by
                                    // its own index.
                                    ConditionTokens[i].Serialize(sw, "ConditionTokens[" + i + "]");
                                    sw.ObjSet.Add(ConditionTokens[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ConditionTokens.
                    sw.WriteEndObject("ConditionTokens");
                }

                if (Elements != null)
                {
                    // The Elements table is opened here as its own child object of the outer
                    // GameData object.
                    sw.WriteObject("Elements");
                    sw.WriteField("Count", Elements.Count);

                    for (var i = 0; i <= Elements.Count - 1; i++)
                    {
                        if (Elements[i] != null)
                        {
                            // Element_ObjectID decides whether an element is written by ID or in
                            // full.
                            if (Elements[i].Element_ObjectID != 0)
                            {
                                sw.WriteField("Elements[" + i + "].ObjectID", Elements[i].Element_ObjectID);
                            }
                            else
                            {

                                // For example, Elements[1] with Element_ObjectID 0 writes
                                // Elements[1].Hash before anything else about that element.
                                sw.WriteField("Elements[" + i + "].Hash", Elements[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Elements[i].GetHashCode()))
                                {
                                    // Elements[1] would then write its body under "Elements[1]",
                                    // provided no earlier table recorded the same hash.
                                    Elements[i].Serialize(sw, "Elements[" + i + "]");
                                    // Adding the hash here suppresses every later zero-ID element
                                    // with the same hash, in Elements and in every table after it.
                                    sw.ObjSet.Add(Elements[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes the Elements child object.
                    sw.WriteEndObject("Elements");
                }

                if (Cards != null)
                {
                    // Cards follows Elements. Its zero-ID entries can point back at bodies written
                    // anywhere above.
                    sw.WriteObject("Cards");
                    sw.WriteField("Count", Cards.Count);

                    for (var i = 0; i <= Cards.Count - 1; i++)
                    {
                        if (Cards[i] != null)
                        {
                            // CardType_ObjectID selects the branch. For example, a card with ID 14
                            // writes Cards[i].ObjectID = 14 and nothing else.
                            if (Cards[i].CardType_ObjectID != 0)
                            {
                                sw.WriteField("Cards[" + i + "].ObjectID", Cards[i].CardType_ObjectID);
                            }
                            else
                            {

                                // A card with ID 0 is keyed by its hash. The Hash field is the
                                // only reference a later duplicate will carry.
                                sw.WriteField("Cards[" + i + "].Hash", Cards[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Cards[i].GetHashCode()))
                                {
                                    // Only the first card with a given hash writes its body, keyed
                                    // by that card's index.
                                    Cards[i].Serialize(sw, "Cards[" + i + "]");
                                    sw.ObjSet.Add(Cards[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Cards before ElementSpells begins.
                    sw.WriteEndObject("Cards");
                }

                // ElementSpells and EnemySpells both check SpellType_ObjectID. An element in
                // either table with a non-zero value is stored as that ID alone.
                if (ElementSpells != null)
                {
                    // ElementSpells is written before EnemySpells. When both lists hold one object
                    // with an ID of 0, this table gets its full body.
                    sw.WriteObject("ElementSpells");
                    // For example, ElementSpells with Count 3 and no nulls writes Count = 3
                    // followed by exactly three entries, each either an ObjectID or a Hash field.
                    sw.WriteField("Count", ElementSpells.Count);

                    for (var i = 0; i <= ElementSpells.Count - 1; i++)
                    {
                        if (ElementSpells[i] != null)
                        {
                            // The ObjectID field name in the output is prefixed with the table
                            // name, "ElementSpells[i].ObjectID". The element's own property name
                            // does not appear in it.
                            if (ElementSpells[i].SpellType_ObjectID != 0)
                            {
                                // For example, ElementSpells[0] with SpellType_ObjectID 20 gives
                                // ElementSpells[0].ObjectID = 20.
                                sw.WriteField("ElementSpells[" + i + "].ObjectID", ElementSpells[i].SpellType_ObjectID);
                            }
                            else
                            {

                                // A spell with SpellType_ObjectID 0 writes ElementSpells[i].Hash.
                                // That same value is what an EnemySpells entry for the same object
                                // will write later.
                                sw.WriteField("ElementSpells[" + i + "].Hash", ElementSpells[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ElementSpells[i].GetHashCode()))
                                {
                                    // The spell body sits under "ElementSpells[i]". An EnemySpells
                                    // Hash field that matches it refers to this key.
                                    ElementSpells[i].Serialize(sw, "ElementSpells[" + i + "]");
                                    sw.ObjSet.Add(ElementSpells[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ElementSpells.
                    sw.WriteEndObject("ElementSpells");
                }

                if (GeneratedDecks != null)
                {
                    // GeneratedDecks follows the spell tables in the fixed order.
                    sw.WriteObject("GeneratedDecks");
                    sw.WriteField("Count", GeneratedDecks.Count);

                    for (var i = 0; i <= GeneratedDecks.Count - 1; i++)
                    {
                        if (GeneratedDecks[i] != null)
                        {
                            // GeneratedDeck_ObjectID selects the branch. A deck with ID 0 is
                            // stored by hash and body.
                            if (GeneratedDecks[i].GeneratedDeck_ObjectID != 0)
                            {
                                sw.WriteField("GeneratedDecks[" + i + "].ObjectID", GeneratedDecks[i].GeneratedDeck_ObjectID);
                            }
                            else
                            {

                                // For example, GeneratedDecks[4] with ID 0 writes
                                // GeneratedDecks[4].Hash whether or not its body is written next.
                                sw.WriteField("GeneratedDecks[" + i + "].Hash", GeneratedDecks[i].GetHashCode());
                                if (!sw.ObjSet.Contains(GeneratedDecks[i].GetHashCode()))
                                {
                                    // The deck writes its own body through the same writer and
                                    // under its index key.
                                    GeneratedDecks[i].Serialize(sw, "GeneratedDecks[" + i + "]");
                                    sw.ObjSet.Add(GeneratedDecks[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes GeneratedDecks.
                    sw.WriteEndObject("GeneratedDecks");
                }

                if (RandomTokens != null)
                {
                    // RandomTokens follows GeneratedDecks.
                    sw.WriteObject("RandomTokens");
                    sw.WriteField("Count", RandomTokens.Count);

                    for (var i = 0; i <= RandomTokens.Count - 1; i++)
                    {
                        if (RandomTokens[i] != null)
                        {
                            // RandomToken_ObjectID decides the branch for each non-null token.
                            if (RandomTokens[i].RandomToken_ObjectID != 0)
                            {
                                sw.WriteField("RandomTokens[" + i + "].ObjectID", RandomTokens[i].RandomToken_ObjectID);
                            }
                            else
                            {

                                // A token with ID 0 writes its Hash field under its index. Equal
                                // hashes within RandomTokens collapse to one body.
                                sw.WriteField("RandomTokens[" + i + "].Hash", RandomTokens[i].GetHashCode());
                                if (!sw.ObjSet.Contains(RandomTokens[i].GetHashCode()))
                                {
                                    // The token body is written at most once per hash on this
                                    // writer.
                                    RandomTokens[i].Serialize(sw, "RandomTokens[" + i + "]");
                                    sw.ObjSet.Add(RandomTokens[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes RandomTokens.
                    sw.WriteEndObject("RandomTokens");
                }

                if (GroupTokens != null)
                {
                    // GroupTokens follows RandomTokens. Its ID field is TokenGroup_ObjectID, not a
                    // name built from GroupTokens.
                    sw.WriteObject("GroupTokens");
                    sw.WriteField("Count", GroupTokens.Count);

                    for (var i = 0; i <= GroupTokens.Count - 1; i++)
                    {
                        if (GroupTokens[i] != null)
                        {
                            // For example, GroupTokens[1] with TokenGroup_ObjectID 3 writes
                            // GroupTokens[1].ObjectID = 3.
                            if (GroupTokens[i].TokenGroup_ObjectID != 0)
                            {
                                sw.WriteField("GroupTokens[" + i + "].ObjectID", GroupTokens[i].TokenGroup_ObjectID);
                            }
                            else
                            {

                                // A token group with an ID of 0 writes GroupTokens[i].Hash first.
                                sw.WriteField("GroupTokens[" + i + "].Hash", GroupTokens[i].GetHashCode());
                                if (!sw.ObjSet.Contains(GroupTokens[i].GetHashCode()))
                                {
                                    // The group body is written under "GroupTokens[i]" when its
                                    // hash is new to ObjSet.
                                    GroupTokens[i].Serialize(sw, "GroupTokens[" + i + "]");
                                    sw.ObjSet.Add(GroupTokens[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes GroupTokens.
                    sw.WriteEndObject("GroupTokens");
                }

                if (ComboSpells != null)
                {
                    // ComboSpells follows GroupTokens in the output.
                    sw.WriteObject("ComboSpells");
                    sw.WriteField("Count", ComboSpells.Count);

                    for (var i = 0; i <= ComboSpells.Count - 1; i++)
                    {
                        if (ComboSpells[i] != null)
                        {
                            // The ID field read here is ComboSpellType_ObjectID. This table has
                            // its own ID field and shares none with ElementSpells or EnemySpells.
                            if (ComboSpells[i].ComboSpellType_ObjectID != 0)
                            {
                                sw.WriteField("ComboSpells[" + i + "].ObjectID", ComboSpells[i].ComboSpellType_ObjectID);
                            }
                            else
                            {

                                // Even so, a zero-ID combo spell whose hash equals one recorded by
                                // ElementSpells is still treated as already written, because
                                // ObjSet holds only hashes and knows nothing of tables.
                                sw.WriteField("ComboSpells[" + i + "].Hash", ComboSpells[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ComboSpells[i].GetHashCode()))
                                {
                                    // The combo spell body is written under its own index key.
                                    ComboSpells[i].Serialize(sw, "ComboSpells[" + i + "]");
                                    sw.ObjSet.Add(ComboSpells[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ComboSpells.
                    sw.WriteEndObject("ComboSpells");
                }

                if (TravelMagic != null)
                {
                    // TravelMagic is a list, and is written with a Count like the other list
                    // tables.
                    sw.WriteObject("TravelMagic");
                    sw.WriteField("Count", TravelMagic.Count);

                    for (var i = 0; i <= TravelMagic.Count - 1; i++)
                    {
                        if (TravelMagic[i] != null)
                        {
                            // TravelMagicType_ObjectID selects the branch.
                            if (TravelMagic[i].TravelMagicType_ObjectID != 0)
                            {
                                sw.WriteField("TravelMagic[" + i + "].ObjectID", TravelMagic[i].TravelMagicType_ObjectID);
                            }
                            else
                            {

                                // For example, TravelMagic[0] with ID 0 writes
                                // TravelMagic[0].Hash.
                                sw.WriteField("TravelMagic[" + i + "].Hash", TravelMagic[i].GetHashCode());
                                if (!sw.ObjSet.Contains(TravelMagic[i].GetHashCode()))
                                {
                                    // The body follows under "TravelMagic[0]" only when that hash
                                    // is not yet in ObjSet.
                                    TravelMagic[i].Serialize(sw, "TravelMagic[" + i + "]");
                                    sw.ObjSet.Add(TravelMagic[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes TravelMagic.
                    sw.WriteEndObject("TravelMagic");
                }

                if (ChaosMagic != null)
                {
                    // ChaosMagic follows TravelMagic.
                    sw.WriteObject("ChaosMagic");
                    sw.WriteField("Count", ChaosMagic.Count);

                    for (var i = 0; i <= ChaosMagic.Count - 1; i++)
                    {
                        if (ChaosMagic[i] != null)
                        {
                            // The branch reads ChaosMagic_ObjectID. A non-zero value writes one
                            // field, ChaosMagic[i].ObjectID.
                            if (ChaosMagic[i].ChaosMagic_ObjectID != 0)
                            {
                                sw.WriteField("ChaosMagic[" + i + "].ObjectID", ChaosMagic[i].ChaosMagic_ObjectID);
                            }
                            else
                            {

                                // A zero ID leads to ChaosMagic[i].Hash and, on the first
                                // occurrence of that hash, a full body.
                                sw.WriteField("ChaosMagic[" + i + "].Hash", ChaosMagic[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ChaosMagic[i].GetHashCode()))
                                {
                                    // The body is written by the element itself, under its index
                                    // key.
                                    ChaosMagic[i].Serialize(sw, "ChaosMagic[" + i + "]");
                                    sw.ObjSet.Add(ChaosMagic[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ChaosMagic.
                    sw.WriteEndObject("ChaosMagic");
                }

                if (SpellClasses != null)
                {
                    // SpellClasses is the last spell-related table before TokenRuleTypes and
                    // EnemySpells.
                    sw.WriteObject("SpellClasses");
                    sw.WriteField("Count", SpellClasses.Count);

                    for (var i = 0; i <= SpellClasses.Count - 1; i++)
                    {
                        if (SpellClasses[i] != null)
                        {
                            // SpellClass_ObjectID selects the branch for each non-null class.
                            if (SpellClasses[i].SpellClass_ObjectID != 0)
                            {
                                sw.WriteField("SpellClasses[" + i + "].ObjectID", SpellClasses[i].SpellClass_ObjectID);
                            }
                            else
                            {

                                // A class with ID 0 writes SpellClasses[i].Hash.
                                sw.WriteField("SpellClasses[" + i + "].Hash", SpellClasses[i].GetHashCode());
                                if (!sw.ObjSet.Contains(SpellClasses[i].GetHashCode()))
                                {
                                    // Its body is written under "SpellClasses[i]" only on the
                                    // first occurrence of its hash.
                                    SpellClasses[i].Serialize(sw, "SpellClasses[" + i + "]");
                                    sw.ObjSet.Add(SpellClasses[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes SpellClasses.
                    sw.WriteEndObject("SpellClasses");
                }

                if (TokenRuleTypes != null)
                {
                    // TokenRuleTypes comes between SpellClasses and EnemySpells.
                    sw.WriteObject("TokenRuleTypes");
                    sw.WriteField("Count", TokenRuleTypes.Count);

                    for (var i = 0; i <= TokenRuleTypes.Count - 1; i++)
                    {
                        if (TokenRuleTypes[i] != null)
                        {
                            // TokenRuleType_ObjectID selects the branch.
                            if (TokenRuleTypes[i].TokenRuleType_ObjectID != 0)
                            {
                                sw.WriteField("TokenRuleTypes[" + i + "].ObjectID", TokenRuleTypes[i].TokenRuleType_ObjectID);
                            }
                            else
                            {

                                // For example, TokenRuleTypes[2] with ID 0 writes
                                // TokenRuleTypes[2].Hash.
                                sw.WriteField("TokenRuleTypes[" + i + "].Hash", TokenRuleTypes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(TokenRuleTypes[i].GetHashCode()))
                                {
                                    // The rule type body is written once per distinct hash on this
                                    // writer.
                                    TokenRuleTypes[i].Serialize(sw, "TokenRuleTypes[" + i + "]");
                                    sw.ObjSet.Add(TokenRuleTypes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes TokenRuleTypes.
                    sw.WriteEndObject("TokenRuleTypes");
                }

                // EnemySpells is checked with the same SpellType_ObjectID rule as ElementSpells.
                // When an element with an ObjectID of zero is the same object as one in
                // ElementSpells, it gets only its hash here, because ElementSpells is written
                // first and has already added that hash to ObjSet.
                if (EnemySpells != null)
                {
                    // EnemySpells uses the same tag layout as ElementSpells but its own tag
                    // string. Its keys are EnemySpells[i].ObjectID and EnemySpells[i].Hash.
                    sw.WriteObject("EnemySpells");
                    sw.WriteField("Count", EnemySpells.Count);

                    for (var i = 0; i <= EnemySpells.Count - 1; i++)
                    {
                        if (EnemySpells[i] != null)
                        {
                            // For example, EnemySpells[0] with SpellType_ObjectID 20 writes
                            // EnemySpells[0].ObjectID = 20, even if ElementSpells already wrote
                            // the same ID. ID fields are never deduplicated.
                            if (EnemySpells[i].SpellType_ObjectID != 0)
                            {
                                sw.WriteField("EnemySpells[" + i + "].ObjectID", EnemySpells[i].SpellType_ObjectID);
                            }
                            else
                            {

                                // The Hash field is written here even when the body lives under an
                                // ElementSpells key. A reader must look across tables to resolve
                                // it.
                                sw.WriteField("EnemySpells[" + i + "].Hash", EnemySpells[i].GetHashCode());
                                if (!sw.ObjSet.Contains(EnemySpells[i].GetHashCode()))
                                {
                                    // A body is written here only for zero-ID spells whose hash no
                                    // earlier table has recorded.
                                    EnemySpells[i].Serialize(sw, "EnemySpells[" + i + "]");
                                    sw.ObjSet.Add(EnemySpells[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes EnemySpells.
                    sw.WriteEndObject("EnemySpells");
                }

                // The table name "EnviromentalEffects" is written into the output exactly as
                // spelled. Changing the spelling changes the tag names in the output.
                if (EnviromentalEffects != null)
                {
                    // The EnviromentalEffects block follows EnemySpells.
                    sw.WriteObject("EnviromentalEffects");
                    sw.WriteField("Count", EnviromentalEffects.Count);

                    for (var i = 0; i <= EnviromentalEffects.Count - 1; i++)
                    {
                        if (EnviromentalEffects[i] != null)
                        {
                            // EnviromentalEffectType_ObjectID selects the branch, spelled the same
                            // way as the table.
                            if (EnviromentalEffects[i].EnviromentalEffectType_ObjectID != 0)
                            {
                                sw.WriteField("EnviromentalEffects[" + i + "].ObjectID", EnviromentalEffects[i].EnviromentalEffectType_ObjectID);
                            }
                            else
                            {

                                // For example, EnviromentalEffects[1] with ID 0 writes
                                // EnviromentalEffects[1].Hash.
                                sw.WriteField("EnviromentalEffects[" + i + "].Hash", EnviromentalEffects[i].GetHashCode());
                                if (!sw.ObjSet.Contains(EnviromentalEffects[i].GetHashCode()))
                                {
                                    // The effect body is written under "EnviromentalEffects[1]"
                                    // when its hash is new.
                                    EnviromentalEffects[i].Serialize(sw, "EnviromentalEffects[" + i + "]");
                                    sw.ObjSet.Add(EnviromentalEffects[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closing tag must keep the same spelling as the opening one, or the
                    // objects will not pair.
                    sw.WriteEndObject("EnviromentalEffects");
                }

                // The tag is "EnvironmentConditions", while the element field checked is
                // EnviromentalConditionType_ObjectID. The two spellings differ and both are used
                // as they stand.
                if (EnvironmentConditions != null)
                {
                    // The tag string here is "EnvironmentConditions". Unlike the previous table's
                    // tag, it is spelled with "Environment".
                    sw.WriteObject("EnvironmentConditions");
                    sw.WriteField("Count", EnvironmentConditions.Count);

                    for (var i = 0; i <= EnvironmentConditions.Count - 1; i++)
                    {
                        if (EnvironmentConditions[i] != null)
                        {
                            if (EnvironmentConditions[i].EnviromentalConditionType_ObjectID != 0)
                            {
                                // For example, EnvironmentConditions[0] with
                                // EnviromentalConditionType_ObjectID 2 gives
                                // EnvironmentConditions[0].ObjectID = 2.
                                sw.WriteField("EnvironmentConditions[" + i + "].ObjectID", EnvironmentConditions[i].EnviromentalConditionType_ObjectID);
                            }
                            else
                            {

                                // A condition with ID 0 writes EnvironmentConditions[i].Hash.
                                sw.WriteField("EnvironmentConditions[" + i + "].Hash", EnvironmentConditions[i].GetHashCode());
                                if (!sw.ObjSet.Contains(EnvironmentConditions[i].GetHashCode()))
                                {
                                    // Its body is written once per distinct hash, under the index
                                    // key.
                                    EnvironmentConditions[i].Serialize(sw, "EnvironmentConditions[" + i + "]");
                                    sw.ObjSet.Add(EnvironmentConditions[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes EnvironmentConditions.
                    sw.WriteEndObject("EnvironmentConditions");
                }

                // RandomEE is keyed by RandomEnviromentalEffect_ObjectID.
                if (RandomEE != null)
                {
                    // RandomEE follows the environment tables. Its tag text is the short name
                    // "RandomEE".
                    sw.WriteObject("RandomEE");
                    sw.WriteField("Count", RandomEE.Count);

                    for (var i = 0; i <= RandomEE.Count - 1; i++)
                    {
                        if (RandomEE[i] != null)
                        {
                            if (RandomEE[i].RandomEnviromentalEffect_ObjectID != 0)
                            {
                                // A non-zero RandomEnviromentalEffect_ObjectID is stored as
                                // RandomEE[i].ObjectID.
                                sw.WriteField("RandomEE[" + i + "].ObjectID", RandomEE[i].RandomEnviromentalEffect_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes RandomEE[i].Hash.
                                sw.WriteField("RandomEE[" + i + "].Hash", RandomEE[i].GetHashCode());
                                if (!sw.ObjSet.Contains(RandomEE[i].GetHashCode()))
                                {
                                    // The body is written under "RandomEE[i]" when its hash is not
                                    // yet in ObjSet.
                                    RandomEE[i].Serialize(sw, "RandomEE[" + i + "]");
                                    sw.ObjSet.Add(RandomEE[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes RandomEE.
                    sw.WriteEndObject("RandomEE");
                }

                if (EncounterEntities != null)
                {
                    // EncounterEntities follows RandomEE.
                    sw.WriteObject("EncounterEntities");
                    sw.WriteField("Count", EncounterEntities.Count);

                    for (var i = 0; i <= EncounterEntities.Count - 1; i++)
                    {
                        if (EncounterEntities[i] != null)
                        {
                            // EncounterEntityType_ObjectID selects the branch.
                            if (EncounterEntities[i].EncounterEntityType_ObjectID != 0)
                            {
                                sw.WriteField("EncounterEntities[" + i + "].ObjectID", EncounterEntities[i].EncounterEntityType_ObjectID);
                            }
                            else
                            {

                                // For example, EncounterEntities[3] with ID 0 writes
                                // EncounterEntities[3].Hash.
                                sw.WriteField("EncounterEntities[" + i + "].Hash", EncounterEntities[i].GetHashCode());
                                if (!sw.ObjSet.Contains(EncounterEntities[i].GetHashCode()))
                                {
                                    // The entity body is written once for each distinct hash.
                                    EncounterEntities[i].Serialize(sw, "EncounterEntities[" + i + "]");
                                    sw.ObjSet.Add(EncounterEntities[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes EncounterEntities.
                    sw.WriteEndObject("EncounterEntities");
                }

                if (EncounterRolls != null)
                {
                    // EncounterRolls follows EncounterEntities.
                    sw.WriteObject("EncounterRolls");
                    sw.WriteField("Count", EncounterRolls.Count);

                    for (var i = 0; i <= EncounterRolls.Count - 1; i++)
                    {
                        if (EncounterRolls[i] != null)
                        {
                            // EncounterRoll_ObjectID selects the branch.
                            if (EncounterRolls[i].EncounterRoll_ObjectID != 0)
                            {
                                sw.WriteField("EncounterRolls[" + i + "].ObjectID", EncounterRolls[i].EncounterRoll_ObjectID);
                            }
                            else
                            {

                                // A roll with ID 0 writes EncounterRolls[i].Hash.
                                sw.WriteField("EncounterRolls[" + i + "].Hash", EncounterRolls[i].GetHashCode());
                                if (!sw.ObjSet.Contains(EncounterRolls[i].GetHashCode()))
                                {
                                    // The roll writes its own body through the same writer.
                                    EncounterRolls[i].Serialize(sw, "EncounterRolls[" + i + "]");
                                    sw.ObjSet.Add(EncounterRolls[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes EncounterRolls.
                    sw.WriteEndObject("EncounterRolls");
                }

                if (DeathTypes != null)
                {
                    // DeathTypes follows EncounterRolls.
                    sw.WriteObject("DeathTypes");
                    sw.WriteField("Count", DeathTypes.Count);

                    for (var i = 0; i <= DeathTypes.Count - 1; i++)
                    {
                        if (DeathTypes[i] != null)
                        {
                            // DeathType_ObjectID selects the branch.
                            if (DeathTypes[i].DeathType_ObjectID != 0)
                            {
                                sw.WriteField("DeathTypes[" + i + "].ObjectID", DeathTypes[i].DeathType_ObjectID);
                            }
                            else
                            {

                                // For example, DeathTypes[0] with ID 0 writes DeathTypes[0].Hash.
                                sw.WriteField("DeathTypes[" + i + "].Hash", DeathTypes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(DeathTypes[i].GetHashCode()))
                                {
                                    // The body is written under "DeathTypes[0]" on the first
                                    // occurrence of its hash.
                                    DeathTypes[i].Serialize(sw, "DeathTypes[" + i + "]");
                                    sw.ObjSet.Add(DeathTypes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes DeathTypes.
                    sw.WriteEndObject("DeathTypes");
                }

                if (LocationEntities != null)
                {
                    // LocationEntities follows DeathTypes.
                    sw.WriteObject("LocationEntities");
                    sw.WriteField("Count", LocationEntities.Count);

                    for (var i = 0; i <= LocationEntities.Count - 1; i++)
                    {
                        if (LocationEntities[i] != null)
                        {
                            // LocationEntityType_ObjectID selects the branch.
                            if (LocationEntities[i].LocationEntityType_ObjectID != 0)
                            {
                                sw.WriteField("LocationEntities[" + i + "].ObjectID", LocationEntities[i].LocationEntityType_ObjectID);
                            }
                            else
                            {

                                // A location entity with ID 0 writes LocationEntities[i].Hash.
                                sw.WriteField("LocationEntities[" + i + "].Hash", LocationEntities[i].GetHashCode());
                                if (!sw.ObjSet.Contains(LocationEntities[i].GetHashCode()))
                                {
                                    // The entity body is written once per distinct hash.
                                    LocationEntities[i].Serialize(sw, "LocationEntities[" + i + "]");
                                    sw.ObjSet.Add(LocationEntities[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes LocationEntities.
                    sw.WriteEndObject("LocationEntities");
                }

                // LocationTypes and DecorationLocations both use clLocationType_ObjectID. When one
                // object with an ObjectID of zero appears in both, its body is written only under
                // LocationTypes, because that table comes first.
                if (LocationTypes != null)
                {
                    // LocationTypes is written before DecorationLocations. A zero-ID location type
                    // in both lists therefore keeps its body here.
                    sw.WriteObject("LocationTypes");
                    sw.WriteField("Count", LocationTypes.Count);

                    for (var i = 0; i <= LocationTypes.Count - 1; i++)
                    {
                        if (LocationTypes[i] != null)
                        {
                            // For example, LocationTypes[2] with clLocationType_ObjectID 11 writes
                            // LocationTypes[2].ObjectID = 11.
                            if (LocationTypes[i].clLocationType_ObjectID != 0)
                            {
                                sw.WriteField("LocationTypes[" + i + "].ObjectID", LocationTypes[i].clLocationType_ObjectID);
                            }
                            else
                            {

                                // A location type with ID 0 writes LocationTypes[i].Hash. This is
                                // the value a DecorationLocations entry for the same object will
                                // repeat.
                                sw.WriteField("LocationTypes[" + i + "].Hash", LocationTypes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(LocationTypes[i].GetHashCode()))
                                {
                                    // The body is stored under "LocationTypes[i]". That is the key
                                    // a later matching DecorationLocations hash refers to.
                                    LocationTypes[i].Serialize(sw, "LocationTypes[" + i + "]");
                                    sw.ObjSet.Add(LocationTypes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes LocationTypes.
                    sw.WriteEndObject("LocationTypes");
                }

                if (Dwellings != null)
                {
                    // Dwellings sits between LocationTypes and DecorationLocations in the fixed
                    // order.
                    sw.WriteObject("Dwellings");
                    sw.WriteField("Count", Dwellings.Count);

                    for (var i = 0; i <= Dwellings.Count - 1; i++)
                    {
                        if (Dwellings[i] != null)
                        {
                            // DwellingType_ObjectID selects the branch.
                            if (Dwellings[i].DwellingType_ObjectID != 0)
                            {
                                sw.WriteField("Dwellings[" + i + "].ObjectID", Dwellings[i].DwellingType_ObjectID);
                            }
                            else
                            {

                                // A dwelling with ID 0 writes Dwellings[i].Hash.
                                sw.WriteField("Dwellings[" + i + "].Hash", Dwellings[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Dwellings[i].GetHashCode()))
                                {
                                    // The dwelling body is written once per distinct hash.
                                    Dwellings[i].Serialize(sw, "Dwellings[" + i + "]");
                                    sw.ObjSet.Add(Dwellings[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Dwellings.
                    sw.WriteEndObject("Dwellings");
                }

                if (InterestPointTypes != null)
                {
                    // InterestPointTypes follows Dwellings.
                    sw.WriteObject("InterestPointTypes");
                    sw.WriteField("Count", InterestPointTypes.Count);

                    for (var i = 0; i <= InterestPointTypes.Count - 1; i++)
                    {
                        if (InterestPointTypes[i] != null)
                        {
                            // InterestPointType_ObjectID selects the branch.
                            if (InterestPointTypes[i].InterestPointType_ObjectID != 0)
                            {
                                sw.WriteField("InterestPointTypes[" + i + "].ObjectID", InterestPointTypes[i].InterestPointType_ObjectID);
                            }
                            else
                            {

                                // For example, InterestPointTypes[0] with ID 0 writes
                                // InterestPointTypes[0].Hash.
                                sw.WriteField("InterestPointTypes[" + i + "].Hash", InterestPointTypes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(InterestPointTypes[i].GetHashCode()))
                                {
                                    // The body is written under "InterestPointTypes[0]" when its
                                    // hash is new.
                                    InterestPointTypes[i].Serialize(sw, "InterestPointTypes[" + i + "]");
                                    sw.ObjSet.Add(InterestPointTypes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes InterestPointTypes.
                    sw.WriteEndObject("InterestPointTypes");
                }

                // When DecorationLocations shares an object with LocationTypes, it writes only the
                // Hash, because the full body was already written under LocationTypes.
                if (DecorationLocations != null)
                {
                    // DecorationLocations reads clLocationType_ObjectID, the same ID field as
                    // LocationTypes. Its tag string is its own.
                    sw.WriteObject("DecorationLocations");
                    sw.WriteField("Count", DecorationLocations.Count);

                    for (var i = 0; i <= DecorationLocations.Count - 1; i++)
                    {
                        if (DecorationLocations[i] != null)
                        {
                            // For example, DecorationLocations[1] with clLocationType_ObjectID 11
                            // writes DecorationLocations[1].ObjectID = 11, even when LocationTypes
                            // has already written ID 11.
                            if (DecorationLocations[i].clLocationType_ObjectID != 0)
                            {
                                sw.WriteField("DecorationLocations[" + i + "].ObjectID", DecorationLocations[i].clLocationType_ObjectID);
                            }
                            else
                            {

                                // A zero-ID entry writes DecorationLocations[i].Hash whether or
                                // not its body was already written.
                                sw.WriteField("DecorationLocations[" + i + "].Hash", DecorationLocations[i].GetHashCode());
                                if (!sw.ObjSet.Contains(DecorationLocations[i].GetHashCode()))
                                {
                                    // A body is written here only for zero-ID locations whose hash
                                    // has not been recorded earlier in this call.
                                    DecorationLocations[i].Serialize(sw, "DecorationLocations[" + i + "]");
                                    sw.ObjSet.Add(DecorationLocations[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes DecorationLocations.
                    sw.WriteEndObject("DecorationLocations");
                }

                // AdventureDistribution is keyed by RandomLocation_ObjectID.
                if (AdventureDistribution != null)
                {
                    // The AdventureDistribution block follows DecorationLocations.
                    sw.WriteObject("AdventureDistribution");
                    sw.WriteField("Count", AdventureDistribution.Count);

                    for (var i = 0; i <= AdventureDistribution.Count - 1; i++)
                    {
                        if (AdventureDistribution[i] != null)
                        {
                            if (AdventureDistribution[i].RandomLocation_ObjectID != 0)
                            {
                                // For example, AdventureDistribution[0] with
                                // RandomLocation_ObjectID 5 writes
                                // AdventureDistribution[0].ObjectID = 5.
                                sw.WriteField("AdventureDistribution[" + i + "].ObjectID", AdventureDistribution[i].RandomLocation_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes AdventureDistribution[i].Hash.
                                sw.WriteField("AdventureDistribution[" + i + "].Hash", AdventureDistribution[i].GetHashCode());
                                if (!sw.ObjSet.Contains(AdventureDistribution[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    AdventureDistribution[i].Serialize(sw, "AdventureDistribution[" + i + "]");
                                    sw.ObjSet.Add(AdventureDistribution[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes AdventureDistribution.
                    sw.WriteEndObject("AdventureDistribution");
                }

                // AdventureTypes is keyed by MoralStoryType_ObjectID.
                if (AdventureTypes != null)
                {
                    // AdventureTypes follows AdventureDistribution.
                    sw.WriteObject("AdventureTypes");
                    sw.WriteField("Count", AdventureTypes.Count);

                    for (var i = 0; i <= AdventureTypes.Count - 1; i++)
                    {
                        if (AdventureTypes[i] != null)
                        {
                            if (AdventureTypes[i].MoralStoryType_ObjectID != 0)
                            {
                                // A non-zero MoralStoryType_ObjectID is written as
                                // AdventureTypes[i].ObjectID.
                                sw.WriteField("AdventureTypes[" + i + "].ObjectID", AdventureTypes[i].MoralStoryType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes AdventureTypes[i].Hash.
                                sw.WriteField("AdventureTypes[" + i + "].Hash", AdventureTypes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(AdventureTypes[i].GetHashCode()))
                                {
                                    // The body is written under "AdventureTypes[i]" when its hash
                                    // is new.
                                    AdventureTypes[i].Serialize(sw, "AdventureTypes[" + i + "]");
                                    sw.ObjSet.Add(AdventureTypes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes AdventureTypes.
                    sw.WriteEndObject("AdventureTypes");
                }

                if (LocationGroups != null)
                {
                    // LocationGroups follows AdventureTypes.
                    sw.WriteObject("LocationGroups");
                    sw.WriteField("Count", LocationGroups.Count);

                    for (var i = 0; i <= LocationGroups.Count - 1; i++)
                    {
                        if (LocationGroups[i] != null)
                        {
                            // clLocationGroup_ObjectID selects the branch.
                            if (LocationGroups[i].clLocationGroup_ObjectID != 0)
                            {
                                sw.WriteField("LocationGroups[" + i + "].ObjectID", LocationGroups[i].clLocationGroup_ObjectID);
                            }
                            else
                            {

                                // A group with ID 0 writes LocationGroups[i].Hash.
                                sw.WriteField("LocationGroups[" + i + "].Hash", LocationGroups[i].GetHashCode());
                                if (!sw.ObjSet.Contains(LocationGroups[i].GetHashCode()))
                                {
                                    // The group body is written once per distinct hash.
                                    LocationGroups[i].Serialize(sw, "LocationGroups[" + i + "]");
                                    sw.ObjSet.Add(LocationGroups[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes LocationGroups.
                    sw.WriteEndObject("LocationGroups");
                }

                if (Creatures != null)
                {
                    // Creatures follows LocationGroups.
                    sw.WriteObject("Creatures");
                    sw.WriteField("Count", Creatures.Count);

                    for (var i = 0; i <= Creatures.Count - 1; i++)
                    {
                        if (Creatures[i] != null)
                        {
                            // CreatureType_ObjectID selects the branch.
                            if (Creatures[i].CreatureType_ObjectID != 0)
                            {
                                sw.WriteField("Creatures[" + i + "].ObjectID", Creatures[i].CreatureType_ObjectID);
                            }
                            else
                            {

                                // For example, Creatures[7] with ID 0 writes Creatures[7].Hash.
                                sw.WriteField("Creatures[" + i + "].Hash", Creatures[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Creatures[i].GetHashCode()))
                                {
                                    // The creature body is written under "Creatures[7]" when its
                                    // hash is new.
                                    Creatures[i].Serialize(sw, "Creatures[" + i + "]");
                                    sw.ObjSet.Add(Creatures[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Creatures.
                    sw.WriteEndObject("Creatures");
                }

                // CreatureSpawnParties is keyed by ComplexSpawnRuleList_ObjectID. SpawnRuleLists,
                // written next, uses its own SpawnRuleList_ObjectID.
                if (CreatureSpawnParties != null)
                {
                    // CreatureSpawnParties is written before SpawnRuleLists.
                    sw.WriteObject("CreatureSpawnParties");
                    sw.WriteField("Count", CreatureSpawnParties.Count);

                    for (var i = 0; i <= CreatureSpawnParties.Count - 1; i++)
                    {
                        if (CreatureSpawnParties[i] != null)
                        {
                            if (CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID != 0)
                            {
                                // For example, CreatureSpawnParties[0] with
                                // ComplexSpawnRuleList_ObjectID 8 writes
                                // CreatureSpawnParties[0].ObjectID = 8.
                                sw.WriteField("CreatureSpawnParties[" + i + "].ObjectID", CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes CreatureSpawnParties[i].Hash.
                                sw.WriteField("CreatureSpawnParties[" + i + "].Hash", CreatureSpawnParties[i].GetHashCode());
                                if (!sw.ObjSet.Contains(CreatureSpawnParties[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash, under the index
                                    // key.
                                    CreatureSpawnParties[i].Serialize(sw, "CreatureSpawnParties[" + i + "]");
                                    sw.ObjSet.Add(CreatureSpawnParties[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes CreatureSpawnParties.
                    sw.WriteEndObject("CreatureSpawnParties");
                }

                if (SpawnRuleLists != null)
                {
                    // SpawnRuleLists follows CreatureSpawnParties.
                    sw.WriteObject("SpawnRuleLists");
                    sw.WriteField("Count", SpawnRuleLists.Count);

                    for (var i = 0; i <= SpawnRuleLists.Count - 1; i++)
                    {
                        if (SpawnRuleLists[i] != null)
                        {
                            // SpawnRuleList_ObjectID selects the branch.
                            if (SpawnRuleLists[i].SpawnRuleList_ObjectID != 0)
                            {
                                sw.WriteField("SpawnRuleLists[" + i + "].ObjectID", SpawnRuleLists[i].SpawnRuleList_ObjectID);
                            }
                            else
                            {

                                // A zero-ID list writes SpawnRuleLists[i].Hash. If an earlier
                                // table recorded an equal hash, no body follows.
                                sw.WriteField("SpawnRuleLists[" + i + "].Hash", SpawnRuleLists[i].GetHashCode());
                                if (!sw.ObjSet.Contains(SpawnRuleLists[i].GetHashCode()))
                                {
                                    // The body is written under "SpawnRuleLists[i]" when its hash
                                    // is new.
                                    SpawnRuleLists[i].Serialize(sw, "SpawnRuleLists[" + i + "]");
                                    sw.ObjSet.Add(SpawnRuleLists[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes SpawnRuleLists.
                    sw.WriteEndObject("SpawnRuleLists");
                }

                if (CreatureFamilies != null)
                {
                    // CreatureFamilies follows SpawnRuleLists.
                    sw.WriteObject("CreatureFamilies");
                    sw.WriteField("Count", CreatureFamilies.Count);

                    for (var i = 0; i <= CreatureFamilies.Count - 1; i++)
                    {
                        if (CreatureFamilies[i] != null)
                        {
                            // CreatureFamily_ObjectID selects the branch.
                            if (CreatureFamilies[i].CreatureFamily_ObjectID != 0)
                            {
                                sw.WriteField("CreatureFamilies[" + i + "].ObjectID", CreatureFamilies[i].CreatureFamily_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes CreatureFamilies[i].Hash.
                                sw.WriteField("CreatureFamilies[" + i + "].Hash", CreatureFamilies[i].GetHashCode());
                                if (!sw.ObjSet.Contains(CreatureFamilies[i].GetHashCode()))
                                {
                                    // The family body is written once per distinct hash.
                                    CreatureFamilies[i].Serialize(sw, "CreatureFamilies[" + i + "]");
                                    sw.ObjSet.Add(CreatureFamilies[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes CreatureFamilies.
                    sw.WriteEndObject("CreatureFamilies");
                }

                if (CreatureRealms != null)
                {
                    // CreatureRealms follows CreatureFamilies.
                    sw.WriteObject("CreatureRealms");
                    sw.WriteField("Count", CreatureRealms.Count);

                    for (var i = 0; i <= CreatureRealms.Count - 1; i++)
                    {
                        if (CreatureRealms[i] != null)
                        {
                            // CreatureRealm_ObjectID selects the branch.
                            if (CreatureRealms[i].CreatureRealm_ObjectID != 0)
                            {
                                sw.WriteField("CreatureRealms[" + i + "].ObjectID", CreatureRealms[i].CreatureRealm_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes CreatureRealms[i].Hash.
                                sw.WriteField("CreatureRealms[" + i + "].Hash", CreatureRealms[i].GetHashCode());
                                if (!sw.ObjSet.Contains(CreatureRealms[i].GetHashCode()))
                                {
                                    // The realm body is written under its index key when its hash
                                    // is new.
                                    CreatureRealms[i].Serialize(sw, "CreatureRealms[" + i + "]");
                                    sw.ObjSet.Add(CreatureRealms[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes CreatureRealms.
                    sw.WriteEndObject("CreatureRealms");
                }

                if (CampaignMaps != null)
                {
                    // CampaignMaps follows CreatureRealms.
                    sw.WriteObject("CampaignMaps");
                    sw.WriteField("Count", CampaignMaps.Count);

                    for (var i = 0; i <= CampaignMaps.Count - 1; i++)
                    {
                        if (CampaignMaps[i] != null)
                        {
                            // CampaignMap_ObjectID selects the branch.
                            if (CampaignMaps[i].CampaignMap_ObjectID != 0)
                            {
                                sw.WriteField("CampaignMaps[" + i + "].ObjectID", CampaignMaps[i].CampaignMap_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes CampaignMaps[i].Hash.
                                sw.WriteField("CampaignMaps[" + i + "].Hash", CampaignMaps[i].GetHashCode());
                                if (!sw.ObjSet.Contains(CampaignMaps[i].GetHashCode()))
                                {
                                    // The map writes its own body through the shared writer.
                                    CampaignMaps[i].Serialize(sw, "CampaignMaps[" + i + "]");
                                    sw.ObjSet.Add(CampaignMaps[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes CampaignMaps.
                    sw.WriteEndObject("CampaignMaps");
                }

                if (CampaignLoreObjects != null)
                {
                    // CampaignLoreObjects follows CampaignMaps.
                    sw.WriteObject("CampaignLoreObjects");
                    sw.WriteField("Count", CampaignLoreObjects.Count);

                    for (var i = 0; i <= CampaignLoreObjects.Count - 1; i++)
                    {
                        if (CampaignLoreObjects[i] != null)
                        {
                            // The branch reads CampaignLore_ObjectID.
                            if (CampaignLoreObjects[i].CampaignLore_ObjectID != 0)
                            {
                                sw.WriteField("CampaignLoreObjects[" + i + "].ObjectID", CampaignLoreObjects[i].CampaignLore_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes CampaignLoreObjects[i].Hash.
                                sw.WriteField("CampaignLoreObjects[" + i + "].Hash", CampaignLoreObjects[i].GetHashCode());
                                if (!sw.ObjSet.Contains(CampaignLoreObjects[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    CampaignLoreObjects[i].Serialize(sw, "CampaignLoreObjects[" + i + "]");
                                    sw.ObjSet.Add(CampaignLoreObjects[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes CampaignLoreObjects.
                    sw.WriteEndObject("CampaignLoreObjects");
                }

                if (HexEffects != null)
                {
                    // HexEffects follows CampaignLoreObjects.
                    sw.WriteObject("HexEffects");
                    sw.WriteField("Count", HexEffects.Count);

                    for (var i = 0; i <= HexEffects.Count - 1; i++)
                    {
                        if (HexEffects[i] != null)
                        {
                            // HexEffectType_ObjectID selects the branch.
                            if (HexEffects[i].HexEffectType_ObjectID != 0)
                            {
                                sw.WriteField("HexEffects[" + i + "].ObjectID", HexEffects[i].HexEffectType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes HexEffects[i].Hash.
                                sw.WriteField("HexEffects[" + i + "].Hash", HexEffects[i].GetHashCode());
                                if (!sw.ObjSet.Contains(HexEffects[i].GetHashCode()))
                                {
                                    // The effect body is written under "HexEffects[i]" when its
                                    // hash is new.
                                    HexEffects[i].Serialize(sw, "HexEffects[" + i + "]");
                                    sw.ObjSet.Add(HexEffects[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes HexEffects.
                    sw.WriteEndObject("HexEffects");
                }

                if (Areas != null)
                {
                    // Areas follows HexEffects.
                    sw.WriteObject("Areas");
                    sw.WriteField("Count", Areas.Count);

                    for (var i = 0; i <= Areas.Count - 1; i++)
                    {
                        if (Areas[i] != null)
                        {
                            // AreaType_ObjectID selects the branch.
                            if (Areas[i].AreaType_ObjectID != 0)
                            {
                                sw.WriteField("Areas[" + i + "].ObjectID", Areas[i].AreaType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Areas[i].Hash.
                                sw.WriteField("Areas[" + i + "].Hash", Areas[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Areas[i].GetHashCode()))
                                {
                                    // The area body is written once per distinct hash.
                                    Areas[i].Serialize(sw, "Areas[" + i + "]");
                                    sw.ObjSet.Add(Areas[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Areas.
                    sw.WriteEndObject("Areas");
                }

                if (Dangers != null)
                {
                    // Dangers follows Areas.
                    sw.WriteObject("Dangers");
                    sw.WriteField("Count", Dangers.Count);

                    for (var i = 0; i <= Dangers.Count - 1; i++)
                    {
                        if (Dangers[i] != null)
                        {
                            // DangerType_ObjectID selects the branch.
                            if (Dangers[i].DangerType_ObjectID != 0)
                            {
                                sw.WriteField("Dangers[" + i + "].ObjectID", Dangers[i].DangerType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Dangers[i].Hash.
                                sw.WriteField("Dangers[" + i + "].Hash", Dangers[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Dangers[i].GetHashCode()))
                                {
                                    // The body is written under "Dangers[i]" when its hash is new.
                                    Dangers[i].Serialize(sw, "Dangers[" + i + "]");
                                    sw.ObjSet.Add(Dangers[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Dangers.
                    sw.WriteEndObject("Dangers");
                }

                if (Biomes != null)
                {
                    // Biomes follows Dangers.
                    sw.WriteObject("Biomes");
                    sw.WriteField("Count", Biomes.Count);

                    for (var i = 0; i <= Biomes.Count - 1; i++)
                    {
                        if (Biomes[i] != null)
                        {
                            // clBiomeType_ObjectID selects the branch.
                            if (Biomes[i].clBiomeType_ObjectID != 0)
                            {
                                sw.WriteField("Biomes[" + i + "].ObjectID", Biomes[i].clBiomeType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Biomes[i].Hash.
                                sw.WriteField("Biomes[" + i + "].Hash", Biomes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
                                {
                                    // The biome body is written once per distinct hash.
                                    Biomes[i].Serialize(sw, "Biomes[" + i + "]");
                                    sw.ObjSet.Add(Biomes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Biomes.
                    sw.WriteEndObject("Biomes");
                }

                if (Seasons != null)
                {
                    // Seasons follows Biomes.
                    sw.WriteObject("Seasons");
                    sw.WriteField("Count", Seasons.Count);

                    for (var i = 0; i <= Seasons.Count - 1; i++)
                    {
                        if (Seasons[i] != null)
                        {
                            // Season_ObjectID selects the branch.
                            if (Seasons[i].Season_ObjectID != 0)
                            {
                                sw.WriteField("Seasons[" + i + "].ObjectID", Seasons[i].Season_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Seasons[i].Hash.
                                sw.WriteField("Seasons[" + i + "].Hash", Seasons[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Seasons[i].GetHashCode()))
                                {
                                    // The season body is written under its index key when its hash
                                    // is new.
                                    Seasons[i].Serialize(sw, "Seasons[" + i + "]");
                                    sw.ObjSet.Add(Seasons[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Seasons.
                    sw.WriteEndObject("Seasons");
                }

                if (MapTriggers != null)
                {
                    // MapTriggers follows Seasons.
                    sw.WriteObject("MapTriggers");
                    sw.WriteField("Count", MapTriggers.Count);

                    for (var i = 0; i <= MapTriggers.Count - 1; i++)
                    {
                        if (MapTriggers[i] != null)
                        {
                            // MapTriggerType_ObjectID selects the branch.
                            if (MapTriggers[i].MapTriggerType_ObjectID != 0)
                            {
                                sw.WriteField("MapTriggers[" + i + "].ObjectID", MapTriggers[i].MapTriggerType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes MapTriggers[i].Hash.
                                sw.WriteField("MapTriggers[" + i + "].Hash", MapTriggers[i].GetHashCode());
                                if (!sw.ObjSet.Contains(MapTriggers[i].GetHashCode()))
                                {
                                    // The trigger body is written once per distinct hash.
                                    MapTriggers[i].Serialize(sw, "MapTriggers[" + i + "]");
                                    sw.ObjSet.Add(MapTriggers[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes MapTriggers.
                    sw.WriteEndObject("MapTriggers");
                }

                if (MapModifications != null)
                {
                    // MapModifications follows MapTriggers.
                    sw.WriteObject("MapModifications");
                    sw.WriteField("Count", MapModifications.Count);

                    for (var i = 0; i <= MapModifications.Count - 1; i++)
                    {
                        if (MapModifications[i] != null)
                        {
                            // MapModification_ObjectID selects the branch.
                            if (MapModifications[i].MapModification_ObjectID != 0)
                            {
                                sw.WriteField("MapModifications[" + i + "].ObjectID", MapModifications[i].MapModification_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes MapModifications[i].Hash.
                                sw.WriteField("MapModifications[" + i + "].Hash", MapModifications[i].GetHashCode());
                                if (!sw.ObjSet.Contains(MapModifications[i].GetHashCode()))
                                {
                                    // The body is written under "MapModifications[i]" when its
                                    // hash is new.
                                    MapModifications[i].Serialize(sw, "MapModifications[" + i + "]");
                                    sw.ObjSet.Add(MapModifications[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes MapModifications.
                    sw.WriteEndObject("MapModifications");
                }

                if (Cutscenes != null)
                {
                    // Cutscenes follows MapModifications.
                    sw.WriteObject("Cutscenes");
                    sw.WriteField("Count", Cutscenes.Count);

                    for (var i = 0; i <= Cutscenes.Count - 1; i++)
                    {
                        if (Cutscenes[i] != null)
                        {
                            // Cutscene_ObjectID selects the branch.
                            if (Cutscenes[i].Cutscene_ObjectID != 0)
                            {
                                sw.WriteField("Cutscenes[" + i + "].ObjectID", Cutscenes[i].Cutscene_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Cutscenes[i].Hash.
                                sw.WriteField("Cutscenes[" + i + "].Hash", Cutscenes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Cutscenes[i].GetHashCode()))
                                {
                                    // The cutscene body is written once per distinct hash.
                                    Cutscenes[i].Serialize(sw, "Cutscenes[" + i + "]");
                                    sw.ObjSet.Add(Cutscenes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Cutscenes.
                    sw.WriteEndObject("Cutscenes");
                }

                if (Music != null)
                {
                    // The Music child object is tagged "Music", and the table is written with a
                    // Count like the others.
                    sw.WriteObject("Music");
                    sw.WriteField("Count", Music.Count);

                    for (var i = 0; i <= Music.Count - 1; i++)
                    {
                        if (Music[i] != null)
                        {
                            // Music_ObjectID selects the branch.
                            if (Music[i].Music_ObjectID != 0)
                            {
                                sw.WriteField("Music[" + i + "].ObjectID", Music[i].Music_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Music[i].Hash.
                                sw.WriteField("Music[" + i + "].Hash", Music[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Music[i].GetHashCode()))
                                {
                                    // The body is written under "Music[i]" when its hash is new.
                                    Music[i].Serialize(sw, "Music[" + i + "]");
                                    sw.ObjSet.Add(Music[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Music.
                    sw.WriteEndObject("Music");
                }

                if (LootTables != null)
                {
                    // LootTables follows Music.
                    sw.WriteObject("LootTables");
                    sw.WriteField("Count", LootTables.Count);

                    for (var i = 0; i <= LootTables.Count - 1; i++)
                    {
                        if (LootTables[i] != null)
                        {
                            // LootTable_ObjectID selects the branch.
                            if (LootTables[i].LootTable_ObjectID != 0)
                            {
                                sw.WriteField("LootTables[" + i + "].ObjectID", LootTables[i].LootTable_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes LootTables[i].Hash.
                                sw.WriteField("LootTables[" + i + "].Hash", LootTables[i].GetHashCode());
                                if (!sw.ObjSet.Contains(LootTables[i].GetHashCode()))
                                {
                                    // The loot table body is written once per distinct hash.
                                    LootTables[i].Serialize(sw, "LootTables[" + i + "]");
                                    sw.ObjSet.Add(LootTables[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes LootTables.
                    sw.WriteEndObject("LootTables");
                }

                if (Items != null)
                {
                    // Items is written before ItemGroups.
                    sw.WriteObject("Items");
                    sw.WriteField("Count", Items.Count);

                    for (var i = 0; i <= Items.Count - 1; i++)
                    {
                        if (Items[i] != null)
                        {
                            // clItemType_ObjectID selects the branch.
                            if (Items[i].clItemType_ObjectID != 0)
                            {
                                sw.WriteField("Items[" + i + "].ObjectID", Items[i].clItemType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Items[i].Hash.
                                sw.WriteField("Items[" + i + "].Hash", Items[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Items[i].GetHashCode()))
                                {
                                    // The item body is written under "Items[i]" when its hash is
                                    // new.
                                    Items[i].Serialize(sw, "Items[" + i + "]");
                                    sw.ObjSet.Add(Items[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Items.
                    sw.WriteEndObject("Items");
                }

                if (ItemGroups != null)
                {
                    // ItemGroups follows Items.
                    sw.WriteObject("ItemGroups");
                    sw.WriteField("Count", ItemGroups.Count);

                    for (var i = 0; i <= ItemGroups.Count - 1; i++)
                    {
                        if (ItemGroups[i] != null)
                        {
                            // clItemGroup_ObjectID selects the branch.
                            if (ItemGroups[i].clItemGroup_ObjectID != 0)
                            {
                                sw.WriteField("ItemGroups[" + i + "].ObjectID", ItemGroups[i].clItemGroup_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes ItemGroups[i].Hash.
                                sw.WriteField("ItemGroups[" + i + "].Hash", ItemGroups[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ItemGroups[i].GetHashCode()))
                                {
                                    // The group body is written once per distinct hash.
                                    ItemGroups[i].Serialize(sw, "ItemGroups[" + i + "]");
                                    sw.ObjSet.Add(ItemGroups[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ItemGroups.
                    sw.WriteEndObject("ItemGroups");
                }

                if (Food != null)
                {
                    // The Food child object is tagged "Food".
                    sw.WriteObject("Food");
                    sw.WriteField("Count", Food.Count);

                    for (var i = 0; i <= Food.Count - 1; i++)
                    {
                        if (Food[i] != null)
                        {
                            // FoodType_ObjectID selects the branch.
                            if (Food[i].FoodType_ObjectID != 0)
                            {
                                sw.WriteField("Food[" + i + "].ObjectID", Food[i].FoodType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Food[i].Hash.
                                sw.WriteField("Food[" + i + "].Hash", Food[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Food[i].GetHashCode()))
                                {
                                    // The food body is written under "Food[i]" when its hash is
                                    // new.
                                    Food[i].Serialize(sw, "Food[" + i + "]");
                                    sw.ObjSet.Add(Food[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Food.
                    sw.WriteEndObject("Food");
                }

                if (UniqueCharacters != null)
                {
                    // UniqueCharacters follows Food.
                    sw.WriteObject("UniqueCharacters");
                    sw.WriteField("Count", UniqueCharacters.Count);

                    for (var i = 0; i <= UniqueCharacters.Count - 1; i++)
                    {
                        if (UniqueCharacters[i] != null)
                        {
                            // UniqueCharacters is keyed by CharacterID_ObjectID.
                            if (UniqueCharacters[i].CharacterID_ObjectID != 0)
                            {
                                // For example, UniqueCharacters[0] with CharacterID_ObjectID 3
                                // writes UniqueCharacters[0].ObjectID = 3.
                                sw.WriteField("UniqueCharacters[" + i + "].ObjectID", UniqueCharacters[i].CharacterID_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes UniqueCharacters[i].Hash.
                                sw.WriteField("UniqueCharacters[" + i + "].Hash", UniqueCharacters[i].GetHashCode());
                                if (!sw.ObjSet.Contains(UniqueCharacters[i].GetHashCode()))
                                {
                                    // The character body is written once per distinct hash.
                                    UniqueCharacters[i].Serialize(sw, "UniqueCharacters[" + i + "]");
                                    sw.ObjSet.Add(UniqueCharacters[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes UniqueCharacters.
                    sw.WriteEndObject("UniqueCharacters");
                }

                if (FaceSubgroups != null)
                {
                    // FaceSubgroups is the first of four face tables written in a row.
                    sw.WriteObject("FaceSubgroups");
                    sw.WriteField("Count", FaceSubgroups.Count);

                    for (var i = 0; i <= FaceSubgroups.Count - 1; i++)
                    {
                        if (FaceSubgroups[i] != null)
                        {
                            // clFaceSubgroup_ObjectID selects the branch.
                            if (FaceSubgroups[i].clFaceSubgroup_ObjectID != 0)
                            {
                                sw.WriteField("FaceSubgroups[" + i + "].ObjectID", FaceSubgroups[i].clFaceSubgroup_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes FaceSubgroups[i].Hash.
                                sw.WriteField("FaceSubgroups[" + i + "].Hash", FaceSubgroups[i].GetHashCode());
                                if (!sw.ObjSet.Contains(FaceSubgroups[i].GetHashCode()))
                                {
                                    // The body is written under "FaceSubgroups[i]" when its hash
                                    // is new.
                                    FaceSubgroups[i].Serialize(sw, "FaceSubgroups[" + i + "]");
                                    sw.ObjSet.Add(FaceSubgroups[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes FaceSubgroups.
                    sw.WriteEndObject("FaceSubgroups");
                }

                if (FaceParts != null)
                {
                    // FaceParts follows FaceSubgroups.
                    sw.WriteObject("FaceParts");
                    sw.WriteField("Count", FaceParts.Count);

                    for (var i = 0; i <= FaceParts.Count - 1; i++)
                    {
                        if (FaceParts[i] != null)
                        {
                            // clFacePart_ObjectID selects the branch.
                            if (FaceParts[i].clFacePart_ObjectID != 0)
                            {
                                sw.WriteField("FaceParts[" + i + "].ObjectID", FaceParts[i].clFacePart_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes FaceParts[i].Hash.
                                sw.WriteField("FaceParts[" + i + "].Hash", FaceParts[i].GetHashCode());
                                if (!sw.ObjSet.Contains(FaceParts[i].GetHashCode()))
                                {
                                    // The part body is written once per distinct hash.
                                    FaceParts[i].Serialize(sw, "FaceParts[" + i + "]");
                                    sw.ObjSet.Add(FaceParts[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes FaceParts.
                    sw.WriteEndObject("FaceParts");
                }

                if (FaceGroups != null)
                {
                    // FaceGroups follows FaceParts.
                    sw.WriteObject("FaceGroups");
                    sw.WriteField("Count", FaceGroups.Count);

                    for (var i = 0; i <= FaceGroups.Count - 1; i++)
                    {
                        if (FaceGroups[i] != null)
                        {
                            // clFaceGroup_ObjectID selects the branch.
                            if (FaceGroups[i].clFaceGroup_ObjectID != 0)
                            {
                                sw.WriteField("FaceGroups[" + i + "].ObjectID", FaceGroups[i].clFaceGroup_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes FaceGroups[i].Hash.
                                sw.WriteField("FaceGroups[" + i + "].Hash", FaceGroups[i].GetHashCode());
                                if (!sw.ObjSet.Contains(FaceGroups[i].GetHashCode()))
                                {
                                    // The group body is written under its index key when its hash
                                    // is new.
                                    FaceGroups[i].Serialize(sw, "FaceGroups[" + i + "]");
                                    sw.ObjSet.Add(FaceGroups[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes FaceGroups.
                    sw.WriteEndObject("FaceGroups");
                }

                if (FaceChanges != null)
                {
                    // FaceChanges is the last of the face tables.
                    sw.WriteObject("FaceChanges");
                    sw.WriteField("Count", FaceChanges.Count);

                    for (var i = 0; i <= FaceChanges.Count - 1; i++)
                    {
                        if (FaceChanges[i] != null)
                        {
                            // FaceChange_ObjectID selects the branch.
                            if (FaceChanges[i].FaceChange_ObjectID != 0)
                            {
                                sw.WriteField("FaceChanges[" + i + "].ObjectID", FaceChanges[i].FaceChange_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes FaceChanges[i].Hash.
                                sw.WriteField("FaceChanges[" + i + "].Hash", FaceChanges[i].GetHashCode());
                                if (!sw.ObjSet.Contains(FaceChanges[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    FaceChanges[i].Serialize(sw, "FaceChanges[" + i + "]");
                                    sw.ObjSet.Add(FaceChanges[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes FaceChanges.
                    sw.WriteEndObject("FaceChanges");
                }

                if (CharacterNames != null)
                {
                    // CharacterNames follows the face tables.
                    sw.WriteObject("CharacterNames");
                    sw.WriteField("Count", CharacterNames.Count);

                    for (var i = 0; i <= CharacterNames.Count - 1; i++)
                    {
                        if (CharacterNames[i] != null)
                        {
                            // clCharacterName_ObjectID selects the branch.
                            if (CharacterNames[i].clCharacterName_ObjectID != 0)
                            {
                                sw.WriteField("CharacterNames[" + i + "].ObjectID", CharacterNames[i].clCharacterName_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes CharacterNames[i].Hash.
                                sw.WriteField("CharacterNames[" + i + "].Hash", CharacterNames[i].GetHashCode());
                                if (!sw.ObjSet.Contains(CharacterNames[i].GetHashCode()))
                                {
                                    // The name body is written under "CharacterNames[i]" when its
                                    // hash is new.
                                    CharacterNames[i].Serialize(sw, "CharacterNames[" + i + "]");
                                    sw.ObjSet.Add(CharacterNames[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes CharacterNames.
                    sw.WriteEndObject("CharacterNames");
                }

                if (Stats != null)
                {
                    // Stats follows CharacterNames.
                    sw.WriteObject("Stats");
                    sw.WriteField("Count", Stats.Count);

                    for (var i = 0; i <= Stats.Count - 1; i++)
                    {
                        if (Stats[i] != null)
                        {
                            // StatType_ObjectID selects the branch.
                            if (Stats[i].StatType_ObjectID != 0)
                            {
                                sw.WriteField("Stats[" + i + "].ObjectID", Stats[i].StatType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Stats[i].Hash.
                                sw.WriteField("Stats[" + i + "].Hash", Stats[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Stats[i].GetHashCode()))
                                {
                                    // The stat body is written once per distinct hash.
                                    Stats[i].Serialize(sw, "Stats[" + i + "]");
                                    sw.ObjSet.Add(Stats[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Stats.
                    sw.WriteEndObject("Stats");
                }

                if (NewCharacters != null)
                {
                    // NewCharacters follows Stats.
                    sw.WriteObject("NewCharacters");
                    sw.WriteField("Count", NewCharacters.Count);

                    for (var i = 0; i <= NewCharacters.Count - 1; i++)
                    {
                        if (NewCharacters[i] != null)
                        {
                            // NewCharacter_ObjectID selects the branch.
                            if (NewCharacters[i].NewCharacter_ObjectID != 0)
                            {
                                sw.WriteField("NewCharacters[" + i + "].ObjectID", NewCharacters[i].NewCharacter_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes NewCharacters[i].Hash.
                                sw.WriteField("NewCharacters[" + i + "].Hash", NewCharacters[i].GetHashCode());
                                if (!sw.ObjSet.Contains(NewCharacters[i].GetHashCode()))
                                {
                                    // The body is written under "NewCharacters[i]" when its hash
                                    // is new.
                                    NewCharacters[i].Serialize(sw, "NewCharacters[" + i + "]");
                                    sw.ObjSet.Add(NewCharacters[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes NewCharacters.
                    sw.WriteEndObject("NewCharacters");
                }

                if (TraitRolls != null)
                {
                    // TraitRolls starts the run of trait-related tables.
                    sw.WriteObject("TraitRolls");
                    sw.WriteField("Count", TraitRolls.Count);

                    for (var i = 0; i <= TraitRolls.Count - 1; i++)
                    {
                        if (TraitRolls[i] != null)
                        {
                            // TraitRoll_ObjectID selects the branch.
                            if (TraitRolls[i].TraitRoll_ObjectID != 0)
                            {
                                sw.WriteField("TraitRolls[" + i + "].ObjectID", TraitRolls[i].TraitRoll_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes TraitRolls[i].Hash.
                                sw.WriteField("TraitRolls[" + i + "].Hash", TraitRolls[i].GetHashCode());
                                if (!sw.ObjSet.Contains(TraitRolls[i].GetHashCode()))
                                {
                                    // The roll body is written once per distinct hash.
                                    TraitRolls[i].Serialize(sw, "TraitRolls[" + i + "]");
                                    sw.ObjSet.Add(TraitRolls[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes TraitRolls.
                    sw.WriteEndObject("TraitRolls");
                }

                if (Injuries != null)
                {
                    // Injuries follows TraitRolls.
                    sw.WriteObject("Injuries");
                    sw.WriteField("Count", Injuries.Count);

                    for (var i = 0; i <= Injuries.Count - 1; i++)
                    {
                        if (Injuries[i] != null)
                        {
                            // The branch reads InjuryTrait_ObjectID, not Trait_ObjectID. This
                            // table does not share its ID field with Conditions.
                            if (Injuries[i].InjuryTrait_ObjectID != 0)
                            {
                                sw.WriteField("Injuries[" + i + "].ObjectID", Injuries[i].InjuryTrait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Injuries[i].Hash.
                                sw.WriteField("Injuries[" + i + "].Hash", Injuries[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Injuries[i].GetHashCode()))
                                {
                                    // The injury body is written under its index key when its hash
                                    // is new.
                                    Injuries[i].Serialize(sw, "Injuries[" + i + "]");
                                    sw.ObjSet.Add(Injuries[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Injuries.
                    sw.WriteEndObject("Injuries");
                }

                if (DiseaseTraits != null)
                {
                    // DiseaseTraits follows Injuries.
                    sw.WriteObject("DiseaseTraits");
                    sw.WriteField("Count", DiseaseTraits.Count);

                    for (var i = 0; i <= DiseaseTraits.Count - 1; i++)
                    {
                        if (DiseaseTraits[i] != null)
                        {
                            // DiseaseTrait_ObjectID selects the branch.
                            if (DiseaseTraits[i].DiseaseTrait_ObjectID != 0)
                            {
                                sw.WriteField("DiseaseTraits[" + i + "].ObjectID", DiseaseTraits[i].DiseaseTrait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes DiseaseTraits[i].Hash.
                                sw.WriteField("DiseaseTraits[" + i + "].Hash", DiseaseTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(DiseaseTraits[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    DiseaseTraits[i].Serialize(sw, "DiseaseTraits[" + i + "]");
                                    sw.ObjSet.Add(DiseaseTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes DiseaseTraits.
                    sw.WriteEndObject("DiseaseTraits");
                }

                if (TraitProgression != null)
                {
                    // TraitProgression follows DiseaseTraits.
                    sw.WriteObject("TraitProgression");
                    sw.WriteField("Count", TraitProgression.Count);

                    for (var i = 0; i <= TraitProgression.Count - 1; i++)
                    {
                        if (TraitProgression[i] != null)
                        {
                            // TraitProgression is keyed by ProgressionGroup_ObjectID.
                            if (TraitProgression[i].ProgressionGroup_ObjectID != 0)
                            {
                                // For example, TraitProgression[1] with ProgressionGroup_ObjectID
                                // 2 writes TraitProgression[1].ObjectID = 2.
                                sw.WriteField("TraitProgression[" + i + "].ObjectID", TraitProgression[i].ProgressionGroup_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes TraitProgression[i].Hash.
                                sw.WriteField("TraitProgression[" + i + "].Hash", TraitProgression[i].GetHashCode());
                                if (!sw.ObjSet.Contains(TraitProgression[i].GetHashCode()))
                                {
                                    // The body is written under "TraitProgression[i]" when its
                                    // hash is new.
                                    TraitProgression[i].Serialize(sw, "TraitProgression[" + i + "]");
                                    sw.ObjSet.Add(TraitProgression[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes TraitProgression.
                    sw.WriteEndObject("TraitProgression");
                }

                // Conditions, PersonalTraits and FakeTraits all use Trait_ObjectID. A shared
                // object with an ObjectID of zero is written in full only in the first of these
                // tables to reach it, which is Conditions.
                if (Conditions != null)
                {
                    // Conditions is the first table to read Trait_ObjectID.
                    sw.WriteObject("Conditions");
                    sw.WriteField("Count", Conditions.Count);

                    for (var i = 0; i <= Conditions.Count - 1; i++)
                    {
                        if (Conditions[i] != null)
                        {
                            // For example, Conditions[0] with Trait_ObjectID 15 writes
                            // Conditions[0].ObjectID = 15. A PersonalTraits entry with the same ID
                            // writes that ID again under its own key.
                            if (Conditions[i].Trait_ObjectID != 0)
                            {
                                sw.WriteField("Conditions[" + i + "].ObjectID", Conditions[i].Trait_ObjectID);
                            }
                            else
                            {

                                // A zero-ID condition writes Conditions[i].Hash, the value later
                                // PersonalTraits or FakeTraits entries for the same object will
                                // repeat.
                                sw.WriteField("Conditions[" + i + "].Hash", Conditions[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Conditions[i].GetHashCode()))
                                {
                                    // The body stored here under "Conditions[i]" is the one those
                                    // later hash-only entries point back at.
                                    Conditions[i].Serialize(sw, "Conditions[" + i + "]");
                                    sw.ObjSet.Add(Conditions[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Conditions.
                    sw.WriteEndObject("Conditions");
                }

                if (Dreams != null)
                {
                    // Dreams sits between Conditions and the mood scheme tables.
                    sw.WriteObject("Dreams");
                    sw.WriteField("Count", Dreams.Count);

                    for (var i = 0; i <= Dreams.Count - 1; i++)
                    {
                        if (Dreams[i] != null)
                        {
                            // Dream_ObjectID selects the branch.
                            if (Dreams[i].Dream_ObjectID != 0)
                            {
                                sw.WriteField("Dreams[" + i + "].ObjectID", Dreams[i].Dream_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Dreams[i].Hash.
                                sw.WriteField("Dreams[" + i + "].Hash", Dreams[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Dreams[i].GetHashCode()))
                                {
                                    // The dream body is written once per distinct hash.
                                    Dreams[i].Serialize(sw, "Dreams[" + i + "]");
                                    sw.ObjSet.Add(Dreams[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Dreams.
                    sw.WriteEndObject("Dreams");
                }

                // HappyMoodSchemes and SadMoodSchemes both check MoodScheme_ObjectID. An object
                // with an ObjectID of zero that appears in both is written in full only under
                // HappyMoodSchemes.
                if (HappyMoodSchemes != null)
                {
                    // HappyMoodSchemes comes before SadMoodSchemes.
                    sw.WriteObject("HappyMoodSchemes");
                    sw.WriteField("Count", HappyMoodSchemes.Count);

                    for (var i = 0; i <= HappyMoodSchemes.Count - 1; i++)
                    {
                        if (HappyMoodSchemes[i] != null)
                        {
                            // For example, HappyMoodSchemes[0] with MoodScheme_ObjectID 4 writes
                            // HappyMoodSchemes[0].ObjectID = 4.
                            if (HappyMoodSchemes[i].MoodScheme_ObjectID != 0)
                            {
                                sw.WriteField("HappyMoodSchemes[" + i + "].ObjectID", HappyMoodSchemes[i].MoodScheme_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes HappyMoodSchemes[i].Hash.
                                sw.WriteField("HappyMoodSchemes[" + i + "].Hash", HappyMoodSchemes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(HappyMoodSchemes[i].GetHashCode()))
                                {
                                    // A body written here under "HappyMoodSchemes[i]" is the one
                                    // any matching SadMoodSchemes hash refers to.
                                    HappyMoodSchemes[i].Serialize(sw, "HappyMoodSchemes[" + i + "]");
                                    sw.ObjSet.Add(HappyMoodSchemes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes HappyMoodSchemes.
                    sw.WriteEndObject("HappyMoodSchemes");
                }

                if (SadMoodSchemes != null)
                {
                    // SadMoodSchemes reads MoodScheme_ObjectID, the same field as
                    // HappyMoodSchemes.
                    sw.WriteObject("SadMoodSchemes");
                    sw.WriteField("Count", SadMoodSchemes.Count);

                    for (var i = 0; i <= SadMoodSchemes.Count - 1; i++)
                    {
                        if (SadMoodSchemes[i] != null)
                        {
                            // A scheme with a non-zero ID writes SadMoodSchemes[i].ObjectID, even
                            // when the same ID already appears under HappyMoodSchemes.
                            if (SadMoodSchemes[i].MoodScheme_ObjectID != 0)
                            {
                                sw.WriteField("SadMoodSchemes[" + i + "].ObjectID", SadMoodSchemes[i].MoodScheme_ObjectID);
                            }
                            else
                            {

                                // A SadMoodSchemes Hash field can name a body stored under a
                                // HappyMoodSchemes key. A reader must resolve hashes across
                                // tables.
                                sw.WriteField("SadMoodSchemes[" + i + "].Hash", SadMoodSchemes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(SadMoodSchemes[i].GetHashCode()))
                                {
                                    // A body is written here only for schemes whose hash no
                                    // earlier table has recorded.
                                    SadMoodSchemes[i].Serialize(sw, "SadMoodSchemes[" + i + "]");
                                    sw.ObjSet.Add(SadMoodSchemes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes SadMoodSchemes.
                    sw.WriteEndObject("SadMoodSchemes");
                }

                // MoodTraits, NegativeMoodTraits and InspirationTraits all use MoodTrait_ObjectID.
                // An object with an ObjectID of zero shared between them gets its full body only
                // in the earliest of these tables, which is MoodTraits.
                if (MoodTraits != null)
                {
                    // MoodTraits is the first of the three tables reading MoodTrait_ObjectID.
                    sw.WriteObject("MoodTraits");
                    sw.WriteField("Count", MoodTraits.Count);

                    for (var i = 0; i <= MoodTraits.Count - 1; i++)
                    {
                        if (MoodTraits[i] != null)
                        {
                            // For example, MoodTraits[2] with MoodTrait_ObjectID 6 writes
                            // MoodTraits[2].ObjectID = 6.
                            if (MoodTraits[i].MoodTrait_ObjectID != 0)
                            {
                                sw.WriteField("MoodTraits[" + i + "].ObjectID", MoodTraits[i].MoodTrait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes MoodTraits[i].Hash.
                                sw.WriteField("MoodTraits[" + i + "].Hash", MoodTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(MoodTraits[i].GetHashCode()))
                                {
                                    // A body written here is what later NegativeMoodTraits and
                                    // InspirationTraits hash-only entries for the same object
                                    // refer to.
                                    MoodTraits[i].Serialize(sw, "MoodTraits[" + i + "]");
                                    sw.ObjSet.Add(MoodTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes MoodTraits.
                    sw.WriteEndObject("MoodTraits");
                }

                // PersonalTraits comes after Conditions. An element with an ObjectID of zero that
                // was already written in full under Conditions only writes its hash here.
                if (PersonalTraits != null)
                {
                    // PersonalTraits reads Trait_ObjectID, the same as Conditions.
                    sw.WriteObject("PersonalTraits");
                    sw.WriteField("Count", PersonalTraits.Count);

                    for (var i = 0; i <= PersonalTraits.Count - 1; i++)
                    {
                        if (PersonalTraits[i] != null)
                        {
                            // A personal trait with a non-zero ID writes
                            // PersonalTraits[i].ObjectID without consulting ObjSet.
                            if (PersonalTraits[i].Trait_ObjectID != 0)
                            {
                                sw.WriteField("PersonalTraits[" + i + "].ObjectID", PersonalTraits[i].Trait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes PersonalTraits[i].Hash even when the body sits
                                // under a Conditions key.
                                sw.WriteField("PersonalTraits[" + i + "].Hash", PersonalTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(PersonalTraits[i].GetHashCode()))
                                {
                                    // A body written here can in turn be the target of a later
                                    // FakeTraits hash.
                                    PersonalTraits[i].Serialize(sw, "PersonalTraits[" + i + "]");
                                    sw.ObjSet.Add(PersonalTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes PersonalTraits.
                    sw.WriteEndObject("PersonalTraits");
                }

                if (TraitGroups != null)
                {
                    // TraitGroups sits between PersonalTraits and FakeTraits.
                    sw.WriteObject("TraitGroups");
                    sw.WriteField("Count", TraitGroups.Count);

                    for (var i = 0; i <= TraitGroups.Count - 1; i++)
                    {
                        if (TraitGroups[i] != null)
                        {
                            // TraitGroup_ObjectID selects the branch.
                            if (TraitGroups[i].TraitGroup_ObjectID != 0)
                            {
                                sw.WriteField("TraitGroups[" + i + "].ObjectID", TraitGroups[i].TraitGroup_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes TraitGroups[i].Hash.
                                sw.WriteField("TraitGroups[" + i + "].Hash", TraitGroups[i].GetHashCode());
                                if (!sw.ObjSet.Contains(TraitGroups[i].GetHashCode()))
                                {
                                    // The group body is written once per distinct hash.
                                    TraitGroups[i].Serialize(sw, "TraitGroups[" + i + "]");
                                    sw.ObjSet.Add(TraitGroups[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes TraitGroups.
                    sw.WriteEndObject("TraitGroups");
                }

                // FakeTraits comes after both Conditions and PersonalTraits. It can therefore hold
                // hash-only entries that point to a body written in either of those tables.
                if (FakeTraits != null)
                {
                    // FakeTraits is the last table that reads Trait_ObjectID.
                    sw.WriteObject("FakeTraits");
                    sw.WriteField("Count", FakeTraits.Count);

                    for (var i = 0; i <= FakeTraits.Count - 1; i++)
                    {
                        if (FakeTraits[i] != null)
                        {
                            // For example, FakeTraits[0] with Trait_ObjectID 15 writes
                            // FakeTraits[0].ObjectID = 15, regardless of what Conditions wrote.
                            if (FakeTraits[i].Trait_ObjectID != 0)
                            {
                                sw.WriteField("FakeTraits[" + i + "].ObjectID", FakeTraits[i].Trait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes FakeTraits[i].Hash.
                                sw.WriteField("FakeTraits[" + i + "].Hash", FakeTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(FakeTraits[i].GetHashCode()))
                                {
                                    // A body is written here only when neither an earlier trait
                                    // table nor any other earlier table has recorded the hash.
                                    FakeTraits[i].Serialize(sw, "FakeTraits[" + i + "]");
                                    sw.ObjSet.Add(FakeTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes FakeTraits.
                    sw.WriteEndObject("FakeTraits");
                }

                if (DrivingForces != null)
                {
                    // DrivingForces follows FakeTraits.
                    sw.WriteObject("DrivingForces");
                    sw.WriteField("Count", DrivingForces.Count);

                    for (var i = 0; i <= DrivingForces.Count - 1; i++)
                    {
                        if (DrivingForces[i] != null)
                        {
                            // DrivingForce_ObjectID selects the branch.
                            if (DrivingForces[i].DrivingForce_ObjectID != 0)
                            {
                                sw.WriteField("DrivingForces[" + i + "].ObjectID", DrivingForces[i].DrivingForce_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes DrivingForces[i].Hash.
                                sw.WriteField("DrivingForces[" + i + "].Hash", DrivingForces[i].GetHashCode());
                                if (!sw.ObjSet.Contains(DrivingForces[i].GetHashCode()))
                                {
                                    // The body is written under "DrivingForces[i]" when its hash
                                    // is new.
                                    DrivingForces[i].Serialize(sw, "DrivingForces[" + i + "]");
                                    sw.ObjSet.Add(DrivingForces[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes DrivingForces.
                    sw.WriteEndObject("DrivingForces");
                }

                if (Essences != null)
                {
                    // Essences follows DrivingForces.
                    sw.WriteObject("Essences");
                    sw.WriteField("Count", Essences.Count);

                    for (var i = 0; i <= Essences.Count - 1; i++)
                    {
                        if (Essences[i] != null)
                        {
                            // Essence_ObjectID selects the branch.
                            if (Essences[i].Essence_ObjectID != 0)
                            {
                                sw.WriteField("Essences[" + i + "].ObjectID", Essences[i].Essence_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Essences[i].Hash.
                                sw.WriteField("Essences[" + i + "].Hash", Essences[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Essences[i].GetHashCode()))
                                {
                                    // The essence body is written once per distinct hash.
                                    Essences[i].Serialize(sw, "Essences[" + i + "]");
                                    sw.ObjSet.Add(Essences[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Essences.
                    sw.WriteEndObject("Essences");
                }

                if (PoisonTraits != null)
                {
                    // PoisonTraits follows Essences.
                    sw.WriteObject("PoisonTraits");
                    sw.WriteField("Count", PoisonTraits.Count);

                    for (var i = 0; i <= PoisonTraits.Count - 1; i++)
                    {
                        if (PoisonTraits[i] != null)
                        {
                            // PoisonTrait_ObjectID selects the branch. This is an ID field of its
                            // own, separate from Trait_ObjectID.
                            if (PoisonTraits[i].PoisonTrait_ObjectID != 0)
                            {
                                sw.WriteField("PoisonTraits[" + i + "].ObjectID", PoisonTraits[i].PoisonTrait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes PoisonTraits[i].Hash.
                                sw.WriteField("PoisonTraits[" + i + "].Hash", PoisonTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(PoisonTraits[i].GetHashCode()))
                                {
                                    // The body is written under its index key when its hash is
                                    // new.
                                    PoisonTraits[i].Serialize(sw, "PoisonTraits[" + i + "]");
                                    sw.ObjSet.Add(PoisonTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes PoisonTraits.
                    sw.WriteEndObject("PoisonTraits");
                }

                // NegativeMoodTraits reuses the MoodTrait_ObjectID check. Its hash-only entries
                // can point to bodies written under MoodTraits.
                if (NegativeMoodTraits != null)
                {
                    // NegativeMoodTraits is the second table reading MoodTrait_ObjectID.
                    sw.WriteObject("NegativeMoodTraits");
                    sw.WriteField("Count", NegativeMoodTraits.Count);

                    for (var i = 0; i <= NegativeMoodTraits.Count - 1; i++)
                    {
                        if (NegativeMoodTraits[i] != null)
                        {
                            // A non-zero MoodTrait_ObjectID writes NegativeMoodTraits[i].ObjectID,
                            // even if MoodTraits already wrote that ID.
                            if (NegativeMoodTraits[i].MoodTrait_ObjectID != 0)
                            {
                                sw.WriteField("NegativeMoodTraits[" + i + "].ObjectID", NegativeMoodTraits[i].MoodTrait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes NegativeMoodTraits[i].Hash.
                                sw.WriteField("NegativeMoodTraits[" + i + "].Hash", NegativeMoodTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(NegativeMoodTraits[i].GetHashCode()))
                                {
                                    // A body is written here only for traits whose hash MoodTraits
                                    // and every other earlier table have not recorded.
                                    NegativeMoodTraits[i].Serialize(sw, "NegativeMoodTraits[" + i + "]");
                                    sw.ObjSet.Add(NegativeMoodTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes NegativeMoodTraits.
                    sw.WriteEndObject("NegativeMoodTraits");
                }

                // InspirationTraits is the last of the three tables sharing MoodTrait_ObjectID.
                if (InspirationTraits != null)
                {
                    // InspirationTraits follows NegativeMoodTraits.
                    sw.WriteObject("InspirationTraits");
                    sw.WriteField("Count", InspirationTraits.Count);

                    for (var i = 0; i <= InspirationTraits.Count - 1; i++)
                    {
                        if (InspirationTraits[i] != null)
                        {
                            // For example, InspirationTraits[0] with MoodTrait_ObjectID 6 writes
                            // InspirationTraits[0].ObjectID = 6.
                            if (InspirationTraits[i].MoodTrait_ObjectID != 0)
                            {
                                sw.WriteField("InspirationTraits[" + i + "].ObjectID", InspirationTraits[i].MoodTrait_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes InspirationTraits[i].Hash. It can point at a
                                // body under MoodTraits or NegativeMoodTraits.
                                sw.WriteField("InspirationTraits[" + i + "].Hash", InspirationTraits[i].GetHashCode());
                                if (!sw.ObjSet.Contains(InspirationTraits[i].GetHashCode()))
                                {
                                    // A body is written here only when the hash is new to ObjSet.
                                    InspirationTraits[i].Serialize(sw, "InspirationTraits[" + i + "]");
                                    sw.ObjSet.Add(InspirationTraits[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes InspirationTraits.
                    sw.WriteEndObject("InspirationTraits");
                }

                if (Stories != null)
                {
                    // Stories starts the run of story and dialogue tables.
                    sw.WriteObject("Stories");
                    sw.WriteField("Count", Stories.Count);

                    for (var i = 0; i <= Stories.Count - 1; i++)
                    {
                        if (Stories[i] != null)
                        {
                            // Story_ObjectID selects the branch.
                            if (Stories[i].Story_ObjectID != 0)
                            {
                                sw.WriteField("Stories[" + i + "].ObjectID", Stories[i].Story_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Stories[i].Hash.
                                sw.WriteField("Stories[" + i + "].Hash", Stories[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Stories[i].GetHashCode()))
                                {
                                    // The story body is written once per distinct hash.
                                    Stories[i].Serialize(sw, "Stories[" + i + "]");
                                    sw.ObjSet.Add(Stories[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Stories.
                    sw.WriteEndObject("Stories");
                }

                if (StoryLines != null)
                {
                    // StoryLines follows Stories.
                    sw.WriteObject("StoryLines");
                    sw.WriteField("Count", StoryLines.Count);

                    for (var i = 0; i <= StoryLines.Count - 1; i++)
                    {
                        if (StoryLines[i] != null)
                        {
                            // StoryLine_ObjectID selects the branch.
                            if (StoryLines[i].StoryLine_ObjectID != 0)
                            {
                                sw.WriteField("StoryLines[" + i + "].ObjectID", StoryLines[i].StoryLine_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes StoryLines[i].Hash.
                                sw.WriteField("StoryLines[" + i + "].Hash", StoryLines[i].GetHashCode());
                                if (!sw.ObjSet.Contains(StoryLines[i].GetHashCode()))
                                {
                                    // The body is written under "StoryLines[i]" when its hash is
                                    // new.
                                    StoryLines[i].Serialize(sw, "StoryLines[" + i + "]");
                                    sw.ObjSet.Add(StoryLines[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes StoryLines.
                    sw.WriteEndObject("StoryLines");
                }

                if (DialogueLines != null)
                {
                    // DialogueLines follows StoryLines.
                    sw.WriteObject("DialogueLines");
                    sw.WriteField("Count", DialogueLines.Count);

                    for (var i = 0; i <= DialogueLines.Count - 1; i++)
                    {
                        if (DialogueLines[i] != null)
                        {
                            // DialogueLines is keyed by CharacterLine_ObjectID.
                            if (DialogueLines[i].CharacterLine_ObjectID != 0)
                            {
                                // For example, DialogueLines[3] with CharacterLine_ObjectID 9
                                // writes DialogueLines[3].ObjectID = 9.
                                sw.WriteField("DialogueLines[" + i + "].ObjectID", DialogueLines[i].CharacterLine_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes DialogueLines[i].Hash.
                                sw.WriteField("DialogueLines[" + i + "].Hash", DialogueLines[i].GetHashCode());
                                if (!sw.ObjSet.Contains(DialogueLines[i].GetHashCode()))
                                {
                                    // The line body is written once per distinct hash.
                                    DialogueLines[i].Serialize(sw, "DialogueLines[" + i + "]");
                                    sw.ObjSet.Add(DialogueLines[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes DialogueLines.
                    sw.WriteEndObject("DialogueLines");
                }

                if (NPCLines != null)
                {
                    // NPCLines follows DialogueLines.
                    sw.WriteObject("NPCLines");
                    sw.WriteField("Count", NPCLines.Count);

                    for (var i = 0; i <= NPCLines.Count - 1; i++)
                    {
                        if (NPCLines[i] != null)
                        {
                            // NPCLine_ObjectID selects the branch.
                            if (NPCLines[i].NPCLine_ObjectID != 0)
                            {
                                sw.WriteField("NPCLines[" + i + "].ObjectID", NPCLines[i].NPCLine_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes NPCLines[i].Hash.
                                sw.WriteField("NPCLines[" + i + "].Hash", NPCLines[i].GetHashCode());
                                if (!sw.ObjSet.Contains(NPCLines[i].GetHashCode()))
                                {
                                    // The body is written under "NPCLines[i]" when its hash is
                                    // new.
                                    NPCLines[i].Serialize(sw, "NPCLines[" + i + "]");
                                    sw.ObjSet.Add(NPCLines[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes NPCLines.
                    sw.WriteEndObject("NPCLines");
                }

                if (ActionLines != null)
                {
                    // ActionLines follows NPCLines.
                    sw.WriteObject("ActionLines");
                    sw.WriteField("Count", ActionLines.Count);

                    for (var i = 0; i <= ActionLines.Count - 1; i++)
                    {
                        if (ActionLines[i] != null)
                        {
                            // ActionLine_ObjectID selects the branch.
                            if (ActionLines[i].ActionLine_ObjectID != 0)
                            {
                                sw.WriteField("ActionLines[" + i + "].ObjectID", ActionLines[i].ActionLine_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes ActionLines[i].Hash.
                                sw.WriteField("ActionLines[" + i + "].Hash", ActionLines[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ActionLines[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    ActionLines[i].Serialize(sw, "ActionLines[" + i + "]");
                                    sw.ObjSet.Add(ActionLines[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ActionLines.
                    sw.WriteEndObject("ActionLines");
                }

                if (StoryChoices != null)
                {
                    // StoryChoices follows ActionLines.
                    sw.WriteObject("StoryChoices");
                    sw.WriteField("Count", StoryChoices.Count);

                    for (var i = 0; i <= StoryChoices.Count - 1; i++)
                    {
                        if (StoryChoices[i] != null)
                        {
                            // StoryChoices is keyed by ChoiceLine_ObjectID.
                            if (StoryChoices[i].ChoiceLine_ObjectID != 0)
                            {
                                // For example, StoryChoices[0] with ChoiceLine_ObjectID 1 writes
                                // StoryChoices[0].ObjectID = 1.
                                sw.WriteField("StoryChoices[" + i + "].ObjectID", StoryChoices[i].ChoiceLine_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes StoryChoices[i].Hash.
                                sw.WriteField("StoryChoices[" + i + "].Hash", StoryChoices[i].GetHashCode());
                                if (!sw.ObjSet.Contains(StoryChoices[i].GetHashCode()))
                                {
                                    // The choice body is written under its index key when its hash
                                    // is new.
                                    StoryChoices[i].Serialize(sw, "StoryChoices[" + i + "]");
                                    sw.ObjSet.Add(StoryChoices[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes StoryChoices.
                    sw.WriteEndObject("StoryChoices");
                }

                if (Script != null)
                {
                    // The child object is tagged "Script", and the list is written with a Count
                    // like the others.
                    sw.WriteObject("Script");
                    sw.WriteField("Count", Script.Count);

                    for (var i = 0; i <= Script.Count - 1; i++)
                    {
                        if (Script[i] != null)
                        {
                            // Script_ObjectID selects the branch.
                            if (Script[i].Script_ObjectID != 0)
                            {
                                sw.WriteField("Script[" + i + "].ObjectID", Script[i].Script_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Script[i].Hash.
                                sw.WriteField("Script[" + i + "].Hash", Script[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Script[i].GetHashCode()))
                                {
                                    // The body is written under "Script[i]" once per distinct
                                    // hash.
                                    Script[i].Serialize(sw, "Script[" + i + "]");
                                    sw.ObjSet.Add(Script[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Script.
                    sw.WriteEndObject("Script");
                }

                if (StoryMarkers != null)
                {
                    // StoryMarkers is written before TimerMarkers.
                    sw.WriteObject("StoryMarkers");
                    sw.WriteField("Count", StoryMarkers.Count);

                    for (var i = 0; i <= StoryMarkers.Count - 1; i++)
                    {
                        if (StoryMarkers[i] != null)
                        {
                            // StoryMarker_ObjectID selects the branch.
                            if (StoryMarkers[i].StoryMarker_ObjectID != 0)
                            {
                                sw.WriteField("StoryMarkers[" + i + "].ObjectID", StoryMarkers[i].StoryMarker_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes StoryMarkers[i].Hash.
                                sw.WriteField("StoryMarkers[" + i + "].Hash", StoryMarkers[i].GetHashCode());
                                if (!sw.ObjSet.Contains(StoryMarkers[i].GetHashCode()))
                                {
                                    // The marker body is written once per distinct hash.
                                    StoryMarkers[i].Serialize(sw, "StoryMarkers[" + i + "]");
                                    sw.ObjSet.Add(StoryMarkers[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes StoryMarkers.
                    sw.WriteEndObject("StoryMarkers");
                }

                if (TimerMarkers != null)
                {
                    // TimerMarkers follows StoryMarkers.
                    sw.WriteObject("TimerMarkers");
                    sw.WriteField("Count", TimerMarkers.Count);

                    for (var i = 0; i <= TimerMarkers.Count - 1; i++)
                    {
                        if (TimerMarkers[i] != null)
                        {
                            // TimerMarker_ObjectID selects the branch.
                            if (TimerMarkers[i].TimerMarker_ObjectID != 0)
                            {
                                sw.WriteField("TimerMarkers[" + i + "].ObjectID", TimerMarkers[i].TimerMarker_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes TimerMarkers[i].Hash.
                                sw.WriteField("TimerMarkers[" + i + "].Hash", TimerMarkers[i].GetHashCode());
                                if (!sw.ObjSet.Contains(TimerMarkers[i].GetHashCode()))
                                {
                                    // The body is written under "TimerMarkers[i]" when its hash is
                                    // new.
                                    TimerMarkers[i].Serialize(sw, "TimerMarkers[" + i + "]");
                                    sw.ObjSet.Add(TimerMarkers[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes TimerMarkers.
                    sw.WriteEndObject("TimerMarkers");
                }

                if (LinesWithAlternative != null)
                {
                    // LinesWithAlternative follows TimerMarkers.
                    sw.WriteObject("LinesWithAlternative");
                    sw.WriteField("Count", LinesWithAlternative.Count);

                    for (var i = 0; i <= LinesWithAlternative.Count - 1; i++)
                    {
                        if (LinesWithAlternative[i] != null)
                        {
                            // LinesWithAlternative is keyed by LineChooser_ObjectID.
                            if (LinesWithAlternative[i].LineChooser_ObjectID != 0)
                            {
                                // For example, LinesWithAlternative[0] with LineChooser_ObjectID 2
                                // writes LinesWithAlternative[0].ObjectID = 2.
                                sw.WriteField("LinesWithAlternative[" + i + "].ObjectID", LinesWithAlternative[i].LineChooser_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes LinesWithAlternative[i].Hash.
                                sw.WriteField("LinesWithAlternative[" + i + "].Hash", LinesWithAlternative[i].GetHashCode());
                                if (!sw.ObjSet.Contains(LinesWithAlternative[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    LinesWithAlternative[i].Serialize(sw, "LinesWithAlternative[" + i + "]");
                                    sw.ObjSet.Add(LinesWithAlternative[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes LinesWithAlternative.
                    sw.WriteEndObject("LinesWithAlternative");
                }

                if (Colors != null)
                {
                    // Colors is written before ColorTypes.
                    sw.WriteObject("Colors");
                    sw.WriteField("Count", Colors.Count);

                    for (var i = 0; i <= Colors.Count - 1; i++)
                    {
                        if (Colors[i] != null)
                        {
                            // clColor_ObjectID selects the branch.
                            if (Colors[i].clColor_ObjectID != 0)
                            {
                                sw.WriteField("Colors[" + i + "].ObjectID", Colors[i].clColor_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes Colors[i].Hash.
                                sw.WriteField("Colors[" + i + "].Hash", Colors[i].GetHashCode());
                                if (!sw.ObjSet.Contains(Colors[i].GetHashCode()))
                                {
                                    // The color body is written under "Colors[i]" when its hash is
                                    // new.
                                    Colors[i].Serialize(sw, "Colors[" + i + "]");
                                    sw.ObjSet.Add(Colors[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes Colors.
                    sw.WriteEndObject("Colors");
                }

                if (ColorTypes != null)
                {
                    // ColorTypes follows Colors.
                    sw.WriteObject("ColorTypes");
                    sw.WriteField("Count", ColorTypes.Count);

                    for (var i = 0; i <= ColorTypes.Count - 1; i++)
                    {
                        if (ColorTypes[i] != null)
                        {
                            // clColorType_ObjectID selects the branch.
                            if (ColorTypes[i].clColorType_ObjectID != 0)
                            {
                                sw.WriteField("ColorTypes[" + i + "].ObjectID", ColorTypes[i].clColorType_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes ColorTypes[i].Hash.
                                sw.WriteField("ColorTypes[" + i + "].Hash", ColorTypes[i].GetHashCode());
                                if (!sw.ObjSet.Contains(ColorTypes[i].GetHashCode()))
                                {
                                    // The body is written once per distinct hash.
                                    ColorTypes[i].Serialize(sw, "ColorTypes[" + i + "]");
                                    sw.ObjSet.Add(ColorTypes[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes ColorTypes.
                    sw.WriteEndObject("ColorTypes");
                }

                // AssetLists is the last table written. Because the sections are written in this
                // fixed order, adding a table anywhere else shifts where the first full copy of
                // any shared object ends up.
                if (AssetLists != null)
                {
                    // AssetLists is written last. Its zero-ID entries can be suppressed by a hash
                    // from any table above.
                    sw.WriteObject("AssetLists");
                    sw.WriteField("Count", AssetLists.Count);

                    for (var i = 0; i <= AssetLists.Count - 1; i++)
                    {
                        if (AssetLists[i] != null)
                        {
                            // AssetList_ObjectID selects the branch.
                            if (AssetLists[i].AssetList_ObjectID != 0)
                            {
                                sw.WriteField("AssetLists[" + i + "].ObjectID", AssetLists[i].AssetList_ObjectID);
                            }
                            else
                            {

                                // A zero ID writes AssetLists[i].Hash.
                                sw.WriteField("AssetLists[" + i + "].Hash", AssetLists[i].GetHashCode());
                                if (!sw.ObjSet.Contains(AssetLists[i].GetHashCode()))
                                {
                                    // The body is written under "AssetLists[i]" when its hash is
                                    // new. After this, nothing else in the method adds to ObjSet.
                                    AssetLists[i].Serialize(sw, "AssetLists[" + i + "]");
                                    sw.ObjSet.Add(AssetLists[i].GetHashCode());
                                }

                            }
                        }
                    }
                    // This closes AssetLists, the last child object. Only the outer closing tag
                    // follows.
                    sw.WriteEndObject("AssetLists");
                }



            // Closes the outer object. It must use the same tag_name as the opening call,
            // including the "GameData" fallback.
            sw.WriteEndObject(tag_name);
            // Listeners run only after the closing tag, so they see a complete GameData object on
            // the writer. When nothing is subscribed, the call is skipped.
            if(OnAfterSerialize != null)
            {
                // Listeners take no arguments, so they get no writer or tag name from this call.
                // They run on every call, including when a null writer was replaced with a local
                // one.
                OnAfterSerialize();
            }
        }
    }
}

/*
 * Rebuilds the game's static content lists from a ReadItem tree, one named section after another.
 * Each section reads a Count, sizes a list to it and fills every slot from one of three sources,
 * tried in turn: an ID already in ClassCreator.StaticObjects, an object cached under a non-zero
 * hash in the reader's StringReader, or a fresh instance that reads its own fields. A fresh
 * instance is then cached by hash and, when it carries a StaticObjectID, written into both static
 * registries. Those registries are the only way later entries and later sections can find it, so
 * the order of the sections is part of how references resolve. OnBeforeDeserialize and
 * OnAfterDeserialize bracket the whole pass.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.Events;



namespace LogicEngine
{
    public static partial class GameData
    {



        /// <summary>
        /// Fills the static content lists from a saved data tree. Each section is read in the fixed
        /// order below, and an entry can point to another entry by ObjectID or by string hash. An
        /// ObjectID reference resolves only if its target is already in ClassCreator.StaticObjects.
        /// That means the target was registered before this call, or by a section earlier in this
        /// method. Moving a section can therefore turn a resolved reference into a null slot.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {

            // The before-hook fires even when sr is null. Listeners see the start of a load that
            // may then do nothing.
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            // With no data tree the method returns here, so OnAfterDeserialize never fires. Every
            // list keeps whatever it held before.
            if (sr == null) return;

            // These three locals are shared by every section below. stringHash is always
            // reassigned before it is read, so a value never carries over from one entry to the
            // next.
            int stringHash = 0;
            // ObjectID is likewise assigned in every ObjectID branch before its zero test, so a
            // value left by an earlier entry or section never decides a lookup.
            long ObjectID = 0;
            // sub is replaced at the start of each list section by that section's ReadObject
            // result. A section therefore never reads the previous section's subtree, and sub is
            // null whenever its own section is absent.
            ReadItem sub = null;
    
            // A section missing from the tree is skipped as a whole. Its list is not cleared, so
            // it keeps its earlier contents.
            sub = sr.ReadObject("Rooms");
            // Entry keys inside sub still carry the section name. For i = 2 the probes are
            // "Rooms[2].ObjectID", then "Rooms[2]" and "Rooms[2].Hash".
            if (sub != null)
            {
                // Count sets how many slots the list gets. An entry with neither an ObjectID nor a
                // body leaves its slot null, so the list can hold nulls.
                int count = sub.ReadInt32("Count");
                // The list is built from an array of nulls so that Rooms[i] can be assigned by
                // index. A plain new List with a capacity would have Count 0, and the indexer
                // would throw. A Count of 0 gives an empty list. A negative Count throws when the
                // array is created, before any entry is read.
                Rooms = new List<RoomType>(new RoomType[count]);
                // The loop bound is the Count read once above. With Count 3 and a tree that also
                // holds "Rooms[3]", that fourth body is never looked at.
                for (int i = 0; i < count; i++)
                {
    
                    // A stored ObjectID takes precedence over an inline body or hash. The entry
                    // then refers to an object that was registered elsewhere, and nothing is
                    // deserialized here.
                    if (sub.Exists("Rooms[" + i + "].ObjectID"))
                    {
                        // The ID is read as a 64-bit value, the hash below as a 32-bit one. The
                        // cast after the check is explicit, and StaticObjects is one registry
                        // shared by every section. If ID 42 names an object that is not a
                        // RoomType, the cast throws InvalidCastException, the load stops there and
                        // OnAfterDeserialize is not raised.
                        ObjectID = sub.ReadInt64("Rooms[" + i + "].ObjectID");
                        // An ObjectID of zero, or one not yet registered, leaves the slot null. No
                        // placeholder is made and no error is raised.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Rooms[i] = (RoomType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Rooms[" + i + "]") || sub.Exists("Rooms[" + i + "].Hash"))
                    {
                        // A non-zero hash marks a body shared by several entries. The first entry
                        // with that hash builds the object, and later entries reuse the same
                        // instance.
                        stringHash = sub.ReadInt32("Rooms[" + i + "].Hash");
                        // The hash cache lives on the reader's StringReader. Reuse only works
                        // within one read that goes through the same StringReader.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Rooms[i] = (RoomType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            // The object is created before its fields are read, so its Deserialize
                            // runs on a fresh instance.
                            Rooms[i] = new RoomType();
                            // fieldsScope is the entry's own subtree. It is handed to Deserialize
                            // and then probed for StaticObjectID, so that ID lives inside the
                            // body, unlike "Rooms[i].ObjectID", which sits beside it on sub.
                            var fieldsScope = sub.ReadObject("Rooms[" + i + "]");
                            // isStatic is passed through unchanged to every entry.
                            Rooms[i].Deserialize(fieldsScope, isStatic);
                            // The object is cached under its hash only after its own Deserialize
                            // returns. A reference to the same hash met while its fields are still
                            // being read will not find it yet. A zero hash is never cached, so
                            // such bodies are never shared.
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Rooms[i];
                            // Only entries that carry a StaticObjectID become reachable by
                            // ObjectID from later entries and sections. Entries without one exist
                            // only in this list and the hash cache.
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                // The ID is stored on the object too, so the object and the
                                // registry agree on its key.
                                Rooms[i].RoomType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                // Registration uses the indexer, not Add. A duplicate ID replaces
                                // the earlier object without throwing, and the last one read wins.
                                ClassCreator.StaticObjects[Rooms[i].RoomType_ObjectID] = Rooms[i];
                                // The object is put in both registries under the same key, so a
                                // lookup in either one finds the same instance.
                                ClassCreator.AllStaticObjects[Rooms[i].RoomType_ObjectID] = Rooms[i];
                            }
                        }
                    }
    
                }
            }
    
            // RoomActions are read as plain Asset objects and follow the same per-entry rules as
            // Rooms. ObjectID comes first, then the shared hash, then an inline body.
            sub = sr.ReadObject("RoomActions");
            // RoomActions is the second section read. A room can point at an action by ObjectID
            // only if that action was registered before this call.
            if (sub != null)
            {
                // Worked case: with Count 3, where entry 0 is an inline body, entry 1 holds a
                // registered ObjectID 7 and entry 2 has no keys, the list becomes [new Asset, the
                // object under 7, null].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls so entries can be set by index. An unresolved
                // entry stays null.
                RoomActions = new List<Asset>(new Asset[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // When this key exists, the Hash and body keys for the same index are never
                    // read, so the hash cache gains nothing from this entry.
                    if (sub.Exists("RoomActions[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("RoomActions[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            RoomActions[i] = (Asset) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("RoomActions[" + i + "]") || sub.Exists("RoomActions[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("RoomActions[" + i + "].Hash");
                        // If the object cached under this hash is not an Asset, the cast throws
                        // InvalidCastException and the remaining sections are not read.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            RoomActions[i] = (Asset) sub.StringReader.Objects[stringHash];
                        else
                        {
                            RoomActions[i] = new Asset();
                            var fieldsScope = sub.ReadObject("RoomActions[" + i + "]");
                            // Registration happens only after this call returns. A nested
                            // reference to this Asset's own StaticObjectID met while its fields
                            // are being read therefore resolves to nothing.
                            RoomActions[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = RoomActions[i];
                            // The key is stored in Asset_ObjectID. Any other section holding Asset
                            // objects would share the same registry key space.
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                RoomActions[i].Asset_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                // A StaticObjectID of 0 is still registered, because only the
                                // lookups test for zero. An object stored under key 0 can never be
                                // reached through an ObjectID branch in this method.
                                ClassCreator.StaticObjects[RoomActions[i].Asset_ObjectID] = RoomActions[i];
                                ClassCreator.AllStaticObjects[RoomActions[i].Asset_ObjectID] = RoomActions[i];
                            }
                        }
                    }
    
                }
            }
    
            // SpireConversations follow the same ObjectID, hash and inline order as Rooms.
            sub = sr.ReadObject("SpireConversations");
            // Conversations are read after Rooms and RoomActions, so a conversation body can reach
            // either one by ObjectID when that entry carried a StaticObjectID.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and any entry that cannot be resolved stays
                // null.
                SpireConversations = new List<SpireConversation>(new SpireConversation[count]);
                // Entries resolve strictly by ascending index. If entry 0 registers StaticObjectID
                // 900, entry 3 with ObjectID 900 shares that instance, while the reverse order
                // leaves the referring slot null.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("SpireConversations[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("SpireConversations[" + i + "].ObjectID");
                        // ContainsKey guards the indexer that follows, so an unknown ID leaves the
                        // slot null instead of raising KeyNotFoundException.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            SpireConversations[i] = (SpireConversation) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("SpireConversations[" + i + "]") || sub.Exists("SpireConversations[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("SpireConversations[" + i + "].Hash");
                        // A cached conversation is reused as it is. It is not deserialized again
                        // and not registered again, so whatever registration its first occurrence
                        // did stays unchanged.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            SpireConversations[i] = (SpireConversation) sub.StringReader.Objects[stringHash];
                        else
                        {
                            SpireConversations[i] = new SpireConversation();
                            var fieldsScope = sub.ReadObject("SpireConversations[" + i + "]");
                            SpireConversations[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = SpireConversations[i];
                            // StaticObjectID is looked up on fieldsScope after Deserialize has
                            // already gone through that subtree, not on sub.
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                SpireConversations[i].SpireConversation_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[SpireConversations[i].SpireConversation_ObjectID] = SpireConversations[i];
                                // AllStaticObjects is written here but never read in this method.
                                // Every lookup above goes through StaticObjects only.
                                ClassCreator.AllStaticObjects[SpireConversations[i].SpireConversation_ObjectID] = SpireConversations[i];
                            }
                        }
                    }
    
                }
            }
    
            // RoomCostTable is a single object, not a list, so its keys sit directly on sr with no
            // Count and no index.
            if (sr.Exists("RoomCostTable.ObjectID"))
            {
                // The ObjectID form takes precedence, as in the lists. A zero or unregistered ID
                // leaves the current RoomCostTable in place rather than setting it to null.
                ObjectID = sr.ReadInt64("RoomCostTable.ObjectID");
                // If the ID names an object of another type, the cast throws InvalidCastException
                // and the current table stays in place.
                if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                    RoomCostTable = (RoomCostTable) ClassCreator.StaticObjects[ObjectID];
            }
            else if (sr.Exists("RoomCostTable") || sr.Exists("RoomCostTable.Hash"))
            {
                // The hash is read from sr, and the cache used is sr.StringReader rather than a
                // section's reader.
                stringHash = sr.ReadInt32("RoomCostTable.Hash");
                // A hit swaps in the cached instance without reading its fields again and without
                // registering it.
                if (stringHash != 0 && sr.StringReader.Exists(stringHash))
                    RoomCostTable = (RoomCostTable) sr.StringReader.Objects[stringHash];
                else
                {
                    // A new table replaces the old one before its fields are read. If its
                    // Deserialize throws, the old table is already lost.
                    RoomCostTable = new RoomCostTable();
                    // fieldsScope is read from sr under "RoomCostTable", one of the two keys whose
                    // presence chose this branch. The other is "RoomCostTable.Hash".
                    var fieldsScope = sr.ReadObject("RoomCostTable");
                    // Everything read after this point, from QuestStages onward, can reach the
                    // table by ID once it is registered below.
                    RoomCostTable.Deserialize(fieldsScope, isStatic);
                    // The table is cached under its hash only after it has been read, as with the
                    // list entries.
                    if (stringHash != 0)
                        sr.StringReader.Objects[stringHash] = RoomCostTable;
                    // The table is registered only when it carries a StaticObjectID. Registration
                    // overwrites any earlier object with the same ID.
                    if(fieldsScope.Exists("StaticObjectID"))
                    {
                        // The table's own ID field is set only here. When StaticObjectID is
                        // absent, the field keeps whatever the constructor or Deserialize left in
                        // it.
                        RoomCostTable.RoomCostTable_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[RoomCostTable.RoomCostTable_ObjectID] = RoomCostTable;
                        // Both registries receive the same instance under the same key, replacing
                        // any earlier object stored under that ID.
                        ClassCreator.AllStaticObjects[RoomCostTable.RoomCostTable_ObjectID] = RoomCostTable;
                    }
                }
            }
    
            // QuestStages are read here, after the room sections. A stage can reach rooms by
            // ObjectID, but not quest types, which are read later in this method.
            sub = sr.ReadObject("QuestStages");
            // If QuestStages is absent, the stage list from an earlier call stays in place, even
            // though the room lists and RoomCostTable may just have been replaced.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved stages stay null.
                QuestStages = new List<QuestStage>(new QuestStage[count]);
                // For index 10 the keys are "QuestStages[10].ObjectID", "QuestStages[10]" and
                // "QuestStages[10].Hash". The index is written in plain decimal with no padding.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("QuestStages[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("QuestStages[" + i + "].ObjectID");
                        // An ObjectID of 0 counts as no reference at all, even if some object was
                        // registered under key 0.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            QuestStages[i] = (QuestStage) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("QuestStages[" + i + "]") || sub.Exists("QuestStages[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("QuestStages[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            QuestStages[i] = (QuestStage) sub.StringReader.Objects[stringHash];
                        else
                        {
                            QuestStages[i] = new QuestStage();
                            var fieldsScope = sub.ReadObject("QuestStages[" + i + "]");
                            // If this throws, QuestStages already refers to the new list. Slot i
                            // holds an unfinished stage, later slots are null, and no section
                            // after this one is read.
                            QuestStages[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = QuestStages[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                QuestStages[i].QuestStage_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[QuestStages[i].QuestStage_ObjectID] = QuestStages[i];
                                // A stage registered here becomes reachable by ID from QuestGoals,
                                // QuestOriginators and QuestType, which come next.
                                ClassCreator.AllStaticObjects[QuestStages[i].QuestStage_ObjectID] = QuestStages[i];
                            }
                        }
                    }
    
                }
            }
    
            // QuestGoals are stored as GoalType objects and follow the same rules per entry.
            sub = sr.ReadObject("QuestGoals");
            // Goals come after stages, so a goal can name a stage by ObjectID. A stage's own
            // reference to a goal needed that goal registered before this call.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                QuestGoals = new List<GoalType>(new GoalType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // A present ObjectID key wins even when "QuestGoals[i]" also has a body, and
                    // the body is then skipped entirely.
                    if (sub.Exists("QuestGoals[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("QuestGoals[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            QuestGoals[i] = (GoalType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("QuestGoals[" + i + "]") || sub.Exists("QuestGoals[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("QuestGoals[" + i + "].Hash");
                        // Example: entries 0 and 4 both carry Hash 77. Entry 0 builds and caches a
                        // GoalType, and entry 4 receives the very same instance, so a change made
                        // through one slot shows in the other.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            QuestGoals[i] = (GoalType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            QuestGoals[i] = new GoalType();
                            var fieldsScope = sub.ReadObject("QuestGoals[" + i + "]");
                            QuestGoals[i].Deserialize(fieldsScope, isStatic);
                            // A goal built with Hash 0 is never cached. Two such entries with
                            // identical bodies still become two separate objects.
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = QuestGoals[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                // Duplicate StaticObjectIDs within this list leave both goals in
                                // their slots, but only the later one stays reachable by that ID.
                                QuestGoals[i].GoalType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[QuestGoals[i].GoalType_ObjectID] = QuestGoals[i];
                                ClassCreator.AllStaticObjects[QuestGoals[i].GoalType_ObjectID] = QuestGoals[i];
                            }
                        }
                    }
    
                }
            }
    
            // QuestOriginators are read with the same ObjectID, hash and inline order.
            sub = sr.ReadObject("QuestOriginators");
            if (sub != null)
            {
                // The array is built before the new list is assigned. A negative Count therefore
                // throws while QuestOriginators still holds its old list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                QuestOriginators = new List<QuestOriginator>(new QuestOriginator[count]);
                // Each index is resolved completely, registration included, before the next one
                // starts.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("QuestOriginators[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("QuestOriginators[" + i + "].ObjectID");
                        // An originator reached by ID is the registered instance itself, so the
                        // same object may also sit in whichever list first built it.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            QuestOriginators[i] = (QuestOriginator) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("QuestOriginators[" + i + "]") || sub.Exists("QuestOriginators[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("QuestOriginators[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            QuestOriginators[i] = (QuestOriginator) sub.StringReader.Objects[stringHash];
                        else
                        {
                            // The originator is put into its slot before Deserialize runs, so the
                            // slot is already filled if Deserialize throws.
                            QuestOriginators[i] = new QuestOriginator();
                            var fieldsScope = sub.ReadObject("QuestOriginators[" + i + "]");
                            QuestOriginators[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = QuestOriginators[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                QuestOriginators[i].QuestOriginator_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                // Registration follows the hash store. An entry with both a
                                // non-zero Hash and a StaticObjectID is therefore reachable both
                                // ways as one instance.
                                ClassCreator.StaticObjects[QuestOriginators[i].QuestOriginator_ObjectID] = QuestOriginators[i];
                                ClassCreator.AllStaticObjects[QuestOriginators[i].QuestOriginator_ObjectID] = QuestOriginators[i];
                            }
                        }
                    }
    
                }
            }
    
            // The section key and the property are both named QuestType, the same as the element
            // type. The property holds a list of QuestType objects.
            sub = sr.ReadObject("QuestType");
            // QuestType is the last quest section. A quest type can reach stages, goals and
            // originators by ID, but none of those can reach a quest type read here.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // Because the property and the type share the name QuestType, new List<QuestType>
                // here refers to the type.
                QuestType = new List<QuestType>(new QuestType[count]);
                // For i = 0 the first probe is "QuestType[0].ObjectID", built from the section
                // name, which here is also the type name.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("QuestType[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("QuestType[" + i + "].ObjectID");
                        // A zero ID and an unregistered ID both leave the slot null, and nothing
                        // afterwards tells the two cases apart.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            QuestType[i] = (QuestType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("QuestType[" + i + "]") || sub.Exists("QuestType[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("QuestType[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            QuestType[i] = (QuestType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            QuestType[i] = new QuestType();
                            var fieldsScope = sub.ReadObject("QuestType[" + i + "]");
                            // isStatic reaches every quest type unchanged, so all entries in one
                            // call see the same flag as the rooms and stages before them.
                            QuestType[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = QuestType[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                QuestType[i].QuestType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                // Key spaces are shared across types. A QuestType with the same
                                // StaticObjectID as an earlier stage replaces that stage in
                                // StaticObjects, and a later stage lookup by that ID then meets a
                                // QuestType, and its cast fails.
                                ClassCreator.StaticObjects[QuestType[i].QuestType_ObjectID] = QuestType[i];
                                ClassCreator.AllStaticObjects[QuestType[i].QuestType_ObjectID] = QuestType[i];
                            }
                        }
                    }
    
                }
            }
    
            // AbilityBases are read after all quest sections. Quest entries that name an ability
            // by ObjectID resolve only if the ability was registered before this call.
            sub = sr.ReadObject("AbilityBases");
            if (sub != null)
            {
                // Count is honoured even when it is 0. Such a section replaces any earlier
                // abilities with an empty list rather than keeping them.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                AbilityBases = new List<AbilityBase>(new AbilityBase[count]);
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("AbilityBases[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("AbilityBases[" + i + "].ObjectID");
                        // If the ID names an object registered as another type, such as a quest
                        // stage, the cast to AbilityBase throws InvalidCastException.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            AbilityBases[i] = (AbilityBase) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("AbilityBases[" + i + "]") || sub.Exists("AbilityBases[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("AbilityBases[" + i + "].Hash");
                        // A cached ability is returned as it is. Its StaticObjectID is not read
                        // again and its registration is not repeated.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            AbilityBases[i] = (AbilityBase) sub.StringReader.Objects[stringHash];
                        else
                        {
                            AbilityBases[i] = new AbilityBase();
                            var fieldsScope = sub.ReadObject("AbilityBases[" + i + "]");
                            // A fresh instance is read whenever no cached one exists. Two entries
                            // with different hashes but equal bodies therefore give two objects.
                            AbilityBases[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = AbilityBases[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                AbilityBases[i].AbilityBase_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[AbilityBases[i].AbilityBase_ObjectID] = AbilityBases[i];
                                // From here on, ModifierChecks and every later section can reach
                                // this ability by its key.
                                ClassCreator.AllStaticObjects[AbilityBases[i].AbilityBase_ObjectID] = AbilityBases[i];
                            }
                        }
                    }
    
                }
            }
    
            // ModifierChecks follow the same rules for each entry.
            sub = sr.ReadObject("ModifierChecks");
            // Checks are read right after AbilityBases, so a check can name an ability by ObjectID
            // when that ability carried a StaticObjectID.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                ModifierChecks = new List<ModifierCheck>(new ModifierCheck[count]);
                // Worked case: Count 2, with "ModifierChecks[0].Hash" = 5 not yet cached and
                // "ModifierChecks[1].Hash" = 5, gives two slots holding one ModifierCheck.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("ModifierChecks[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ModifierChecks[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ModifierChecks[i] = (ModifierCheck) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ModifierChecks[" + i + "]") || sub.Exists("ModifierChecks[" + i + "].Hash"))
                    {
                        // The hash is a 32-bit value looked up in the StringReader, the ObjectID a
                        // 64-bit value looked up in StaticObjects. Hash 5 and ObjectID 5 therefore
                        // name unrelated objects.
                        stringHash = sub.ReadInt32("ModifierChecks[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ModifierChecks[i] = (ModifierCheck) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ModifierChecks[i] = new ModifierCheck();
                            var fieldsScope = sub.ReadObject("ModifierChecks[" + i + "]");
                            // Anything nested inside a check is read by ModifierCheck.Deserialize
                            // from fieldsScope, not by this loop.
                            ModifierChecks[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ModifierChecks[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                // ModifierCheck_ObjectID is never written by this method when the
                                // body carries no StaticObjectID.
                                ModifierChecks[i].ModifierCheck_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ModifierChecks[i].ModifierCheck_ObjectID] = ModifierChecks[i];
                                ClassCreator.AllStaticObjects[ModifierChecks[i].ModifierCheck_ObjectID] = ModifierChecks[i];
                            }
                        }
                    }
    
                }
            }
    
            // ConditionTokens are stored as ConditionTokenType objects and read with the same
            // rules.
            sub = sr.ReadObject("ConditionTokens");
            // If this section is absent, tokens from an earlier call survive here while
            // neighbouring sections may already have been replaced.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                ConditionTokens = new List<ConditionTokenType>(new ConditionTokenType[count]);
                // An index with none of the three keys stays null without any message, so code
                // that walks ConditionTokens has to allow null entries.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("ConditionTokens[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ConditionTokens[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ConditionTokens[i] = (ConditionTokenType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ConditionTokens[" + i + "]") || sub.Exists("ConditionTokens[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ConditionTokens[" + i + "].Hash");
                        // A non-zero hash not yet in the cache falls through to building a new
                        // token, which is then cached for later indexes.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ConditionTokens[i] = (ConditionTokenType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ConditionTokens[i] = new ConditionTokenType();
                            var fieldsScope = sub.ReadObject("ConditionTokens[" + i + "]");
                            // Should this throw, ConditionTokens already points at the new list,
                            // with earlier slots filled and later ones null.
                            ConditionTokens[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ConditionTokens[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                ConditionTokens[i].ConditionTokenType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ConditionTokens[i].ConditionTokenType_ObjectID] = ConditionTokens[i];
                                // Both registries get the token, but only StaticObjects is
                                // consulted by the lookups in this method.
                                ClassCreator.AllStaticObjects[ConditionTokens[i].ConditionTokenType_ObjectID] = ConditionTokens[i];
                            }
                        }
                    }
    
                }
            }
    
            // Elements are read before Cards and spells. Those later sections can reach elements
            // by ObjectID.
            sub = sr.ReadObject("Elements");
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Elements = new List<Element>(new Element[count]);
                // Elements register one index at a time. Elements[3] may point by ID at
                // Elements[1], but not at Elements[5], which is still unread.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("Elements[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Elements[" + i + "].ObjectID");
                        // A zero ID skips the registry even if key 0 was filled by some earlier
                        // registration.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Elements[i] = (Element) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Elements[" + i + "]") || sub.Exists("Elements[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Elements[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Elements[i] = (Element) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Elements[i] = new Element();
                            var fieldsScope = sub.ReadObject("Elements[" + i + "]");
                            // The element's own references are read here, before this call has
                            // registered any Cards or spells.
                            Elements[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Elements[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Elements[i].Element_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Elements[i].Element_ObjectID] = Elements[i];
                                // Reading the same tree in a second call replaces the registered
                                // element with a new instance under the same key. Objects that
                                // already took the old element keep the old one.
                                ClassCreator.AllStaticObjects[Elements[i].Element_ObjectID] = Elements[i];
                            }
                        }
                    }
    
                }
            }
    
            // Cards are read after Elements and before every spell section.
            sub = sr.ReadObject("Cards");
            if (sub != null)
            {
                // Example: Count 40 builds a 40-slot list. Only slots whose index has an ObjectID,
                // a body or a Hash key get a card.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Cards = new List<CardType>(new CardType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("Cards[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Cards[" + i + "].ObjectID");
                        // A card reached by ID is used exactly as registered, whether it came from
                        // this call or an earlier one.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Cards[i] = (CardType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Cards[" + i + "]") || sub.Exists("Cards[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Cards[" + i + "].Hash");
                        // If the object cached under this hash is not a CardType, the cast throws
                        // InvalidCastException.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Cards[i] = (CardType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Cards[i] = new CardType();
                            var fieldsScope = sub.ReadObject("Cards[" + i + "]");
                            Cards[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Cards[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Cards[i].CardType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Cards[i].CardType_ObjectID] = Cards[i];
                                // GeneratedDecks and every later section can refer to this card by
                                // this key.
                                ClassCreator.AllStaticObjects[Cards[i].CardType_ObjectID] = Cards[i];
                            }
                        }
                    }
    
                }
            }
    
            // ElementSpells hold SpellType objects, the same type as EnemySpells further down.
            // Both register under SpellType_ObjectID, so one spell can be referenced from either
            // list by ID.
            sub = sr.ReadObject("ElementSpells");
            if (sub != null)
            {
                // A Count of 0 still replaces ElementSpells with an empty list. EnemySpells is
                // untouched until its own section.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                ElementSpells = new List<SpellType>(new SpellType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("ElementSpells[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ElementSpells[" + i + "].ObjectID");
                        // The ID may name a SpellType registered by an earlier call, since
                        // EnemySpells of the current call are read only later.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ElementSpells[i] = (SpellType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ElementSpells[" + i + "]") || sub.Exists("ElementSpells[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ElementSpells[" + i + "].Hash");
                        // Two entries in this list with the same non-zero hash share one SpellType
                        // instance.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ElementSpells[i] = (SpellType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ElementSpells[i] = new SpellType();
                            var fieldsScope = sub.ReadObject("ElementSpells[" + i + "]");
                            ElementSpells[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ElementSpells[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                // An ElementSpell and an EnemySpell with equal StaticObjectIDs
                                // collide. The EnemySpell, registered later, ends up under that
                                // key.
                                ElementSpells[i].SpellType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ElementSpells[i].SpellType_ObjectID] = ElementSpells[i];
                                ClassCreator.AllStaticObjects[ElementSpells[i].SpellType_ObjectID] = ElementSpells[i];
                            }
                        }
                    }
    
                }
            }
    
            // GeneratedDecks are read after Cards, so their card references by ObjectID can
            // resolve.
            sub = sr.ReadObject("GeneratedDecks");
            if (sub != null)
            {
                // Whenever the GeneratedDecks section exists, the deck list from an earlier call
                // is dropped and rebuilt from this tree.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                GeneratedDecks = new List<GeneratedDeck>(new GeneratedDeck[count]);
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("GeneratedDecks[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("GeneratedDecks[" + i + "].ObjectID");
                        // A deck stored elsewhere and referenced here by ID is the same object, so
                        // both lists see any change made to it.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            GeneratedDecks[i] = (GeneratedDeck) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("GeneratedDecks[" + i + "]") || sub.Exists("GeneratedDecks[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("GeneratedDecks[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            GeneratedDecks[i] = (GeneratedDeck) sub.StringReader.Objects[stringHash];
                        else
                        {
                            GeneratedDecks[i] = new GeneratedDeck();
                            var fieldsScope = sub.ReadObject("GeneratedDecks[" + i + "]");
                            // Worked case: Count 2, with both entries carrying Hash 0 and the same
                            // body, produces two distinct decks, because a zero hash is never
                            // cached.
                            GeneratedDecks[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = GeneratedDecks[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                GeneratedDecks[i].GeneratedDeck_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                // Registering here lets later entries of this list, and later
                                // sections, reuse the deck by ID.
                                ClassCreator.StaticObjects[GeneratedDecks[i].GeneratedDeck_ObjectID] = GeneratedDecks[i];
                                ClassCreator.AllStaticObjects[GeneratedDecks[i].GeneratedDeck_ObjectID] = GeneratedDecks[i];
                            }
                        }
                    }
    
                }
            }
    
            // RandomTokens follow the same per-entry rules.
            sub = sr.ReadObject("RandomTokens");
            if (sub != null)
            {
                // The Count key is read from sub, so it is "Count" inside the RandomTokens subtree
                // rather than a key on sr.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                RandomTokens = new List<RandomToken>(new RandomToken[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The test uses the full key "RandomTokens[i].ObjectID". A bare "ObjectID"
                    // inside the entry's body is not looked at.
                    if (sub.Exists("RandomTokens[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("RandomTokens[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            RandomTokens[i] = (RandomToken) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("RandomTokens[" + i + "]") || sub.Exists("RandomTokens[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("RandomTokens[" + i + "].Hash");
                        // A hit returns the cached token. An entry that carries a Hash but no body
                        // therefore resolves only when an earlier entry cached that hash.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            RandomTokens[i] = (RandomToken) sub.StringReader.Objects[stringHash];
                        else
                        {
                            RandomTokens[i] = new RandomToken();
                            var fieldsScope = sub.ReadObject("RandomTokens[" + i + "]");
                            RandomTokens[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = RandomTokens[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                RandomTokens[i].RandomToken_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[RandomTokens[i].RandomToken_ObjectID] = RandomTokens[i];
                                // A token reaches AllStaticObjects only through this registration.
                                // A cached-only token is absent from both registries.
                                ClassCreator.AllStaticObjects[RandomTokens[i].RandomToken_ObjectID] = RandomTokens[i];
                            }
                        }
                    }
    
                }
            }
    
            // GroupTokens hold TokenGroup objects. They are read after RandomTokens, so those
            // tokens are reachable by ID.
            sub = sr.ReadObject("GroupTokens");
            if (sub != null)
            {
                // Count sets the exact list length. For Count 4 with only indexes 0 and 2 present,
                // GroupTokens is [group, null, group, null].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                GroupTokens = new List<TokenGroup>(new TokenGroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID branch takes the registered group as it is and does not read
                    // "GroupTokens[i]" even if a body is stored there too.
                    if (sub.Exists("GroupTokens[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("GroupTokens[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            GroupTokens[i] = (TokenGroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("GroupTokens[" + i + "]") || sub.Exists("GroupTokens[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("GroupTokens[" + i + "].Hash");
                        // A cached TokenGroup reused here keeps whatever fields its first reading
                        // gave it.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            GroupTokens[i] = (TokenGroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            GroupTokens[i] = new TokenGroup();
                            var fieldsScope = sub.ReadObject("GroupTokens[" + i + "]");
                            // A group's references to RandomTokens by ID can resolve, because that
                            // section has just been registered.
                            GroupTokens[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = GroupTokens[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                GroupTokens[i].TokenGroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[GroupTokens[i].TokenGroup_ObjectID] = GroupTokens[i];
                                // StaticObjects and AllStaticObjects both receive the group under
                                // TokenGroup_ObjectID, overwriting any earlier holder of that key.
                                ClassCreator.AllStaticObjects[GroupTokens[i].TokenGroup_ObjectID] = GroupTokens[i];
                            }
                        }
                    }
    
                }
            }
    
            // ComboSpells are stored as ComboSpellType objects.
            sub = sr.ReadObject("ComboSpells");
            // ComboSpells are read after Elements and Cards, so a combo can reach both by ID, but
            // a SpellClass only if one was registered before this call.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                ComboSpells = new List<ComboSpellType>(new ComboSpellType[count]);
                // For i = 7 the probes run "ComboSpells[7].ObjectID", then "ComboSpells[7]" and
                // "ComboSpells[7].Hash", and stop at the first branch that applies.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("ComboSpells[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ComboSpells[" + i + "].ObjectID");
                        // If the ID belongs to an ElementSpell, which is a SpellType rather than a
                        // ComboSpellType, this cast throws InvalidCastException.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ComboSpells[i] = (ComboSpellType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ComboSpells[" + i + "]") || sub.Exists("ComboSpells[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ComboSpells[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ComboSpells[i] = (ComboSpellType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ComboSpells[i] = new ComboSpellType();
                            var fieldsScope = sub.ReadObject("ComboSpells[" + i + "]");
                            // Deserialize fills the combo already placed in ComboSpells[i]. A
                            // failure leaves that partly read combo in the list.
                            ComboSpells[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ComboSpells[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                ComboSpells[i].ComboSpellType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ComboSpells[i].ComboSpellType_ObjectID] = ComboSpells[i];
                                // ComboSpellType_ObjectID is set from the same StaticObjectID
                                // value that keys both registries.
                                ClassCreator.AllStaticObjects[ComboSpells[i].ComboSpellType_ObjectID] = ComboSpells[i];
                            }
                        }
                    }
    
                }
            }
    
            // The TravelMagic section holds TravelMagicType objects.
            sub = sr.ReadObject("TravelMagic");
            if (sub != null)
            {
                // An absent TravelMagic section leaves the earlier list intact, which keeps it as
                // long as later calls also omit the section.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                TravelMagic = new List<TravelMagicType>(new TravelMagicType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // Each index is checked for its ObjectID key before anything else, so an ID
                    // entry never creates an instance.
                    if (sub.Exists("TravelMagic[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("TravelMagic[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            TravelMagic[i] = (TravelMagicType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("TravelMagic[" + i + "]") || sub.Exists("TravelMagic[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("TravelMagic[" + i + "].Hash");
                        // A zero hash bypasses the cache lookup, so every entry with Hash 0 gets a
                        // new TravelMagicType.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            TravelMagic[i] = (TravelMagicType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            TravelMagic[i] = new TravelMagicType();
                            var fieldsScope = sub.ReadObject("TravelMagic[" + i + "]");
                            // The TravelMagicType is neither cached nor registered until this call
                            // returns.
                            TravelMagic[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = TravelMagic[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                TravelMagic[i].TravelMagicType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[TravelMagic[i].TravelMagicType_ObjectID] = TravelMagic[i];
                                // Later sections such as SpellClasses can reach this travel magic
                                // by its key.
                                ClassCreator.AllStaticObjects[TravelMagic[i].TravelMagicType_ObjectID] = TravelMagic[i];
                            }
                        }
                    }
    
                }
            }
    
            // The property and the element type are both named ChaosMagic. Inside new
            // List<ChaosMagic> the name refers to the type.
            sub = sr.ReadObject("ChaosMagic");
            if (sub != null)
            {
                // With Count 3 and only "ChaosMagic[1]" present, the list is [null, object, null].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                ChaosMagic = new List<ChaosMagic>(new ChaosMagic[count]);
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("ChaosMagic[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ChaosMagic[" + i + "].ObjectID");
                        // The ID must be non-zero and already registered, or the slot stays null.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ChaosMagic[i] = (ChaosMagic) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ChaosMagic[" + i + "]") || sub.Exists("ChaosMagic[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ChaosMagic[" + i + "].Hash");
                        // The cast throws InvalidCastException if the object cached under this
                        // hash is not of the ChaosMagic type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ChaosMagic[i] = (ChaosMagic) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ChaosMagic[i] = new ChaosMagic();
                            var fieldsScope = sub.ReadObject("ChaosMagic[" + i + "]");
                            // isStatic passes through unchanged, as in every other section.
                            ChaosMagic[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ChaosMagic[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                ChaosMagic[i].ChaosMagic_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ChaosMagic[i].ChaosMagic_ObjectID] = ChaosMagic[i];
                                // The entry becomes reachable by ID from SpellClasses,
                                // TokenRuleTypes and every section after them.
                                ClassCreator.AllStaticObjects[ChaosMagic[i].ChaosMagic_ObjectID] = ChaosMagic[i];
                            }
                        }
                    }
    
                }
            }
    
            // SpellClasses are read after every spell list except EnemySpells. Spells that
            // reference a class by ObjectID need it registered before this call.
            sub = sr.ReadObject("SpellClasses");
            // SpellClasses are read after ElementSpells, ComboSpells, TravelMagic and ChaosMagic,
            // so a class body can point at any of those by ID.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                SpellClasses = new List<SpellClass>(new SpellClass[count]);
                // Classes are registered in index order, so a class can name an earlier class in
                // this list by ID, but not a later one.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("SpellClasses[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("SpellClasses[" + i + "].ObjectID");
                        // As everywhere here, ContainsKey guards the indexer, and an unknown ID
                        // leaves the slot null without an exception.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            SpellClasses[i] = (SpellClass) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("SpellClasses[" + i + "]") || sub.Exists("SpellClasses[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("SpellClasses[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            SpellClasses[i] = (SpellClass) sub.StringReader.Objects[stringHash];
                        else
                        {
                            SpellClasses[i] = new SpellClass();
                            var fieldsScope = sub.ReadObject("SpellClasses[" + i + "]");
                            // The class's own references resolve against the registry as it stands
                            // now. EnemySpells of this call are not there yet.
                            SpellClasses[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = SpellClasses[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                SpellClasses[i].SpellClass_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[SpellClasses[i].SpellClass_ObjectID] = SpellClasses[i];
                                // Overwrite rule: a class with a StaticObjectID already used by a
                                // spell replaces that spell in both registries.
                                ClassCreator.AllStaticObjects[SpellClasses[i].SpellClass_ObjectID] = SpellClasses[i];
                            }
                        }
                    }
    
                }
            }
    
            // TokenRuleTypes follow the same per-entry rules.
            sub = sr.ReadObject("TokenRuleTypes");
            if (sub != null)
            {
                // A Count of 0 gives an empty TokenRuleTypes list, replacing what an earlier call
                // left.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                TokenRuleTypes = new List<TokenRuleType>(new TokenRuleType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // Worked case: "TokenRuleTypes[0].ObjectID" = 12 with key 12 registered makes
                    // slot 0 that object, and no body for index 0 is read.
                    if (sub.Exists("TokenRuleTypes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("TokenRuleTypes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            TokenRuleTypes[i] = (TokenRuleType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("TokenRuleTypes[" + i + "]") || sub.Exists("TokenRuleTypes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("TokenRuleTypes[" + i + "].Hash");
                        // A hit on the cache leaves the token rule exactly as first read.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            TokenRuleTypes[i] = (TokenRuleType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            TokenRuleTypes[i] = new TokenRuleType();
                            var fieldsScope = sub.ReadObject("TokenRuleTypes[" + i + "]");
                            // The rule is read here before EnemySpells and the environment
                            // sections exist for this call.
                            TokenRuleTypes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = TokenRuleTypes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                TokenRuleTypes[i].TokenRuleType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[TokenRuleTypes[i].TokenRuleType_ObjectID] = TokenRuleTypes[i];
                                // Registration here lets later sections, and later indexes of this
                                // list, resolve the rule by its key.
                                ClassCreator.AllStaticObjects[TokenRuleTypes[i].TokenRuleType_ObjectID] = TokenRuleTypes[i];
                            }
                        }
                    }
    
                }
            }
    
            // EnemySpells share SpellType and its key space with ElementSpells. An entry here may
            // carry only the ObjectID of a spell already read there.
            sub = sr.ReadObject("EnemySpells");
            // EnemySpells is read after SpellClasses, so an enemy spell can point at a class by
            // ID.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                EnemySpells = new List<SpellType>(new SpellType[count]);
                // Example: Count 2 where "EnemySpells[0].ObjectID" names an ElementSpell from this
                // call and index 1 has a body gives [that shared spell, new spell].
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("EnemySpells[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("EnemySpells[" + i + "].ObjectID");
                        // An ID shared with ElementSpells resolves to that one SpellType, so a
                        // change to its fields shows through both lists.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            EnemySpells[i] = (SpellType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("EnemySpells[" + i + "]") || sub.Exists("EnemySpells[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("EnemySpells[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            EnemySpells[i] = (SpellType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            EnemySpells[i] = new SpellType();
                            var fieldsScope = sub.ReadObject("EnemySpells[" + i + "]");
                            // The new enemy spell is filled in place. A failure leaves it half
                            // read in EnemySpells[i].
                            EnemySpells[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = EnemySpells[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                EnemySpells[i].SpellType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                // Registering under SpellType_ObjectID replaces any ElementSpell
                                // stored with the same key.
                                ClassCreator.StaticObjects[EnemySpells[i].SpellType_ObjectID] = EnemySpells[i];
                                ClassCreator.AllStaticObjects[EnemySpells[i].SpellType_ObjectID] = EnemySpells[i];
                            }
                        }
                    }
    
                }
            }
    
            // The section key is spelled EnviromentalEffects. The saved tree must use exactly this
            // spelling, or the section is skipped.
            sub = sr.ReadObject("EnviromentalEffects");
            // Effects are read before EnvironmentConditions and RandomEE, so those later sections
            // can reach an effect by ID.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                EnviromentalEffects = new List<EnviromentalEffectType>(new EnviromentalEffectType[count]);
                // Index keys here are built from the section key "EnviromentalEffects", so the
                // entries must use that spelling too, as in "EnviromentalEffects[0].Hash".
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("EnviromentalEffects[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("EnviromentalEffects[" + i + "].ObjectID");
                        // The cast to EnviromentalEffectType throws InvalidCastException if the ID
                        // is registered to another type.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            EnviromentalEffects[i] = (EnviromentalEffectType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("EnviromentalEffects[" + i + "]") || sub.Exists("EnviromentalEffects[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("EnviromentalEffects[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            EnviromentalEffects[i] = (EnviromentalEffectType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            EnviromentalEffects[i] = new EnviromentalEffectType();
                            var fieldsScope = sub.ReadObject("EnviromentalEffects[" + i + "]");
                            // An effect's references to conditions resolve only when those
                            // conditions were registered before this call.
                            EnviromentalEffects[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = EnviromentalEffects[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                EnviromentalEffects[i].EnviromentalEffectType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[EnviromentalEffects[i].EnviromentalEffectType_ObjectID] = EnviromentalEffects[i];
                                // The effect is keyed by EnviromentalEffectType_ObjectID in both
                                // registries.
                                ClassCreator.AllStaticObjects[EnviromentalEffects[i].EnviromentalEffectType_ObjectID] = EnviromentalEffects[i];
                            }
                        }
                    }
    
                }
            }
    
            // The section key is spelled EnvironmentConditions, but the element type is
            // EnviromentalConditionType. Only the key has to match the saved tree.
            sub = sr.ReadObject("EnvironmentConditions");
            if (sub != null)
            {
                // For Count 5 the list gets exactly five slots, and any index without keys stays
                // null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                EnvironmentConditions = new List<EnviromentalConditionType>(new EnviromentalConditionType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // Entry keys use the section spelling, as in
                    // "EnvironmentConditions[3].ObjectID", not the element type's spelling.
                    if (sub.Exists("EnvironmentConditions[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("EnvironmentConditions[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            EnvironmentConditions[i] = (EnviromentalConditionType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("EnvironmentConditions[" + i + "]") || sub.Exists("EnvironmentConditions[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("EnvironmentConditions[" + i + "].Hash");
                        // A reused condition is not registered again, so its key stays as its
                        // first occurrence left it.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            EnvironmentConditions[i] = (EnviromentalConditionType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            EnvironmentConditions[i] = new EnviromentalConditionType();
                            var fieldsScope = sub.ReadObject("EnvironmentConditions[" + i + "]");
                            // Conditions may refer by ID to any effect registered in the section
                            // above.
                            EnvironmentConditions[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = EnvironmentConditions[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                EnvironmentConditions[i].EnviromentalConditionType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[EnvironmentConditions[i].EnviromentalConditionType_ObjectID] = EnvironmentConditions[i];
                                // EnviromentalConditionType_ObjectID keys both registries,
                                // overwriting an earlier object with that key.
                                ClassCreator.AllStaticObjects[EnvironmentConditions[i].EnviromentalConditionType_ObjectID] = EnvironmentConditions[i];
                            }
                        }
                    }
    
                }
            }
    
            // RandomEE holds RandomEnviromentalEffect objects. It is read after the effect and
            // condition sections, so their entries are reachable by ID.
            sub = sr.ReadObject("RandomEE");
            if (sub != null)
            {
                // A Count of 0 clears RandomEE to an empty list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                RandomEE = new List<RandomEnviromentalEffect>(new RandomEnviromentalEffect[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // For i = 0 the key "RandomEE[0].ObjectID" is checked first, and an existing
                    // ID key rules out a body or a hash for that index.
                    if (sub.Exists("RandomEE[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("RandomEE[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            RandomEE[i] = (RandomEnviromentalEffect) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("RandomEE[" + i + "]") || sub.Exists("RandomEE[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("RandomEE[" + i + "].Hash");
                        // The cast throws InvalidCastException if the cached object is not a
                        // RandomEnviromentalEffect.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            RandomEE[i] = (RandomEnviromentalEffect) sub.StringReader.Objects[stringHash];
                        else
                        {
                            RandomEE[i] = new RandomEnviromentalEffect();
                            var fieldsScope = sub.ReadObject("RandomEE[" + i + "]");
                            // Random effects read after both environment sections can resolve
                            // entries from either of them by ID.
                            RandomEE[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = RandomEE[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                RandomEE[i].RandomEnviromentalEffect_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[RandomEE[i].RandomEnviromentalEffect_ObjectID] = RandomEE[i];
                                // Registration makes the random effect reachable by ID from every
                                // section after this one.
                                ClassCreator.AllStaticObjects[RandomEE[i].RandomEnviromentalEffect_ObjectID] = RandomEE[i];
                            }
                        }
                    }
    
                }
            }
    
            // EncounterEntities are stored as EncounterEntityType objects.
            sub = sr.ReadObject("EncounterEntities");
            if (sub != null)
            {
                // An absent EncounterEntities section keeps the earlier list, even though RandomEE
                // may just have been replaced.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                EncounterEntities = new List<EncounterEntityType>(new EncounterEntityType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered instance. Nothing about the entity is read
                    // here.
                    if (sub.Exists("EncounterEntities[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("EncounterEntities[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            EncounterEntities[i] = (EncounterEntityType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("EncounterEntities[" + i + "]") || sub.Exists("EncounterEntities[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("EncounterEntities[" + i + "].Hash");
                        // Two entries with Hash 31 share one entity, built by the lower index.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            EncounterEntities[i] = (EncounterEntityType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            EncounterEntities[i] = new EncounterEntityType();
                            var fieldsScope = sub.ReadObject("EncounterEntities[" + i + "]");
                            // The entity's own references resolve only to objects registered
                            // earlier in this call or before it.
                            EncounterEntities[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = EncounterEntities[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                EncounterEntities[i].EncounterEntityType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[EncounterEntities[i].EncounterEntityType_ObjectID] = EncounterEntities[i];
                                // Once registered, the entity can be referenced from
                                // EncounterRolls, which comes next.
                                ClassCreator.AllStaticObjects[EncounterEntities[i].EncounterEntityType_ObjectID] = EncounterEntities[i];
                            }
                        }
                    }
    
                }
            }
    
            // EncounterRolls are read after EncounterEntities, so entity references by ObjectID
            // can resolve.
            sub = sr.ReadObject("EncounterRolls");
            if (sub != null)
            {
                // With Count 3 where only index 2 holds an ObjectID, and that ID is unregistered,
                // every slot stays null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                EncounterRolls = new List<EncounterRoll>(new EncounterRoll[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key tested is "EncounterRolls[i].ObjectID", built fresh for each index.
                    if (sub.Exists("EncounterRolls[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("EncounterRolls[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            EncounterRolls[i] = (EncounterRoll) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("EncounterRolls[" + i + "]") || sub.Exists("EncounterRolls[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("EncounterRolls[" + i + "].Hash");
                        // A roll whose hash was cached by an earlier index becomes the same object
                        // as that entry.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            EncounterRolls[i] = (EncounterRoll) sub.StringReader.Objects[stringHash];
                        else
                        {
                            EncounterRolls[i] = new EncounterRoll();
                            var fieldsScope = sub.ReadObject("EncounterRolls[" + i + "]");
                            // A roll's references to EncounterEntities by ID can resolve, because
                            // that section was just read.
                            EncounterRolls[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = EncounterRolls[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                EncounterRolls[i].EncounterRoll_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[EncounterRolls[i].EncounterRoll_ObjectID] = EncounterRolls[i];
                                // Both registries get the roll under EncounterRoll_ObjectID.
                                ClassCreator.AllStaticObjects[EncounterRolls[i].EncounterRoll_ObjectID] = EncounterRolls[i];
                            }
                        }
                    }
    
                }
            }
    
            // DeathTypes follow the same per-entry rules.
            sub = sr.ReadObject("DeathTypes");
            if (sub != null)
            {
                // A Count of 0 replaces DeathTypes with an empty list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                DeathTypes = new List<DeathType>(new DeathType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ObjectID entry reuses the registered DeathType. Neither its body nor its
                    // hash is read.
                    if (sub.Exists("DeathTypes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("DeathTypes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            DeathTypes[i] = (DeathType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("DeathTypes[" + i + "]") || sub.Exists("DeathTypes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("DeathTypes[" + i + "].Hash");
                        // The cast to DeathType throws InvalidCastException if the hash names
                        // another kind of object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            DeathTypes[i] = (DeathType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            DeathTypes[i] = new DeathType();
                            var fieldsScope = sub.ReadObject("DeathTypes[" + i + "]");
                            // The new death type is already in DeathTypes[i] when its fields are
                            // read.
                            DeathTypes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = DeathTypes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                DeathTypes[i].DeathType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[DeathTypes[i].DeathType_ObjectID] = DeathTypes[i];
                                // Later sections can resolve this death type by
                                // DeathType_ObjectID.
                                ClassCreator.AllStaticObjects[DeathTypes[i].DeathType_ObjectID] = DeathTypes[i];
                            }
                        }
                    }
    
                }
            }
    
            // LocationEntities are stored as LocationEntityType objects.
            sub = sr.ReadObject("LocationEntities");
            if (sub != null)
            {
                // For Count 2, index 0 with a body and index 1 with neither key gives [entity,
                // null].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                LocationEntities = new List<LocationEntityType>(new LocationEntityType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("LocationEntities[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("LocationEntities[" + i + "].ObjectID");
                        // Zero and unknown IDs both leave the slot null without an error.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            LocationEntities[i] = (LocationEntityType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("LocationEntities[" + i + "]") || sub.Exists("LocationEntities[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("LocationEntities[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            LocationEntities[i] = (LocationEntityType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            LocationEntities[i] = new LocationEntityType();
                            var fieldsScope = sub.ReadObject("LocationEntities[" + i + "]");
                            // The location entity is cached and registered only after this call
                            // returns.
                            LocationEntities[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = LocationEntities[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                LocationEntities[i].LocationEntityType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[LocationEntities[i].LocationEntityType_ObjectID] = LocationEntities[i];
                                // LocationTypes and later location sections can reach this entity
                                // by its key.
                                ClassCreator.AllStaticObjects[LocationEntities[i].LocationEntityType_ObjectID] = LocationEntities[i];
                            }
                        }
                    }
    
                }
            }
    
            // LocationTypes hold clLocationType objects, the same type as DecorationLocations.
            // Both register under clLocationType_ObjectID.
            sub = sr.ReadObject("LocationTypes");
            // LocationTypes precede DecorationLocations, so a decoration entry can be just the
            // ObjectID of a location registered here.
            if (sub != null)
            {
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                LocationTypes = new List<clLocationType>(new clLocationType[count]);
                // Locations register index by index, so a location may name an earlier location of
                // this list by ID.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("LocationTypes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("LocationTypes[" + i + "].ObjectID");
                        // The cast to clLocationType throws InvalidCastException if the ID belongs
                        // to another type.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            LocationTypes[i] = (clLocationType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("LocationTypes[" + i + "]") || sub.Exists("LocationTypes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("LocationTypes[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            LocationTypes[i] = (clLocationType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            LocationTypes[i] = new clLocationType();
                            var fieldsScope = sub.ReadObject("LocationTypes[" + i + "]");
                            // A location's references to LocationEntities by ID can resolve, since
                            // that section comes just before.
                            LocationTypes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = LocationTypes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                LocationTypes[i].clLocationType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[LocationTypes[i].clLocationType_ObjectID] = LocationTypes[i];
                                // clLocationType_ObjectID keys both registries. A
                                // DecorationLocations entry with the same StaticObjectID later
                                // replaces this one.
                                ClassCreator.AllStaticObjects[LocationTypes[i].clLocationType_ObjectID] = LocationTypes[i];
                            }
                        }
                    }
    
                }
            }
    
            // Dwellings are stored as DwellingType objects.
            sub = sr.ReadObject("Dwellings");
            if (sub != null)
            {
                // A Count of 0 gives an empty Dwellings list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Dwellings = new List<DwellingType>(new DwellingType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered DwellingType as it is.
                    if (sub.Exists("Dwellings[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Dwellings[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Dwellings[i] = (DwellingType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Dwellings[" + i + "]") || sub.Exists("Dwellings[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Dwellings[" + i + "].Hash");
                        // A hash hit shares the dwelling built by an earlier index.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Dwellings[i] = (DwellingType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Dwellings[i] = new DwellingType();
                            var fieldsScope = sub.ReadObject("Dwellings[" + i + "]");
                            // Dwellings can name locations by ID, since both location-related
                            // sections above are registered.
                            Dwellings[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Dwellings[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Dwellings[i].DwellingType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Dwellings[i].DwellingType_ObjectID] = Dwellings[i];
                                // Both registries get the dwelling under DwellingType_ObjectID.
                                ClassCreator.AllStaticObjects[Dwellings[i].DwellingType_ObjectID] = Dwellings[i];
                            }
                        }
                    }
    
                }
            }
    
            // InterestPointTypes follow the same per-entry rules.
            sub = sr.ReadObject("InterestPointTypes");
            if (sub != null)
            {
                // With Count 3, only the indexes that have keys are filled, and the others stay
                // null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                InterestPointTypes = new List<InterestPointType>(new InterestPointType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The test for "InterestPointTypes[i].ObjectID" comes first and overrides any
                    // body at the same index.
                    if (sub.Exists("InterestPointTypes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("InterestPointTypes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            InterestPointTypes[i] = (InterestPointType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("InterestPointTypes[" + i + "]") || sub.Exists("InterestPointTypes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("InterestPointTypes[" + i + "].Hash");
                        // The cast to InterestPointType throws InvalidCastException on a hash
                        // cached by another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            InterestPointTypes[i] = (InterestPointType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            InterestPointTypes[i] = new InterestPointType();
                            var fieldsScope = sub.ReadObject("InterestPointTypes[" + i + "]");
                            // The interest point is read into the instance already stored in its
                            // slot.
                            InterestPointTypes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = InterestPointTypes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                InterestPointTypes[i].InterestPointType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[InterestPointTypes[i].InterestPointType_ObjectID] = InterestPointTypes[i];
                                // Registration lets DecorationLocations and later sections resolve
                                // it by ID.
                                ClassCreator.AllStaticObjects[InterestPointTypes[i].InterestPointType_ObjectID] = InterestPointTypes[i];
                            }
                        }
                    }
    
                }
            }
    
            // DecorationLocations reuse clLocationType. An entry may be only an ObjectID that
            // points at a location read in LocationTypes.
            sub = sr.ReadObject("DecorationLocations");
            if (sub != null)
            {
                // A Count of 0 gives an empty DecorationLocations list, while LocationTypes keeps
                // its own entries.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                DecorationLocations = new List<clLocationType>(new clLocationType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // Worked case: "DecorationLocations[0].ObjectID" = 88, where 88 was registered
                    // by LocationTypes, makes slot 0 the same clLocationType as in that list.
                    if (sub.Exists("DecorationLocations[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("DecorationLocations[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            DecorationLocations[i] = (clLocationType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("DecorationLocations[" + i + "]") || sub.Exists("DecorationLocations[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("DecorationLocations[" + i + "].Hash");
                        // A hash cached by a LocationTypes entry is reused here only if it lives
                        // in the same StringReader.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            DecorationLocations[i] = (clLocationType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            DecorationLocations[i] = new clLocationType();
                            var fieldsScope = sub.ReadObject("DecorationLocations[" + i + "]");
                            // A new decoration location can reference the dwellings and interest
                            // points read above by ID.
                            DecorationLocations[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = DecorationLocations[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                DecorationLocations[i].clLocationType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[DecorationLocations[i].clLocationType_ObjectID] = DecorationLocations[i];
                                // Same key space as LocationTypes: an equal StaticObjectID
                                // replaces that location in both registries.
                                ClassCreator.AllStaticObjects[DecorationLocations[i].clLocationType_ObjectID] = DecorationLocations[i];
                            }
                        }
                    }
    
                }
            }
    
            // AdventureDistribution holds RandomLocation objects. It is read after both location
            // lists, so their entries are reachable by ID.
            sub = sr.ReadObject("AdventureDistribution");
            if (sub != null)
            {
                // For Count 4 the list gets four slots, and unresolved indexes remain null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                AdventureDistribution = new List<RandomLocation>(new RandomLocation[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID branch returns the registered RandomLocation and reads nothing
                    // more for that index.
                    if (sub.Exists("AdventureDistribution[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("AdventureDistribution[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            AdventureDistribution[i] = (RandomLocation) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("AdventureDistribution[" + i + "]") || sub.Exists("AdventureDistribution[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("AdventureDistribution[" + i + "].Hash");
                        // The cast throws InvalidCastException if the cached object is not a
                        // RandomLocation.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            AdventureDistribution[i] = (RandomLocation) sub.StringReader.Objects[stringHash];
                        else
                        {
                            AdventureDistribution[i] = new RandomLocation();
                            var fieldsScope = sub.ReadObject("AdventureDistribution[" + i + "]");
                            // A distribution's references to clLocationType entries from either
                            // location list can resolve by ID.
                            AdventureDistribution[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = AdventureDistribution[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                AdventureDistribution[i].RandomLocation_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[AdventureDistribution[i].RandomLocation_ObjectID] = AdventureDistribution[i];
                                // Both registries receive it under RandomLocation_ObjectID.
                                ClassCreator.AllStaticObjects[AdventureDistribution[i].RandomLocation_ObjectID] = AdventureDistribution[i];
                            }
                        }
                    }
    
                }
            }
    
            // AdventureTypes are stored as MoralStoryType objects.
            sub = sr.ReadObject("AdventureTypes");
            if (sub != null)
            {
                // A Count of 0 gives an empty AdventureTypes list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                AdventureTypes = new List<MoralStoryType>(new MoralStoryType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered MoralStoryType and reads no body.
                    if (sub.Exists("AdventureTypes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("AdventureTypes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            AdventureTypes[i] = (MoralStoryType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("AdventureTypes[" + i + "]") || sub.Exists("AdventureTypes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("AdventureTypes[" + i + "].Hash");
                        // Two entries with the same non-zero hash share one MoralStoryType.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            AdventureTypes[i] = (MoralStoryType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            AdventureTypes[i] = new MoralStoryType();
                            var fieldsScope = sub.ReadObject("AdventureTypes[" + i + "]");
                            // Adventure types can reach the distribution entries above by ID.
                            AdventureTypes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = AdventureTypes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                AdventureTypes[i].MoralStoryType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[AdventureTypes[i].MoralStoryType_ObjectID] = AdventureTypes[i];
                                // MoralStoryType_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[AdventureTypes[i].MoralStoryType_ObjectID] = AdventureTypes[i];
                            }
                        }
                    }
    
                }
            }
    
            // LocationGroups hold clLocationGroup objects and are read after all location
            // sections.
            sub = sr.ReadObject("LocationGroups");
            if (sub != null)
            {
                // With Count 2 and only index 1 present, the list is [null, group].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                LocationGroups = new List<clLocationGroup>(new clLocationGroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "LocationGroups[i].ObjectID" is tested first for each index.
                    if (sub.Exists("LocationGroups[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("LocationGroups[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            LocationGroups[i] = (clLocationGroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("LocationGroups[" + i + "]") || sub.Exists("LocationGroups[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("LocationGroups[" + i + "].Hash");
                        // The cast to clLocationGroup throws InvalidCastException if the hash
                        // names another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            LocationGroups[i] = (clLocationGroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            LocationGroups[i] = new clLocationGroup();
                            var fieldsScope = sub.ReadObject("LocationGroups[" + i + "]");
                            // Groups can point by ID at entries from any location section above.
                            LocationGroups[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = LocationGroups[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                LocationGroups[i].clLocationGroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[LocationGroups[i].clLocationGroup_ObjectID] = LocationGroups[i];
                                // Both registries receive the group under
                                // clLocationGroup_ObjectID.
                                ClassCreator.AllStaticObjects[LocationGroups[i].clLocationGroup_ObjectID] = LocationGroups[i];
                            }
                        }
                    }
    
                }
            }
    
            // Creatures are read before spawn lists, families and realms, so those sections can
            // reach creatures by ObjectID.
            sub = sr.ReadObject("Creatures");
            if (sub != null)
            {
                // A Count of 0 empties Creatures, so spawn lists read later cannot find creatures
                // of this call by ID.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Creatures = new List<CreatureType>(new CreatureType[count]);
                // A creature can point by ID at earlier creatures in this list, never at later
                // ones.
                for (int i = 0; i < count; i++)
                {
    
                    if (sub.Exists("Creatures[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Creatures[" + i + "].ObjectID");
                        // The cast to CreatureType throws InvalidCastException if the ID is
                        // registered to another kind of object.
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Creatures[i] = (CreatureType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Creatures[" + i + "]") || sub.Exists("Creatures[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Creatures[" + i + "].Hash");
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Creatures[i] = (CreatureType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Creatures[i] = new CreatureType();
                            var fieldsScope = sub.ReadObject("Creatures[" + i + "]");
                            // The creature's references to items, traits or stats resolve only
                            // through earlier registration, because those sections are read later.
                            Creatures[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Creatures[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Creatures[i].CreatureType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Creatures[i].CreatureType_ObjectID] = Creatures[i];
                                // Registration makes the creature reachable from
                                // CreatureSpawnParties, SpawnRuleLists, CreatureFamilies and
                                // CreatureRealms.
                                ClassCreator.AllStaticObjects[Creatures[i].CreatureType_ObjectID] = Creatures[i];
                            }
                        }
                    }
    
                }
            }
    
            // CreatureSpawnParties hold ComplexSpawnRuleList objects. They are read before
            // SpawnRuleLists.
            sub = sr.ReadObject("CreatureSpawnParties");
            if (sub != null)
            {
                // With Count 3 and index 1 holding only an unknown ID, slot 1 stays null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                CreatureSpawnParties = new List<ComplexSpawnRuleList>(new ComplexSpawnRuleList[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered ComplexSpawnRuleList unchanged.
                    if (sub.Exists("CreatureSpawnParties[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("CreatureSpawnParties[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            CreatureSpawnParties[i] = (ComplexSpawnRuleList) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("CreatureSpawnParties[" + i + "]") || sub.Exists("CreatureSpawnParties[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("CreatureSpawnParties[" + i + "].Hash");
                        // A hash hit reuses the spawn party built by an earlier index.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            CreatureSpawnParties[i] = (ComplexSpawnRuleList) sub.StringReader.Objects[stringHash];
                        else
                        {
                            CreatureSpawnParties[i] = new ComplexSpawnRuleList();
                            var fieldsScope = sub.ReadObject("CreatureSpawnParties[" + i + "]");
                            // A party's creature references by ID can resolve, since Creatures was
                            // just read.
                            CreatureSpawnParties[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = CreatureSpawnParties[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID] = CreatureSpawnParties[i];
                                // Both registries get the party under
                                // ComplexSpawnRuleList_ObjectID.
                                ClassCreator.AllStaticObjects[CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID] = CreatureSpawnParties[i];
                            }
                        }
                    }
    
                }
            }
    
            // SpawnRuleLists follow the same per-entry rules.
            sub = sr.ReadObject("SpawnRuleLists");
            if (sub != null)
            {
                // A Count of 0 gives an empty SpawnRuleLists list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                SpawnRuleLists = new List<SpawnRuleList>(new SpawnRuleList[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID branch skips both the hash cache and the body.
                    if (sub.Exists("SpawnRuleLists[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("SpawnRuleLists[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            SpawnRuleLists[i] = (SpawnRuleList) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("SpawnRuleLists[" + i + "]") || sub.Exists("SpawnRuleLists[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("SpawnRuleLists[" + i + "].Hash");
                        // The cast to SpawnRuleList throws InvalidCastException on a foreign
                        // cached object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            SpawnRuleLists[i] = (SpawnRuleList) sub.StringReader.Objects[stringHash];
                        else
                        {
                            SpawnRuleLists[i] = new SpawnRuleList();
                            var fieldsScope = sub.ReadObject("SpawnRuleLists[" + i + "]");
                            // Spawn rule lists can reach the spawn parties just above by ID.
                            SpawnRuleLists[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = SpawnRuleLists[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                SpawnRuleLists[i].SpawnRuleList_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[SpawnRuleLists[i].SpawnRuleList_ObjectID] = SpawnRuleLists[i];
                                // SpawnRuleList_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[SpawnRuleLists[i].SpawnRuleList_ObjectID] = SpawnRuleLists[i];
                            }
                        }
                    }
    
                }
            }
    
            // CreatureFamilies are read after Creatures.
            sub = sr.ReadObject("CreatureFamilies");
            if (sub != null)
            {
                // For Count 2 with both indexes inline, the list holds two newly read families
                // unless they share a hash.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                CreatureFamilies = new List<CreatureFamily>(new CreatureFamily[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered CreatureFamily.
                    if (sub.Exists("CreatureFamilies[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("CreatureFamilies[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            CreatureFamilies[i] = (CreatureFamily) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("CreatureFamilies[" + i + "]") || sub.Exists("CreatureFamilies[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("CreatureFamilies[" + i + "].Hash");
                        // Cached families are reused without rereading their fields.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            CreatureFamilies[i] = (CreatureFamily) sub.StringReader.Objects[stringHash];
                        else
                        {
                            CreatureFamilies[i] = new CreatureFamily();
                            var fieldsScope = sub.ReadObject("CreatureFamilies[" + i + "]");
                            // A family's references to creatures by ID can resolve.
                            CreatureFamilies[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = CreatureFamilies[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                CreatureFamilies[i].CreatureFamily_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[CreatureFamilies[i].CreatureFamily_ObjectID] = CreatureFamilies[i];
                                // Both registries get the family under CreatureFamily_ObjectID.
                                ClassCreator.AllStaticObjects[CreatureFamilies[i].CreatureFamily_ObjectID] = CreatureFamilies[i];
                            }
                        }
                    }
    
                }
            }
    
            // CreatureRealms follow the same per-entry rules.
            sub = sr.ReadObject("CreatureRealms");
            if (sub != null)
            {
                // A Count of 0 gives an empty CreatureRealms list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                CreatureRealms = new List<CreatureRealm>(new CreatureRealm[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The test uses "CreatureRealms[i].ObjectID" for each index in turn.
                    if (sub.Exists("CreatureRealms[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("CreatureRealms[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            CreatureRealms[i] = (CreatureRealm) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("CreatureRealms[" + i + "]") || sub.Exists("CreatureRealms[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("CreatureRealms[" + i + "].Hash");
                        // The cast to CreatureRealm throws InvalidCastException if the hash was
                        // cached by another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            CreatureRealms[i] = (CreatureRealm) sub.StringReader.Objects[stringHash];
                        else
                        {
                            CreatureRealms[i] = new CreatureRealm();
                            var fieldsScope = sub.ReadObject("CreatureRealms[" + i + "]");
                            // Realms can reach creatures and families by ID, since both sections
                            // precede this one.
                            CreatureRealms[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = CreatureRealms[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                CreatureRealms[i].CreatureRealm_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[CreatureRealms[i].CreatureRealm_ObjectID] = CreatureRealms[i];
                                // Both registries receive the realm under CreatureRealm_ObjectID.
                                ClassCreator.AllStaticObjects[CreatureRealms[i].CreatureRealm_ObjectID] = CreatureRealms[i];
                            }
                        }
                    }
    
                }
            }
    
            // CampaignMaps follow the same per-entry rules.
            sub = sr.ReadObject("CampaignMaps");
            if (sub != null)
            {
                // With Count 3 the map list has three slots, and maps not found stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                CampaignMaps = new List<CampaignMap>(new CampaignMap[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // A map reached by ID is the registered instance, not a newly read one.
                    if (sub.Exists("CampaignMaps[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("CampaignMaps[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            CampaignMaps[i] = (CampaignMap) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("CampaignMaps[" + i + "]") || sub.Exists("CampaignMaps[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("CampaignMaps[" + i + "].Hash");
                        // A hash hit reuses the map built by an earlier index.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            CampaignMaps[i] = (CampaignMap) sub.StringReader.Objects[stringHash];
                        else
                        {
                            CampaignMaps[i] = new CampaignMap();
                            var fieldsScope = sub.ReadObject("CampaignMaps[" + i + "]");
                            // A map's references resolve against everything registered so far,
                            // from Rooms through CreatureRealms.
                            CampaignMaps[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = CampaignMaps[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                CampaignMaps[i].CampaignMap_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[CampaignMaps[i].CampaignMap_ObjectID] = CampaignMaps[i];
                                // CampaignMap_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[CampaignMaps[i].CampaignMap_ObjectID] = CampaignMaps[i];
                            }
                        }
                    }
    
                }
            }
    
            // CampaignLoreObjects hold CampaignLore objects.
            sub = sr.ReadObject("CampaignLoreObjects");
            if (sub != null)
            {
                // A Count of 0 gives an empty lore list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                CampaignLoreObjects = new List<CampaignLore>(new CampaignLore[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares registered CampaignLore and reads no body.
                    if (sub.Exists("CampaignLoreObjects[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("CampaignLoreObjects[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            CampaignLoreObjects[i] = (CampaignLore) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("CampaignLoreObjects[" + i + "]") || sub.Exists("CampaignLoreObjects[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("CampaignLoreObjects[" + i + "].Hash");
                        // The cast to CampaignLore throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            CampaignLoreObjects[i] = (CampaignLore) sub.StringReader.Objects[stringHash];
                        else
                        {
                            CampaignLoreObjects[i] = new CampaignLore();
                            var fieldsScope = sub.ReadObject("CampaignLoreObjects[" + i + "]");
                            // Lore read here can reach campaign maps by ID.
                            CampaignLoreObjects[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = CampaignLoreObjects[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                CampaignLoreObjects[i].CampaignLore_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[CampaignLoreObjects[i].CampaignLore_ObjectID] = CampaignLoreObjects[i];
                                // Both registries receive the lore under CampaignLore_ObjectID.
                                ClassCreator.AllStaticObjects[CampaignLoreObjects[i].CampaignLore_ObjectID] = CampaignLoreObjects[i];
                            }
                        }
                    }
    
                }
            }
    
            // HexEffects are stored as HexEffectType objects.
            sub = sr.ReadObject("HexEffects");
            if (sub != null)
            {
                // With Count 2 and neither index present, HexEffects becomes [null, null].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                HexEffects = new List<HexEffectType>(new HexEffectType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID test comes first and blocks the body for that index.
                    if (sub.Exists("HexEffects[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("HexEffects[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            HexEffects[i] = (HexEffectType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("HexEffects[" + i + "]") || sub.Exists("HexEffects[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("HexEffects[" + i + "].Hash");
                        // Cached hex effects are reused without another Deserialize.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            HexEffects[i] = (HexEffectType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            HexEffects[i] = new HexEffectType();
                            var fieldsScope = sub.ReadObject("HexEffects[" + i + "]");
                            // The effect is filled in place in HexEffects[i].
                            HexEffects[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = HexEffects[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                HexEffects[i].HexEffectType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[HexEffects[i].HexEffectType_ObjectID] = HexEffects[i];
                                // HexEffectType_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[HexEffects[i].HexEffectType_ObjectID] = HexEffects[i];
                            }
                        }
                    }
    
                }
            }
    
            // Areas hold AreaType objects from the Procedural_Generation.Area namespace imported
            // above.
            sub = sr.ReadObject("Areas");
            if (sub != null)
            {
                // A Count of 0 gives an empty Areas list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Areas = new List<AreaType>(new AreaType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered AreaType.
                    if (sub.Exists("Areas[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Areas[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Areas[i] = (AreaType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Areas[" + i + "]") || sub.Exists("Areas[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Areas[" + i + "].Hash");
                        // The cast to AreaType throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Areas[i] = (AreaType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Areas[i] = new AreaType();
                            var fieldsScope = sub.ReadObject("Areas[" + i + "]");
                            // Areas can reach hex effects by ID, since that section precedes this
                            // one.
                            Areas[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Areas[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Areas[i].AreaType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Areas[i].AreaType_ObjectID] = Areas[i];
                                // Both registries receive the area under AreaType_ObjectID.
                                ClassCreator.AllStaticObjects[Areas[i].AreaType_ObjectID] = Areas[i];
                            }
                        }
                    }
    
                }
            }
    
            // Dangers are stored as DangerType objects.
            sub = sr.ReadObject("Dangers");
            if (sub != null)
            {
                // For Count 3, indexes without keys remain null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Dangers = new List<DangerType>(new DangerType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID branch reads nothing else for that index.
                    if (sub.Exists("Dangers[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Dangers[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Dangers[i] = (DangerType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Dangers[" + i + "]") || sub.Exists("Dangers[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Dangers[" + i + "].Hash");
                        // A hash hit shares the danger built by an earlier index.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Dangers[i] = (DangerType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Dangers[i] = new DangerType();
                            var fieldsScope = sub.ReadObject("Dangers[" + i + "]");
                            // Dangers can reach areas by ID.
                            Dangers[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Dangers[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Dangers[i].DangerType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Dangers[i].DangerType_ObjectID] = Dangers[i];
                                // DangerType_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Dangers[i].DangerType_ObjectID] = Dangers[i];
                            }
                        }
                    }
    
                }
            }
    
            // Biomes hold clBiomeType objects.
            sub = sr.ReadObject("Biomes");
            if (sub != null)
            {
                // A Count of 0 gives an empty Biomes list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Biomes = new List<clBiomeType>(new clBiomeType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered clBiomeType unchanged.
                    if (sub.Exists("Biomes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Biomes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Biomes[i] = (clBiomeType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Biomes[" + i + "]") || sub.Exists("Biomes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Biomes[" + i + "].Hash");
                        // The cast to clBiomeType throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Biomes[i] = (clBiomeType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Biomes[i] = new clBiomeType();
                            var fieldsScope = sub.ReadObject("Biomes[" + i + "]");
                            // Biomes can reach areas and dangers by ID.
                            Biomes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Biomes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Biomes[i].clBiomeType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Biomes[i].clBiomeType_ObjectID] = Biomes[i];
                                // Both registries receive the biome under clBiomeType_ObjectID.
                                ClassCreator.AllStaticObjects[Biomes[i].clBiomeType_ObjectID] = Biomes[i];
                            }
                        }
                    }
    
                }
            }
    
            // Seasons follow the same per-entry rules.
            sub = sr.ReadObject("Seasons");
            if (sub != null)
            {
                // With Count 4 the season list has four slots, with nulls wherever nothing
                // resolves.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Seasons = new List<Season>(new Season[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered Season.
                    if (sub.Exists("Seasons[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Seasons[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Seasons[i] = (Season) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Seasons[" + i + "]") || sub.Exists("Seasons[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Seasons[" + i + "].Hash");
                        // Cached seasons are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Seasons[i] = (Season) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Seasons[i] = new Season();
                            var fieldsScope = sub.ReadObject("Seasons[" + i + "]");
                            // Seasons can reach biomes by ID.
                            Seasons[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Seasons[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Seasons[i].Season_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Seasons[i].Season_ObjectID] = Seasons[i];
                                // Season_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Seasons[i].Season_ObjectID] = Seasons[i];
                            }
                        }
                    }
    
                }
            }
    
            // MapTriggers are stored as MapTriggerType objects.
            sub = sr.ReadObject("MapTriggers");
            if (sub != null)
            {
                // A Count of 0 gives an empty MapTriggers list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                MapTriggers = new List<MapTriggerType>(new MapTriggerType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "MapTriggers[i].ObjectID" is tested first for each index.
                    if (sub.Exists("MapTriggers[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("MapTriggers[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            MapTriggers[i] = (MapTriggerType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("MapTriggers[" + i + "]") || sub.Exists("MapTriggers[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("MapTriggers[" + i + "].Hash");
                        // The cast to MapTriggerType throws InvalidCastException on a foreign
                        // cached object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            MapTriggers[i] = (MapTriggerType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            MapTriggers[i] = new MapTriggerType();
                            var fieldsScope = sub.ReadObject("MapTriggers[" + i + "]");
                            // The trigger is filled in place before it is cached or registered.
                            MapTriggers[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = MapTriggers[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                MapTriggers[i].MapTriggerType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[MapTriggers[i].MapTriggerType_ObjectID] = MapTriggers[i];
                                // Both registries receive the trigger under
                                // MapTriggerType_ObjectID.
                                ClassCreator.AllStaticObjects[MapTriggers[i].MapTriggerType_ObjectID] = MapTriggers[i];
                            }
                        }
                    }
    
                }
            }
    
            // MapModifications follow the same per-entry rules.
            sub = sr.ReadObject("MapModifications");
            if (sub != null)
            {
                // For Count 2 with one unresolved index, one slot stays null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                MapModifications = new List<MapModification>(new MapModification[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered MapModification.
                    if (sub.Exists("MapModifications[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("MapModifications[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            MapModifications[i] = (MapModification) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("MapModifications[" + i + "]") || sub.Exists("MapModifications[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("MapModifications[" + i + "].Hash");
                        // A hash hit reuses the modification built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            MapModifications[i] = (MapModification) sub.StringReader.Objects[stringHash];
                        else
                        {
                            MapModifications[i] = new MapModification();
                            var fieldsScope = sub.ReadObject("MapModifications[" + i + "]");
                            // Modifications can reach map triggers by ID.
                            MapModifications[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = MapModifications[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                MapModifications[i].MapModification_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[MapModifications[i].MapModification_ObjectID] = MapModifications[i];
                                // MapModification_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[MapModifications[i].MapModification_ObjectID] = MapModifications[i];
                            }
                        }
                    }
    
                }
            }
    
            // Cutscenes follow the same per-entry rules.
            sub = sr.ReadObject("Cutscenes");
            if (sub != null)
            {
                // A Count of 0 gives an empty Cutscenes list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Cutscenes = new List<Cutscene>(new Cutscene[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID branch reads no body or hash for that index.
                    if (sub.Exists("Cutscenes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Cutscenes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Cutscenes[i] = (Cutscene) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Cutscenes[" + i + "]") || sub.Exists("Cutscenes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Cutscenes[" + i + "].Hash");
                        // The cast to Cutscene throws InvalidCastException if the hash was cached
                        // by another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Cutscenes[i] = (Cutscene) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Cutscenes[i] = new Cutscene();
                            var fieldsScope = sub.ReadObject("Cutscenes[" + i + "]");
                            // A cutscene's references to characters or lines resolve only through
                            // earlier registration, because those sections are read later.
                            Cutscenes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Cutscenes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Cutscenes[i].Cutscene_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Cutscenes[i].Cutscene_ObjectID] = Cutscenes[i];
                                // Both registries receive the cutscene under Cutscene_ObjectID.
                                ClassCreator.AllStaticObjects[Cutscenes[i].Cutscene_ObjectID] = Cutscenes[i];
                            }
                        }
                    }
    
                }
            }
    
            // The property and the element type are both named Music. Inside new List<Music> the
            // name refers to the type.
            sub = sr.ReadObject("Music");
            if (sub != null)
            {
                // With Count 3 the Music list has three slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Music = new List<Music>(new Music[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered Music object.
                    if (sub.Exists("Music[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Music[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Music[i] = (Music) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Music[" + i + "]") || sub.Exists("Music[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Music[" + i + "].Hash");
                        // Cached music entries are reused without another Deserialize.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Music[i] = (Music) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Music[i] = new Music();
                            var fieldsScope = sub.ReadObject("Music[" + i + "]");
                            // The music entry is filled in place in its slot.
                            Music[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Music[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Music[i].Music_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Music[i].Music_ObjectID] = Music[i];
                                // Music_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Music[i].Music_ObjectID] = Music[i];
                            }
                        }
                    }
    
                }
            }
    
            // LootTables are read before Items. A table that names items by ObjectID resolves them
            // only if they were registered before this call.
            sub = sr.ReadObject("LootTables");
            if (sub != null)
            {
                // A Count of 0 gives an empty LootTables list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                LootTables = new List<LootTable>(new LootTable[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered LootTable unchanged.
                    if (sub.Exists("LootTables[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("LootTables[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            LootTables[i] = (LootTable) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("LootTables[" + i + "]") || sub.Exists("LootTables[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("LootTables[" + i + "].Hash");
                        // The cast to LootTable throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            LootTables[i] = (LootTable) sub.StringReader.Objects[stringHash];
                        else
                        {
                            LootTables[i] = new LootTable();
                            var fieldsScope = sub.ReadObject("LootTables[" + i + "]");
                            // Items of this call are not registered yet when a table is read here.
                            LootTables[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = LootTables[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                LootTables[i].LootTable_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[LootTables[i].LootTable_ObjectID] = LootTables[i];
                                // Both registries receive the table under LootTable_ObjectID.
                                ClassCreator.AllStaticObjects[LootTables[i].LootTable_ObjectID] = LootTables[i];
                            }
                        }
                    }
    
                }
            }
    
            // Items hold clItemType objects and are read before ItemGroups and Food.
            sub = sr.ReadObject("Items");
            if (sub != null)
            {
                // For Count 5 the item list has five slots, and unresolved ones stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Items = new List<clItemType>(new clItemType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An item reached by ID is the registered instance.
                    if (sub.Exists("Items[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Items[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Items[i] = (clItemType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Items[" + i + "]") || sub.Exists("Items[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Items[" + i + "].Hash");
                        // A hash hit shares the item built by an earlier index.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Items[i] = (clItemType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Items[i] = new clItemType();
                            var fieldsScope = sub.ReadObject("Items[" + i + "]");
                            // Items can reach loot tables by ID, since that section precedes this
                            // one.
                            Items[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Items[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Items[i].clItemType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Items[i].clItemType_ObjectID] = Items[i];
                                // clItemType_ObjectID keys both registries, so ItemGroups and Food
                                // can resolve the item.
                                ClassCreator.AllStaticObjects[Items[i].clItemType_ObjectID] = Items[i];
                            }
                        }
                    }
    
                }
            }
    
            // ItemGroups are read after Items, so item references by ObjectID can resolve.
            sub = sr.ReadObject("ItemGroups");
            if (sub != null)
            {
                // A Count of 0 gives an empty ItemGroups list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                ItemGroups = new List<clItemGroup>(new clItemGroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID test comes first for each index.
                    if (sub.Exists("ItemGroups[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ItemGroups[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ItemGroups[i] = (clItemGroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ItemGroups[" + i + "]") || sub.Exists("ItemGroups[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ItemGroups[" + i + "].Hash");
                        // The cast to clItemGroup throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ItemGroups[i] = (clItemGroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ItemGroups[i] = new clItemGroup();
                            var fieldsScope = sub.ReadObject("ItemGroups[" + i + "]");
                            // A group can reach items of this call by ID.
                            ItemGroups[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ItemGroups[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                ItemGroups[i].clItemGroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ItemGroups[i].clItemGroup_ObjectID] = ItemGroups[i];
                                // Both registries receive the group under clItemGroup_ObjectID.
                                ClassCreator.AllStaticObjects[ItemGroups[i].clItemGroup_ObjectID] = ItemGroups[i];
                            }
                        }
                    }
    
                }
            }
    
            // Food holds FoodType objects.
            sub = sr.ReadObject("Food");
            if (sub != null)
            {
                // With Count 2 and both entries inline, Food holds two new FoodType objects unless
                // they share a hash.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Food = new List<FoodType>(new FoodType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered FoodType.
                    if (sub.Exists("Food[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Food[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Food[i] = (FoodType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Food[" + i + "]") || sub.Exists("Food[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Food[" + i + "].Hash");
                        // Cached food entries are reused as first read.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Food[i] = (FoodType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Food[i] = new FoodType();
                            var fieldsScope = sub.ReadObject("Food[" + i + "]");
                            // Food can reach items and item groups by ID.
                            Food[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Food[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Food[i].FoodType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Food[i].FoodType_ObjectID] = Food[i];
                                // FoodType_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Food[i].FoodType_ObjectID] = Food[i];
                            }
                        }
                    }
    
                }
            }
    
            // UniqueCharacters hold CharacterID objects.
            sub = sr.ReadObject("UniqueCharacters");
            if (sub != null)
            {
                // A Count of 0 gives an empty UniqueCharacters list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                UniqueCharacters = new List<CharacterID>(new CharacterID[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered CharacterID unchanged.
                    if (sub.Exists("UniqueCharacters[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("UniqueCharacters[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            UniqueCharacters[i] = (CharacterID) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("UniqueCharacters[" + i + "]") || sub.Exists("UniqueCharacters[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("UniqueCharacters[" + i + "].Hash");
                        // The cast to CharacterID throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            UniqueCharacters[i] = (CharacterID) sub.StringReader.Objects[stringHash];
                        else
                        {
                            UniqueCharacters[i] = new CharacterID();
                            var fieldsScope = sub.ReadObject("UniqueCharacters[" + i + "]");
                            // A character's references to face or trait data resolve only through
                            // earlier registration, because those sections are read later.
                            UniqueCharacters[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = UniqueCharacters[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                UniqueCharacters[i].CharacterID_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[UniqueCharacters[i].CharacterID_ObjectID] = UniqueCharacters[i];
                                // Both registries receive the character under
                                // CharacterID_ObjectID.
                                ClassCreator.AllStaticObjects[UniqueCharacters[i].CharacterID_ObjectID] = UniqueCharacters[i];
                            }
                        }
                    }
    
                }
            }
    
            // FaceSubgroups are read before FaceParts and FaceGroups.
            sub = sr.ReadObject("FaceSubgroups");
            if (sub != null)
            {
                // For Count 3, indexes without keys stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                FaceSubgroups = new List<clFaceSubgroup>(new clFaceSubgroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered clFaceSubgroup.
                    if (sub.Exists("FaceSubgroups[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("FaceSubgroups[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            FaceSubgroups[i] = (clFaceSubgroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("FaceSubgroups[" + i + "]") || sub.Exists("FaceSubgroups[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("FaceSubgroups[" + i + "].Hash");
                        // A hash hit reuses the subgroup built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            FaceSubgroups[i] = (clFaceSubgroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            FaceSubgroups[i] = new clFaceSubgroup();
                            var fieldsScope = sub.ReadObject("FaceSubgroups[" + i + "]");
                            // The subgroup is filled in place before it is registered.
                            FaceSubgroups[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = FaceSubgroups[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                FaceSubgroups[i].clFaceSubgroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[FaceSubgroups[i].clFaceSubgroup_ObjectID] = FaceSubgroups[i];
                                // clFaceSubgroup_ObjectID keys both registries, so FaceParts and
                                // FaceGroups can resolve it.
                                ClassCreator.AllStaticObjects[FaceSubgroups[i].clFaceSubgroup_ObjectID] = FaceSubgroups[i];
                            }
                        }
                    }
    
                }
            }
    
            // FaceParts hold clFacePart objects.
            sub = sr.ReadObject("FaceParts");
            if (sub != null)
            {
                // A Count of 0 gives an empty FaceParts list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                FaceParts = new List<clFacePart>(new clFacePart[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "FaceParts[i].ObjectID" is tested first.
                    if (sub.Exists("FaceParts[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("FaceParts[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            FaceParts[i] = (clFacePart) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("FaceParts[" + i + "]") || sub.Exists("FaceParts[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("FaceParts[" + i + "].Hash");
                        // The cast to clFacePart throws InvalidCastException if the hash was
                        // cached by another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            FaceParts[i] = (clFacePart) sub.StringReader.Objects[stringHash];
                        else
                        {
                            FaceParts[i] = new clFacePart();
                            var fieldsScope = sub.ReadObject("FaceParts[" + i + "]");
                            // Parts can reach subgroups by ID.
                            FaceParts[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = FaceParts[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                FaceParts[i].clFacePart_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[FaceParts[i].clFacePart_ObjectID] = FaceParts[i];
                                // Both registries receive the part under clFacePart_ObjectID.
                                ClassCreator.AllStaticObjects[FaceParts[i].clFacePart_ObjectID] = FaceParts[i];
                            }
                        }
                    }
    
                }
            }
    
            // FaceGroups are read after subgroups and parts, so both are reachable by ID.
            sub = sr.ReadObject("FaceGroups");
            if (sub != null)
            {
                // With Count 2 and only index 0 present, FaceGroups is [group, null].
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                FaceGroups = new List<clFaceGroup>(new clFaceGroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered clFaceGroup.
                    if (sub.Exists("FaceGroups[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("FaceGroups[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            FaceGroups[i] = (clFaceGroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("FaceGroups[" + i + "]") || sub.Exists("FaceGroups[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("FaceGroups[" + i + "].Hash");
                        // Cached groups are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            FaceGroups[i] = (clFaceGroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            FaceGroups[i] = new clFaceGroup();
                            var fieldsScope = sub.ReadObject("FaceGroups[" + i + "]");
                            // Groups can reach both subgroups and parts by ID.
                            FaceGroups[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = FaceGroups[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                FaceGroups[i].clFaceGroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[FaceGroups[i].clFaceGroup_ObjectID] = FaceGroups[i];
                                // clFaceGroup_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[FaceGroups[i].clFaceGroup_ObjectID] = FaceGroups[i];
                            }
                        }
                    }
    
                }
            }
    
            // FaceChanges follow the same per-entry rules.
            sub = sr.ReadObject("FaceChanges");
            if (sub != null)
            {
                // A Count of 0 gives an empty FaceChanges list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                FaceChanges = new List<FaceChange>(new FaceChange[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID branch reads nothing else for that index.
                    if (sub.Exists("FaceChanges[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("FaceChanges[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            FaceChanges[i] = (FaceChange) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("FaceChanges[" + i + "]") || sub.Exists("FaceChanges[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("FaceChanges[" + i + "].Hash");
                        // The cast to FaceChange throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            FaceChanges[i] = (FaceChange) sub.StringReader.Objects[stringHash];
                        else
                        {
                            FaceChanges[i] = new FaceChange();
                            var fieldsScope = sub.ReadObject("FaceChanges[" + i + "]");
                            // Face changes can reach all three face sections by ID.
                            FaceChanges[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = FaceChanges[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                FaceChanges[i].FaceChange_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[FaceChanges[i].FaceChange_ObjectID] = FaceChanges[i];
                                // FaceChange_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[FaceChanges[i].FaceChange_ObjectID] = FaceChanges[i];
                            }
                        }
                    }
    
                }
            }
    
            // CharacterNames hold clCharacterName objects.
            sub = sr.ReadObject("CharacterNames");
            if (sub != null)
            {
                // For Count 4 the name list has four slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                CharacterNames = new List<clCharacterName>(new clCharacterName[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered clCharacterName.
                    if (sub.Exists("CharacterNames[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("CharacterNames[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            CharacterNames[i] = (clCharacterName) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("CharacterNames[" + i + "]") || sub.Exists("CharacterNames[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("CharacterNames[" + i + "].Hash");
                        // A hash hit reuses the name built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            CharacterNames[i] = (clCharacterName) sub.StringReader.Objects[stringHash];
                        else
                        {
                            CharacterNames[i] = new clCharacterName();
                            var fieldsScope = sub.ReadObject("CharacterNames[" + i + "]");
                            // The name is filled in place in CharacterNames[i].
                            CharacterNames[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = CharacterNames[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                CharacterNames[i].clCharacterName_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[CharacterNames[i].clCharacterName_ObjectID] = CharacterNames[i];
                                // Both registries receive the name under clCharacterName_ObjectID.
                                ClassCreator.AllStaticObjects[CharacterNames[i].clCharacterName_ObjectID] = CharacterNames[i];
                            }
                        }
                    }
    
                }
            }
    
            // Stats are stored as StatType objects.
            sub = sr.ReadObject("Stats");
            if (sub != null)
            {
                // A Count of 0 gives an empty Stats list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Stats = new List<StatType>(new StatType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered StatType unchanged.
                    if (sub.Exists("Stats[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Stats[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Stats[i] = (StatType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Stats[" + i + "]") || sub.Exists("Stats[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Stats[" + i + "].Hash");
                        // The cast to StatType throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Stats[i] = (StatType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Stats[i] = new StatType();
                            var fieldsScope = sub.ReadObject("Stats[" + i + "]");
                            // Stats read here are registered before NewCharacters and the trait
                            // sections.
                            Stats[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Stats[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Stats[i].StatType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Stats[i].StatType_ObjectID] = Stats[i];
                                // StatType_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Stats[i].StatType_ObjectID] = Stats[i];
                            }
                        }
                    }
    
                }
            }
    
            // NewCharacters are read after Stats and the face sections.
            sub = sr.ReadObject("NewCharacters");
            if (sub != null)
            {
                // With Count 3, unresolved indexes stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                NewCharacters = new List<NewCharacter>(new NewCharacter[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered NewCharacter.
                    if (sub.Exists("NewCharacters[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("NewCharacters[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            NewCharacters[i] = (NewCharacter) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("NewCharacters[" + i + "]") || sub.Exists("NewCharacters[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("NewCharacters[" + i + "].Hash");
                        // Cached new characters are reused as first read.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            NewCharacters[i] = (NewCharacter) sub.StringReader.Objects[stringHash];
                        else
                        {
                            NewCharacters[i] = new NewCharacter();
                            var fieldsScope = sub.ReadObject("NewCharacters[" + i + "]");
                            // A new character can reach stats, face data and names by ID, but
                            // traits only through earlier registration.
                            NewCharacters[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = NewCharacters[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                NewCharacters[i].NewCharacter_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[NewCharacters[i].NewCharacter_ObjectID] = NewCharacters[i];
                                // Both registries receive it under NewCharacter_ObjectID.
                                ClassCreator.AllStaticObjects[NewCharacters[i].NewCharacter_ObjectID] = NewCharacters[i];
                            }
                        }
                    }
    
                }
            }
    
            // TraitRolls are read before every trait list. Trait references in a roll by ObjectID
            // need those traits registered before this call.
            sub = sr.ReadObject("TraitRolls");
            if (sub != null)
            {
                // A Count of 0 gives an empty TraitRolls list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                TraitRolls = new List<TraitRoll>(new TraitRoll[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID test comes first for each index.
                    if (sub.Exists("TraitRolls[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("TraitRolls[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            TraitRolls[i] = (TraitRoll) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("TraitRolls[" + i + "]") || sub.Exists("TraitRolls[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("TraitRolls[" + i + "].Hash");
                        // The cast to TraitRoll throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            TraitRolls[i] = (TraitRoll) sub.StringReader.Objects[stringHash];
                        else
                        {
                            TraitRolls[i] = new TraitRoll();
                            var fieldsScope = sub.ReadObject("TraitRolls[" + i + "]");
                            // The roll is filled in place in its slot.
                            TraitRolls[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = TraitRolls[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                TraitRolls[i].TraitRoll_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[TraitRolls[i].TraitRoll_ObjectID] = TraitRolls[i];
                                // TraitRoll_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[TraitRolls[i].TraitRoll_ObjectID] = TraitRolls[i];
                            }
                        }
                    }
    
                }
            }
    
            // Injuries hold InjuryTrait objects, registered under their own InjuryTrait_ObjectID.
            sub = sr.ReadObject("Injuries");
            if (sub != null)
            {
                // For Count 2, an index without keys stays null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Injuries = new List<InjuryTrait>(new InjuryTrait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered InjuryTrait.
                    if (sub.Exists("Injuries[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Injuries[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Injuries[i] = (InjuryTrait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Injuries[" + i + "]") || sub.Exists("Injuries[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Injuries[" + i + "].Hash");
                        // A hash hit reuses the injury built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Injuries[i] = (InjuryTrait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Injuries[i] = new InjuryTrait();
                            var fieldsScope = sub.ReadObject("Injuries[" + i + "]");
                            // Injuries can reach trait rolls by ID.
                            Injuries[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Injuries[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Injuries[i].InjuryTrait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Injuries[i].InjuryTrait_ObjectID] = Injuries[i];
                                // Both registries receive the injury under InjuryTrait_ObjectID.
                                ClassCreator.AllStaticObjects[Injuries[i].InjuryTrait_ObjectID] = Injuries[i];
                            }
                        }
                    }
    
                }
            }
    
            // DiseaseTraits follow the same per-entry rules.
            sub = sr.ReadObject("DiseaseTraits");
            if (sub != null)
            {
                // A Count of 0 gives an empty DiseaseTraits list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                DiseaseTraits = new List<DiseaseTrait>(new DiseaseTrait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry takes the registered DiseaseTrait unchanged.
                    if (sub.Exists("DiseaseTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("DiseaseTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            DiseaseTraits[i] = (DiseaseTrait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("DiseaseTraits[" + i + "]") || sub.Exists("DiseaseTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("DiseaseTraits[" + i + "].Hash");
                        // The cast to DiseaseTrait throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            DiseaseTraits[i] = (DiseaseTrait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            DiseaseTraits[i] = new DiseaseTrait();
                            var fieldsScope = sub.ReadObject("DiseaseTraits[" + i + "]");
                            // The disease is filled in place before it is cached.
                            DiseaseTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = DiseaseTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                DiseaseTraits[i].DiseaseTrait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[DiseaseTraits[i].DiseaseTrait_ObjectID] = DiseaseTraits[i];
                                // DiseaseTrait_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[DiseaseTraits[i].DiseaseTrait_ObjectID] = DiseaseTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // TraitProgression holds ProgressionGroup objects.
            sub = sr.ReadObject("TraitProgression");
            if (sub != null)
            {
                // With Count 3 the progression list has three slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                TraitProgression = new List<ProgressionGroup>(new ProgressionGroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "TraitProgression[i].ObjectID" is tested first.
                    if (sub.Exists("TraitProgression[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("TraitProgression[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            TraitProgression[i] = (ProgressionGroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("TraitProgression[" + i + "]") || sub.Exists("TraitProgression[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("TraitProgression[" + i + "].Hash");
                        // Cached progression groups are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            TraitProgression[i] = (ProgressionGroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            TraitProgression[i] = new ProgressionGroup();
                            var fieldsScope = sub.ReadObject("TraitProgression[" + i + "]");
                            // A progression group can reach injuries and diseases by ID.
                            TraitProgression[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = TraitProgression[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                TraitProgression[i].ProgressionGroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[TraitProgression[i].ProgressionGroup_ObjectID] = TraitProgression[i];
                                // Both registries receive it under ProgressionGroup_ObjectID.
                                ClassCreator.AllStaticObjects[TraitProgression[i].ProgressionGroup_ObjectID] = TraitProgression[i];
                            }
                        }
                    }
    
                }
            }
    
            // Conditions hold plain Trait objects, the same type as PersonalTraits and FakeTraits.
            // All three register under Trait_ObjectID.
            sub = sr.ReadObject("Conditions");
            if (sub != null)
            {
                // A Count of 0 gives an empty Conditions list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                Conditions = new List<Trait>(new Trait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered Trait, which may also sit in
                    // PersonalTraits or FakeTraits.
                    if (sub.Exists("Conditions[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Conditions[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Conditions[i] = (Trait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Conditions[" + i + "]") || sub.Exists("Conditions[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Conditions[" + i + "].Hash");
                        // The cast to Trait throws InvalidCastException if the hash names an
                        // object that is not a Trait.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Conditions[i] = (Trait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Conditions[i] = new Trait();
                            var fieldsScope = sub.ReadObject("Conditions[" + i + "]");
                            // The condition is filled in place before it is registered.
                            Conditions[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Conditions[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Conditions[i].Trait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Conditions[i].Trait_ObjectID] = Conditions[i];
                                // Trait_ObjectID keys both registries. An equal key from
                                // PersonalTraits or FakeTraits later replaces this one.
                                ClassCreator.AllStaticObjects[Conditions[i].Trait_ObjectID] = Conditions[i];
                            }
                        }
                    }
    
                }
            }
    
            // Dreams follow the same per-entry rules.
            sub = sr.ReadObject("Dreams");
            if (sub != null)
            {
                // For Count 2 the dream list has two slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Dreams = new List<Dream>(new Dream[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered Dream.
                    if (sub.Exists("Dreams[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Dreams[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Dreams[i] = (Dream) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Dreams[" + i + "]") || sub.Exists("Dreams[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Dreams[" + i + "].Hash");
                        // A hash hit reuses the dream built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Dreams[i] = (Dream) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Dreams[i] = new Dream();
                            var fieldsScope = sub.ReadObject("Dreams[" + i + "]");
                            // Dreams can reach conditions by ID.
                            Dreams[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Dreams[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Dreams[i].Dream_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Dreams[i].Dream_ObjectID] = Dreams[i];
                                // Dream_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Dreams[i].Dream_ObjectID] = Dreams[i];
                            }
                        }
                    }
    
                }
            }
    
            // HappyMoodSchemes and SadMoodSchemes both hold MoodScheme objects and share
            // MoodScheme_ObjectID keys.
            sub = sr.ReadObject("HappyMoodSchemes");
            if (sub != null)
            {
                // A Count of 0 gives an empty HappyMoodSchemes list, and SadMoodSchemes is
                // untouched.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                HappyMoodSchemes = new List<MoodScheme>(new MoodScheme[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered MoodScheme.
                    if (sub.Exists("HappyMoodSchemes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("HappyMoodSchemes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            HappyMoodSchemes[i] = (MoodScheme) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("HappyMoodSchemes[" + i + "]") || sub.Exists("HappyMoodSchemes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("HappyMoodSchemes[" + i + "].Hash");
                        // Two happy schemes with the same non-zero hash share one instance.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            HappyMoodSchemes[i] = (MoodScheme) sub.StringReader.Objects[stringHash];
                        else
                        {
                            HappyMoodSchemes[i] = new MoodScheme();
                            var fieldsScope = sub.ReadObject("HappyMoodSchemes[" + i + "]");
                            // The scheme is filled in place in its slot.
                            HappyMoodSchemes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = HappyMoodSchemes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                HappyMoodSchemes[i].MoodScheme_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[HappyMoodSchemes[i].MoodScheme_ObjectID] = HappyMoodSchemes[i];
                                // MoodScheme_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[HappyMoodSchemes[i].MoodScheme_ObjectID] = HappyMoodSchemes[i];
                            }
                        }
                    }
    
                }
            }
    
            // A sad scheme with the same StaticObjectID as a happy one replaces it in both
            // registries.
            sub = sr.ReadObject("SadMoodSchemes");
            if (sub != null)
            {
                // A Count of 0 gives an empty SadMoodSchemes list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                SadMoodSchemes = new List<MoodScheme>(new MoodScheme[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // Worked case: "SadMoodSchemes[0].ObjectID" naming a happy scheme makes slot 0
                    // that same MoodScheme.
                    if (sub.Exists("SadMoodSchemes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("SadMoodSchemes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            SadMoodSchemes[i] = (MoodScheme) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("SadMoodSchemes[" + i + "]") || sub.Exists("SadMoodSchemes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("SadMoodSchemes[" + i + "].Hash");
                        // The cast to MoodScheme throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            SadMoodSchemes[i] = (MoodScheme) sub.StringReader.Objects[stringHash];
                        else
                        {
                            SadMoodSchemes[i] = new MoodScheme();
                            var fieldsScope = sub.ReadObject("SadMoodSchemes[" + i + "]");
                            // The sad scheme is read into a fresh instance in its slot.
                            SadMoodSchemes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = SadMoodSchemes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                SadMoodSchemes[i].MoodScheme_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[SadMoodSchemes[i].MoodScheme_ObjectID] = SadMoodSchemes[i];
                                // The later registration wins in both dictionaries.
                                ClassCreator.AllStaticObjects[SadMoodSchemes[i].MoodScheme_ObjectID] = SadMoodSchemes[i];
                            }
                        }
                    }
    
                }
            }
    
            // MoodTraits share MoodTrait and MoodTrait_ObjectID with NegativeMoodTraits and
            // InspirationTraits.
            sub = sr.ReadObject("MoodTraits");
            if (sub != null)
            {
                // With Count 3, unresolved indexes stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                MoodTraits = new List<MoodTrait>(new MoodTrait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered MoodTrait.
                    if (sub.Exists("MoodTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("MoodTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            MoodTraits[i] = (MoodTrait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("MoodTraits[" + i + "]") || sub.Exists("MoodTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("MoodTraits[" + i + "].Hash");
                        // A hash hit reuses the mood trait built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            MoodTraits[i] = (MoodTrait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            MoodTraits[i] = new MoodTrait();
                            var fieldsScope = sub.ReadObject("MoodTraits[" + i + "]");
                            // Mood traits can reach both scheme lists by ID.
                            MoodTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = MoodTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                MoodTraits[i].MoodTrait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[MoodTraits[i].MoodTrait_ObjectID] = MoodTraits[i];
                                // MoodTrait_ObjectID keys both registries. An equal key from
                                // NegativeMoodTraits or InspirationTraits replaces this one later.
                                ClassCreator.AllStaticObjects[MoodTraits[i].MoodTrait_ObjectID] = MoodTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // PersonalTraits reuse Trait. An entry here may be only an ObjectID pointing at a
            // Condition read above.
            sub = sr.ReadObject("PersonalTraits");
            if (sub != null)
            {
                // A Count of 0 gives an empty PersonalTraits list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                PersonalTraits = new List<Trait>(new Trait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry pointing at a Condition puts that one Trait in both lists.
                    if (sub.Exists("PersonalTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("PersonalTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            PersonalTraits[i] = (Trait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("PersonalTraits[" + i + "]") || sub.Exists("PersonalTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("PersonalTraits[" + i + "].Hash");
                        // The cast to Trait throws InvalidCastException if the hash names another
                        // type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            PersonalTraits[i] = (Trait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            PersonalTraits[i] = new Trait();
                            var fieldsScope = sub.ReadObject("PersonalTraits[" + i + "]");
                            // The personal trait is filled in place in its slot.
                            PersonalTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = PersonalTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                PersonalTraits[i].Trait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[PersonalTraits[i].Trait_ObjectID] = PersonalTraits[i];
                                // A personal trait with a Condition's StaticObjectID replaces it
                                // in both registries.
                                ClassCreator.AllStaticObjects[PersonalTraits[i].Trait_ObjectID] = PersonalTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // TraitGroups are read after Conditions and PersonalTraits, but before FakeTraits.
            sub = sr.ReadObject("TraitGroups");
            if (sub != null)
            {
                // For Count 2 the group list has two slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                TraitGroups = new List<TraitGroup>(new TraitGroup[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered TraitGroup.
                    if (sub.Exists("TraitGroups[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("TraitGroups[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            TraitGroups[i] = (TraitGroup) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("TraitGroups[" + i + "]") || sub.Exists("TraitGroups[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("TraitGroups[" + i + "].Hash");
                        // Cached groups are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            TraitGroups[i] = (TraitGroup) sub.StringReader.Objects[stringHash];
                        else
                        {
                            TraitGroups[i] = new TraitGroup();
                            var fieldsScope = sub.ReadObject("TraitGroups[" + i + "]");
                            // Groups can reach conditions and personal traits by ID, but fake
                            // traits only through earlier registration.
                            TraitGroups[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = TraitGroups[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                TraitGroups[i].TraitGroup_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[TraitGroups[i].TraitGroup_ObjectID] = TraitGroups[i];
                                // TraitGroup_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[TraitGroups[i].TraitGroup_ObjectID] = TraitGroups[i];
                            }
                        }
                    }
    
                }
            }
    
            // FakeTraits reuse Trait and its key space.
            sub = sr.ReadObject("FakeTraits");
            if (sub != null)
            {
                // A Count of 0 gives an empty FakeTraits list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                FakeTraits = new List<Trait>(new Trait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry may point at any Trait registered so far, from Conditions or
                    // PersonalTraits.
                    if (sub.Exists("FakeTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("FakeTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            FakeTraits[i] = (Trait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("FakeTraits[" + i + "]") || sub.Exists("FakeTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("FakeTraits[" + i + "].Hash");
                        // The cast to Trait throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            FakeTraits[i] = (Trait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            FakeTraits[i] = new Trait();
                            var fieldsScope = sub.ReadObject("FakeTraits[" + i + "]");
                            // The fake trait is filled in place in its slot.
                            FakeTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = FakeTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                FakeTraits[i].Trait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[FakeTraits[i].Trait_ObjectID] = FakeTraits[i];
                                // Registered last among the Trait lists, a fake trait wins any key
                                // it shares with them.
                                ClassCreator.AllStaticObjects[FakeTraits[i].Trait_ObjectID] = FakeTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // DrivingForces follow the same per-entry rules.
            sub = sr.ReadObject("DrivingForces");
            if (sub != null)
            {
                // With Count 3 the list has three slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                DrivingForces = new List<DrivingForce>(new DrivingForce[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered DrivingForce.
                    if (sub.Exists("DrivingForces[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("DrivingForces[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            DrivingForces[i] = (DrivingForce) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("DrivingForces[" + i + "]") || sub.Exists("DrivingForces[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("DrivingForces[" + i + "].Hash");
                        // A hash hit reuses the driving force built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            DrivingForces[i] = (DrivingForce) sub.StringReader.Objects[stringHash];
                        else
                        {
                            DrivingForces[i] = new DrivingForce();
                            var fieldsScope = sub.ReadObject("DrivingForces[" + i + "]");
                            // The force is filled in place before it is cached.
                            DrivingForces[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = DrivingForces[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                DrivingForces[i].DrivingForce_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[DrivingForces[i].DrivingForce_ObjectID] = DrivingForces[i];
                                // DrivingForce_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[DrivingForces[i].DrivingForce_ObjectID] = DrivingForces[i];
                            }
                        }
                    }
    
                }
            }
    
            // Essences follow the same per-entry rules.
            sub = sr.ReadObject("Essences");
            if (sub != null)
            {
                // A Count of 0 gives an empty Essences list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Essences = new List<Essence>(new Essence[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "Essences[i].ObjectID" is tested first.
                    if (sub.Exists("Essences[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Essences[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Essences[i] = (Essence) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Essences[" + i + "]") || sub.Exists("Essences[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Essences[" + i + "].Hash");
                        // The cast to Essence throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Essences[i] = (Essence) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Essences[i] = new Essence();
                            var fieldsScope = sub.ReadObject("Essences[" + i + "]");
                            // Essences can reach driving forces by ID.
                            Essences[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Essences[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Essences[i].Essence_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Essences[i].Essence_ObjectID] = Essences[i];
                                // Both registries receive the essence under Essence_ObjectID.
                                ClassCreator.AllStaticObjects[Essences[i].Essence_ObjectID] = Essences[i];
                            }
                        }
                    }
    
                }
            }
    
            // PoisonTraits hold PoisonTrait objects.
            sub = sr.ReadObject("PoisonTraits");
            if (sub != null)
            {
                // For Count 2, an index without keys stays null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                PoisonTraits = new List<PoisonTrait>(new PoisonTrait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered PoisonTrait.
                    if (sub.Exists("PoisonTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("PoisonTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            PoisonTraits[i] = (PoisonTrait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("PoisonTraits[" + i + "]") || sub.Exists("PoisonTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("PoisonTraits[" + i + "].Hash");
                        // Cached poison traits are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            PoisonTraits[i] = (PoisonTrait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            PoisonTraits[i] = new PoisonTrait();
                            var fieldsScope = sub.ReadObject("PoisonTraits[" + i + "]");
                            // The poison trait is filled in place in its slot.
                            PoisonTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = PoisonTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                PoisonTraits[i].PoisonTrait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[PoisonTraits[i].PoisonTrait_ObjectID] = PoisonTraits[i];
                                // PoisonTrait_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[PoisonTraits[i].PoisonTrait_ObjectID] = PoisonTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // NegativeMoodTraits reuse MoodTrait. Entries can point by ID at ones read in
            // MoodTraits.
            sub = sr.ReadObject("NegativeMoodTraits");
            if (sub != null)
            {
                // A Count of 0 gives an empty NegativeMoodTraits list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                NegativeMoodTraits = new List<MoodTrait>(new MoodTrait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry naming a MoodTraits entry puts one shared instance in both
                    // lists.
                    if (sub.Exists("NegativeMoodTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("NegativeMoodTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            NegativeMoodTraits[i] = (MoodTrait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("NegativeMoodTraits[" + i + "]") || sub.Exists("NegativeMoodTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("NegativeMoodTraits[" + i + "].Hash");
                        // The cast to MoodTrait throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            NegativeMoodTraits[i] = (MoodTrait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            NegativeMoodTraits[i] = new MoodTrait();
                            var fieldsScope = sub.ReadObject("NegativeMoodTraits[" + i + "]");
                            // The negative mood trait is read into a fresh instance in its slot.
                            NegativeMoodTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = NegativeMoodTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                NegativeMoodTraits[i].MoodTrait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[NegativeMoodTraits[i].MoodTrait_ObjectID] = NegativeMoodTraits[i];
                                // An equal key replaces a MoodTraits entry in both registries.
                                ClassCreator.AllStaticObjects[NegativeMoodTraits[i].MoodTrait_ObjectID] = NegativeMoodTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // InspirationTraits reuse MoodTrait as well.
            sub = sr.ReadObject("InspirationTraits");
            if (sub != null)
            {
                // A Count of 0 gives an empty InspirationTraits list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                InspirationTraits = new List<MoodTrait>(new MoodTrait[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry may share a MoodTrait from either earlier mood list.
                    if (sub.Exists("InspirationTraits[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("InspirationTraits[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            InspirationTraits[i] = (MoodTrait) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("InspirationTraits[" + i + "]") || sub.Exists("InspirationTraits[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("InspirationTraits[" + i + "].Hash");
                        // A hash hit reuses the mood trait built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            InspirationTraits[i] = (MoodTrait) sub.StringReader.Objects[stringHash];
                        else
                        {
                            InspirationTraits[i] = new MoodTrait();
                            var fieldsScope = sub.ReadObject("InspirationTraits[" + i + "]");
                            // The trait is filled in place before it is cached or registered.
                            InspirationTraits[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = InspirationTraits[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                InspirationTraits[i].MoodTrait_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[InspirationTraits[i].MoodTrait_ObjectID] = InspirationTraits[i];
                                // Registered last of the three mood lists, it wins any shared key.
                                ClassCreator.AllStaticObjects[InspirationTraits[i].MoodTrait_ObjectID] = InspirationTraits[i];
                            }
                        }
                    }
    
                }
            }
    
            // Stories are read before their lines, choices and markers. Those later sections can
            // reach a story by ID, but a story's own references to them need earlier registration.
            sub = sr.ReadObject("Stories");
            if (sub != null)
            {
                // With Count 3 the story list has three slots, and unresolved indexes stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Stories = new List<Story>(new Story[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered Story.
                    if (sub.Exists("Stories[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Stories[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Stories[i] = (Story) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Stories[" + i + "]") || sub.Exists("Stories[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Stories[" + i + "].Hash");
                        // The cast to Story throws InvalidCastException if the hash names another
                        // type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Stories[i] = (Story) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Stories[i] = new Story();
                            var fieldsScope = sub.ReadObject("Stories[" + i + "]");
                            // The story is filled in place in Stories[i].
                            Stories[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Stories[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Stories[i].Story_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Stories[i].Story_ObjectID] = Stories[i];
                                // Story_ObjectID keys both registries, so every line and marker
                                // section below can resolve it.
                                ClassCreator.AllStaticObjects[Stories[i].Story_ObjectID] = Stories[i];
                            }
                        }
                    }
    
                }
            }
    
            // StoryLines follow the same per-entry rules.
            sub = sr.ReadObject("StoryLines");
            if (sub != null)
            {
                // A Count of 0 gives an empty StoryLines list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                StoryLines = new List<StoryLine>(new StoryLine[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID test comes first for each index.
                    if (sub.Exists("StoryLines[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("StoryLines[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            StoryLines[i] = (StoryLine) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("StoryLines[" + i + "]") || sub.Exists("StoryLines[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("StoryLines[" + i + "].Hash");
                        // Cached story lines are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            StoryLines[i] = (StoryLine) sub.StringReader.Objects[stringHash];
                        else
                        {
                            StoryLines[i] = new StoryLine();
                            var fieldsScope = sub.ReadObject("StoryLines[" + i + "]");
                            // A line can reach stories by ID.
                            StoryLines[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = StoryLines[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                StoryLines[i].StoryLine_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[StoryLines[i].StoryLine_ObjectID] = StoryLines[i];
                                // Both registries receive it under StoryLine_ObjectID.
                                ClassCreator.AllStaticObjects[StoryLines[i].StoryLine_ObjectID] = StoryLines[i];
                            }
                        }
                    }
    
                }
            }
    
            // DialogueLines hold CharacterLine objects.
            sub = sr.ReadObject("DialogueLines");
            if (sub != null)
            {
                // For Count 2 the list has two slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                DialogueLines = new List<CharacterLine>(new CharacterLine[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered CharacterLine.
                    if (sub.Exists("DialogueLines[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("DialogueLines[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            DialogueLines[i] = (CharacterLine) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("DialogueLines[" + i + "]") || sub.Exists("DialogueLines[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("DialogueLines[" + i + "].Hash");
                        // The cast to CharacterLine throws InvalidCastException on a foreign
                        // cached object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            DialogueLines[i] = (CharacterLine) sub.StringReader.Objects[stringHash];
                        else
                        {
                            DialogueLines[i] = new CharacterLine();
                            var fieldsScope = sub.ReadObject("DialogueLines[" + i + "]");
                            // The line is filled in place before it is cached.
                            DialogueLines[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = DialogueLines[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                DialogueLines[i].CharacterLine_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[DialogueLines[i].CharacterLine_ObjectID] = DialogueLines[i];
                                // CharacterLine_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[DialogueLines[i].CharacterLine_ObjectID] = DialogueLines[i];
                            }
                        }
                    }
    
                }
            }
    
            // NPCLines follow the same per-entry rules.
            sub = sr.ReadObject("NPCLines");
            if (sub != null)
            {
                // A Count of 0 gives an empty NPCLines list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                NPCLines = new List<NPCLine>(new NPCLine[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered NPCLine.
                    if (sub.Exists("NPCLines[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("NPCLines[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            NPCLines[i] = (NPCLine) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("NPCLines[" + i + "]") || sub.Exists("NPCLines[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("NPCLines[" + i + "].Hash");
                        // A hash hit reuses the line built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            NPCLines[i] = (NPCLine) sub.StringReader.Objects[stringHash];
                        else
                        {
                            NPCLines[i] = new NPCLine();
                            var fieldsScope = sub.ReadObject("NPCLines[" + i + "]");
                            // The NPC line is filled in place in its slot.
                            NPCLines[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = NPCLines[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                NPCLines[i].NPCLine_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[NPCLines[i].NPCLine_ObjectID] = NPCLines[i];
                                // Both registries receive it under NPCLine_ObjectID.
                                ClassCreator.AllStaticObjects[NPCLines[i].NPCLine_ObjectID] = NPCLines[i];
                            }
                        }
                    }
    
                }
            }
    
            // ActionLines follow the same per-entry rules.
            sub = sr.ReadObject("ActionLines");
            if (sub != null)
            {
                // With Count 3, unresolved indexes stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                ActionLines = new List<ActionLine>(new ActionLine[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "ActionLines[i].ObjectID" is tested first.
                    if (sub.Exists("ActionLines[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ActionLines[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ActionLines[i] = (ActionLine) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ActionLines[" + i + "]") || sub.Exists("ActionLines[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ActionLines[" + i + "].Hash");
                        // The cast to ActionLine throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ActionLines[i] = (ActionLine) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ActionLines[i] = new ActionLine();
                            var fieldsScope = sub.ReadObject("ActionLines[" + i + "]");
                            // The action line is filled in place before it is registered.
                            ActionLines[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ActionLines[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                ActionLines[i].ActionLine_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ActionLines[i].ActionLine_ObjectID] = ActionLines[i];
                                // ActionLine_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[ActionLines[i].ActionLine_ObjectID] = ActionLines[i];
                            }
                        }
                    }
    
                }
            }
    
            // StoryChoices hold ChoiceLine objects.
            sub = sr.ReadObject("StoryChoices");
            if (sub != null)
            {
                // A Count of 0 gives an empty StoryChoices list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                StoryChoices = new List<ChoiceLine>(new ChoiceLine[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered ChoiceLine.
                    if (sub.Exists("StoryChoices[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("StoryChoices[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            StoryChoices[i] = (ChoiceLine) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("StoryChoices[" + i + "]") || sub.Exists("StoryChoices[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("StoryChoices[" + i + "].Hash");
                        // Cached choices are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            StoryChoices[i] = (ChoiceLine) sub.StringReader.Objects[stringHash];
                        else
                        {
                            StoryChoices[i] = new ChoiceLine();
                            var fieldsScope = sub.ReadObject("StoryChoices[" + i + "]");
                            // A choice can reach stories and every line section above by ID.
                            StoryChoices[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = StoryChoices[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                StoryChoices[i].ChoiceLine_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[StoryChoices[i].ChoiceLine_ObjectID] = StoryChoices[i];
                                // Both registries receive it under ChoiceLine_ObjectID.
                                ClassCreator.AllStaticObjects[StoryChoices[i].ChoiceLine_ObjectID] = StoryChoices[i];
                            }
                        }
                    }
    
                }
            }
    
            // The property and the element type are both named Script. Inside new List<Script> the
            // name refers to the type.
            sub = sr.ReadObject("Script");
            if (sub != null)
            {
                // For Count 2 the Script list has two slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Script = new List<Script>(new Script[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered Script object.
                    if (sub.Exists("Script[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Script[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Script[i] = (Script) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Script[" + i + "]") || sub.Exists("Script[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Script[" + i + "].Hash");
                        // The cast throws InvalidCastException on a cached object of another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Script[i] = (Script) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Script[i] = new Script();
                            var fieldsScope = sub.ReadObject("Script[" + i + "]");
                            // The script is filled in place before it is cached.
                            Script[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Script[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Script[i].Script_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Script[i].Script_ObjectID] = Script[i];
                                // Script_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[Script[i].Script_ObjectID] = Script[i];
                            }
                        }
                    }
    
                }
            }
    
            // StoryMarkers follow the same per-entry rules.
            sub = sr.ReadObject("StoryMarkers");
            if (sub != null)
            {
                // A Count of 0 gives an empty StoryMarkers list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                StoryMarkers = new List<StoryMarker>(new StoryMarker[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered StoryMarker.
                    if (sub.Exists("StoryMarkers[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("StoryMarkers[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            StoryMarkers[i] = (StoryMarker) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("StoryMarkers[" + i + "]") || sub.Exists("StoryMarkers[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("StoryMarkers[" + i + "].Hash");
                        // A hash hit reuses the marker built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            StoryMarkers[i] = (StoryMarker) sub.StringReader.Objects[stringHash];
                        else
                        {
                            StoryMarkers[i] = new StoryMarker();
                            var fieldsScope = sub.ReadObject("StoryMarkers[" + i + "]");
                            // Markers can reach stories, lines and scripts by ID.
                            StoryMarkers[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = StoryMarkers[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                StoryMarkers[i].StoryMarker_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[StoryMarkers[i].StoryMarker_ObjectID] = StoryMarkers[i];
                                // Both registries receive it under StoryMarker_ObjectID.
                                ClassCreator.AllStaticObjects[StoryMarkers[i].StoryMarker_ObjectID] = StoryMarkers[i];
                            }
                        }
                    }
    
                }
            }
    
            // TimerMarkers follow the same per-entry rules.
            sub = sr.ReadObject("TimerMarkers");
            if (sub != null)
            {
                // With Count 3, unresolved indexes stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                TimerMarkers = new List<TimerMarker>(new TimerMarker[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The ObjectID test comes first for each index.
                    if (sub.Exists("TimerMarkers[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("TimerMarkers[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            TimerMarkers[i] = (TimerMarker) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("TimerMarkers[" + i + "]") || sub.Exists("TimerMarkers[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("TimerMarkers[" + i + "].Hash");
                        // The cast to TimerMarker throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            TimerMarkers[i] = (TimerMarker) sub.StringReader.Objects[stringHash];
                        else
                        {
                            TimerMarkers[i] = new TimerMarker();
                            var fieldsScope = sub.ReadObject("TimerMarkers[" + i + "]");
                            // The timer marker is filled in place in its slot.
                            TimerMarkers[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = TimerMarkers[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                TimerMarkers[i].TimerMarker_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[TimerMarkers[i].TimerMarker_ObjectID] = TimerMarkers[i];
                                // TimerMarker_ObjectID keys both registries.
                                ClassCreator.AllStaticObjects[TimerMarkers[i].TimerMarker_ObjectID] = TimerMarkers[i];
                            }
                        }
                    }
    
                }
            }
    
            // LinesWithAlternative hold LineChooser objects. They are read after every line
            // section, so those lines are reachable by ID.
            sub = sr.ReadObject("LinesWithAlternative");
            if (sub != null)
            {
                // A Count of 0 gives an empty LinesWithAlternative list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                LinesWithAlternative = new List<LineChooser>(new LineChooser[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered LineChooser.
                    if (sub.Exists("LinesWithAlternative[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("LinesWithAlternative[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            LinesWithAlternative[i] = (LineChooser) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("LinesWithAlternative[" + i + "]") || sub.Exists("LinesWithAlternative[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("LinesWithAlternative[" + i + "].Hash");
                        // Cached choosers are reused without rereading.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            LinesWithAlternative[i] = (LineChooser) sub.StringReader.Objects[stringHash];
                        else
                        {
                            LinesWithAlternative[i] = new LineChooser();
                            var fieldsScope = sub.ReadObject("LinesWithAlternative[" + i + "]");
                            // The chooser is filled in place before it is cached.
                            LinesWithAlternative[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = LinesWithAlternative[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                LinesWithAlternative[i].LineChooser_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[LinesWithAlternative[i].LineChooser_ObjectID] = LinesWithAlternative[i];
                                // Both registries receive it under LineChooser_ObjectID.
                                ClassCreator.AllStaticObjects[LinesWithAlternative[i].LineChooser_ObjectID] = LinesWithAlternative[i];
                            }
                        }
                    }
    
                }
            }
    
            // Colors are read before ColorTypes. Any colour reference by ID inside earlier
            // sections needs prior registration.
            sub = sr.ReadObject("Colors");
            if (sub != null)
            {
                // For Count 4 the colour list has four slots.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                Colors = new List<clColor>(new clColor[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered clColor.
                    if (sub.Exists("Colors[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("Colors[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            Colors[i] = (clColor) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("Colors[" + i + "]") || sub.Exists("Colors[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("Colors[" + i + "].Hash");
                        // The cast to clColor throws InvalidCastException on a foreign cached
                        // object.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            Colors[i] = (clColor) sub.StringReader.Objects[stringHash];
                        else
                        {
                            Colors[i] = new clColor();
                            var fieldsScope = sub.ReadObject("Colors[" + i + "]");
                            // The colour is filled in place in Colors[i].
                            Colors[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = Colors[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                Colors[i].clColor_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Colors[i].clColor_ObjectID] = Colors[i];
                                // clColor_ObjectID keys both registries, so ColorTypes can resolve
                                // it.
                                ClassCreator.AllStaticObjects[Colors[i].clColor_ObjectID] = Colors[i];
                            }
                        }
                    }
    
                }
            }
    
            // ColorTypes hold clColorType objects.
            sub = sr.ReadObject("ColorTypes");
            if (sub != null)
            {
                // A Count of 0 gives an empty ColorTypes list.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized to Count, and unresolved entries stay null.
                ColorTypes = new List<clColorType>(new clColorType[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // The key "ColorTypes[i].ObjectID" is tested first.
                    if (sub.Exists("ColorTypes[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("ColorTypes[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ColorTypes[i] = (clColorType) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("ColorTypes[" + i + "]") || sub.Exists("ColorTypes[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("ColorTypes[" + i + "].Hash");
                        // A hash hit reuses the colour type built earlier.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            ColorTypes[i] = (clColorType) sub.StringReader.Objects[stringHash];
                        else
                        {
                            ColorTypes[i] = new clColorType();
                            var fieldsScope = sub.ReadObject("ColorTypes[" + i + "]");
                            // Colour types can reach colours of this call by ID.
                            ColorTypes[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = ColorTypes[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                ColorTypes[i].clColorType_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[ColorTypes[i].clColorType_ObjectID] = ColorTypes[i];
                                // Both registries receive it under clColorType_ObjectID.
                                ClassCreator.AllStaticObjects[ColorTypes[i].clColorType_ObjectID] = ColorTypes[i];
                            }
                        }
                    }
    
                }
            }
    
            // AssetLists come last, so they can reach any entry registered above by ObjectID.
            sub = sr.ReadObject("AssetLists");
            if (sub != null)
            {
                // With Count 3 the asset list has three slots, and unresolved ones stay null.
                int count = sub.ReadInt32("Count");
                // The list is pre-sized with nulls, and unresolved entries stay null.
                AssetLists = new List<AssetList>(new AssetList[count]);
                for (int i = 0; i < count; i++)
                {
    
                    // An ID entry shares the registered AssetList.
                    if (sub.Exists("AssetLists[" + i + "].ObjectID"))
                    {
                        ObjectID = sub.ReadInt64("AssetLists[" + i + "].ObjectID");
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            AssetLists[i] = (AssetList) ClassCreator.StaticObjects[ObjectID];
                    }
                    else if (sub.Exists("AssetLists[" + i + "]") || sub.Exists("AssetLists[" + i + "].Hash"))
                    {
                        stringHash = sub.ReadInt32("AssetLists[" + i + "].Hash");
                        // The cast to AssetList throws InvalidCastException if the hash names
                        // another type.
                        if (stringHash != 0 && sub.StringReader.Exists(stringHash))
                            AssetLists[i] = (AssetList) sub.StringReader.Objects[stringHash];
                        else
                        {
                            AssetLists[i] = new AssetList();
                            var fieldsScope = sub.ReadObject("AssetLists[" + i + "]");
                            // An asset list can reach every object registered in this call or
                            // before it.
                            AssetLists[i].Deserialize(fieldsScope, isStatic);
                            if (stringHash != 0)
                                sub.StringReader.Objects[stringHash] = AssetLists[i];
                            if(fieldsScope.Exists("StaticObjectID"))
                            {
                                AssetLists[i].AssetList_ObjectID = fieldsScope.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[AssetLists[i].AssetList_ObjectID] = AssetLists[i];
                                // AssetList_ObjectID keys both registries. This is the last
                                // registration before the after-hook.
                                ClassCreator.AllStaticObjects[AssetLists[i].AssetList_ObjectID] = AssetLists[i];
                            }
                        }
                    }
    
                }
            }

            // The after-hook runs only when sr was not null and every section was read without
            // throwing. Listeners may rely on all registries being filled at this point.
            if (OnAfterDeserialize != null) OnAfterDeserialize();

        }
    }
}

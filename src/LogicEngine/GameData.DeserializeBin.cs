/*
 * Rebuilds GameData's shared content tables from a binary reader in one fixed pass. It first
 * raises OnBeforeDeserialize, then reads one block per static list, plus a single RoomCostTable
 * object, and replaces each field in turn before raising OnAfterDeserialize. Every entry is
 * resolved through one Int32 tag against two shared stores: ClassCreator.StaticObjects for objects
 * that already exist in memory, and the reader's id registry, which lets any later block reuse an
 * instance instead of building a copy. New objects come from ClassCreator.Create by type name and
 * then read their own fields through DeserializeBinVersionSafe, so where each block ends depends
 * on those calls consuming exactly what was written. StaticObjects must be filled before the call,
 * and the reader must be positioned at the first count.
 */
using DeInspektor.Attributes;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System;
using UnityEngine;
using Sirenix.Serialization;
using Cards;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using Spine.Unity;
using Steamworks;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Reads every shared content list from the stream in a fixed order and replaces the static
        /// lists with what it finds. The order of the blocks below is the layout of the stream:
        /// each block starts reading where the previous one stopped, so adding, removing or
        /// reordering a block here without the same change on the writing side shifts every later
        /// read. Per list, the stream holds an Int32 count, where -1 means the list itself is null.
        /// Each entry then starts with an Int32 tag: -1 for a null entry, -2 for a shared static
        /// object followed by its Int64 key, an id the reader has already seen, or a new id
        /// followed by a type name string and that object's own data.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            // Runs before any list is touched, so handlers still see the old content.
            if (OnBeforeDeserialize != null)
            {
                // A handler that throws here stops the load before the first count is read, so
                // every list keeps its previous content and nothing has been consumed from the
                // reader by this method.
                OnBeforeDeserialize();
            }
            // objId and cnt are reused by every block; each block overwrites them before reading
            // them, so nothing carries over between lists.
            int objId = 0;
            // The starting values are never used. The first count is read into cnt before any
            // test, and objId is always set by a read before it is compared.
            int cnt = 0;
            // A count of -1 sets the whole list to null, which is different from a count of 0,
            // which leaves an empty list. Code reading Rooms afterwards must allow for both.
            cnt = br.ReadInt32();
            // Only the exact value -1 means null. Any other negative count, for example -3, fails
            // the loop test at once, so Rooms becomes a new empty list and no entries are read.
            if (cnt == -1) { Rooms = null; }
            else
            {
                // A new list is always made, so entries from an earlier load never mix with this
                // one.
                Rooms = new List<RoomType>();
                // Each pass reads one entry and adds exactly one item, so a count of 3 always
                // yields a list of length 3, whatever mix of instances and null slots the tags
                // produce.
                for (int i = 0; i < cnt; i++)
                {
                    // The tag decides how much more is read for this entry: nothing for -1 or for
                    // an id already registered, one Int64 for -2, and a type name followed by the
                    // object's own fields for an unseen id. Any other negative value is treated as
                    // an ordinary id.
                    objId = br.ReadInt32();
                    // A -1 tag keeps a null slot, so list positions match those on the writing
                    // side even where an entry was absent.
                    if (objId == -1) { Rooms.Add(null); }
                    else if (objId == -2)
                    {
                        // A -2 tag means the entry is one of the shared static objects, which are
                        // looked up by key rather than rebuilt. A key of 0, or a key that is not
                        // registered, gives a null entry instead of throwing. Either way the 8 key
                        // bytes have already been consumed, so the stream stays aligned.
                        long sid = br.ReadInt64();
                        // The lookup happens inside this call, so StaticObjects must be filled
                        // before loading; otherwise every -2 entry comes back as null.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Rooms.Add((RoomType)ClassCreator.StaticObjects[sid]); }
                        else { Rooms.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Rooms.Add((RoomType)br.GetReadObject(objId)); }
                    else
                    {
                        // An id the reader has not seen yet is followed by the type name to build.
                        // Create may return a subtype of the list type, and the "as" cast turns an
                        // unrelated type into null rather than an exception.
                        RoomType o = ClassCreator.Create(br.ReadString()) as RoomType;
                        // Worked trace: tag 12, not yet registered, followed by a name that Create
                        // turns into a RoomType subclass. The object is registered as 12, reads
                        // its fields and becomes Rooms[i]; a tag 12 in any later block returns
                        // this same instance.
                        if (o != null)
                        {
                            // The object is registered under its id before its body is read. This
                            // lets a reference back to it from inside its own data, or from a
                            // later entry, resolve to the same instance through ContainReadObject
                            // instead of creating a second copy. Moving this line after the
                            // deserialize call would break such cycles.
                            br.AddToReadObject(objId, o);
                            // The object reads its own fields here. They come directly after the
                            // type name, before the next entry's tag.
                            o.DeserializeBinVersionSafe(br);
                        }
                        // A null from a failed create is still added, so the entry count stays
                        // equal to cnt.
                        Rooms.Add(o);
                    }
                }
            }
            // Same layout as Rooms; the element type is Asset.
            cnt = br.ReadInt32();
            // A -1 here nulls only RoomActions. Rooms keeps whatever the block above just built,
            // because each list's null state comes solely from its own count.
            if (cnt == -1) { RoomActions = null; }
            else
            {
                // Because of the id registry, an Asset already read under an earlier id is added
                // here as the same instance, not a copy.
                RoomActions = new List<Asset>();
                for (int i = 0; i < cnt; i++)
                {
                    // The registry behind ContainReadObject is shared by every block of this
                    // method, so an id first met in Rooms and seen again here would be cast to
                    // Asset.
                    objId = br.ReadInt32();
                    if (objId == -1) { RoomActions.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // This is a direct cast, so a registered static object that is not an
                        // Asset throws InvalidCastException. The load then stops with RoomActions
                        // partly filled and every later list still holding its old content.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { RoomActions.Add((Asset)ClassCreator.StaticObjects[sid]); }
                        else { RoomActions.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { RoomActions.Add((Asset)br.GetReadObject(objId)); }
                    else
                    {
                        Asset o = ClassCreator.Create(br.ReadString()) as Asset;
                        // When Create yields nothing castable to Asset, no id is registered. A
                        // later tag with the same id therefore misses ContainReadObject and reads
                        // a type name again instead of reusing anything.
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        // Add comes after the body read, so while this Asset reads its fields,
                        // RoomActions holds only the entries before it; for the entry at index 4
                        // that is four items.
                        RoomActions.Add(o);
                    }
                }
            }
            // Same layout; read after RoomActions and before RoomCostTable.
            cnt = br.ReadInt32();
            if (cnt == -1) { SpireConversations = null; }
            else
            {
                // The static field points at the fresh list before any entry is read. Code reached
                // from an entry's DeserializeBinVersionSafe that looks at SpireConversations sees
                // this partly filled list, while fields later in the order still hold their
                // previous values.
                SpireConversations = new List<SpireConversation>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // With count 2 and tags -1 then -1, the list becomes [null, null]. That is
                    // length 2, which differs from the empty list a count of 0 gives.
                    if (objId == -1) { SpireConversations.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // Static keys and reader ids are separate number spaces: the Int64 key is
                        // looked up only in ClassCreator.StaticObjects, never in the reader's
                        // registry, so key 7 and id 7 are unrelated.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { SpireConversations.Add((SpireConversation)ClassCreator.StaticObjects[sid]); }
                        else { SpireConversations.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { SpireConversations.Add((SpireConversation)br.GetReadObject(objId)); }
                    else
                    {
                        SpireConversation o = ClassCreator.Create(br.ReadString()) as SpireConversation;
                        if (o != null)
                        {
                            // SpireConversation ids registered here stay registered for the rest
                            // of this method, so RoomCostTable and every list after it can refer
                            // to these conversations by tag alone.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        SpireConversations.Add(o);
                    }
                }
            }
            // RoomCostTable is a single object rather than a list, so there is no count here: the
            // Int32 tag is read directly. Its meanings are the same: -1 is null, -2 is a static
            // key, a known id is a reuse, and otherwise a type name and body follow.
            objId = br.ReadInt32();
            // Unlike the list blocks there is no count before this tag, so a -1 here means a null
            // table rather than a null list, and nothing else is read for it.
            if (objId == -1) { RoomCostTable = null; }
            else if (objId == -2)
            {
                // An unknown or zero key leaves the table null. Code using RoomCostTable after
                // loading has to handle that.
                long sid = br.ReadInt64();
                // The && test stops at sid 0, so the dictionary is never asked about key 0, even
                // if something were stored under it; the field becomes null either way.
                if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { RoomCostTable = (RoomCostTable)ClassCreator.StaticObjects[sid]; }
                else { RoomCostTable = null; }
            }
            else if (br.ContainReadObject(objId)) { RoomCostTable = (RoomCostTable)br.GetReadObject(objId); }
            else
            {
                // The static field is assigned before its body is read. If the body refers back to
                // it, it already finds the registered instance, although the fields are not yet
                // filled.
                RoomCostTable = ClassCreator.Create(br.ReadString()) as RoomCostTable;
                // If the created object is not a RoomCostTable, the as cast leaves the field null
                // and no id is registered for this tag.
                if (RoomCostTable != null)
                {
                    // Registered before reading, for the same reason as in the list blocks, so
                    // later references to this id share the instance.
                    br.AddToReadObject(objId, RoomCostTable);
                    // Whatever this call reads lies between the table's type name and the
                    // QuestStages count. If it reads more or less than the writing side emitted,
                    // every list after this point is misread.
                    RoomCostTable.DeserializeBinVersionSafe(br);
                }
            }
            // Lists resume here. From this point every block repeats the Rooms layout for a
            // different list, and only the position in the stream tells them apart.
            cnt = br.ReadInt32();
            if (cnt == -1) { QuestStages = null; }
            else
            {
                // The list blocks resume. Whether QuestStages gets a new list depends only on its
                // own count, not on whether RoomCostTable ended up null.
                QuestStages = new List<QuestStage>();
                for (int i = 0; i < cnt; i++)
                {
                    // Worked trace for count 2: tag -1 adds null, then tag -2 with key 0 adds a
                    // second null without any dictionary lookup, so QuestStages ends as [null,
                    // null].
                    objId = br.ReadInt32();
                    if (objId == -1) { QuestStages.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { QuestStages.Add((QuestStage)ClassCreator.StaticObjects[sid]); }
                        else { QuestStages.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { QuestStages.Add((QuestStage)br.GetReadObject(objId)); }
                    else
                    {
                        QuestStage o = ClassCreator.Create(br.ReadString()) as QuestStage;
                        if (o != null)
                        {
                            // Registering under objId binds this QuestStage to that id for the
                            // rest of the load. If a later block meets the same id where another
                            // element type is expected, the cast there throws.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        QuestStages.Add(o);
                    }
                }
            }
            // QuestGoals holds GoalType entries; same layout.
            cnt = br.ReadInt32();
            if (cnt == -1) { QuestGoals = null; }
            else
            {
                QuestGoals = new List<GoalType>();
                // cnt is not compared with what remains in the stream. The loop performs exactly
                // cnt entry reads, and running out of data is left to the reader's own read calls.
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { QuestGoals.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { QuestGoals.Add((GoalType)ClassCreator.StaticObjects[sid]); }
                        else { QuestGoals.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { QuestGoals.Add((GoalType)br.GetReadObject(objId)); }
                    else
                    {
                        // The type name is present only on an id's first appearance. Every later
                        // appearance of that id, in this list or another, carries just the tag.
                        GoalType o = ClassCreator.Create(br.ReadString()) as GoalType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        // If one new id appears twice in QuestGoals, the second pass finds it
                        // registered and adds the same GoalType again, so the list holds one
                        // instance at two indices.
                        QuestGoals.Add(o);
                    }
                }
            }
            // Same layout for QuestOriginators.
            cnt = br.ReadInt32();
            if (cnt == -1) { QuestOriginators = null; }
            else
            {
                QuestOriginators = new List<QuestOriginator>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A null slot still counts toward cnt: count 3 with tags -1, -1, -1 yields
                    // three nulls, and the next Int32 read is the QuestType count.
                    if (objId == -1) { QuestOriginators.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A registered key gives the stored QuestOriginator by reference, so
                        // changes made to it through this list show wherever else that static
                        // object is held.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { QuestOriginators.Add((QuestOriginator)ClassCreator.StaticObjects[sid]); }
                        else { QuestOriginators.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { QuestOriginators.Add((QuestOriginator)br.GetReadObject(objId)); }
                    else
                    {
                        QuestOriginator o = ClassCreator.Create(br.ReadString()) as QuestOriginator;
                        if (o != null)
                        {
                            // Because registration happens before the body, a QuestOriginator
                            // whose data refers to its own id gets back this unfinished instance
                            // rather than causing a second Create.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        QuestOriginators.Add(o);
                    }
                }
            }
            // QuestType is both the list's name and its element type. The casts in this block
            // refer to the type, and Add refers to the static list.
            cnt = br.ReadInt32();
            if (cnt == -1) { QuestType = null; }
            else
            {
                // The field is given a fresh List<QuestType>. The previous list object is not
                // cleared, so code that kept a reference to it from before still sees the old
                // entries.
                QuestType = new List<QuestType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { QuestType.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { QuestType.Add((QuestType)ClassCreator.StaticObjects[sid]); }
                        else { QuestType.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { QuestType.Add((QuestType)br.GetReadObject(objId)); }
                    else
                    {
                        // Create may return a subclass of QuestType. The fields that follow are
                        // read by that created instance, so how much is consumed depends on the
                        // type name found in the stream.
                        QuestType o = ClassCreator.Create(br.ReadString()) as QuestType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        QuestType.Add(o);
                    }
                }
            }
            // Same layout for AbilityBases.
            cnt = br.ReadInt32();
            // A -1 stores null and reads no entries, so the very next Int32 consumed is the
            // ModifierChecks count.
            if (cnt == -1) { AbilityBases = null; }
            else
            {
                AbilityBases = new List<AbilityBase>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { AbilityBases.Add(null); }
                    else if (objId == -2)
                    {
                        // Nothing but the key follows a -2 tag. Static objects are not rebuilt, so
                        // no type name or field data for them appears in this stream.
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { AbilityBases.Add((AbilityBase)ClassCreator.StaticObjects[sid]); }
                        else { AbilityBases.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { AbilityBases.Add((AbilityBase)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 40 unseen, then the name of an AbilityBase subtype.
                        // The instance is registered as 40 and reads its fields; a later entry
                        // tagged 40 is answered from the registry without reading a name.
                        AbilityBase o = ClassCreator.Create(br.ReadString()) as AbilityBase;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        AbilityBases.Add(o);
                    }
                }
            }
            // Same layout for ModifierChecks.
            cnt = br.ReadInt32();
            if (cnt == -1) { ModifierChecks = null; }
            else
            {
                ModifierChecks = new List<ModifierCheck>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // Tag -1 reads nothing more, so after the last entry the next Int32 is the
                    // ConditionTokens count.
                    if (objId == -1) { ModifierChecks.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A key that is registered but holds another type makes this cast throw.
                        // The load then stops with ModifierChecks partly filled, and
                        // OnAfterDeserialize is never raised.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ModifierChecks.Add((ModifierCheck)ClassCreator.StaticObjects[sid]); }
                        else { ModifierChecks.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ModifierChecks.Add((ModifierCheck)br.GetReadObject(objId)); }
                    else
                    {
                        ModifierCheck o = ClassCreator.Create(br.ReadString()) as ModifierCheck;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Registration precedes this call, so a ModifierCheck that refers back
                            // to its own id while reading its fields receives this same, still
                            // incomplete, instance.
                            o.DeserializeBinVersionSafe(br);
                        }
                        ModifierChecks.Add(o);
                    }
                }
            }
            // Same layout for ConditionTokens.
            cnt = br.ReadInt32();
            if (cnt == -1) { ConditionTokens = null; }
            else
            {
                // A count of 0 still allocates, giving a non-null empty list. Code that treats
                // null and empty alike must test for both.
                ConditionTokens = new List<ConditionTokenType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { ConditionTokens.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ConditionTokens.Add((ConditionTokenType)ClassCreator.StaticObjects[sid]); }
                        else { ConditionTokens.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ConditionTokens.Add((ConditionTokenType)br.GetReadObject(objId)); }
                    else
                    {
                        // ReadString runs before Create, so the name is consumed even when the
                        // created object is not a ConditionTokenType and ends up as null.
                        ConditionTokenType o = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        // The token is added after its body has been read, so the list grows by
                        // one per pass in stream order, null or not.
                        ConditionTokens.Add(o);
                    }
                }
            }
            // Same layout for Elements.
            cnt = br.ReadInt32();
            if (cnt == -1) { Elements = null; }
            else
            {
                // Any code holding the old Elements list keeps it; the field is replaced rather
                // than cleared, so the old and new lists are separate objects afterwards.
                Elements = new List<Element>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Elements.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // Worked trace: tag -2 with key 0 adds null without touching the
                        // dictionary; tag -2 with a key registered to an Element adds that shared
                        // Element; any other key adds null.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Elements.Add((Element)ClassCreator.StaticObjects[sid]); }
                        else { Elements.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Elements.Add((Element)br.GetReadObject(objId)); }
                    else
                    {
                        // If the name resolves to a type unrelated to Element, o is null, the Add
                        // below stores null, and objId stays unregistered.
                        Element o = ClassCreator.Create(br.ReadString()) as Element;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Elements.Add(o);
                    }
                }
            }
            // Cards holds CardType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { Cards = null; }
            else
            {
                // The loop trusts cnt as the number of entries. A count of 1000 performs 1000 tag
                // reads, each followed by whatever that tag demands.
                Cards = new List<CardType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Cards.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A CardType shared through StaticObjects is the same object every time
                        // its key is read, so one card can appear at several indices of Cards.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Cards.Add((CardType)ClassCreator.StaticObjects[sid]); }
                        else { Cards.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Cards.Add((CardType)br.GetReadObject(objId)); }
                    else
                    {
                        CardType o = ClassCreator.Create(br.ReadString()) as CardType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Each new card reads its own fields before the next tag. A CardType
                            // body that reads more or fewer values than were written shifts every
                            // later card and every later list.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Cards.Add(o);
                    }
                }
            }
            // ElementSpells and EnemySpells both hold SpellType. Because ids are shared across all
            // lists, a spell that appears in both refers to one instance, provided the writer gave
            // it the same id.
            cnt = br.ReadInt32();
            // Because this block comes first, a spell present in both spell lists is built here
            // and EnemySpells receives only its tag, unless an earlier block already met it.
            if (cnt == -1) { ElementSpells = null; }
            else
            {
                ElementSpells = new List<SpellType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { ElementSpells.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ElementSpells.Add((SpellType)ClassCreator.StaticObjects[sid]); }
                        else { ElementSpells.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ElementSpells.Add((SpellType)br.GetReadObject(objId)); }
                    else
                    {
                        SpellType o = ClassCreator.Create(br.ReadString()) as SpellType;
                        if (o != null)
                        {
                            // Registering here is what lets EnemySpells, many blocks later,
                            // resolve the same id to this SpellType instead of building a
                            // duplicate.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        ElementSpells.Add(o);
                    }
                }
            }
            // Same layout for GeneratedDecks.
            cnt = br.ReadInt32();
            if (cnt == -1) { GeneratedDecks = null; }
            else
            {
                // The new list starts empty. With count 0 the loop is skipped and the next read is
                // the RandomTokens count.
                GeneratedDecks = new List<GeneratedDeck>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { GeneratedDecks.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { GeneratedDecks.Add((GeneratedDeck)ClassCreator.StaticObjects[sid]); }
                        else { GeneratedDecks.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { GeneratedDecks.Add((GeneratedDeck)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 9 unseen, type name read, GeneratedDeck created and
                        // registered as 9, its body read, and the deck stored at index i. If
                        // Create fails, index i holds null instead.
                        GeneratedDeck o = ClassCreator.Create(br.ReadString()) as GeneratedDeck;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        GeneratedDecks.Add(o);
                    }
                }
            }
            // Same layout for RandomTokens.
            cnt = br.ReadInt32();
            if (cnt == -1) { RandomTokens = null; }
            else
            {
                RandomTokens = new List<RandomToken>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A null slot needs only its tag. A list written as [null, token] therefore
                    // holds one bare tag followed by a second tag with the token's name and data.
                    if (objId == -1) { RandomTokens.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { RandomTokens.Add((RandomToken)ClassCreator.StaticObjects[sid]); }
                        else { RandomTokens.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { RandomTokens.Add((RandomToken)br.GetReadObject(objId)); }
                    else
                    {
                        // Create receives the raw type name from the stream; only the as cast
                        // decides whether the result is accepted as a RandomToken.
                        RandomToken o = ClassCreator.Create(br.ReadString()) as RandomToken;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        // The list keeps stream order exactly. No sorting or removal of duplicates
                        // happens, so index i here is the i-th entry read.
                        RandomTokens.Add(o);
                    }
                }
            }
            // GroupTokens holds TokenGroup entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { GroupTokens = null; }
            else
            {
                GroupTokens = new List<TokenGroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { GroupTokens.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A TokenGroup found under the key is added as the registered object
                        // itself. Nothing is read into it, so its fields are whatever they held
                        // before this load.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { GroupTokens.Add((TokenGroup)ClassCreator.StaticObjects[sid]); }
                        else { GroupTokens.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { GroupTokens.Add((TokenGroup)br.GetReadObject(objId)); }
                    else
                    {
                        TokenGroup o = ClassCreator.Create(br.ReadString()) as TokenGroup;
                        if (o != null)
                        {
                            // Once objId is registered here, every later tag with that number
                            // returns this TokenGroup, whichever block reads it.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        GroupTokens.Add(o);
                    }
                }
            }
            // Same layout for ComboSpells.
            cnt = br.ReadInt32();
            if (cnt == -1) { ComboSpells = null; }
            else
            {
                // The field is swapped here, after the GroupTokens block has finished. A failure
                // later in this block leaves ComboSpells as a partial new list, not the old one.
                ComboSpells = new List<ComboSpellType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { ComboSpells.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ComboSpells.Add((ComboSpellType)ClassCreator.StaticObjects[sid]); }
                        else { ComboSpells.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ComboSpells.Add((ComboSpellType)br.GetReadObject(objId)); }
                    else
                    {
                        // This method reads no size for the body. How far the reader advances for
                        // a combo spell is decided entirely inside DeserializeBinVersionSafe.
                        ComboSpellType o = ClassCreator.Create(br.ReadString()) as ComboSpellType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        ComboSpells.Add(o);
                    }
                }
            }
            // Same layout for TravelMagic.
            cnt = br.ReadInt32();
            if (cnt == -1) { TravelMagic = null; }
            else
            {
                TravelMagic = new List<TravelMagicType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // Worked trace for count 1 with tag -1: one null is added, the loop ends, and
                    // the ChaosMagic count is the next value read.
                    if (objId == -1) { TravelMagic.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // Static TravelMagicType objects keep their existing state; this path only
                        // links them into the list.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { TravelMagic.Add((TravelMagicType)ClassCreator.StaticObjects[sid]); }
                        else { TravelMagic.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { TravelMagic.Add((TravelMagicType)br.GetReadObject(objId)); }
                    else
                    {
                        TravelMagicType o = ClassCreator.Create(br.ReadString()) as TravelMagicType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The call comes after AddToReadObject, so a body that mentions the
                            // same id resolves it from the registry instead of reading another
                            // type name.
                            o.DeserializeBinVersionSafe(br);
                        }
                        TravelMagic.Add(o);
                    }
                }
            }
            // ChaosMagic names both the list and the element type, as with QuestType.
            cnt = br.ReadInt32();
            if (cnt == -1) { ChaosMagic = null; }
            else
            {
                // The field and the element type share a name; the right-hand side builds a
                // List<ChaosMagic> and assigns it to the field.
                ChaosMagic = new List<ChaosMagic>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { ChaosMagic.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ChaosMagic.Add((ChaosMagic)ClassCreator.StaticObjects[sid]); }
                        else { ChaosMagic.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ChaosMagic.Add((ChaosMagic)br.GetReadObject(objId)); }
                    else
                    {
                        // o is declared as ChaosMagic, so the as cast accepts an object of that
                        // class or any subclass and turns everything else into null.
                        ChaosMagic o = ClassCreator.Create(br.ReadString()) as ChaosMagic;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        ChaosMagic.Add(o);
                    }
                }
            }
            // Same layout for SpellClasses.
            cnt = br.ReadInt32();
            if (cnt == -1) { SpellClasses = null; }
            else
            {
                SpellClasses = new List<SpellClass>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // Tags are tested in the order -1, -2, registered id, then new object. An id
                    // of -1 or -2 could never be reached through the registry, because those
                    // values are caught first.
                    if (objId == -1) { SpellClasses.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { SpellClasses.Add((SpellClass)ClassCreator.StaticObjects[sid]); }
                        else { SpellClasses.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { SpellClasses.Add((SpellClass)br.GetReadObject(objId)); }
                    else
                    {
                        SpellClass o = ClassCreator.Create(br.ReadString()) as SpellClass;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Everything this SpellClass reads comes before the next entry's tag,
                            // so after the last entry the reader sits on the TokenRuleTypes count.
                            o.DeserializeBinVersionSafe(br);
                        }
                        SpellClasses.Add(o);
                    }
                }
            }
            // Same layout for TokenRuleTypes.
            cnt = br.ReadInt32();
            if (cnt == -1) { TokenRuleTypes = null; }
            else
            {
                TokenRuleTypes = new List<TokenRuleType>();
                // The loop index is not used inside the body. Position in the list comes purely
                // from Add order, so entry i is the i-th tag read.
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { TokenRuleTypes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { TokenRuleTypes.Add((TokenRuleType)ClassCreator.StaticObjects[sid]); }
                        else { TokenRuleTypes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { TokenRuleTypes.Add((TokenRuleType)br.GetReadObject(objId)); }
                    else
                    {
                        TokenRuleType o = ClassCreator.Create(br.ReadString()) as TokenRuleType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // A TokenRuleType read here is registered before its body, so a
                            // reference to its own id from inside that body is answered without a
                            // second type name.
                            o.DeserializeBinVersionSafe(br);
                        }
                        TokenRuleTypes.Add(o);
                    }
                }
            }
            // This is the second SpellType list. Spells already read for ElementSpells come back
            // here as known ids, and that path reads only the tag.
            cnt = br.ReadInt32();
            // A -1 here nulls EnemySpells without affecting ElementSpells, even where the two
            // lists would have shared instances.
            if (cnt == -1) { EnemySpells = null; }
            else
            {
                EnemySpells = new List<SpellType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { EnemySpells.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A static spell key can resolve to an object that ElementSpells also
                        // holds; both lists then refer to the same SpellType.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { EnemySpells.Add((SpellType)ClassCreator.StaticObjects[sid]); }
                        else { EnemySpells.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { EnemySpells.Add((SpellType)br.GetReadObject(objId)); }
                    else
                    {
                        // Only spells whose ids were not met in ElementSpells or any other earlier
                        // block reach this path and carry a type name here.
                        SpellType o = ClassCreator.Create(br.ReadString()) as SpellType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        EnemySpells.Add(o);
                    }
                }
            }
            // Same layout for EnviromentalEffects.
            cnt = br.ReadInt32();
            if (cnt == -1) { EnviromentalEffects = null; }
            else
            {
                // EnviromentalEffects is assigned before its first entry is read, so even an
                // exception during the first entry leaves it as a new empty list.
                EnviromentalEffects = new List<EnviromentalEffectType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { EnviromentalEffects.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { EnviromentalEffects.Add((EnviromentalEffectType)ClassCreator.StaticObjects[sid]); }
                        else { EnviromentalEffects.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { EnviromentalEffects.Add((EnviromentalEffectType)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 3, registered earlier, is answered from the registry
                        // and never reaches here; tag 4, unseen, reads a name, builds the effect
                        // and registers it as 4.
                        EnviromentalEffectType o = ClassCreator.Create(br.ReadString()) as EnviromentalEffectType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        EnviromentalEffects.Add(o);
                    }
                }
            }
            // EnvironmentConditions holds EnviromentalConditionType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { EnvironmentConditions = null; }
            else
            {
                EnvironmentConditions = new List<EnviromentalConditionType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // An entry tag of -1 leaves a hole in EnvironmentConditions, so code indexing
                    // this list must check each element for null.
                    if (objId == -1) { EnvironmentConditions.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { EnvironmentConditions.Add((EnviromentalConditionType)ClassCreator.StaticObjects[sid]); }
                        else { EnvironmentConditions.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { EnvironmentConditions.Add((EnviromentalConditionType)br.GetReadObject(objId)); }
                    else
                    {
                        EnviromentalConditionType o = ClassCreator.Create(br.ReadString()) as EnviromentalConditionType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // If this body throws, the condition is already registered but not yet
                            // added to the list, and OnAfterDeserialize is never raised.
                            o.DeserializeBinVersionSafe(br);
                        }
                        EnvironmentConditions.Add(o);
                    }
                }
            }
            // RandomEE holds RandomEnviromentalEffect entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { RandomEE = null; }
            else
            {
                // Worked trace for count 2 with tags 6 and 6, id 6 unseen: the first pass builds
                // and registers the object, the second finds it registered, so both indices hold
                // one RandomEnviromentalEffect and only the first tag carried a name and body.
                RandomEE = new List<RandomEnviromentalEffect>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { RandomEE.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { RandomEE.Add((RandomEnviromentalEffect)ClassCreator.StaticObjects[sid]); }
                        else { RandomEE.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { RandomEE.Add((RandomEnviromentalEffect)br.GetReadObject(objId)); }
                    else
                    {
                        // The name alone picks the class to build; the as cast then rejects
                        // anything that is not a RandomEnviromentalEffect by turning it into null.
                        RandomEnviromentalEffect o = ClassCreator.Create(br.ReadString()) as RandomEnviromentalEffect;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        RandomEE.Add(o);
                    }
                }
            }
            // Same layout for EncounterEntities.
            cnt = br.ReadInt32();
            if (cnt == -1) { EncounterEntities = null; }
            else
            {
                EncounterEntities = new List<EncounterEntityType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { EncounterEntities.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A registered key whose object is not an EncounterEntityType throws at
                        // this cast, leaving EncounterRolls and every block after it unread.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { EncounterEntities.Add((EncounterEntityType)ClassCreator.StaticObjects[sid]); }
                        else { EncounterEntities.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { EncounterEntities.Add((EncounterEntityType)br.GetReadObject(objId)); }
                    else
                    {
                        EncounterEntityType o = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // While this entity reads its fields, EncounterEntities already points
                            // at the new list but does not yet contain this entity.
                            o.DeserializeBinVersionSafe(br);
                        }
                        EncounterEntities.Add(o);
                    }
                }
            }
            // Same layout for EncounterRolls.
            cnt = br.ReadInt32();
            if (cnt == -1) { EncounterRolls = null; }
            else
            {
                EncounterRolls = new List<EncounterRoll>();
                for (int i = 0; i < cnt; i++)
                {
                    // Worked trace for count 3: tag -2 with key 0, tag 8 already registered, then
                    // tag -1 produce [null, instance 8, null]; the Int32 after these is the
                    // DeathTypes count.
                    objId = br.ReadInt32();
                    if (objId == -1) { EncounterRolls.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { EncounterRolls.Add((EncounterRoll)ClassCreator.StaticObjects[sid]); }
                        else { EncounterRolls.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { EncounterRolls.Add((EncounterRoll)br.GetReadObject(objId)); }
                    else
                    {
                        // Create is called once per unseen id in this block; an EncounterRoll met
                        // again later by id is never recreated.
                        EncounterRoll o = ClassCreator.Create(br.ReadString()) as EncounterRoll;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        EncounterRolls.Add(o);
                    }
                }
            }
            // Same layout for DeathTypes.
            cnt = br.ReadInt32();
            if (cnt == -1) { DeathTypes = null; }
            else
            {
                DeathTypes = new List<DeathType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { DeathTypes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { DeathTypes.Add((DeathType)ClassCreator.StaticObjects[sid]); }
                        else { DeathTypes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { DeathTypes.Add((DeathType)br.GetReadObject(objId)); }
                    else
                    {
                        // The as cast filters by type, not by name: any name that Create maps to a
                        // DeathType or a subtype of it is accepted.
                        DeathType o = ClassCreator.Create(br.ReadString()) as DeathType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        DeathTypes.Add(o);
                    }
                }
            }
            // Same layout for LocationEntities.
            cnt = br.ReadInt32();
            if (cnt == -1) { LocationEntities = null; }
            else
            {
                // Nothing from the previous LocationEntities list carries over. An entity that
                // existed before appears here only if the stream lists it again, by static key, id
                // or new data.
                LocationEntities = new List<LocationEntityType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { LocationEntities.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { LocationEntities.Add((LocationEntityType)ClassCreator.StaticObjects[sid]); }
                        else { LocationEntities.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { LocationEntities.Add((LocationEntityType)br.GetReadObject(objId)); }
                    else
                    {
                        // The created entity has its fields filled by the following call, not by
                        // Create, so between these two calls it holds only what Create gave it.
                        LocationEntityType o = ClassCreator.Create(br.ReadString()) as LocationEntityType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        LocationEntities.Add(o);
                    }
                }
            }
            // LocationTypes and DecorationLocations both hold clLocationType, so an entry may be
            // shared between them through its id.
            cnt = br.ReadInt32();
            if (cnt == -1) { LocationTypes = null; }
            else
            {
                LocationTypes = new List<clLocationType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { LocationTypes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { LocationTypes.Add((clLocationType)ClassCreator.StaticObjects[sid]); }
                        else { LocationTypes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { LocationTypes.Add((clLocationType)br.GetReadObject(objId)); }
                    else
                    {
                        clLocationType o = ClassCreator.Create(br.ReadString()) as clLocationType;
                        if (o != null)
                        {
                            // Registering here lets DecorationLocations, read later, add this same
                            // clLocationType by id alone.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        LocationTypes.Add(o);
                    }
                }
            }
            // Same layout for Dwellings.
            cnt = br.ReadInt32();
            if (cnt == -1) { Dwellings = null; }
            else
            {
                // A count of 0 makes Dwellings an empty list, and the next Int32 read is the
                // InterestPointTypes count.
                Dwellings = new List<DwellingType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Dwellings.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // Static dwellings are shared objects: this list entry and every other
                        // holder of that key point to one DwellingType.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Dwellings.Add((DwellingType)ClassCreator.StaticObjects[sid]); }
                        else { Dwellings.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Dwellings.Add((DwellingType)br.GetReadObject(objId)); }
                    else
                    {
                        DwellingType o = ClassCreator.Create(br.ReadString()) as DwellingType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Dwellings.Add(o);
                    }
                }
            }
            // Same layout for InterestPointTypes.
            cnt = br.ReadInt32();
            // With count -1 the field becomes null and the next read is the DecorationLocations
            // count; with count 0 it becomes an empty list and the same read follows.
            if (cnt == -1) { InterestPointTypes = null; }
            else
            {
                InterestPointTypes = new List<InterestPointType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { InterestPointTypes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { InterestPointTypes.Add((InterestPointType)ClassCreator.StaticObjects[sid]); }
                        else { InterestPointTypes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { InterestPointTypes.Add((InterestPointType)br.GetReadObject(objId)); }
                    else
                    {
                        // A successful cast makes this entry an InterestPointType registered under
                        // objId; a failed one leaves both the slot and the id empty.
                        InterestPointType o = ClassCreator.Create(br.ReadString()) as InterestPointType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        InterestPointTypes.Add(o);
                    }
                }
            }
            // This is the second clLocationType list; entries already read for LocationTypes are
            // reused by id.
            cnt = br.ReadInt32();
            if (cnt == -1) { DecorationLocations = null; }
            else
            {
                DecorationLocations = new List<clLocationType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { DecorationLocations.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { DecorationLocations.Add((clLocationType)ClassCreator.StaticObjects[sid]); }
                        else { DecorationLocations.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { DecorationLocations.Add((clLocationType)br.GetReadObject(objId)); }
                    else
                    {
                        // Only decorations not already met, in LocationTypes or elsewhere, carry a
                        // type name here.
                        clLocationType o = ClassCreator.Create(br.ReadString()) as clLocationType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        // A clLocationType present in both lists is one object, so a change made
                        // to it through DecorationLocations is also seen through LocationTypes.
                        DecorationLocations.Add(o);
                    }
                }
            }
            // AdventureDistribution holds RandomLocation entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { AdventureDistribution = null; }
            else
            {
                AdventureDistribution = new List<RandomLocation>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // Null entries keep their index: tags 2, -1, 3 give the instance for 2 at
                    // index 0, null at index 1 and the instance for 3 at index 2.
                    if (objId == -1) { AdventureDistribution.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { AdventureDistribution.Add((RandomLocation)ClassCreator.StaticObjects[sid]); }
                        else { AdventureDistribution.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { AdventureDistribution.Add((RandomLocation)br.GetReadObject(objId)); }
                    else
                    {
                        // The first appearance of each RandomLocation id is the only place its
                        // type name and fields are read; the registry serves every later
                        // appearance.
                        RandomLocation o = ClassCreator.Create(br.ReadString()) as RandomLocation;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        AdventureDistribution.Add(o);
                    }
                }
            }
            // AdventureTypes holds MoralStoryType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { AdventureTypes = null; }
            else
            {
                AdventureTypes = new List<MoralStoryType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { AdventureTypes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { AdventureTypes.Add((MoralStoryType)ClassCreator.StaticObjects[sid]); }
                        else { AdventureTypes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { AdventureTypes.Add((MoralStoryType)br.GetReadObject(objId)); }
                    else
                    {
                        // The name is read even when Create yields an object that is not a
                        // MoralStoryType; that entry then becomes null in AdventureTypes.
                        MoralStoryType o = ClassCreator.Create(br.ReadString()) as MoralStoryType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        AdventureTypes.Add(o);
                    }
                }
            }
            // Same layout for LocationGroups.
            cnt = br.ReadInt32();
            if (cnt == -1) { LocationGroups = null; }
            else
            {
                LocationGroups = new List<clLocationGroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { LocationGroups.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A static clLocationGroup comes back as the registered object, with no
                        // fields read, so it keeps its state from before this load.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { LocationGroups.Add((clLocationGroup)ClassCreator.StaticObjects[sid]); }
                        else { LocationGroups.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { LocationGroups.Add((clLocationGroup)br.GetReadObject(objId)); }
                    else
                    {
                        clLocationGroup o = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The group is registered before it reads its fields, so any tag
                            // carrying this group's own id met during that read returns the group
                            // itself.
                            o.DeserializeBinVersionSafe(br);
                        }
                        LocationGroups.Add(o);
                    }
                }
            }
            // Same layout for Creatures.
            cnt = br.ReadInt32();
            if (cnt == -1) { Creatures = null; }
            else
            {
                // Creatures is replaced before its entries are read, so code that looks up
                // GameData.Creatures while a creature reads its fields finds only the creatures
                // already added.
                Creatures = new List<CreatureType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Creatures.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Creatures.Add((CreatureType)ClassCreator.StaticObjects[sid]); }
                        else { Creatures.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Creatures.Add((CreatureType)br.GetReadObject(objId)); }
                    else
                    {
                        // Create runs once per unseen id, so each id maps to exactly one
                        // CreatureType for the rest of this load, however many lists mention it.
                        CreatureType o = ClassCreator.Create(br.ReadString()) as CreatureType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Creatures.Add(o);
                    }
                }
            }
            // CreatureSpawnParties holds ComplexSpawnRuleList entries, which are separate from
            // SpawnRuleLists below.
            cnt = br.ReadInt32();
            if (cnt == -1) { CreatureSpawnParties = null; }
            else
            {
                // CreatureSpawnParties gets its own new list; it shares nothing with
                // SpawnRuleLists unless the same ids occur in both.
                CreatureSpawnParties = new List<ComplexSpawnRuleList>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { CreatureSpawnParties.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { CreatureSpawnParties.Add((ComplexSpawnRuleList)ClassCreator.StaticObjects[sid]); }
                        else { CreatureSpawnParties.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { CreatureSpawnParties.Add((ComplexSpawnRuleList)br.GetReadObject(objId)); }
                    else
                    {
                        // The element type is ComplexSpawnRuleList, and the as cast checks at run
                        // time that the created object is of that type or derives from it;
                        // anything else becomes null.
                        ComplexSpawnRuleList o = ClassCreator.Create(br.ReadString()) as ComplexSpawnRuleList;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        CreatureSpawnParties.Add(o);
                    }
                }
            }
            // Same layout for SpawnRuleLists.
            cnt = br.ReadInt32();
            if (cnt == -1) { SpawnRuleLists = null; }
            else
            {
                SpawnRuleLists = new List<SpawnRuleList>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // Reading a single -1 tag for a one-entry list gives [null], not an empty
                    // list, so SpawnRuleLists.Count still equals the count that was read.
                    if (objId == -1) { SpawnRuleLists.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { SpawnRuleLists.Add((SpawnRuleList)ClassCreator.StaticObjects[sid]); }
                        else { SpawnRuleLists.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { SpawnRuleLists.Add((SpawnRuleList)br.GetReadObject(objId)); }
                    else
                    {
                        SpawnRuleList o = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Each SpawnRuleList reads its own data right after its type name,
                            // before the following tag.
                            o.DeserializeBinVersionSafe(br);
                        }
                        SpawnRuleLists.Add(o);
                    }
                }
            }
            // Same layout for CreatureFamilies.
            cnt = br.ReadInt32();
            if (cnt == -1) { CreatureFamilies = null; }
            else
            {
                CreatureFamilies = new List<CreatureFamily>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { CreatureFamilies.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // Key 0 never matches: it always yields a null family without a dictionary
                        // lookup.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { CreatureFamilies.Add((CreatureFamily)ClassCreator.StaticObjects[sid]); }
                        else { CreatureFamilies.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { CreatureFamilies.Add((CreatureFamily)br.GetReadObject(objId)); }
                    else
                    {
                        CreatureFamily o = ClassCreator.Create(br.ReadString()) as CreatureFamily;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // If the family's body refers to its own id, it gets this instance
                            // back, even though its fields are not yet fully read.
                            o.DeserializeBinVersionSafe(br);
                        }
                        CreatureFamilies.Add(o);
                    }
                }
            }
            // Same layout for CreatureRealms.
            cnt = br.ReadInt32();
            if (cnt == -1) { CreatureRealms = null; }
            else
            {
                // A -1 count nulls CreatureRealms; a count of 0 gives an empty list. Either way
                // the next read is the CampaignMaps count.
                CreatureRealms = new List<CreatureRealm>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { CreatureRealms.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { CreatureRealms.Add((CreatureRealm)ClassCreator.StaticObjects[sid]); }
                        else { CreatureRealms.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { CreatureRealms.Add((CreatureRealm)br.GetReadObject(objId)); }
                    else
                    {
                        CreatureRealm o = ClassCreator.Create(br.ReadString()) as CreatureRealm;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Every object registered in the blocks above is already in the
                            // registry when this realm reads its fields, so any such id met in
                            // that read resolves to the existing instance.
                            o.DeserializeBinVersionSafe(br);
                        }
                        CreatureRealms.Add(o);
                    }
                }
            }
            // Same layout for CampaignMaps.
            cnt = br.ReadInt32();
            if (cnt == -1) { CampaignMaps = null; }
            else
            {
                CampaignMaps = new List<CampaignMap>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // With tags -1, -1 and a count of 2, CampaignMaps holds two nulls and no map
                    // is built.
                    if (objId == -1) { CampaignMaps.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { CampaignMaps.Add((CampaignMap)ClassCreator.StaticObjects[sid]); }
                        else { CampaignMaps.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { CampaignMaps.Add((CampaignMap)br.GetReadObject(objId)); }
                    else
                    {
                        // A campaign map is created by type name; a name whose result is not a
                        // CampaignMap stores null at this index and registers nothing.
                        CampaignMap o = ClassCreator.Create(br.ReadString()) as CampaignMap;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        CampaignMaps.Add(o);
                    }
                }
            }
            // CampaignLoreObjects holds CampaignLore entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { CampaignLoreObjects = null; }
            else
            {
                CampaignLoreObjects = new List<CampaignLore>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { CampaignLoreObjects.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A registered key whose object is a CampaignLore, or derives from it, is
                        // added directly; any other type under that key throws here.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { CampaignLoreObjects.Add((CampaignLore)ClassCreator.StaticObjects[sid]); }
                        else { CampaignLoreObjects.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { CampaignLoreObjects.Add((CampaignLore)br.GetReadObject(objId)); }
                    else
                    {
                        CampaignLore o = ClassCreator.Create(br.ReadString()) as CampaignLore;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The lore object reads its own data only after registration, so its
                            // id is already known if its body mentions it.
                            o.DeserializeBinVersionSafe(br);
                        }
                        CampaignLoreObjects.Add(o);
                    }
                }
            }
            // Same layout for HexEffects.
            cnt = br.ReadInt32();
            if (cnt == -1) { HexEffects = null; }
            else
            {
                // The list is rebuilt from the stream alone; entries from a previous load reappear
                // only if their keys or ids are read again.
                HexEffects = new List<HexEffectType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { HexEffects.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[sid]); }
                        else { HexEffects.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { HexEffects.Add((HexEffectType)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 21 unseen, name of a HexEffectType subtype; the effect
                        // is built, registered as 21, reads its fields and is stored at index i.
                        HexEffectType o = ClassCreator.Create(br.ReadString()) as HexEffectType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        HexEffects.Add(o);
                    }
                }
            }
            // Same layout for Areas.
            cnt = br.ReadInt32();
            if (cnt == -1) { Areas = null; }
            else
            {
                // Areas is replaced as a whole. Code that cached the earlier list object keeps
                // seeing the old areas after this load.
                Areas = new List<AreaType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Areas.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Areas.Add((AreaType)ClassCreator.StaticObjects[sid]); }
                        else { Areas.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Areas.Add((AreaType)br.GetReadObject(objId)); }
                    else
                    {
                        // When Create's result is not an AreaType, the slot is null, so
                        // Areas.Count still matches cnt while that area is missing.
                        AreaType o = ClassCreator.Create(br.ReadString()) as AreaType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Areas.Add(o);
                    }
                }
            }
            // Same layout for Dangers.
            cnt = br.ReadInt32();
            if (cnt == -1) { Dangers = null; }
            else
            {
                Dangers = new List<DangerType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A -1 tag means no DangerType at this index; the loop still moves on to the
                    // next tag.
                    if (objId == -1) { Dangers.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Dangers.Add((DangerType)ClassCreator.StaticObjects[sid]); }
                        else { Dangers.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Dangers.Add((DangerType)br.GetReadObject(objId)); }
                    else
                    {
                        // The DangerType read here is stored under objId, so later blocks meeting
                        // the same id reuse it rather than reading its data again.
                        DangerType o = ClassCreator.Create(br.ReadString()) as DangerType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Dangers.Add(o);
                    }
                }
            }
            // Biomes holds clBiomeType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { Biomes = null; }
            else
            {
                Biomes = new List<clBiomeType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Biomes.Add(null); }
                    else if (objId == -2)
                    {
                        // A biome under a static key is linked in without reading fields, so
                        // clBiomeType objects shared through StaticObjects are never reset by this
                        // load.
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Biomes.Add((clBiomeType)ClassCreator.StaticObjects[sid]); }
                        else { Biomes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Biomes.Add((clBiomeType)br.GetReadObject(objId)); }
                    else
                    {
                        clBiomeType o = ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Biome fields sit right after the type name; what this call consumes
                            // decides where the Seasons count starts.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Biomes.Add(o);
                    }
                }
            }
            // Same layout for Seasons.
            cnt = br.ReadInt32();
            if (cnt == -1) { Seasons = null; }
            else
            {
                // Seasons gets a fresh list. A count of 4 with four unseen ids builds and
                // registers four Season objects in stream order.
                Seasons = new List<Season>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Seasons.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Seasons.Add((Season)ClassCreator.StaticObjects[sid]); }
                        else { Seasons.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Seasons.Add((Season)br.GetReadObject(objId)); }
                    else
                    {
                        // As with every other block, a null result from the cast still leaves a
                        // slot, so season positions match those read from the stream.
                        Season o = ClassCreator.Create(br.ReadString()) as Season;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Seasons.Add(o);
                    }
                }
            }
            // Same layout for MapTriggers.
            cnt = br.ReadInt32();
            if (cnt == -1) { MapTriggers = null; }
            else
            {
                // If a trigger's body throws, MapTriggers stays as a partial list and
                // MapModifications still holds its previous content.
                MapTriggers = new List<MapTriggerType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { MapTriggers.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { MapTriggers.Add((MapTriggerType)ClassCreator.StaticObjects[sid]); }
                        else { MapTriggers.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { MapTriggers.Add((MapTriggerType)br.GetReadObject(objId)); }
                    else
                    {
                        MapTriggerType o = ClassCreator.Create(br.ReadString()) as MapTriggerType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Registration comes before this read, so a trigger whose data refers
                            // to its own id finds this instance in the registry.
                            o.DeserializeBinVersionSafe(br);
                        }
                        MapTriggers.Add(o);
                    }
                }
            }
            // Same layout for MapModifications.
            cnt = br.ReadInt32();
            if (cnt == -1) { MapModifications = null; }
            else
            {
                MapModifications = new List<MapModification>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // An entry written as null costs only its tag; the next Int32 is the following
                    // entry's tag.
                    if (objId == -1) { MapModifications.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { MapModifications.Add((MapModification)ClassCreator.StaticObjects[sid]); }
                        else { MapModifications.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { MapModifications.Add((MapModification)br.GetReadObject(objId)); }
                    else
                    {
                        // The type name can name any MapModification subtype; the as cast accepts
                        // it, so the list may hold mixed subclasses.
                        MapModification o = ClassCreator.Create(br.ReadString()) as MapModification;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        MapModifications.Add(o);
                    }
                }
            }
            // Same layout for Cutscenes.
            cnt = br.ReadInt32();
            if (cnt == -1) { Cutscenes = null; }
            else
            {
                // The old Cutscenes list is dropped from the field before its replacement is
                // filled, so the field is never a mix of old and new cutscenes.
                Cutscenes = new List<Cutscene>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Cutscenes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A cutscene shared through StaticObjects is the same object at every
                        // index whose key matches.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Cutscenes.Add((Cutscene)ClassCreator.StaticObjects[sid]); }
                        else { Cutscenes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Cutscenes.Add((Cutscene)br.GetReadObject(objId)); }
                    else
                    {
                        Cutscene o = ClassCreator.Create(br.ReadString()) as Cutscene;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Cutscenes.Add(o);
                    }
                }
            }
            // Music names both the list and the element type.
            cnt = br.ReadInt32();
            if (cnt == -1) { Music = null; }
            else
            {
                // Here Music is the static field receiving a new List<Music>; within the loop, Add
                // and the null assignment also refer to the field.
                Music = new List<Music>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Music.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Music.Add((Music)ClassCreator.StaticObjects[sid]); }
                        else { Music.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Music.Add((Music)br.GetReadObject(objId)); }
                    else
                    {
                        // As elsewhere, o is typed as the element class, so an unrelated object
                        // from Create becomes null before it can be registered.
                        Music o = ClassCreator.Create(br.ReadString()) as Music;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Music.Add(o);
                    }
                }
            }
            // Same layout for LootTables.
            cnt = br.ReadInt32();
            if (cnt == -1) { LootTables = null; }
            else
            {
                // A count of 0 leaves LootTables empty; the next Int32 is the Items count.
                LootTables = new List<LootTable>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { LootTables.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { LootTables.Add((LootTable)ClassCreator.StaticObjects[sid]); }
                        else { LootTables.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { LootTables.Add((LootTable)br.GetReadObject(objId)); }
                    else
                    {
                        LootTable o = ClassCreator.Create(br.ReadString()) as LootTable;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The table reads its own fields here; if those fields name ids
                            // already registered, they resolve to the existing objects.
                            o.DeserializeBinVersionSafe(br);
                        }
                        LootTables.Add(o);
                    }
                }
            }
            // Items holds clItemType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { Items = null; }
            else
            {
                // Items is rebuilt from scratch; any clItemType not listed again in the stream is
                // no longer reachable through this field.
                Items = new List<clItemType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Items.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A key registered to an object that is not a clItemType throws at this
                        // cast and ends the load with ItemGroups and everything after it unread.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Items.Add((clItemType)ClassCreator.StaticObjects[sid]); }
                        else { Items.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Items.Add((clItemType)br.GetReadObject(objId)); }
                    else
                    {
                        clItemType o = ClassCreator.Create(br.ReadString()) as clItemType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The item reads its data only after registration, so a self-reference
                            // by id inside that data resolves to this same item.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Items.Add(o);
                    }
                }
            }
            // Same layout for ItemGroups.
            cnt = br.ReadInt32();
            if (cnt == -1) { ItemGroups = null; }
            else
            {
                ItemGroups = new List<clItemGroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A -1 tag gives a null group at this index; index positions stay aligned with
                    // the count read above.
                    if (objId == -1) { ItemGroups.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ItemGroups.Add((clItemGroup)ClassCreator.StaticObjects[sid]); }
                        else { ItemGroups.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ItemGroups.Add((clItemGroup)br.GetReadObject(objId)); }
                    else
                    {
                        // A name that Create cannot turn into a clItemGroup yields null, and the
                        // id stays unregistered for later blocks.
                        clItemGroup o = ClassCreator.Create(br.ReadString()) as clItemGroup;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        ItemGroups.Add(o);
                    }
                }
            }
            // Food holds FoodType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { Food = null; }
            else
            {
                // Food is a new List<FoodType>. Its entries may be static objects, reused ids or
                // freshly built ones, in any mix.
                Food = new List<FoodType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Food.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Food.Add((FoodType)ClassCreator.StaticObjects[sid]); }
                        else { Food.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Food.Add((FoodType)br.GetReadObject(objId)); }
                    else
                    {
                        FoodType o = ClassCreator.Create(br.ReadString()) as FoodType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // After this call the reader sits on the next entry's tag, or on the
                            // UniqueCharacters count after the last food.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Food.Add(o);
                    }
                }
            }
            // UniqueCharacters holds CharacterID entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { UniqueCharacters = null; }
            else
            {
                // With a -1 count UniqueCharacters becomes null, and code that looks up characters
                // through it has to handle that.
                UniqueCharacters = new List<CharacterID>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { UniqueCharacters.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { UniqueCharacters.Add((CharacterID)ClassCreator.StaticObjects[sid]); }
                        else { UniqueCharacters.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { UniqueCharacters.Add((CharacterID)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 30 unseen, name of a CharacterID type; the object is
                        // registered as 30 and reads its data. A later tag 30 in the face or name
                        // lists would need an object of that list's type, or the cast there
                        // throws.
                        CharacterID o = ClassCreator.Create(br.ReadString()) as CharacterID;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        UniqueCharacters.Add(o);
                    }
                }
            }
            // The face lists follow in a fixed order: subgroups, parts, groups, then changes.
            cnt = br.ReadInt32();
            if (cnt == -1) { FaceSubgroups = null; }
            else
            {
                // FaceSubgroups is read before FaceParts, so any subgroup ids that face parts
                // refer to are already registered when the parts are read.
                FaceSubgroups = new List<clFaceSubgroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { FaceSubgroups.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { FaceSubgroups.Add((clFaceSubgroup)ClassCreator.StaticObjects[sid]); }
                        else { FaceSubgroups.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { FaceSubgroups.Add((clFaceSubgroup)br.GetReadObject(objId)); }
                    else
                    {
                        clFaceSubgroup o = ClassCreator.Create(br.ReadString()) as clFaceSubgroup;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // A subgroup's data follows its type name directly; whatever it reads
                            // decides where the next tag begins.
                            o.DeserializeBinVersionSafe(br);
                        }
                        FaceSubgroups.Add(o);
                    }
                }
            }
            // Same layout for FaceParts.
            cnt = br.ReadInt32();
            if (cnt == -1) { FaceParts = null; }
            else
            {
                FaceParts = new List<clFacePart>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { FaceParts.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A static face part is linked in as it stands; nothing is read into it.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { FaceParts.Add((clFacePart)ClassCreator.StaticObjects[sid]); }
                        else { FaceParts.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { FaceParts.Add((clFacePart)br.GetReadObject(objId)); }
                    else
                    {
                        clFacePart o = ClassCreator.Create(br.ReadString()) as clFacePart;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Registration precedes this read, so a part that names its own id in
                            // its data gets this instance back.
                            o.DeserializeBinVersionSafe(br);
                        }
                        FaceParts.Add(o);
                    }
                }
            }
            // Same layout for FaceGroups.
            cnt = br.ReadInt32();
            if (cnt == -1) { FaceGroups = null; }
            else
            {
                // FaceGroups follows FaceParts in the stream, so every part built above is already
                // in the registry when the groups are read.
                FaceGroups = new List<clFaceGroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { FaceGroups.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { FaceGroups.Add((clFaceGroup)ClassCreator.StaticObjects[sid]); }
                        else { FaceGroups.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { FaceGroups.Add((clFaceGroup)br.GetReadObject(objId)); }
                    else
                    {
                        // A name that Create cannot turn into a clFaceGroup still leaves a null
                        // slot, keeping FaceGroups the length given by its count.
                        clFaceGroup o = ClassCreator.Create(br.ReadString()) as clFaceGroup;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        FaceGroups.Add(o);
                    }
                }
            }
            // Same layout for FaceChanges.
            cnt = br.ReadInt32();
            if (cnt == -1) { FaceChanges = null; }
            else
            {
                FaceChanges = new List<FaceChange>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A -1 tag gives a null FaceChange; nothing else is consumed for it.
                    if (objId == -1) { FaceChanges.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { FaceChanges.Add((FaceChange)ClassCreator.StaticObjects[sid]); }
                        else { FaceChanges.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { FaceChanges.Add((FaceChange)br.GetReadObject(objId)); }
                    else
                    {
                        FaceChange o = ClassCreator.Create(br.ReadString()) as FaceChange;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Each FaceChange reads its own fields here; an exception in that read
                            // leaves the change registered but missing from the list.
                            o.DeserializeBinVersionSafe(br);
                        }
                        FaceChanges.Add(o);
                    }
                }
            }
            // Same layout for CharacterNames.
            cnt = br.ReadInt32();
            if (cnt == -1) { CharacterNames = null; }
            else
            {
                // CharacterNames is replaced before its entries are read; a count of 0 makes it
                // empty, and -1 makes it null.
                CharacterNames = new List<clCharacterName>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { CharacterNames.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { CharacterNames.Add((clCharacterName)ClassCreator.StaticObjects[sid]); }
                        else { CharacterNames.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { CharacterNames.Add((clCharacterName)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 50 unseen, name of a clCharacterName type; it is
                        // built, registered as 50, reads its data and goes to index i.
                        clCharacterName o = ClassCreator.Create(br.ReadString()) as clCharacterName;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        CharacterNames.Add(o);
                    }
                }
            }
            // Stats holds StatType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { Stats = null; }
            else
            {
                // Stats receives a new list, so code holding the previous Stats list keeps the old
                // StatType references.
                Stats = new List<StatType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Stats.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A StatType shared through StaticObjects is the identical object every
                        // time, so comparisons by reference against it hold across loads.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Stats.Add((StatType)ClassCreator.StaticObjects[sid]); }
                        else { Stats.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Stats.Add((StatType)br.GetReadObject(objId)); }
                    else
                    {
                        StatType o = ClassCreator.Create(br.ReadString()) as StatType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The stat's body is read after registration; any tag with this stat's
                            // own id found inside it returns this StatType.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Stats.Add(o);
                    }
                }
            }
            // Same layout for NewCharacters.
            cnt = br.ReadInt32();
            if (cnt == -1) { NewCharacters = null; }
            else
            {
                NewCharacters = new List<NewCharacter>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // Tag -1 leaves a null NewCharacter at this index; the count still includes
                    // it.
                    if (objId == -1) { NewCharacters.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { NewCharacters.Add((NewCharacter)ClassCreator.StaticObjects[sid]); }
                        else { NewCharacters.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { NewCharacters.Add((NewCharacter)br.GetReadObject(objId)); }
                    else
                    {
                        // ReadString consumes the type name before Create is called, whether or
                        // not the result turns out to be a NewCharacter.
                        NewCharacter o = ClassCreator.Create(br.ReadString()) as NewCharacter;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        NewCharacters.Add(o);
                    }
                }
            }
            // Same layout for TraitRolls.
            cnt = br.ReadInt32();
            if (cnt == -1) { TraitRolls = null; }
            else
            {
                TraitRolls = new List<TraitRoll>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // With tags -1 and -2 for a two-entry list and an unregistered key, TraitRolls
                    // becomes [null, null].
                    if (objId == -1) { TraitRolls.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { TraitRolls.Add((TraitRoll)ClassCreator.StaticObjects[sid]); }
                        else { TraitRolls.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { TraitRolls.Add((TraitRoll)br.GetReadObject(objId)); }
                    else
                    {
                        // The created TraitRoll is accepted by type through the as cast; a name
                        // that builds another kind of object leaves this slot null.
                        TraitRoll o = ClassCreator.Create(br.ReadString()) as TraitRoll;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        TraitRolls.Add(o);
                    }
                }
            }
            // Injuries holds InjuryTrait entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { Injuries = null; }
            else
            {
                // Injuries is a List<InjuryTrait>. Ids registered here are shared with every later
                // block, including the Trait lists further down.
                Injuries = new List<InjuryTrait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Injuries.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // The key is looked up only when it is nonzero; a zero key gives a null
                        // injury at once.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Injuries.Add((InjuryTrait)ClassCreator.StaticObjects[sid]); }
                        else { Injuries.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Injuries.Add((InjuryTrait)br.GetReadObject(objId)); }
                    else
                    {
                        InjuryTrait o = ClassCreator.Create(br.ReadString()) as InjuryTrait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The injury reads its data here; whatever it consumes fixes where the
                            // DiseaseTraits count starts.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Injuries.Add(o);
                    }
                }
            }
            // Same layout for DiseaseTraits.
            cnt = br.ReadInt32();
            if (cnt == -1) { DiseaseTraits = null; }
            else
            {
                DiseaseTraits = new List<DiseaseTrait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A null disease slot costs only its tag; the next entry's tag follows
                    // immediately.
                    if (objId == -1) { DiseaseTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { DiseaseTraits.Add((DiseaseTrait)ClassCreator.StaticObjects[sid]); }
                        else { DiseaseTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { DiseaseTraits.Add((DiseaseTrait)br.GetReadObject(objId)); }
                    else
                    {
                        // Create may return any DiseaseTrait subtype. A disease already registered
                        // under another id is a separate instance; sharing happens only through
                        // equal ids.
                        DiseaseTrait o = ClassCreator.Create(br.ReadString()) as DiseaseTrait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        DiseaseTraits.Add(o);
                    }
                }
            }
            // TraitProgression holds ProgressionGroup entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { TraitProgression = null; }
            else
            {
                // TraitProgression is a List<ProgressionGroup>; a count of -1 nulls it and reads
                // no entries.
                TraitProgression = new List<ProgressionGroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { TraitProgression.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { TraitProgression.Add((ProgressionGroup)ClassCreator.StaticObjects[sid]); }
                        else { TraitProgression.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { TraitProgression.Add((ProgressionGroup)br.GetReadObject(objId)); }
                    else
                    {
                        ProgressionGroup o = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The group's fields are read only after it is registered, so its own
                            // id resolves to it while those fields are read.
                            o.DeserializeBinVersionSafe(br);
                        }
                        TraitProgression.Add(o);
                    }
                }
            }
            // Conditions, PersonalTraits and FakeTraits all hold Trait, so one trait may sit in
            // several of them as one instance through the shared ids.
            cnt = br.ReadInt32();
            if (cnt == -1) { Conditions = null; }
            else
            {
                // Conditions is the first of the Trait lists, so a trait present in several of
                // them has its name and body here unless an earlier block already met it.
                Conditions = new List<Trait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Conditions.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Conditions.Add((Trait)ClassCreator.StaticObjects[sid]); }
                        else { Conditions.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Conditions.Add((Trait)br.GetReadObject(objId)); }
                    else
                    {
                        Trait o = ClassCreator.Create(br.ReadString()) as Trait;
                        if (o != null)
                        {
                            // Registering here lets PersonalTraits and FakeTraits, read later,
                            // take this trait by id alone.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Conditions.Add(o);
                    }
                }
            }
            // Same layout for Dreams.
            cnt = br.ReadInt32();
            // With a -1 count Dreams becomes null; with 0 it becomes empty. The next read in both
            // cases is the HappyMoodSchemes count.
            if (cnt == -1) { Dreams = null; }
            else
            {
                Dreams = new List<Dream>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Dreams.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Dreams.Add((Dream)ClassCreator.StaticObjects[sid]); }
                        else { Dreams.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Dreams.Add((Dream)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 60 unseen, name of a Dream type; it is built,
                        // registered as 60, reads its data and lands at index i. A later tag 60
                        // reuses it.
                        Dream o = ClassCreator.Create(br.ReadString()) as Dream;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Dreams.Add(o);
                    }
                }
            }
            // HappyMoodSchemes and SadMoodSchemes both hold MoodScheme; the happy list is read
            // first.
            cnt = br.ReadInt32();
            if (cnt == -1) { HappyMoodSchemes = null; }
            else
            {
                // A MoodScheme first built here can reappear in SadMoodSchemes as the same object
                // when the same id is read there.
                HappyMoodSchemes = new List<MoodScheme>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { HappyMoodSchemes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        // A mood scheme from StaticObjects is linked in without reading fields, so
                        // its state is whatever it held before this load.
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { HappyMoodSchemes.Add((MoodScheme)ClassCreator.StaticObjects[sid]); }
                        else { HappyMoodSchemes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { HappyMoodSchemes.Add((MoodScheme)br.GetReadObject(objId)); }
                    else
                    {
                        MoodScheme o = ClassCreator.Create(br.ReadString()) as MoodScheme;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        HappyMoodSchemes.Add(o);
                    }
                }
            }
            // This is the second MoodScheme list; entries read above are reused by id.
            cnt = br.ReadInt32();
            if (cnt == -1) { SadMoodSchemes = null; }
            else
            {
                // SadMoodSchemes is a separate list object even when every entry it holds is
                // shared with HappyMoodSchemes.
                SadMoodSchemes = new List<MoodScheme>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { SadMoodSchemes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { SadMoodSchemes.Add((MoodScheme)ClassCreator.StaticObjects[sid]); }
                        else { SadMoodSchemes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { SadMoodSchemes.Add((MoodScheme)br.GetReadObject(objId)); }
                    else
                    {
                        // Only schemes whose ids were not met above, in HappyMoodSchemes or
                        // elsewhere, carry a type name and body here.
                        MoodScheme o = ClassCreator.Create(br.ReadString()) as MoodScheme;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        SadMoodSchemes.Add(o);
                    }
                }
            }
            // MoodTraits, NegativeMoodTraits and InspirationTraits all hold MoodTrait, read in
            // that order.
            cnt = br.ReadInt32();
            if (cnt == -1) { MoodTraits = null; }
            else
            {
                // MoodTraits is read first of the three MoodTrait lists, so a mood trait present
                // in several of them is built here unless an earlier block already met it.
                MoodTraits = new List<MoodTrait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { MoodTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { MoodTraits.Add((MoodTrait)ClassCreator.StaticObjects[sid]); }
                        else { MoodTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { MoodTraits.Add((MoodTrait)br.GetReadObject(objId)); }
                    else
                    {
                        MoodTrait o = ClassCreator.Create(br.ReadString()) as MoodTrait;
                        if (o != null)
                        {
                            // Registration before the body read is what lets NegativeMoodTraits
                            // and InspirationTraits take this trait by id later.
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        MoodTraits.Add(o);
                    }
                }
            }
            // This is the second Trait list after Conditions.
            cnt = br.ReadInt32();
            if (cnt == -1) { PersonalTraits = null; }
            else
            {
                // A trait listed in both Conditions and PersonalTraits with the same id is one
                // object in both lists after this block.
                PersonalTraits = new List<Trait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { PersonalTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { PersonalTraits.Add((Trait)ClassCreator.StaticObjects[sid]); }
                        else { PersonalTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { PersonalTraits.Add((Trait)br.GetReadObject(objId)); }
                    else
                    {
                        // A Trait first met here, not in Conditions, is built and registered at
                        // this point, and FakeTraits can then reuse it by id.
                        Trait o = ClassCreator.Create(br.ReadString()) as Trait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        PersonalTraits.Add(o);
                    }
                }
            }
            // Same layout for TraitGroups.
            cnt = br.ReadInt32();
            if (cnt == -1) { TraitGroups = null; }
            else
            {
                // TraitGroups holds TraitGroup entries; with count 0 it is empty and the next read
                // is the FakeTraits count.
                TraitGroups = new List<TraitGroup>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { TraitGroups.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { TraitGroups.Add((TraitGroup)ClassCreator.StaticObjects[sid]); }
                        else { TraitGroups.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { TraitGroups.Add((TraitGroup)br.GetReadObject(objId)); }
                    else
                    {
                        TraitGroup o = ClassCreator.Create(br.ReadString()) as TraitGroup;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // A group's body may name traits by id; those built in the Trait lists
                            // above are already in the registry when it is read.
                            o.DeserializeBinVersionSafe(br);
                        }
                        TraitGroups.Add(o);
                    }
                }
            }
            // This is the third Trait list.
            cnt = br.ReadInt32();
            if (cnt == -1) { FakeTraits = null; }
            else
            {
                // FakeTraits is read after Conditions and PersonalTraits, so any of their traits
                // listed again here comes back by id without a type name.
                FakeTraits = new List<Trait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { FakeTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { FakeTraits.Add((Trait)ClassCreator.StaticObjects[sid]); }
                        else { FakeTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { FakeTraits.Add((Trait)br.GetReadObject(objId)); }
                    else
                    {
                        // A Trait first met in this block is built here; its fields come directly
                        // after its type name.
                        Trait o = ClassCreator.Create(br.ReadString()) as Trait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        FakeTraits.Add(o);
                    }
                }
            }
            // Same layout for DrivingForces.
            cnt = br.ReadInt32();
            if (cnt == -1) { DrivingForces = null; }
            else
            {
                DrivingForces = new List<DrivingForce>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A -1 tag adds a null driving force and reads nothing else for that entry.
                    if (objId == -1) { DrivingForces.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { DrivingForces.Add((DrivingForce)ClassCreator.StaticObjects[sid]); }
                        else { DrivingForces.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { DrivingForces.Add((DrivingForce)br.GetReadObject(objId)); }
                    else
                    {
                        // When Create yields an object that is not a DrivingForce, the as cast
                        // makes o null and the slot stays empty.
                        DrivingForce o = ClassCreator.Create(br.ReadString()) as DrivingForce;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        DrivingForces.Add(o);
                    }
                }
            }
            // Same layout for Essences.
            cnt = br.ReadInt32();
            if (cnt == -1) { Essences = null; }
            else
            {
                // Essences receives a new list; a count of 3 yields exactly three items, built,
                // reused or null.
                Essences = new List<Essence>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Essences.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Essences.Add((Essence)ClassCreator.StaticObjects[sid]); }
                        else { Essences.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Essences.Add((Essence)br.GetReadObject(objId)); }
                    else
                    {
                        Essence o = ClassCreator.Create(br.ReadString()) as Essence;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // After this read the reader sits on the next Essence tag, or on the
                            // PoisonTraits count after the last entry.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Essences.Add(o);
                    }
                }
            }
            // Same layout for PoisonTraits.
            cnt = br.ReadInt32();
            if (cnt == -1) { PoisonTraits = null; }
            else
            {
                // PoisonTraits is replaced before its entries are read, so an exception here
                // leaves a partial new list in the field.
                PoisonTraits = new List<PoisonTrait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { PoisonTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { PoisonTraits.Add((PoisonTrait)ClassCreator.StaticObjects[sid]); }
                        else { PoisonTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { PoisonTraits.Add((PoisonTrait)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 70 unseen, name of a PoisonTrait type; it is
                        // registered as 70, reads its data and is stored at index i.
                        PoisonTrait o = ClassCreator.Create(br.ReadString()) as PoisonTrait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        PoisonTraits.Add(o);
                    }
                }
            }
            // This is the second MoodTrait list.
            cnt = br.ReadInt32();
            if (cnt == -1) { NegativeMoodTraits = null; }
            else
            {
                // NegativeMoodTraits is the second MoodTrait list; traits built in MoodTraits
                // appear here as the same objects when their ids recur.
                NegativeMoodTraits = new List<MoodTrait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { NegativeMoodTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { NegativeMoodTraits.Add((MoodTrait)ClassCreator.StaticObjects[sid]); }
                        else { NegativeMoodTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { NegativeMoodTraits.Add((MoodTrait)br.GetReadObject(objId)); }
                    else
                    {
                        // A mood trait first met here is built and registered, so
                        // InspirationTraits, read next, can take it by id.
                        MoodTrait o = ClassCreator.Create(br.ReadString()) as MoodTrait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        NegativeMoodTraits.Add(o);
                    }
                }
            }
            // This is the third MoodTrait list.
            cnt = br.ReadInt32();
            if (cnt == -1) { InspirationTraits = null; }
            else
            {
                // InspirationTraits is the last MoodTrait list; any trait first met in MoodTraits
                // or NegativeMoodTraits comes back here by id alone.
                InspirationTraits = new List<MoodTrait>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { InspirationTraits.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { InspirationTraits.Add((MoodTrait)ClassCreator.StaticObjects[sid]); }
                        else { InspirationTraits.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { InspirationTraits.Add((MoodTrait)br.GetReadObject(objId)); }
                    else
                    {
                        // Only mood traits not met in any earlier block carry a type name and data
                        // in this block.
                        MoodTrait o = ClassCreator.Create(br.ReadString()) as MoodTrait;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        InspirationTraits.Add(o);
                    }
                }
            }
            // The story lists follow: stories, story lines, then the several line kinds.
            cnt = br.ReadInt32();
            if (cnt == -1) { Stories = null; }
            else
            {
                // Stories is read before the line lists, so every story built here is already
                // registered when lines that name it by id are read.
                Stories = new List<Story>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Stories.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Stories.Add((Story)ClassCreator.StaticObjects[sid]); }
                        else { Stories.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Stories.Add((Story)br.GetReadObject(objId)); }
                    else
                    {
                        Story o = ClassCreator.Create(br.ReadString()) as Story;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // A story's own fields are read here; if they name a story id already
                            // registered, that story is reused.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Stories.Add(o);
                    }
                }
            }
            // Same layout for StoryLines.
            cnt = br.ReadInt32();
            if (cnt == -1) { StoryLines = null; }
            else
            {
                // StoryLines gets a new list; -1 nulls it and 0 leaves it empty.
                StoryLines = new List<StoryLine>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { StoryLines.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { StoryLines.Add((StoryLine)ClassCreator.StaticObjects[sid]); }
                        else { StoryLines.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { StoryLines.Add((StoryLine)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 80 unseen, name of a StoryLine type; it is built,
                        // registered as 80, reads its data and goes to index i.
                        StoryLine o = ClassCreator.Create(br.ReadString()) as StoryLine;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        StoryLines.Add(o);
                    }
                }
            }
            // DialogueLines holds CharacterLine entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { DialogueLines = null; }
            else
            {
                // DialogueLines is a List<CharacterLine>, read after StoryLines, so story lines
                // built above are already registered when these lines read their fields.
                DialogueLines = new List<CharacterLine>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { DialogueLines.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { DialogueLines.Add((CharacterLine)ClassCreator.StaticObjects[sid]); }
                        else { DialogueLines.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { DialogueLines.Add((CharacterLine)br.GetReadObject(objId)); }
                    else
                    {
                        // A name that Create cannot turn into a CharacterLine still leaves a null
                        // slot, so DialogueLines.Count stays equal to its count.
                        CharacterLine o = ClassCreator.Create(br.ReadString()) as CharacterLine;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        DialogueLines.Add(o);
                    }
                }
            }
            // Same layout for NPCLines.
            cnt = br.ReadInt32();
            if (cnt == -1) { NPCLines = null; }
            else
            {
                NPCLines = new List<NPCLine>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A -1 tag gives a null NPCLine and consumes no further data.
                    if (objId == -1) { NPCLines.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { NPCLines.Add((NPCLine)ClassCreator.StaticObjects[sid]); }
                        else { NPCLines.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { NPCLines.Add((NPCLine)br.GetReadObject(objId)); }
                    else
                    {
                        NPCLine o = ClassCreator.Create(br.ReadString()) as NPCLine;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The NPC line reads its own data after registration; an exception in
                            // that read leaves it registered but missing from NPCLines.
                            o.DeserializeBinVersionSafe(br);
                        }
                        NPCLines.Add(o);
                    }
                }
            }
            // Same layout for ActionLines.
            cnt = br.ReadInt32();
            if (cnt == -1) { ActionLines = null; }
            else
            {
                // ActionLines is replaced before its entries are read; code reaching it from
                // inside an entry's body sees only the action lines already added.
                ActionLines = new List<ActionLine>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { ActionLines.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ActionLines.Add((ActionLine)ClassCreator.StaticObjects[sid]); }
                        else { ActionLines.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ActionLines.Add((ActionLine)br.GetReadObject(objId)); }
                    else
                    {
                        // Create may return any ActionLine subtype, so this list can hold several
                        // subclasses side by side.
                        ActionLine o = ClassCreator.Create(br.ReadString()) as ActionLine;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        ActionLines.Add(o);
                    }
                }
            }
            // StoryChoices holds ChoiceLine entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { StoryChoices = null; }
            else
            {
                // StoryChoices is a List<ChoiceLine>; a count of -1 nulls it without reading any
                // entries.
                StoryChoices = new List<ChoiceLine>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { StoryChoices.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { StoryChoices.Add((ChoiceLine)ClassCreator.StaticObjects[sid]); }
                        else { StoryChoices.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { StoryChoices.Add((ChoiceLine)br.GetReadObject(objId)); }
                    else
                    {
                        // ReadString takes the type name first, so the name is consumed even when
                        // the created object is not a ChoiceLine.
                        ChoiceLine o = ClassCreator.Create(br.ReadString()) as ChoiceLine;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        StoryChoices.Add(o);
                    }
                }
            }
            // Script names both the list and the element type.
            cnt = br.ReadInt32();
            if (cnt == -1) { Script = null; }
            else
            {
                // The field Script is given a new List<Script>; in this block Add and the null
                // assignment refer to that field.
                Script = new List<Script>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Script.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Script.Add((Script)ClassCreator.StaticObjects[sid]); }
                        else { Script.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Script.Add((Script)br.GetReadObject(objId)); }
                    else
                    {
                        Script o = ClassCreator.Create(br.ReadString()) as Script;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // A script's data follows its type name directly; what this call
                            // consumes decides where the StoryMarkers count starts.
                            o.DeserializeBinVersionSafe(br);
                        }
                        Script.Add(o);
                    }
                }
            }
            // Same layout for StoryMarkers.
            cnt = br.ReadInt32();
            if (cnt == -1) { StoryMarkers = null; }
            else
            {
                // StoryMarkers gets a fresh list; with count 0 it stays empty and the next read is
                // the TimerMarkers count.
                StoryMarkers = new List<StoryMarker>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { StoryMarkers.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { StoryMarkers.Add((StoryMarker)ClassCreator.StaticObjects[sid]); }
                        else { StoryMarkers.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { StoryMarkers.Add((StoryMarker)br.GetReadObject(objId)); }
                    else
                    {
                        // Worked trace: tag 90 unseen, name of a StoryMarker type; it is built,
                        // registered as 90, reads its data and is stored at index i.
                        StoryMarker o = ClassCreator.Create(br.ReadString()) as StoryMarker;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        StoryMarkers.Add(o);
                    }
                }
            }
            // Same layout for TimerMarkers.
            cnt = br.ReadInt32();
            if (cnt == -1) { TimerMarkers = null; }
            else
            {
                TimerMarkers = new List<TimerMarker>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    // A null timer marker costs only its tag; the next entry's tag follows it.
                    if (objId == -1) { TimerMarkers.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { TimerMarkers.Add((TimerMarker)ClassCreator.StaticObjects[sid]); }
                        else { TimerMarkers.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { TimerMarkers.Add((TimerMarker)br.GetReadObject(objId)); }
                    else
                    {
                        // When Create yields an object that is not a TimerMarker, the slot is null
                        // and no id is registered for it.
                        TimerMarker o = ClassCreator.Create(br.ReadString()) as TimerMarker;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        TimerMarkers.Add(o);
                    }
                }
            }
            // LinesWithAlternative holds LineChooser entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { LinesWithAlternative = null; }
            else
            {
                // LinesWithAlternative is a List<LineChooser>, read after every story line list,
                // so the lines built above are already in the registry when these entries read
                // their fields.
                LinesWithAlternative = new List<LineChooser>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { LinesWithAlternative.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { LinesWithAlternative.Add((LineChooser)ClassCreator.StaticObjects[sid]); }
                        else { LinesWithAlternative.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { LinesWithAlternative.Add((LineChooser)br.GetReadObject(objId)); }
                    else
                    {
                        LineChooser o = ClassCreator.Create(br.ReadString()) as LineChooser;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // The chooser is registered before its body is read, so a tag carrying
                            // its own id inside that body returns this instance.
                            o.DeserializeBinVersionSafe(br);
                        }
                        LinesWithAlternative.Add(o);
                    }
                }
            }
            // Colors holds clColor entries and is read before ColorTypes.
            cnt = br.ReadInt32();
            if (cnt == -1) { Colors = null; }
            else
            {
                // Colors comes before ColorTypes in the stream, so colour ids that colour types
                // refer to are already registered when the types are read.
                Colors = new List<clColor>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { Colors.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { Colors.Add((clColor)ClassCreator.StaticObjects[sid]); }
                        else { Colors.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { Colors.Add((clColor)br.GetReadObject(objId)); }
                    else
                    {
                        // A name that Create cannot turn into a clColor gives a null slot;
                        // Colors.Count still equals its count.
                        clColor o = ClassCreator.Create(br.ReadString()) as clColor;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            o.DeserializeBinVersionSafe(br);
                        }
                        Colors.Add(o);
                    }
                }
            }
            // ColorTypes holds clColorType entries.
            cnt = br.ReadInt32();
            if (cnt == -1) { ColorTypes = null; }
            else
            {
                // ColorTypes is a List<clColorType>; -1 nulls it, and 0 leaves it empty before the
                // AssetLists count is read.
                ColorTypes = new List<clColorType>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { ColorTypes.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { ColorTypes.Add((clColorType)ClassCreator.StaticObjects[sid]); }
                        else { ColorTypes.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { ColorTypes.Add((clColorType)br.GetReadObject(objId)); }
                    else
                    {
                        clColorType o = ClassCreator.Create(br.ReadString()) as clColorType;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // Each colour type reads its own fields after registration, so a
                            // self-reference by id inside them resolves to this same object.
                            o.DeserializeBinVersionSafe(br);
                        }
                        ColorTypes.Add(o);
                    }
                }
            }
            // This is the last list in the stream; nothing more is read after it.
            cnt = br.ReadInt32();
            if (cnt == -1) { AssetLists = null; }
            else
            {
                // AssetLists is the final block. After its last entry the method reads nothing
                // more, so any data still left in the reader is not consumed here.
                AssetLists = new List<AssetList>();
                for (int i = 0; i < cnt; i++)
                {
                    objId = br.ReadInt32();
                    if (objId == -1) { AssetLists.Add(null); }
                    else if (objId == -2)
                    {
                        long sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid)) { AssetLists.Add((AssetList)ClassCreator.StaticObjects[sid]); }
                        else { AssetLists.Add(null); }
                    }
                    else if (br.ContainReadObject(objId)) { AssetLists.Add((AssetList)br.GetReadObject(objId)); }
                    else
                    {
                        AssetList o = ClassCreator.Create(br.ReadString()) as AssetList;
                        if (o != null)
                        {
                            br.AddToReadObject(objId, o);
                            // An AssetList body that reads past what was written would take bytes
                            // meant for whoever reads next from this reader, since no later block
                            // here checks the position.
                            o.DeserializeBinVersionSafe(br);
                        }
                        AssetLists.Add(o);
                    }
                }
            }
            // Runs only after every list is assigned, so handlers can rely on the new content,
            // including lists that are null because of a -1 count. An exception thrown by any
            // earlier read skips this call.
            if (OnAfterDeserialize != null)
            {
                // By this point every list and RoomCostTable has been replaced, so a handler that
                // reads GameData sees only the newly loaded content.
                OnAfterDeserialize();
            }
        }
    }
}

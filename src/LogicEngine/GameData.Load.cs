/*
 * Rebuilds GameData's static collections from a FileStringLoader stream. Load reads top-level
 * items until end of file or an item with Mode 'E', dispatches each by FieldID, and fills one list
 * member per recognized ID, plus the single RoomCostTable member. Every list field has a fixed
 * shape: a header that must say List, Class and an expected ClassID, then an item whose Value is
 * the element count, then one header per element. Each element is resolved in a fixed order: first
 * an object already stored in ClassCreator.StaticObjects under its StaticID, then one the reader
 * holds in sr.Objects under its Hash, and otherwise, unless the header's Mode is 'P', a new
 * instance that is registered and then reads its own body through its Load method. Both tables are
 * shared state, so an object registered while reading one list is reused by later lists and can
 * sit in several of them. After the elements, or after a rejected header, items are read and
 * dropped until the field's end marker.
 */
#pragma warning disable 1591
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Fields may arrive in any order because each is dispatched by its ID. A field ID that
        /// appears twice is read twice, and the later list replaces the earlier one. Members whose
        /// ID never appears keep whatever values they held before the call.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            // The condition is tested before each Read, so a reader already at end of file returns
            // at once and changes nothing. The only other exit is the top-level end-marker test
            // below.
            while (!sr.EndFile)
            {
                // Each pass reads one top-level item: either a field header that a case handles or
                // an item that no case matches. Cases read further items themselves, so the next
                // pass starts after everything the previous case consumed.
                FSItem fsi = sr.Read();

                // An item with Mode 'E' at this level stops the whole load. Because this test runs
                // before the switch, no case ever receives an end-marker header in fsi.
                if (fsi.Mode == 'E') break;

                // FieldID picks the static member to fill. There is no default branch, so an item
                // with an unrecognized ID is dropped and the next pass reads the item after it.
                switch (fsi.FieldID)
                {
                    // The Rooms case shows the layout every list case repeats: a header item, a
                    // count item, one header item per element, then items up to an end marker
                    // carrying this same field ID. Only the field ID, the ClassID, the element
                    // type and the target member change from case to case.
                    case "476F5DB9C2039151":
                        {
                            // ltfsi starts as the header and is then reused for the count item and
                            // every element header. After the if-block it therefore holds the last
                            // item read, which the end-marker test after the block depends on.
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // All three must match before anything more is read: ListType "List",
                            // FieldType "Class" and this exact ClassID. On any mismatch Rooms
                            // keeps its previous value, and the skip loop below consumes the
                            // field's items instead.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2F6F555D8603684A")
                            {
                                // This read is unconditional: whatever item follows an accepted
                                // header is used for its Value, and its Mode and FieldID are not
                                // examined.
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                // TryParse sets count to 0 when Value is null, empty or not a
                                // whole number. So "3" gives three slots, while "x" gives an empty
                                // list and no element headers are read in the loop.
                                int.TryParse(ltfsi.Value, out count);
                                // Building the list from an array of count nulls makes its Count
                                // equal count at once, so Rooms[i] can be assigned by index below;
                                // a list given only a capacity would have Count 0 and its indexer
                                // would throw. This also discards any Rooms list from an earlier
                                // load. A negative count makes the array creation throw.
                                Rooms = new System.Collections.Generic.List<RoomType>(new RoomType[count]);

                                // At most count element headers are read. The loop can stop sooner
                                // when this field's end marker shows up.
                                for (int i=0;i<count;i++)
                                {
                                    // Only the element's header is read here. Its body, when there
                                    // is one, is consumed by yo.Load further down.
                                    ltfsi = sr.Read();
                                    // An end marker that arrives before count headers leaves the
                                    // remaining slots null. With count 4 and the marker read as
                                    // the third header, Rooms has 4 entries, and indices 2 and 3
                                    // are null.
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "476F5DB9C2039151") break;

                                    // yid, did and yo restart at 0, 0 and null for every element,
                                    // so no value from the previous element can carry over into
                                    // this one.
                                    long yid = 0;
                                    uint did = 0;
                                    RoomType yo = null;
                                    // StaticID is parsed only when it is non-empty and not "0". A
                                    // string that long cannot parse also leaves yid at 0, so all
                                    // three cases mean the same thing: no static ID.
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A static ID already present in ClassCreator.StaticObjects
                                    // reuses that object. The Hash branch is then skipped
                                    // entirely: did stays 0, nothing is added to sr.Objects and no
                                    // Load runs. The stored object must be a RoomType, or the cast
                                    // throws.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (RoomType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // Hash is parsed as a uint. A negative number, or one
                                        // above uint.MaxValue, fails to parse and leaves did at 0,
                                        // which is handled like a missing hash.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // When the reader already reports an object for did, that
                                        // same instance fills the slot. Two Rooms headers with
                                        // equal hashes therefore share one RoomType, and no body
                                        // is read for the second.
                                        if (did != 0 && sr.Exists(did)) yo = (RoomType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            // A new RoomType is built only when neither ID matched
                                            // and the header's Mode is not 'P'. A 'P' header that
                                            // matches nothing leaves yo null.
                                            yo = new RoomType();
                                            // The new object is registered under did before its
                                            // Load runs. Any header met while loading its body
                                            // that carries the same hash then resolves to this
                                            // instance through sr.Exists, instead of building
                                            // another one.
                                            if (did != 0) sr.Objects[did] = yo;
                                            // yo.Load reads the element's own items from sr. The
                                            // next header this loop reads comes after them.
                                            yo.Load(sr);
                                        }
                                    }
                                    // Any nonzero yid is recorded, whichever path produced yo:
                                    // reused, newly built, or null after an unmatched 'P' header.
                                    // A later lookup of the same static ID in any list gets
                                    // exactly this value.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Slot i is written even when yo is null, so the list's length
                                    // stays equal to count.
                                    Rooms[i] = yo;
                                }
                            }
                            // After an early end marker the field is complete. This break leaves
                            // the switch, not the while. Running the skip loop instead would read
                            // past the marker and discard the following fields until another
                            // marker with this ID or end of file.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "476F5DB9C2039151") break; // End of list reached
                            // A do-while reads before it tests, so at least one item is consumed.
                            // After a full list, that one read normally takes the end marker;
                            // after a rejected header, the loop walks through the whole field
                            // body.
                            do
                            {
                                // Items read here are discarded. The loop also stops at end of
                                // file, so a field that has no end marker just ends the load
                                // without an error.
                                ltfsi = sr.Read();
                                // This break leaves only the do-while. The case's own break below
                                // then ends the switch.
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "476F5DB9C2039151") break;
                            }
                            while (!sr.EndFile);
                        }
                        // Ends the Rooms case, and the while reads the next top-level item.
                        break;
                    // RoomActions is filled with Asset elements using the same header, count,
                    // elements and end-marker sequence as Rooms. Its ClassID differs from the one
                    // ElementSpells checks, even though both begin alike.
                    case "3F6F6D049B03EB2F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "657FA99E660603D5")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 2, RoomActions becomes [null, null]. Slots 0 and 1 are
                                // then filled in stream order as the Asset headers arrive.
                                RoomActions = new System.Collections.Generic.List<Asset>(new Asset[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F6F6D049B03EB2F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Asset yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Asset)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // An Asset that this reader already registered under the
                                        // hash is placed in RoomActions as it is: it is not
                                        // reloaded, and no body items are read for it.
                                        if (did != 0 && sr.Exists(did)) yo = (Asset)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Asset();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    RoomActions[i] = yo;
                                }
                            }
                            // This test is true only after an early end marker, because a list
                            // read to its full count leaves an element header in ltfsi. Breaking
                            // here stops the skip loop from running past the RoomActions field.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F6F6D049B03EB2F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F6F6D049B03EB2F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "37BD0F965113BE4F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // A SpireConversations header that fails any of the three checks is
                            // not read as a list at all. The member keeps its previous contents,
                            // and the skip loop drops the field.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "27BD0F79F613B93F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                // A count Value of "0", and one that fails to parse, both give an
                                // empty SpireConversations list. Either way the member is still
                                // replaced with that new empty list.
                                int.TryParse(ltfsi.Value, out count);
                                SpireConversations = new System.Collections.Generic.List<SpireConversation>(new SpireConversation[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "37BD0F965113BE4F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    SpireConversation yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (SpireConversation)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (SpireConversation)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new SpireConversation();
                                            // did 0 means the new SpireConversation is loaded but
                                            // never recorded in sr.Objects, so no later header in
                                            // this reader can refer to it by hash.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    SpireConversations[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "37BD0F965113BE4F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "37BD0F965113BE4F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    // Unlike the list cases, this field holds a single object. The header itself
                    // carries StaticID, Hash and Mode, and no count item or element headers follow
                    // it.
                    case "37BD2F592815DB4B":
                        // Only a Class field with this ClassID is read into RoomCostTable;
                        // ListType is not consulted here. Any other header falls to the skip loop,
                        // and RoomCostTable keeps its previous value.
                        if (fsi.FieldType == "Class" && fsi.ClassID == "47ABD4846404AD6D")
                        {
                            if (fsi.Mode == 'E' && fsi.FieldID == "37BD2F592815DB4B") break;

                            long yid = 0;
                            uint did = 0;
                            RoomCostTable yo = null;
                            // The header's own StaticID is the key. With StaticID "7" and an
                            // object already stored under 7, that RoomCostTable is reused and
                            // nothing else is read for the field.
                            if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out yid);
                            // The object stored under the static ID must be a RoomCostTable, or
                            // this cast throws. When it matches, the Hash is never parsed.
                            if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (RoomCostTable)ClassCreator.StaticObjects[yid];
                            else
                            {
                                // Hash is parsed only on the non-static path, and only when it is
                                // non-empty and not "0". A value that does not fit a uint leaves
                                // did at 0.
                                if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out did);
                                // An object the reader already holds under this hash is reused,
                                // whatever the header's Mode is.
                                if (did != 0 && sr.Exists(did)) yo = (RoomCostTable)sr.Objects[did];
                                else if (fsi.Mode != 'P')
                                {
                                    // A new RoomCostTable is built only for a non-'P' header that
                                    // matched neither table. An unmatched 'P' header leaves yo
                                    // null.
                                    yo = new RoomCostTable();
                                    // Registering before Load lets references inside the table's
                                    // own body that carry the same hash resolve to this instance.
                                    if (did != 0) sr.Objects[did] = yo;
                                    // Load consumes the table's body. No end marker is looked for
                                    // after it, so the next top-level read follows directly.
                                    yo.Load(sr);
                                }
                            }
                            // A nonzero static ID is bound to the resolved table, or to null when
                            // an unmatched 'P' header produced nothing.
                            if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                            // The member is overwritten on every accepted header, even with null.
                            RoomCostTable = yo;
                        }
                        else if (fsi.Mode == 'E' && fsi.FieldID == "37BD2F592815DB4B") break; // End of field reached
                        else
                            do
                            {
                                // The skip loop reuses fsi, so once it runs, fsi no longer holds
                                // the header. It is reached only for a header that failed the
                                // Class and ClassID test.
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == "37BD2F592815DB4B") break;
                            }
                            while (!sr.EndFile);

                        // Ends the single-object case. The while then resumes with the next
                        // top-level item.
                        break;
                    // QuestStages follows the same header, count, elements and end-marker sequence
                    // as Rooms, with QuestStage elements.
                    case "0E6285D3EE017B6E":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // On a mismatch nothing is allocated. QuestStages keeps whatever it
                            // held before Load, and the skip loop walks the field's items up to
                            // its end marker.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2E33092D2A01F553")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // With count 2 this gives [null, null]. Slots 0 and 1 are filled
                                // as their headers arrive, and a slot whose header never arrives
                                // stays null.
                                QuestStages = new System.Collections.Generic.List<QuestStage>(new QuestStage[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E6285D3EE017B6E") break;

                                    long yid = 0;
                                    uint did = 0;
                                    QuestStage yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (QuestStage)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (QuestStage)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new QuestStage();
                                            // Registering before Load matters when a QuestStage's
                                            // body refers back to its own hash. That reference
                                            // finds this half-loaded stage through sr.Exists,
                                            // instead of building a second stage and reading
                                            // another body.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    QuestStages[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E6285D3EE017B6E") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E6285D3EE017B6E") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "7F162EABD0016CA9":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7E161C48CA0117F8")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                // A Value of "12" gives twelve GoalType slots. An empty or
                                // non-numeric Value gives 0, so QuestGoals becomes empty and no
                                // element header is read.
                                int.TryParse(ltfsi.Value, out count);
                                QuestGoals = new System.Collections.Generic.List<GoalType>(new GoalType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7F162EABD0016CA9") break;

                                    long yid = 0;
                                    uint did = 0;
                                    GoalType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A GoalType found here is the very instance stored under that
                                    // static ID, possibly by another list or an earlier load.
                                    // Changes made to it show up wherever else it is referenced.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (GoalType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (GoalType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new GoalType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    QuestGoals[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7F162EABD0016CA9") break; // End of list reached
                            // With count 0, the last item read is the count item. This loop starts
                            // right after it and normally consumes exactly the QuestGoals end
                            // marker.
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7F162EABD0016CA9") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6F76343A3A02632F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "267633FBBD02603F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                QuestOriginators = new System.Collections.Generic.List<QuestOriginator>(new QuestOriginator[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    // With count 3 and the end marker read as the second header,
                                    // only QuestOriginators[0] is filled, and slots 1 and 2 stay
                                    // null. The check after the loop then ends the case.
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F76343A3A02632F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    QuestOriginator yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (QuestOriginator)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // Hash "0" is excluded before parsing, just like an empty
                                        // Hash, so only nonzero hashes take part in reuse and
                                        // registration.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (QuestOriginator)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            // A header with Mode 'P' never reaches this branch.
                                            // Unless its static ID or hash already names an
                                            // object, its slot in QuestOriginators stays null.
                                            yo = new QuestOriginator();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    QuestOriginators[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F76343A3A02632F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F76343A3A02632F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    // The member and its element type share the name QuestType. Assignments to
                    // QuestType set the list, while new QuestType() builds one element.
                    case "473AFE848601EDB3":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7F3AFE772A01EB2D")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // The new list replaces the member outright. A second occurrence
                                // of this field in the stream therefore discards the QuestType
                                // entries read the first time.
                                QuestType = new System.Collections.Generic.List<QuestType>(new QuestType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "473AFE848601EDB3") break;

                                    long yid = 0;
                                    uint did = 0;
                                    QuestType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (QuestType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (QuestType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new QuestType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // A nonzero yid is written back even when it was just found in
                                    // StaticObjects, which stores the same object again. For a
                                    // newly built QuestType, it is the first entry under that ID.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    QuestType[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "473AFE848601EDB3") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "473AFE848601EDB3") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3F80C945F6063522":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "1780C6CACD1710E3")
                            {
                                // The count item is taken without checking its Mode or FieldID.
                                // Whatever item follows an accepted AbilityBases header supplies
                                // the count.
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                AbilityBases = new System.Collections.Generic.List<AbilityBase>(new AbilityBase[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F80C945F6063522") break;

                                    long yid = 0;
                                    uint did = 0;
                                    AbilityBase yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // The object under this static ID must be an AbilityBase. Any
                                    // other type stored there makes this cast throw
                                    // InvalidCastException, which stops the load.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (AbilityBase)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (AbilityBase)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new AbilityBase();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // Load consumes the AbilityBase's body, so the loop's
                                            // next sr.Read returns the following element's header
                                            // or the end marker.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    AbilityBases[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F80C945F6063522") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F80C945F6063522") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5FE654CE420347B7":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // ClassID must equal this exact string. A list of some other class
                            // under this field ID is not read into ModifierChecks; it is skipped
                            // up to its end marker.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5FE654B363034549")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                ModifierChecks = new System.Collections.Generic.List<ModifierCheck>(new ModifierCheck[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5FE654CE420347B7") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ModifierCheck yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ModifierCheck)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // Reuse through the reader means no Load runs and no body
                                        // items are read for this element. The stream entry for a
                                        // repeated hash is read as a header only.
                                        if (did != 0 && sr.Exists(did)) yo = (ModifierCheck)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ModifierCheck();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    ModifierChecks[i] = yo;
                                }
                            }
                            // If an early end marker stopped the loop, the field is finished. This
                            // break leaves the switch; without it, the skip loop would read past
                            // the marker into later fields.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5FE654CE420347B7") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5FE654CE420347B7") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "277FCFB35806BC5B":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "577FCB6CB4060168")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 5, ConditionTokens starts as five nulls. Its Count
                                // stays 5 even if fewer elements are read.
                                ConditionTokens = new System.Collections.Generic.List<ConditionTokenType>(new ConditionTokenType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "277FCFB35806BC5B") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ConditionTokenType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ConditionTokenType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // uint.TryParse rejects both "-3" and "4294967296",
                                        // leaving did at 0. Such an element is neither looked up
                                        // nor registered by hash.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (ConditionTokenType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ConditionTokenType();
                                            // Registration is skipped when did is 0. A hashless
                                            // ConditionTokenType therefore never enters sr.Objects
                                            // and cannot be shared through the reader.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    ConditionTokens[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "277FCFB35806BC5B") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "277FCFB35806BC5B") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "7D7FB2961206E6D0":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // If ListType, FieldType or ClassID differs, control goes to the skip
                            // loop with ltfsi still holding the header, and Elements is not
                            // touched.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5F7FA95B1405FFD5")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                Elements = new System.Collections.Generic.List<Element>(new Element[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7D7FB2961206E6D0") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Element yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // An Element found by static ID is used as it is. Its Hash is
                                    // never parsed, so even a hash this reader has not seen is not
                                    // registered for it.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Element)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Element)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Element();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Elements[i] uses the loop index, so the order of elements in
                                    // the stream is kept in the list.
                                    Elements[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7D7FB2961206E6D0") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7D7FB2961206E6D0") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "077FB2F99606F2AB":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5F7FA934F405FBD9")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // A Value of "0" and a Value that fails to parse both give an
                                // empty Cards list, and the member is still replaced.
                                Cards = new System.Collections.Generic.List<CardType>(new CardType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "077FB2F99606F2AB") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CardType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CardType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // Two Cards headers carrying the same hash yield one
                                        // shared CardType at both indices. Only the first header's
                                        // body is read.
                                        if (did != 0 && sr.Exists(did)) yo = (CardType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CardType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Cards[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "077FB2F99606F2AB") break; // End of list reached
                            // For a Cards list read in full, the first pass normally reads the end
                            // marker and stops. Any extra items before the marker are discarded.
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "077FB2F99606F2AB") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0F7FB32B3206FD85":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // EnemySpells checks this same ClassID and uses the same element type,
                            // SpellType. The two fields differ only by their field IDs.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "657FA9B4B7060A5C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                ElementSpells = new System.Collections.Generic.List<SpellType>(new SpellType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F7FB32B3206FD85") break;

                                    long yid = 0;
                                    uint did = 0;
                                    SpellType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A SpellType stored under this static ID while EnemySpells
                                    // was read, or by an earlier load, is reused here, so both
                                    // lists can hold one instance.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (SpellType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (SpellType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new SpellType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // A null is stored when a 'P' header matched neither table, so
                                    // code that reads ElementSpells can meet null entries.
                                    ElementSpells[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F7FB32B3206FD85") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F7FB32B3206FD85") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "05DFFFC5EC014211":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "67DFFF17DE013782")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                GeneratedDecks = new System.Collections.Generic.List<GeneratedDeck>(new GeneratedDeck[count]);

                                for (int i=0;i<count;i++)
                                {
                                    // Each pass reads exactly one header. With count 3 and no
                                    // early marker, three headers and their bodies are consumed.
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "05DFFFC5EC014211") break;

                                    long yid = 0;
                                    uint did = 0;
                                    GeneratedDeck yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (GeneratedDeck)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // The hash is tried only when the static ID is absent or
                                        // not yet stored. A static hit wins even if the reader
                                        // also knows the hash.
                                        if (did != 0 && sr.Exists(did)) yo = (GeneratedDeck)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new GeneratedDeck();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    GeneratedDecks[i] = yo;
                                }
                            }
                            // At end of file the do-while also stops, so a GeneratedDecks field
                            // cut short just ends the load.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "05DFFFC5EC014211") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "05DFFFC5EC014211") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5E18A25A82012072":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5718A23083011CB8")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Allocating count nulls up front is what lets RandomTokens[i] be
                                // assigned by index. A list with Count 0 would only accept Add.
                                RandomTokens = new System.Collections.Generic.List<RandomToken>(new RandomToken[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5E18A25A82012072") break;

                                    long yid = 0;
                                    uint did = 0;
                                    RandomToken yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (RandomToken)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // The object in sr.Objects must be a RandomToken. An
                                        // object of another type registered under the same hash
                                        // makes this cast throw.
                                        if (did != 0 && sr.Exists(did)) yo = (RandomToken)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new RandomToken();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // yo is registered under did before this call, so
                                            // during RandomToken.Load the hash already maps to yo.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    RandomTokens[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5E18A25A82012072") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5E18A25A82012072") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6F3462425B0153B7":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "573461B2C20141F6")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Count 1 gives a single null slot, which the one TokenGroup
                                // header the loop reads then fills.
                                GroupTokens = new System.Collections.Generic.List<TokenGroup>(new TokenGroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F3462425B0153B7") break;

                                    long yid = 0;
                                    uint did = 0;
                                    TokenGroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (TokenGroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A TokenGroup built earlier from this same reader under a
                                        // matching hash is reused, whichever list it was first
                                        // read for.
                                        if (did != 0 && sr.Exists(did)) yo = (TokenGroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new TokenGroup();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // When yid is nonzero, a TokenGroup created here becomes
                                    // visible to static-ID lookups in every later list, including
                                    // lists in other fields.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    GroupTokens[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F3462425B0153B7") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F3462425B0153B7") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1F27618FA2033DED":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2F27615B5C033968")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // int.TryParse accepts whitespace around the number, so a Value of
                                // " 7 " still gives seven ComboSpellType slots.
                                ComboSpells = new System.Collections.Generic.List<ComboSpellType>(new ComboSpellType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1F27618FA2033DED") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ComboSpellType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ComboSpellType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // Only a non-empty Hash other than "0" is parsed. A Hash
                                        // such as "00" passes this test but parses to 0, with the
                                        // same effect as no hash.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (ComboSpellType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ComboSpellType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    ComboSpells[i] = yo;
                                }
                            }
                            // This test is true only after an early end marker. A list read to its
                            // full count leaves the last element header in ltfsi, and that header
                            // is not the marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1F27618FA2033DED") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1F27618FA2033DED") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3531E71EA40181DA":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "1D31E336C1017D3C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Assigning a new list drops the reference to the old one. Any
                                // other code still holding the previous TravelMagic list keeps the
                                // old contents.
                                TravelMagic = new System.Collections.Generic.List<TravelMagicType>(new TravelMagicType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3531E71EA40181DA") break;

                                    long yid = 0;
                                    uint did = 0;
                                    TravelMagicType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A StaticID of "0", or an empty one, skips this lookup
                                    // without parsing and leaves yid at 0. No static entry is then
                                    // read or written for the element.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (TravelMagicType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (TravelMagicType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new TravelMagicType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // The loop's next read expects the following header,
                                            // so TravelMagicType.Load has to consume exactly the
                                            // element's own items.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    TravelMagic[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3531E71EA40181DA") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3531E71EA40181DA") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    // The member and its element type are both named ChaosMagic: new
                    // List<ChaosMagic> below builds the list, and new ChaosMagic() builds an
                    // element.
                    case "07FDB36F5A03238C":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "37FDB348D7031C12")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 3, ChaosMagic becomes three nulls at indices 0 to 2
                                // before any element header is read.
                                ChaosMagic = new System.Collections.Generic.List<ChaosMagic>(new ChaosMagic[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "07FDB36F5A03238C") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ChaosMagic yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ChaosMagic)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (ChaosMagic)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            // Only non-'P' headers whose static ID and hash are
                                            // both unresolved reach this point, and each one
                                            // produces a fresh ChaosMagic.
                                            yo = new ChaosMagic();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    ChaosMagic[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "07FDB36F5A03238C") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "07FDB36F5A03238C") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "590ADFB8F102C8BE":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // After a rejected header, ltfsi still equals fsi, whose Mode cannot
                            // be 'E' because that was ruled out before the switch. The skip loop
                            // therefore always runs in that case.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0E0ADF8A0102C037")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                SpellClasses = new System.Collections.Generic.List<SpellClass>(new SpellClass[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "590ADFB8F102C8BE") break;

                                    long yid = 0;
                                    uint did = 0;
                                    SpellClass yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (SpellClass)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // When the reader holds an object for this hash, the
                                        // SpellClass header's Mode does not matter: 'P' and every
                                        // other mode get the stored object.
                                        if (did != 0 && sr.Exists(did)) yo = (SpellClass)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new SpellClass();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    SpellClasses[i] = yo;
                                }
                            }
                            // A full SpellClasses list leaves its end marker unread, so this test
                            // fails and the skip loop consumes the marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "590ADFB8F102C8BE") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "590ADFB8F102C8BE") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "7F7CA1CA6E07BEA8":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3F7CA19E9807B96A")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Count 8 gives eight null TokenRuleType slots, and the for loop
                                // then tries to fill all eight.
                                TokenRuleTypes = new System.Collections.Generic.List<TokenRuleType>(new TokenRuleType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7F7CA1CA6E07BEA8") break;

                                    long yid = 0;
                                    uint did = 0;
                                    TokenRuleType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A static ID that parses but is not yet stored falls through
                                    // to the hash path. A newly built object then ends up under
                                    // both the hash and the static ID.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (TokenRuleType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (TokenRuleType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new TokenRuleType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // StaticObjects is written only after the element is resolved
                                    // and loaded. While the TokenRuleType's own Load runs, its
                                    // static ID does not yet lead to it; only the hash
                                    // registration happens first.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    TokenRuleTypes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7F7CA1CA6E07BEA8") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7F7CA1CA6E07BEA8") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5F80F60278069ECD":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Same ClassID and element type as ElementSpells. The field ID alone
                            // decides which of the two lists a SpellType header goes to.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "657FA9B4B7060A5C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                EnemySpells = new System.Collections.Generic.List<SpellType>(new SpellType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5F80F60278069ECD") break;

                                    long yid = 0;
                                    uint did = 0;
                                    SpellType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A SpellType with the same static ID as one in ElementSpells
                                    // is that same object here, so a change made through either
                                    // list shows in both.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (SpellType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (SpellType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new SpellType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // EnemySpells is filled in read order. With count 2 and the
                                    // end marker as the first header read, both slots stay null.
                                    EnemySpells[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5F80F60278069ECD") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5F80F60278069ECD") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "4D8613DD7207D448":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3D860A2B2D077EE0")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // The list is built before any element is read. While an
                                // EnviromentalEffectType loads, EnviromentalEffects already holds
                                // the new list, with unfilled slots null.
                                EnviromentalEffects = new System.Collections.Generic.List<EnviromentalEffectType>(new EnviromentalEffectType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4D8613DD7207D448") break;

                                    long yid = 0;
                                    uint did = 0;
                                    EnviromentalEffectType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (EnviromentalEffectType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // An element without a usable hash is never shared through
                                        // the reader, but it can still be shared by static ID.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (EnviromentalEffectType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new EnviromentalEffectType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    EnviromentalEffects[i] = yo;
                                }
                            }
                            // This break ends only the switch. The outer while then reads the next
                            // field's header.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4D8613DD7207D448") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4D8613DD7207D448") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1D9899619F019B34":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // The field is named EnvironmentConditions while its elements are
                            // EnviromentalConditionType. The ClassID, not either name, is what the
                            // header must match.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3D9896D269018FE1")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                EnvironmentConditions = new System.Collections.Generic.List<EnviromentalConditionType>(new EnviromentalConditionType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1D9899619F019B34") break;

                                    long yid = 0;
                                    uint did = 0;
                                    EnviromentalConditionType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (EnviromentalConditionType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // An EnviromentalConditionType reused from the reader is
                                        // not reloaded, so its state is whatever its first Load
                                        // left.
                                        if (did != 0 && sr.Exists(did)) yo = (EnviromentalConditionType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new EnviromentalConditionType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // Load runs only for an object built on this pass.
                                            // Elements resolved from either table skip it.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    EnvironmentConditions[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1D9899619F019B34") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1D9899619F019B34") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "77346437A3014618":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "663463B07001411C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // RandomEE holds RandomEnviromentalEffect elements. For count 4 it
                                // starts as four nulls.
                                RandomEE = new System.Collections.Generic.List<RandomEnviromentalEffect>(new RandomEnviromentalEffect[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "77346437A3014618") break;

                                    long yid = 0;
                                    uint did = 0;
                                    RandomEnviromentalEffect yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // StaticObjects is reached through ClassCreator, not through
                                    // sr, so entries stored while another reader was used can
                                    // satisfy this lookup.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (RandomEnviromentalEffect)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (RandomEnviromentalEffect)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new RandomEnviromentalEffect();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    RandomEE[i] = yo;
                                }
                            }
                            // An end marker met during the element loop means every item of the
                            // field has been consumed, so no skipping is needed.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "77346437A3014618") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "77346437A3014618") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "4580F0EC58066770":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6F80CEED00063D97")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // A count larger than the number of headers before the marker
                                // causes no error: the surplus EncounterEntityType slots just stay
                                // null.
                                EncounterEntities = new System.Collections.Generic.List<EncounterEntityType>(new EncounterEntityType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4580F0EC58066770") break;

                                    long yid = 0;
                                    uint did = 0;
                                    EncounterEntityType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (EncounterEntityType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // did is parsed only in this branch, so an element found
                                        // by static ID never touches sr.Objects.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (EncounterEntityType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new EncounterEntityType();
                                            // Without this early registration, a body that refers
                                            // to the element's own hash would build a second
                                            // EncounterEntityType and load it from the stream.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    EncounterEntities[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4580F0EC58066770") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4580F0EC58066770") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "35DAB2C7B5010989":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // ListType must be exactly "List" and FieldType exactly "Class". C#
                            // string equality is ordinal and case-sensitive, so "list" fails.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5DDAA9D394010552")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                EncounterRolls = new System.Collections.Generic.List<EncounterRoll>(new EncounterRoll[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    // Only an end marker with this field's ID ends EncounterRolls
                                    // early. Any other item is handled as an element header, and
                                    // its StaticID, Hash and Mode decide the slot.
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "35DAB2C7B5010989") break;

                                    long yid = 0;
                                    uint did = 0;
                                    EncounterRoll yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (EncounterRoll)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (EncounterRoll)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new EncounterRoll();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // yid is stored after Load, so a lookup by this static ID made
                                    // during EncounterRoll.Load still sees the previous entry, or
                                    // none.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    EncounterRolls[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "35DAB2C7B5010989") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "35DAB2C7B5010989") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "471472DB1C01122F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "271472C982011066")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // The new DeathTypes list is visible to other code as soon as it
                                // is assigned, before any element has been read.
                                DeathTypes = new System.Collections.Generic.List<DeathType>(new DeathType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "471472DB1C01122F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    DeathType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (DeathType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // When sr.Exists returns false the hash is still used: the
                                        // new DeathType is stored under it for later headers.
                                        if (did != 0 && sr.Exists(did)) yo = (DeathType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new DeathType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    DeathTypes[i] = yo;
                                }
                            }
                            // Both Mode 'E' and the DeathTypes field ID must match. A marker with
                            // another ID leaves this test false, so the skip loop runs.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "471472DB1C01122F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "471472DB1C01122F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "07FC86960B034624":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "67FC8600DC034183")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // count comes from the item read just above. TryParse assigns it
                                // in every case, so it is never used unassigned.
                                LocationEntities = new System.Collections.Generic.List<LocationEntityType>(new LocationEntityType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "07FC86960B034624") break;

                                    long yid = 0;
                                    uint did = 0;
                                    LocationEntityType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // For StaticID "15" with 15 already stored, that
                                    // LocationEntityType fills the slot, and neither Hash nor Mode
                                    // is consulted.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (LocationEntityType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (LocationEntityType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new LocationEntityType();
                                            // The reader's table gets the object before its body
                                            // is read. If LocationEntityType.Load throws partway,
                                            // the object stays registered.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    LocationEntities[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "07FC86960B034624") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "07FC86960B034624") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "63025A2CF5B0406B":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // DecorationLocations checks this same ClassID with element type
                            // clLocationType, so a clLocationType can be shared between the two
                            // lists through either table.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "698232FE4B383F9F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                LocationTypes = new System.Collections.Generic.List<clLocationType>(new clLocationType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "63025A2CF5B0406B") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clLocationType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // The cast is to clLocationType, so an entry stored by
                                    // DecorationLocations under the same static ID satisfies it.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clLocationType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (clLocationType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clLocationType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // LocationTypes[i] may hold the same clLocationType as a
                                    // DecorationLocations entry, because the lists store
                                    // references, not copies.
                                    LocationTypes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "63025A2CF5B0406B") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "63025A2CF5B0406B") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "4FD3E7D095010FA2":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5DD3E7A601010BA8")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Dwellings becomes a list of count DwellingType slots. For Value
                                // "2", these are indices 0 and 1.
                                Dwellings = new System.Collections.Generic.List<DwellingType>(new DwellingType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4FD3E7D095010FA2") break;

                                    long yid = 0;
                                    uint did = 0;
                                    DwellingType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (DwellingType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // sr.Objects holds every object this method has registered
                                        // by hash in any list read earlier from sr, so a
                                        // DwellingType from such a list is found here.
                                        if (did != 0 && sr.Exists(did)) yo = (DwellingType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new DwellingType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Dwellings[i] = yo;
                                }
                            }
                            // After a full Dwellings list, the last header read is an element
                            // header. This test then fails, and the skip loop reads up to the
                            // marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4FD3E7D095010FA2") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4FD3E7D095010FA2") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6E35A5A1D30372E8":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // When the ClassID differs, the skip loop reads items until an end
                            // marker with this field's ID, and InterestPointTypes keeps its
                            // previous contents.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2E2DCCC319025DE2")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                InterestPointTypes = new System.Collections.Generic.List<InterestPointType>(new InterestPointType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6E35A5A1D30372E8") break;

                                    long yid = 0;
                                    uint did = 0;
                                    InterestPointType yo = null;
                                    // yid stays 0 for StaticID "abc" because long.TryParse fails,
                                    // so that element can be matched only by its hash.
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (InterestPointType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (InterestPointType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new InterestPointType();
                                            // With did 0, the new InterestPointType is loaded but
                                            // not recorded in sr.Objects, so no later header can
                                            // refer to it by hash.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    InterestPointTypes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6E35A5A1D30372E8") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6E35A5A1D30372E8") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6FFEDA91120508B5":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Same ClassID test as LocationTypes. The shared element type
                            // clLocationType is what lets entries be shared between the two lists.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "698232FE4B383F9F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                DecorationLocations = new System.Collections.Generic.List<clLocationType>(new clLocationType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6FFEDA91120508B5") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clLocationType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clLocationType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A clLocationType read earlier into LocationTypes is
                                        // returned here when its hash repeats, and no second body
                                        // is read.
                                        if (did != 0 && sr.Exists(did)) yo = (clLocationType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clLocationType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // DecorationLocations[i] gets the resolved object or null. The
                                    // index always advances, so later elements keep their
                                    // positions.
                                    DecorationLocations[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6FFEDA91120508B5") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6FFEDA91120508B5") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2FB3DA021303C9E7":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5FB3D6A04203279B")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // AdventureDistribution holds RandomLocation elements. A count of
                                // 10 creates ten empty slots before reading starts.
                                AdventureDistribution = new System.Collections.Generic.List<RandomLocation>(new RandomLocation[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2FB3DA021303C9E7") break;

                                    long yid = 0;
                                    uint did = 0;
                                    RandomLocation yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (RandomLocation)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // No Load runs for a RandomLocation taken from sr.Objects,
                                        // so the loop's next read takes the following header
                                        // directly.
                                        if (did != 0 && sr.Exists(did)) yo = (RandomLocation)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new RandomLocation();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    AdventureDistribution[i] = yo;
                                }
                            }
                            // The case ends with break, not return, so the while goes on to read
                            // the fields after AdventureDistribution.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2FB3DA021303C9E7") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2FB3DA021303C9E7") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0F3AE38E7702270B":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // AdventureTypes holds MoralStoryType elements, and this ClassID is
                            // the value a header must carry to be read as that type.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "763ADF187501E50F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                AdventureTypes = new System.Collections.Generic.List<MoralStoryType>(new MoralStoryType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F3AE38E7702270B") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MoralStoryType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // With StaticID "9" already stored, the MoralStoryType held
                                    // there is used, even if the header's Mode is 'P'.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MoralStoryType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (MoralStoryType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MoralStoryType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Entries follow stream order: the first element header read
                                    // lands at index 0.
                                    AdventureTypes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F3AE38E7702270B") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F3AE38E7702270B") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1DC9397A8C089B2D":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0FC938FB4C08938F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 1 the list is [null]. If the first header read is the
                                // end marker, it stays [null].
                                LocationGroups = new System.Collections.Generic.List<clLocationGroup>(new clLocationGroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1DC9397A8C089B2D") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clLocationGroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clLocationGroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // The lookups run in a fixed order: a static match wins
                                        // before any hash is considered, and a hash match wins
                                        // before a new clLocationGroup is built.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (clLocationGroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clLocationGroup();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Each slot is written once, on its own pass of the loop, so
                                    // no index is written twice.
                                    LocationGroups[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1DC9397A8C089B2D") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1DC9397A8C089B2D") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "04428664B6CC1525":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "124284C64C3CFB62")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Creatures is replaced even when count is 0, which clears any
                                // previous creature list.
                                Creatures = new System.Collections.Generic.List<CreatureType>(new CreatureType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "04428664B6CC1525") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CreatureType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CreatureType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A CreatureType already created under this hash is reused
                                        // by reference: its entry in Creatures and its other uses
                                        // are one object.
                                        if (did != 0 && sr.Exists(did)) yo = (CreatureType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CreatureType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Creatures[i] = yo;
                                }
                            }
                            // The case ends here with the Creatures field fully consumed, so the
                            // next top-level read starts the following field.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "04428664B6CC1525") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "04428664B6CC1525") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0FCD4D75B20B9154":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // CreatureSpawnParties holds ComplexSpawnRuleList, while
                            // SpawnRuleLists holds SpawnRuleList. Their ClassIDs differ, so a
                            // header for one type is rejected by the other field.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6ECD4B83EB0B61BA")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                CreatureSpawnParties = new System.Collections.Generic.List<ComplexSpawnRuleList>(new ComplexSpawnRuleList[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0FCD4D75B20B9154") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ComplexSpawnRuleList yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ComplexSpawnRuleList)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // The reader's object must be a ComplexSpawnRuleList. A
                                        // SpawnRuleList registered under the same hash would make
                                        // this cast throw.
                                        if (did != 0 && sr.Exists(did)) yo = (ComplexSpawnRuleList)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ComplexSpawnRuleList();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // The static table entry is set or refreshed for every element
                                    // with a nonzero static ID, even when yo came from the hash
                                    // path.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    CreatureSpawnParties[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0FCD4D75B20B9154") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0FCD4D75B20B9154") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "77CFE23A30020392":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7ECFE8BFAD0217FA")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Count 6 gives six SpawnRuleList slots. If only four headers come
                                // before the marker, SpawnRuleLists[4] and [5] stay null.
                                SpawnRuleLists = new System.Collections.Generic.List<SpawnRuleList>(new SpawnRuleList[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "77CFE23A30020392") break;

                                    long yid = 0;
                                    uint did = 0;
                                    SpawnRuleList yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (SpawnRuleList)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // The hash is read only when no static object matched. A
                                        // SpawnRuleList with a fresh static ID is therefore still
                                        // registered by hash, if it has one.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (SpawnRuleList)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new SpawnRuleList();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Slots are written in order, so code reading SpawnRuleLists
                                    // during a nested load sees earlier slots filled and later
                                    // ones null.
                                    SpawnRuleLists[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "77CFE23A30020392") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "77CFE23A30020392") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2DE02568B902BACE":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // A header whose ListType is not "List" is rejected even when the
                            // ClassID matches, and CreatureFamilies is left unchanged.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "4FE02545A702B8C0")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                CreatureFamilies = new System.Collections.Generic.List<CreatureFamily>(new CreatureFamily[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2DE02568B902BACE") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CreatureFamily yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A CreatureFamily already placed in StaticObjects is returned
                                    // here by its static ID, and no new one is built.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CreatureFamily)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (CreatureFamily)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CreatureFamily();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    CreatureFamilies[i] = yo;
                                }
                            }
                            // After an early end, the marker just read belongs to this field,
                            // which is why the test from inside the loop is repeated here.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2DE02568B902BACE") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2DE02568B902BACE") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "4DCD558A7A01C549":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "07CD4B8E0701C3D3")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 3, CreatureRealms is [null, null, null] until the loop
                                // fills it.
                                CreatureRealms = new System.Collections.Generic.List<CreatureRealm>(new CreatureRealm[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4DCD558A7A01C549") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CreatureRealm yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CreatureRealm)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A hash already known to the reader yields that
                                        // CreatureRealm without reading any body.
                                        if (did != 0 && sr.Exists(did)) yo = (CreatureRealm)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CreatureRealm();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // The new CreatureRealm reads its own items here.
                                            // Control comes back to this loop only after its Load
                                            // finishes.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    CreatureRealms[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4DCD558A7A01C549") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4DCD558A7A01C549") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3729DF574F02591D":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2E29DF12740250A6")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // An unparsable count empties CampaignMaps. The skip loop then
                                // discards the element items that follow, up to the marker.
                                CampaignMaps = new System.Collections.Generic.List<CampaignMap>(new CampaignMap[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3729DF574F02591D") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CampaignMap yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A CampaignMap shared by static ID keeps whatever state it
                                    // had; nothing from this header is applied to it.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CampaignMap)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (CampaignMap)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CampaignMap();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    CampaignMaps[i] = yo;
                                }
                            }
                            // When the full count is read, this test fails and the skip loop's
                            // first read takes the marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3729DF574F02591D") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3729DF574F02591D") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0F3B006DD3020301":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "073B004FA901E8FE")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // CampaignLoreObjects holds CampaignLore elements. Count 2 gives
                                // two null slots ready for assignment by index.
                                CampaignLoreObjects = new System.Collections.Generic.List<CampaignLore>(new CampaignLore[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F3B006DD3020301") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CampaignLore yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CampaignLore)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // Reuse by hash needs a nonzero did. Two elements without
                                        // hashes always become two separate CampaignLore objects.
                                        if (did != 0 && sr.Exists(did)) yo = (CampaignLore)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CampaignLore();
                                            // With did 0, the new CampaignLore can be reached only
                                            // through this list and, when yid is nonzero, through
                                            // StaticObjects.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    CampaignLoreObjects[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F3B006DD3020301") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F3B006DD3020301") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "772082EA23011D17":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // The count is read only after the header passes. For a rejected
                            // header, the count item is left to the skip loop.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5F2082B67601187F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                HexEffects = new System.Collections.Generic.List<HexEffectType>(new HexEffectType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "772082EA23011D17") break;

                                    long yid = 0;
                                    uint did = 0;
                                    HexEffectType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // When yid is nonzero but not yet stored, this lookup fails
                                    // and the element is resolved by hash or built. The static
                                    // entry is written after that.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (HexEffectType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (HexEffectType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new HexEffectType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    HexEffects[i] = yo;
                                }
                            }
                            // Only an early marker makes this true. Breaking then keeps the skip
                            // loop from reading past the HexEffects field.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "772082EA23011D17") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "772082EA23011D17") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6768563FE4057086":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3B679C97420CFDD3")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Areas gets count AreaType slots. Because the list is built from
                                // an array, Areas.Count equals count immediately.
                                Areas = new System.Collections.Generic.List<AreaType>(new AreaType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6768563FE4057086") break;

                                    long yid = 0;
                                    uint did = 0;
                                    AreaType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (AreaType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // An AreaType registered by hash earlier in this reader is
                                        // used again and is not loaded twice.
                                        if (did != 0 && sr.Exists(did)) yo = (AreaType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new AreaType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // The static ID of an AreaType is recorded even when the hash
                                    // path found it, which binds that ID to the reader's object.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Areas[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6768563FE4057086") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6768563FE4057086") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6F686554A705739A":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6B660B734E061114")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Dangers holds DangerType elements. A Value of "1" gives one
                                // slot.
                                Dangers = new System.Collections.Generic.List<DangerType>(new DangerType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F686554A705739A") break;

                                    long yid = 0;
                                    uint did = 0;
                                    DangerType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (DangerType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // Hashes are compared as numbers, not as text: "0042" and
                                        // "42" parse to the same did and find the same DangerType.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (DangerType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new DangerType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Dangers[i] = yo;
                                }
                            }
                            // This break handles an early end. The skip loop below handles every
                            // other way the element loop can finish.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F686554A705739A") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6F686554A705739A") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0A02866585145DEB":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6E8284C56B024469")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Biomes is replaced by count nulls. If the count Value is "x",
                                // Biomes becomes empty.
                                Biomes = new System.Collections.Generic.List<clBiomeType>(new clBiomeType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0A02866585145DEB") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clBiomeType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // Static IDs are compared as numbers too: "007" and "7" parse
                                    // to the same yid and find the same clBiomeType.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clBiomeType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (clBiomeType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clBiomeType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // Load fills the clBiomeType from the items that
                                            // follow. The loop's next Read then expects the next
                                            // element header.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Biomes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0A02866585145DEB") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0A02866585145DEB") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1E31A7C660019F55":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7731A74E2B019D7F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Count 4 gives four Season slots, one for each expected header.
                                Seasons = new System.Collections.Generic.List<Season>(new Season[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1E31A7C660019F55") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Season yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Season)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // sr.Exists decides reuse. When it reports false for a
                                        // nonzero did, the new Season takes that hash below.
                                        if (did != 0 && sr.Exists(did)) yo = (Season)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Season();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Seasons[i] = yo;
                                }
                            }
                            // A marker with this field ID ends the list, and this break then skips
                            // the skip loop.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1E31A7C660019F55") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1E31A7C660019F55") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1944F0788502893F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // For a rejected MapTriggers header, this case reads neither the count
                            // nor the element items; the skip loop consumes them.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7E44F032DA031A2B")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                MapTriggers = new System.Collections.Generic.List<MapTriggerType>(new MapTriggerType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1944F0788502893F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MapTriggerType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A MapTriggerType from StaticObjects is shared, and no Load
                                    // runs for it here.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MapTriggerType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (MapTriggerType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MapTriggerType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // MapTriggers keeps null at index i when the header had Mode
                                    // 'P' and matched nothing.
                                    MapTriggers[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1944F0788502893F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1944F0788502893F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "7B48DE5C76029A62":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3F48DE3C2E02931B")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // MapModifications is rebuilt from scratch every time its field ID
                                // appears.
                                MapModifications = new System.Collections.Generic.List<MapModification>(new MapModification[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7B48DE5C76029A62") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MapModification yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MapModification)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A MapModification shared by hash appears at every index
                                        // whose header carries that hash.
                                        if (did != 0 && sr.Exists(did)) yo = (MapModification)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MapModification();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    MapModifications[i] = yo;
                                }
                            }
                            // This break covers only an early end. A complete list is finished by
                            // the skip loop.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7B48DE5C76029A62") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7B48DE5C76029A62") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "695758A65302A99F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "795758940802A642")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // With count 0, Cutscenes is empty and the loop body never runs.
                                // The skip loop then reads to the marker.
                                Cutscenes = new System.Collections.Generic.List<Cutscene>(new Cutscene[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "695758A65302A99F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Cutscene yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A Cutscene found by static ID is placed at index i as it is.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Cutscene)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Cutscene)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Cutscene();
                                            // When did is nonzero, the Cutscene can be found by
                                            // hash from this point on, including by headers read
                                            // during its own Load.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Cutscenes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "695758A65302A99F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "695758A65302A99F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    // Member and element type are both named Music. The list assignment and the
                    // new Music() element construction below use the same name.
                    case "4F5E193B6507F461":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0F5E18F07D07F113")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 2, Music becomes [null, null].
                                Music = new System.Collections.Generic.List<Music>(new Music[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4F5E193B6507F461") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Music yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Music)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // An existing Music object under this hash is reused, and
                                        // its body is not read again.
                                        if (did != 0 && sr.Exists(did)) yo = (Music)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Music();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Music[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4F5E193B6507F461") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4F5E193B6507F461") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3D9A31DA5D0727CE":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2D9A31EAE50727D2")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // LootTables holds LootTable elements. The list exists before its
                                // first element is read.
                                LootTables = new System.Collections.Generic.List<LootTable>(new LootTable[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D9A31DA5D0727CE") break;

                                    long yid = 0;
                                    uint did = 0;
                                    LootTable yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (LootTable)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // The Hash is read only when the static path fails. With
                                        // StaticID "3" not stored and Hash "11", the LootTable
                                        // under hash 11 is reused if the reader has one.
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (LootTable)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new LootTable();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    LootTables[i] = yo;
                                }
                            }
                            // Leaving by this break after an early marker stops the skip loop from
                            // consuming the next field's items.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D9A31DA5D0727CE") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D9A31DA5D0727CE") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "27424E8414923584":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Items accepts only headers with this ClassID. Any other list under
                            // this field ID is skipped.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "138232FE1FEE1D1F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                Items = new System.Collections.Generic.List<clItemType>(new clItemType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "27424E8414923584") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clItemType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A clItemType taken from StaticObjects is the same object in
                                    // Items and in any other list that stored it.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clItemType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (clItemType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clItemType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // A nonzero yid binds the static ID to this clItemType for
                                    // every later lookup this method makes.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Items[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "27424E8414923584") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "27424E8414923584") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "43C24E8482BF59B2":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5D4232FE6C3EFEBF")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // count clItemGroup slots are created; for count 5 these are
                                // indices 0 to 4.
                                ItemGroups = new System.Collections.Generic.List<clItemGroup>(new clItemGroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "43C24E8482BF59B2") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clItemGroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clItemGroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A clItemGroup reused from the reader may have been built
                                        // while Items or another earlier list was read.
                                        if (did != 0 && sr.Exists(did)) yo = (clItemGroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clItemGroup();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    ItemGroups[i] = yo;
                                }
                            }
                            // True only when the ItemGroups marker cut the element loop short,
                            // since a complete list leaves an element header in ltfsi.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "43C24E8482BF59B2") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "43C24E8482BF59B2") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "4FDEA78E9C01FB42":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6FDEA75A2501E928")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Food holds FoodType elements. An empty count Value leaves it an
                                // empty list.
                                Food = new System.Collections.Generic.List<FoodType>(new FoodType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4FDEA78E9C01FB42") break;

                                    long yid = 0;
                                    uint did = 0;
                                    FoodType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (FoodType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // Two Food entries with the same nonzero hash share one
                                        // FoodType.
                                        if (did != 0 && sr.Exists(did)) yo = (FoodType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new FoodType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // Load consumes the FoodType's body before the next
                                            // header is read.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Food[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4FDEA78E9C01FB42") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4FDEA78E9C01FB42") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1C5CCE73040320E7":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // UniqueCharacters holds CharacterID elements. The ClassID decides
                            // whether the header is accepted.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "285CCE3FBD031D3C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                UniqueCharacters = new System.Collections.Generic.List<CharacterID>(new CharacterID[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1C5CCE73040320E7") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CharacterID yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A CharacterID stored under this static ID is reused, and no
                                    // new object is created.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CharacterID)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (CharacterID)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CharacterID();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    UniqueCharacters[i] = yo;
                                }
                            }
                            // The UniqueCharacters marker has already been consumed, so this break
                            // ends the case without skipping anything.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1C5CCE73040320E7") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1C5CCE73040320E7") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "01833FD3FE06E2FA":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "1F433FD3EF955C35")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // FaceSubgroups is sized by count: a Value of "3" gives three
                                // clFaceSubgroup slots.
                                FaceSubgroups = new System.Collections.Generic.List<clFaceSubgroup>(new clFaceSubgroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "01833FD3FE06E2FA") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clFaceSubgroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clFaceSubgroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A clFaceSubgroup this reader already holds under the
                                        // hash fills the slot without another Load.
                                        if (did != 0 && sr.Exists(did)) yo = (clFaceSubgroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clFaceSubgroup();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // A nonzero yid maps to the resolved clFaceSubgroup, or to
                                    // null for an unmatched 'P' header.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    FaceSubgroups[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "01833FD3FE06E2FA") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "01833FD3FE06E2FA") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6EC329A7A76457A8":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // If the header names another class, FaceParts keeps its old contents
                            // and the skip loop drops the field.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6A0329A75AA866AE")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                FaceParts = new System.Collections.Generic.List<clFacePart>(new clFacePart[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6EC329A7A76457A8") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clFacePart yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // The object under this static ID must be a clFacePart for the
                                    // cast to succeed.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clFacePart)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (clFacePart)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clFacePart();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    FaceParts[i] = yo;
                                }
                            }
                            // This break after an early end stops FaceParts from swallowing the
                            // fields that follow it.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6EC329A7A76457A8") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6EC329A7A76457A8") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5C4329A787342161":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "358329A76949EB57")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // FaceGroups is replaced by count nulls; for count 0 that means an
                                // empty list.
                                FaceGroups = new System.Collections.Generic.List<clFaceGroup>(new clFaceGroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5C4329A787342161") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clFaceGroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clFaceGroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A clFaceGroup this reader already registered under the
                                        // same hash fills the slot without being reloaded.
                                        if (did != 0 && sr.Exists(did)) yo = (clFaceGroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clFaceGroup();
                                            // A new clFaceGroup is registered under did before
                                            // Load, so its own body can refer back to it by hash.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    FaceGroups[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5C4329A787342161") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5C4329A787342161") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2F148A228401C04E":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // FaceChanges accepts only FaceChange lists carrying this ClassID.
                            // Anything else goes to the skip loop.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "27E9192799018592")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                FaceChanges = new System.Collections.Generic.List<FaceChange>(new FaceChange[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F148A228401C04E") break;

                                    long yid = 0;
                                    uint did = 0;
                                    FaceChange yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // With a matching static ID, the stored FaceChange is used and
                                    // the hash is ignored.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (FaceChange)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (FaceChange)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new FaceChange();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    FaceChanges[i] = yo;
                                }
                            }
                            // The same marker test as inside the loop: when it matched there, the
                            // field is done.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F148A228401C04E") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F148A228401C04E") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3842B0B0219FA0CF":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "71C2330079E4C626")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // CharacterNames becomes count clCharacterName slots. For count 6,
                                // indices 0 to 5.
                                CharacterNames = new System.Collections.Generic.List<clCharacterName>(new clCharacterName[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3842B0B0219FA0CF") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clCharacterName yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clCharacterName)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A clCharacterName already created under this hash is
                                        // placed at index i as well.
                                        if (did != 0 && sr.Exists(did)) yo = (clCharacterName)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clCharacterName();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // The static table entry is written even for a clCharacterName
                                    // found through the reader's hash.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    CharacterNames[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3842B0B0219FA0CF") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3842B0B0219FA0CF") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0F1BBBE33A062169":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "771BBB68C0061EC5")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Stats is rebuilt with count StatType slots, so an earlier Stats
                                // list is discarded.
                                Stats = new System.Collections.Generic.List<StatType>(new StatType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F1BBBE33A062169") break;

                                    long yid = 0;
                                    uint did = 0;
                                    StatType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A StatType stored under this static ID by an earlier list or
                                    // load is shared here.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (StatType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (StatType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new StatType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Stats[i] = yo;
                                }
                            }
                            // True only after an early Stats marker. A full list is closed by the
                            // skip loop instead.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F1BBBE33A062169") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0F1BBBE33A062169") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "17D554F38C018A36":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // NewCharacters is read only for a List of Class with this ClassID.
                            // Otherwise the field is skipped and left unchanged.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7DD5535590015954")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                NewCharacters = new System.Collections.Generic.List<NewCharacter>(new NewCharacter[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "17D554F38C018A36") break;

                                    long yid = 0;
                                    uint did = 0;
                                    NewCharacter yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (NewCharacter)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // Reuse by hash skips both construction and Load for this
                                        // NewCharacter.
                                        if (did != 0 && sr.Exists(did)) yo = (NewCharacter)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new NewCharacter();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // Load reads the NewCharacter's body before the loop
                                            // reads the next header.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    NewCharacters[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "17D554F38C018A36") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "17D554F38C018A36") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "47E3E3504101244D":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "2DE3E2E4DD011E99")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // TraitRolls gets count null slots, so for count 2 the list is
                                // [null, null] before reading.
                                TraitRolls = new System.Collections.Generic.List<TraitRoll>(new TraitRoll[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "47E3E3504101244D") break;

                                    long yid = 0;
                                    uint did = 0;
                                    TraitRoll yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A static hit returns the stored TraitRoll, and the Hash
                                    // branch does not run.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (TraitRoll)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (TraitRoll)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new TraitRoll();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    TraitRolls[i] = yo;
                                }
                            }
                            // An early end marker closes the field, so this break moves straight
                            // on to the next top-level item.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "47E3E3504101244D") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "47E3E3504101244D") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3F6E3A5801014046":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "1F6E39F64001D061")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Injuries holds InjuryTrait elements. An unparsable count leaves
                                // it empty, and the skip loop drops the element items.
                                Injuries = new System.Collections.Generic.List<InjuryTrait>(new InjuryTrait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F6E3A5801014046") break;

                                    long yid = 0;
                                    uint did = 0;
                                    InjuryTrait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (InjuryTrait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        // The Hash is parsed only when the static lookup fails,
                                        // and only when it is non-empty and not "0".
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (InjuryTrait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new InjuryTrait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // A nonzero yid ties the static ID to this InjuryTrait, or to
                                    // null for an unmatched 'P' header.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Injuries[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F6E3A5801014046") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F6E3A5801014046") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0E21D7793F022388":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // DiseaseTraits requires this exact ClassID. Another class under this
                            // field ID is skipped up to the end marker.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "4621D75310021FF6")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                DiseaseTraits = new System.Collections.Generic.List<DiseaseTrait>(new DiseaseTrait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E21D7793F022388") break;

                                    long yid = 0;
                                    uint did = 0;
                                    DiseaseTrait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // The stored object must be a DiseaseTrait, or the cast
                                    // throws.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (DiseaseTrait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (DiseaseTrait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new DiseaseTrait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    DiseaseTraits[i] = yo;
                                }
                            }
                            // This matches only after an early end; otherwise the skip loop reads
                            // the marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E21D7793F022388") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E21D7793F022388") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2FF80AC6EC031FB2":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0CF808B5BB03107B")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // TraitProgression holds ProgressionGroup elements. For count 3 it
                                // starts as three nulls.
                                TraitProgression = new System.Collections.Generic.List<ProgressionGroup>(new ProgressionGroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2FF80AC6EC031FB2") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ProgressionGroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ProgressionGroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A ProgressionGroup this reader already holds under the
                                        // hash fills the slot without another Load.
                                        if (did != 0 && sr.Exists(did)) yo = (ProgressionGroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ProgressionGroup();
                                            // Registering before Load lets the ProgressionGroup's
                                            // own body find it by hash.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    TraitProgression[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2FF80AC6EC031FB2") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2FF80AC6EC031FB2") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "776FBCDB0E01528B":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // PersonalTraits and FakeTraits check this same ClassID with element
                            // type Trait, so one Trait can appear in all three lists through
                            // either table.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0FA1FB5B6409987C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                Conditions = new System.Collections.Generic.List<Trait>(new Trait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "776FBCDB0E01528B") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Trait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A Trait stored under this static ID, even one first read for
                                    // PersonalTraits or FakeTraits, is reused here.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Trait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Trait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Trait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Conditions[i] holds a reference, so a Trait shared with
                                    // another list is one object in both.
                                    Conditions[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "776FBCDB0E01528B") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "776FBCDB0E01528B") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "767DFB47040252D1":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "077DFB2134024B97")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Dreams becomes count Dream slots, and any previous Dreams list
                                // is replaced.
                                Dreams = new System.Collections.Generic.List<Dream>(new Dream[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "767DFB47040252D1") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Dream yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Dream)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A Dream already known to the reader by hash is reused
                                        // without reading a body.
                                        if (did != 0 && sr.Exists(did)) yo = (Dream)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Dream();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Dreams[i] = yo;
                                }
                            }
                            // Reached with the marker consumed only after an early end; otherwise
                            // the skip loop finishes the field.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "767DFB47040252D1") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "767DFB47040252D1") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "67864ADB3A02C97F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // SadMoodSchemes uses this same ClassID and element type MoodScheme,
                            // so a MoodScheme can sit in both lists.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "058649CDF10266B2")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                HappyMoodSchemes = new System.Collections.Generic.List<MoodScheme>(new MoodScheme[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "67864ADB3A02C97F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MoodScheme yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A MoodScheme stored under this static ID while
                                    // SadMoodSchemes was read, or earlier, is returned here.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MoodScheme)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (MoodScheme)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MoodScheme();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // HappyMoodSchemes[i] refers to the same MoodScheme object as
                                    // any other list that resolved the same ID.
                                    HappyMoodSchemes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "67864ADB3A02C97F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "67864ADB3A02C97F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "6587B20F2B020ED0":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Same ClassID as HappyMoodSchemes. Only the field ID sends a
                            // MoodScheme list to this member.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "058649CDF10266B2")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                SadMoodSchemes = new System.Collections.Generic.List<MoodScheme>(new MoodScheme[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6587B20F2B020ED0") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MoodScheme yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MoodScheme)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A MoodScheme read earlier for HappyMoodSchemes is reused
                                        // here when the hash repeats.
                                        if (did != 0 && sr.Exists(did)) yo = (MoodScheme)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MoodScheme();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    SadMoodSchemes[i] = yo;
                                }
                            }
                            // An early SadMoodSchemes marker ends the field here; a full list is
                            // closed by the skip loop.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6587B20F2B020ED0") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "6587B20F2B020ED0") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5788BCE487018D96":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // NegativeMoodTraits and InspirationTraits accept this same ClassID
                            // with element type MoodTrait, so MoodTrait objects can be shared
                            // among the three.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5788BCCF94018B31")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                MoodTraits = new System.Collections.Generic.List<MoodTrait>(new MoodTrait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5788BCE487018D96") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MoodTrait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A MoodTrait under this static ID is reused whichever of
                                    // those three lists stored it first.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MoodTrait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (MoodTrait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MoodTrait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Slot i is set even to null, so MoodTraits keeps exactly
                                    // count entries.
                                    MoodTraits[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5788BCE487018D96") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5788BCE487018D96") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3D9346CDDB01F110":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Same ClassID as Conditions and FakeTraits; only this field ID makes
                            // the Trait list go to PersonalTraits.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0FA1FB5B6409987C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                PersonalTraits = new System.Collections.Generic.List<Trait>(new Trait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D9346CDDB01F110") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Trait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A Trait stored under this static ID while Conditions was
                                    // read is the object placed here.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Trait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Trait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Trait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // PersonalTraits and Conditions can hold the same Trait
                                    // instance when their IDs match.
                                    PersonalTraits[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D9346CDDB01F110") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D9346CDDB01F110") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1F936AE67801B7E7":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "1F936AC2D901B0E5")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // TraitGroups gets count TraitGroup slots; count 1 gives [null]
                                // until the single header is read.
                                TraitGroups = new System.Collections.Generic.List<TraitGroup>(new TraitGroup[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1F936AE67801B7E7") break;

                                    long yid = 0;
                                    uint did = 0;
                                    TraitGroup yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (TraitGroup)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A TraitGroup already held by the reader under this hash
                                        // is reused.
                                        if (did != 0 && sr.Exists(did)) yo = (TraitGroup)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new TraitGroup();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    TraitGroups[i] = yo;
                                }
                            }
                            // True after an early TraitGroups marker, and breaking then leaves the
                            // skip loop unused.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1F936AE67801B7E7") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1F936AE67801B7E7") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5DE1339C4502EC9F":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Third list with the Trait ClassID. FakeTraits, Conditions and
                            // PersonalTraits can share Trait objects.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "0FA1FB5B6409987C")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                FakeTraits = new System.Collections.Generic.List<Trait>(new Trait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5DE1339C4502EC9F") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Trait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Trait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A Trait read earlier in this reader for Conditions or
                                        // PersonalTraits is returned here when its hash repeats.
                                        if (did != 0 && sr.Exists(did)) yo = (Trait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Trait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    FakeTraits[i] = yo;
                                }
                            }
                            // This break after an early marker keeps the skip loop from consuming
                            // the fields after FakeTraits.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5DE1339C4502EC9F") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5DE1339C4502EC9F") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "762C317DD80253C1":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "672C2C56EF024FF5")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // DrivingForces becomes count DrivingForce slots filled in stream
                                // order.
                                DrivingForces = new System.Collections.Generic.List<DrivingForce>(new DrivingForce[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "762C317DD80253C1") break;

                                    long yid = 0;
                                    uint did = 0;
                                    DrivingForce yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (DrivingForce)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // Reuse by hash means this DrivingForce is not loaded
                                        // again.
                                        if (did != 0 && sr.Exists(did)) yo = (DrivingForce)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new DrivingForce();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // A nonzero static ID is bound to this DrivingForce after it
                                    // is resolved.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    DrivingForces[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "762C317DD80253C1") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "762C317DD80253C1") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "7EB415FCC3038476":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Essences accepts only this ClassID. A mismatch leaves the old
                            // Essences list and skips the field.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6EB415A4170372B4")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                Essences = new System.Collections.Generic.List<Essence>(new Essence[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7EB415FCC3038476") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Essence yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // An Essence stored under this static ID is used directly, and
                                    // no new one is built.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Essence)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Essence)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Essence();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Essences[i] = yo;
                                }
                            }
                            // After an early Essences marker there is nothing left to skip, so
                            // this break ends the case.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7EB415FCC3038476") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7EB415FCC3038476") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2F5CBA03330A0B58":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "4F5CB9C97D0A05CA")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // PoisonTraits is rebuilt from count; for count 4 it starts as
                                // four nulls.
                                PoisonTraits = new System.Collections.Generic.List<PoisonTrait>(new PoisonTrait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F5CBA03330A0B58") break;

                                    long yid = 0;
                                    uint did = 0;
                                    PoisonTrait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (PoisonTrait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A PoisonTrait registered in this reader under the same
                                        // hash fills the slot.
                                        if (did != 0 && sr.Exists(did)) yo = (PoisonTrait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new PoisonTrait();
                                            // did is recorded before Load, so during
                                            // PoisonTrait.Load the hash already resolves to this
                                            // object.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    PoisonTraits[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F5CBA03330A0B58") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F5CBA03330A0B58") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3FFEE31C60053218":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // Same ClassID as MoodTraits and InspirationTraits; only this field ID
                            // routes the MoodTrait list here.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5788BCCF94018B31")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                NegativeMoodTraits = new System.Collections.Generic.List<MoodTrait>(new MoodTrait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3FFEE31C60053218") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MoodTrait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A MoodTrait stored for MoodTraits or InspirationTraits under
                                    // this static ID is reused here.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MoodTrait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (MoodTrait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MoodTrait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    NegativeMoodTraits[i] = yo;
                                }
                            }
                            // When the NegativeMoodTraits marker arrived early, this break ends
                            // the field.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3FFEE31C60053218") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3FFEE31C60053218") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "17FEE33AC10536B1":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // The third list checking the MoodTrait ClassID; its entries can be
                            // the same objects as those in MoodTraits.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "5788BCCF94018B31")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                InspirationTraits = new System.Collections.Generic.List<MoodTrait>(new MoodTrait[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "17FEE33AC10536B1") break;

                                    long yid = 0;
                                    uint did = 0;
                                    MoodTrait yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (MoodTrait)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A MoodTrait read earlier in this reader, in any of the
                                        // three lists, is reused when the hash repeats.
                                        if (did != 0 && sr.Exists(did)) yo = (MoodTrait)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new MoodTrait();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // InspirationTraits[i] may point at a MoodTrait that other
                                    // lists also hold.
                                    InspirationTraits[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "17FEE33AC10536B1") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "17FEE33AC10536B1") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "1D19394AEE02C7CA":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3F1933467902AE44")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Stories holds Story elements. Count 2 gives [null, null] before
                                // reading.
                                Stories = new System.Collections.Generic.List<Story>(new Story[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1D19394AEE02C7CA") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Story yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A Story under this static ID is reused and not reloaded.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Story)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Story)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Story();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Stories[i] = yo;
                                }
                            }
                            // True only when the Stories marker came before count headers were
                            // read.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1D19394AEE02C7CA") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "1D19394AEE02C7CA") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0E19398DDC02CC52":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // StoryLines requires this ClassID. Otherwise the field is skipped and
                            // StoryLines keeps its old list.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "4E1933733602B13E")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                StoryLines = new System.Collections.Generic.List<StoryLine>(new StoryLine[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E19398DDC02CC52") break;

                                    long yid = 0;
                                    uint did = 0;
                                    StoryLine yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (StoryLine)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A StoryLine the reader holds under this hash fills the
                                        // slot.
                                        if (did != 0 && sr.Exists(did)) yo = (StoryLine)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new StoryLine();
                                            if (did != 0) sr.Objects[did] = yo;
                                            // Load reads the StoryLine's body, after which the
                                            // loop reads the next header.
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    StoryLines[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E19398DDC02CC52") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "0E19398DDC02CC52") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2F193ACE0D02E925":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "7B1939B2B902D05D")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // DialogueLines holds CharacterLine elements; for count 3, indices
                                // 0 to 2 start null.
                                DialogueLines = new System.Collections.Generic.List<CharacterLine>(new CharacterLine[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F193ACE0D02E925") break;

                                    long yid = 0;
                                    uint did = 0;
                                    CharacterLine yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // The object stored under the static ID must be a
                                    // CharacterLine, or the cast throws.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (CharacterLine)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (CharacterLine)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new CharacterLine();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    DialogueLines[i] = yo;
                                }
                            }
                            // Breaking here after an early marker keeps the skip loop from running
                            // past DialogueLines.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F193ACE0D02E925") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "2F193ACE0D02E925") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3E52386E1C02F3D0":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "38523733B602ED2E")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // NPCLines becomes count NPCLine slots, replacing any earlier
                                // list.
                                NPCLines = new System.Collections.Generic.List<NPCLine>(new NPCLine[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3E52386E1C02F3D0") break;

                                    long yid = 0;
                                    uint did = 0;
                                    NPCLine yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (NPCLine)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // An NPCLine already held by the reader under this hash is
                                        // reused without reading a body.
                                        if (did != 0 && sr.Exists(did)) yo = (NPCLine)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new NPCLine();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // A nonzero yid is mapped to this NPCLine for every later
                                    // static lookup.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    NPCLines[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3E52386E1C02F3D0") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3E52386E1C02F3D0") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "5C19459CF602D67D":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // ActionLines is read only for a List of Class with this ClassID.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "6919455A7402CE6D")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                ActionLines = new System.Collections.Generic.List<ActionLine>(new ActionLine[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5C19459CF602D67D") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ActionLine yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A stored ActionLine under this static ID is used directly.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ActionLine)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (ActionLine)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ActionLine();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    ActionLines[i] = yo;
                                }
                            }
                            // After an early ActionLines marker the field is complete, so the case
                            // ends here.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5C19459CF602D67D") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "5C19459CF602D67D") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3F4270F66003AFA7":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "181934461C02C106")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // StoryChoices holds ChoiceLine elements; an empty count gives an
                                // empty list.
                                StoryChoices = new System.Collections.Generic.List<ChoiceLine>(new ChoiceLine[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F4270F66003AFA7") break;

                                    long yid = 0;
                                    uint did = 0;
                                    ChoiceLine yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (ChoiceLine)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A ChoiceLine the reader holds under this hash fills the
                                        // slot without another Load.
                                        if (did != 0 && sr.Exists(did)) yo = (ChoiceLine)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new ChoiceLine();
                                            // Registering before Load lets the ChoiceLine's body
                                            // refer back to it by hash.
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    StoryChoices[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F4270F66003AFA7") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F4270F66003AFA7") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    // Member and element type are both named Script: new List<Script> builds the
                    // list, and new Script() builds one element.
                    case "7B5352FDC902D2E0":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "295353103D02D33D")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // For count 2, Script becomes [null, null].
                                Script = new System.Collections.Generic.List<Script>(new Script[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7B5352FDC902D2E0") break;

                                    long yid = 0;
                                    uint did = 0;
                                    Script yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // The object under this static ID must be a Script for the
                                    // cast to succeed.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (Script)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (Script)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new Script();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Script[i] = yo;
                                }
                            }
                            // True only after an early Script marker, since a full list leaves an
                            // element header in ltfsi.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7B5352FDC902D2E0") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "7B5352FDC902D2E0") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3D193AD5DB02E927":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "091933983F02B607")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // StoryMarkers becomes count StoryMarker slots.
                                StoryMarkers = new System.Collections.Generic.List<StoryMarker>(new StoryMarker[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D193AD5DB02E927") break;

                                    long yid = 0;
                                    uint did = 0;
                                    StoryMarker yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (StoryMarker)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A StoryMarker held by the reader under this hash is
                                        // reused.
                                        if (did != 0 && sr.Exists(did)) yo = (StoryMarker)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new StoryMarker();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    // The static ID is bound to this StoryMarker, or to null for
                                    // an unmatched 'P' header.
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    StoryMarkers[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D193AD5DB02E927") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3D193AD5DB02E927") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "4E5B37CE1C0391DA":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // TimerMarkers accepts only this ClassID. A mismatch skips the field
                            // and keeps the old list.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "4A19342E1F02BDE3")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                TimerMarkers = new System.Collections.Generic.List<TimerMarker>(new TimerMarker[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4E5B37CE1C0391DA") break;

                                    long yid = 0;
                                    uint did = 0;
                                    TimerMarker yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A TimerMarker stored under this static ID is used as it is.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (TimerMarker)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (TimerMarker)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new TimerMarker();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    TimerMarkers[i] = yo;
                                }
                            }
                            // Breaking after an early TimerMarkers marker stops the skip loop from
                            // reading further.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4E5B37CE1C0391DA") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "4E5B37CE1C0391DA") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "3F2746F570034313":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "3A193A7B0402E1A3")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // LinesWithAlternative holds LineChooser elements; count 3 gives
                                // three null slots.
                                LinesWithAlternative = new System.Collections.Generic.List<LineChooser>(new LineChooser[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F2746F570034313") break;

                                    long yid = 0;
                                    uint did = 0;
                                    LineChooser yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (LineChooser)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A LineChooser already in the reader under this hash
                                        // fills the slot.
                                        if (did != 0 && sr.Exists(did)) yo = (LineChooser)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new LineChooser();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // Slot i is written in read order, even with null.
                                    LinesWithAlternative[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F2746F570034313") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "3F2746F570034313") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "364329AE761BE8CC":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "42C329AD35C00617")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // Colors becomes count clColor slots, replacing the previous list.
                                Colors = new System.Collections.Generic.List<clColor>(new clColor[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "364329AE761BE8CC") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clColor yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    // A clColor under this static ID is reused, and the Hash is
                                    // not parsed.
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clColor)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        if (did != 0 && sr.Exists(did)) yo = (clColor)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clColor();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    Colors[i] = yo;
                                }
                            }
                            // This break ends the Colors field after an early marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "364329AE761BE8CC") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "364329AE761BE8CC") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "60032B539B2C9E9B":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            // ColorTypes requires this ClassID; other classes are skipped up to
                            // the end marker.
                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "00832B52BF0C241B")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                ColorTypes = new System.Collections.Generic.List<clColorType>(new clColorType[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "60032B539B2C9E9B") break;

                                    long yid = 0;
                                    uint did = 0;
                                    clColorType yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (clColorType)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // A clColorType the reader already holds under this hash
                                        // is reused without reading a body.
                                        if (did != 0 && sr.Exists(did)) yo = (clColorType)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new clColorType();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    // ColorTypes[i] gets the resolved object, so entries keep
                                    // their stream order.
                                    ColorTypes[i] = yo;
                                }
                            }
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "60032B539B2C9E9B") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "60032B539B2C9E9B") break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "676F7DA57601F67E":
                        {
                            FSItem ltfsi = fsi; // this is the list type, should be List

                            if (ltfsi.ListType == "List" && ltfsi.FieldType == "Class" && ltfsi.ClassID == "576F7D93B701F25F")
                            {
                                ltfsi = sr.Read(); // This is the List count
                                int count;
                                int.TryParse(ltfsi.Value, out count);
                                // AssetLists becomes count AssetList slots; for count 0 it is
                                // empty.
                                AssetLists = new System.Collections.Generic.List<AssetList>(new AssetList[count]);

                                for (int i=0;i<count;i++)
                                {
                                    ltfsi = sr.Read();
                                    if (ltfsi.Mode == 'E' && ltfsi.FieldID == "676F7DA57601F67E") break;

                                    long yid = 0;
                                    uint did = 0;
                                    AssetList yo = null;
                                    if (!string.IsNullOrEmpty(ltfsi.StaticID) && ltfsi.StaticID != "0") long.TryParse(ltfsi.StaticID, out yid);
                                    if (yid != 0 && ClassCreator.StaticObjects.ContainsKey(yid)) yo = (AssetList)ClassCreator.StaticObjects[yid];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ltfsi.Hash) && ltfsi.Hash != "0") uint.TryParse(ltfsi.Hash, out did);
                                        // An AssetList registered in this reader under the same
                                        // hash fills the slot.
                                        if (did != 0 && sr.Exists(did)) yo = (AssetList)sr.Objects[did];
                                        else if (ltfsi.Mode != 'P')
                                        {
                                            yo = new AssetList();
                                            if (did != 0) sr.Objects[did] = yo;
                                            yo.Load(sr);
                                        }
                                    }
                                    if(yid != 0) ClassCreator.StaticObjects[yid] = yo;
                                    AssetLists[i] = yo;
                                }
                            }
                            // True only after an early AssetLists marker; otherwise the skip loop
                            // reads the marker.
                            if (ltfsi.Mode == 'E' && ltfsi.FieldID == "676F7DA57601F67E") break; // End of list reached
                            do
                            {
                                ltfsi = sr.Read();
                                if (ltfsi.Mode == 'E' && ltfsi.FieldID == "676F7DA57601F67E") break;
                            }
                            while (!sr.EndFile);
                        }
                        // Ends the last case. The while then reads the next item, until end of
                        // file or a top-level end marker.
                        break;

                }
            }
        }
    }
}

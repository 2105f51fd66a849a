/*
 * Writes the static game data into a GBufferWriter as one fixed sequence of sections, one per
 * content list plus the single RoomCostTable object, after a leading integer. Each section has two
 * hash tags, then an int slot that is later back-patched with the offset where the section ends,
 * then the payload. A list payload holds -1 for a null list or the Count, then for each element -1
 * for null, -2 plus Static_ObjectID for a library object, or the HashID followed by the body only
 * the first time that hash is seen. The writer's saved-object set is shared by every section, so
 * the order of the sections decides where each full body is written. OnAfterSerialize runs once
 * every section has been written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace LogicEngine {
    public static partial class GameData {
        /// <summary>
        /// Reads each static field only once, as its section comes up, with no snapshot or lock, so
        /// the fields must not be replaced or resized while the method runs. The writer is left
        /// positioned at the end of the last section, ready for further appends.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw) {
            // Write Version Data
            bw.Write(95);
            // Each section tag starts with Utils.GetHash over two fixed 64-bit constants. They are
            // part of the stored layout, so changing either one changes the header bytes this
            // section carries.
            bw.Write(Utils.GetHash(5147435951513112913L, 3418044502366185546L));
            // The second tag value hashes the field name and the declared type text as literal
            // strings. Renaming the field, or editing the type text here, changes the written tag
            // even when the payload layout stays the same.
            bw.Write(Utils.GetHash("Rooms", "List<RoomType>"));
            // Captured before the placeholder is written, so it holds the offset of the slot
            // itself. The same variable is reused as the slot offset for every later section,
            // whatever that section's field is.
            var SPos_Rooms = bw.Position;
            // Placeholder only: the value is overwritten once the section end is known. Patching
            // in place needs the later write to have the same width, and both writes pass an int.
            bw.Write(SPos_Rooms);
            //dat#1 Rooms
            int SPos_ZEnd;
            {if(Rooms == null) bw.Write(-1);
            else {
            // A null list writes -1 and any other list writes its Count, so an empty Rooms list
            // writes 0 and no elements, and a reader can still tell empty apart from null.
            bw.Write(Rooms.Count);
            // Count is read again on every pass, so the number written above matches the records
            // below only if Rooms is not changed while the loop runs, including by the nested
            // calls.
            for(int i=0; i<Rooms.Count; i++) {
            // Each element begins with one int that is either a marker or a hash. Example: [null,
            // library object with id 7, object with HashID 42, the same object again] writes -1,
            // then -2 and 7, then 42 and its body, then 42 alone.
            if(Rooms[i] == null) {bw.Write(-1);}
            else if(Rooms[i].Static_ObjectID != 0) {
                // A library object is referenced only by its Static_ObjectID. Its body is never
                // written and it is not added to the saved set, because this branch never touches
                // that set.
                bw.Write(-2);bw.Write(Rooms[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Rooms[i].HashID; bw.Write(hash);
            // The saved set is keyed by the int HashID alone and lives on bw across all sections,
            // so any later entry with the same HashID, in this list or a later one, writes only
            // the hash. The hash is registered before the body is written, so nested code that
            // runs the same check and reaches this object again finds it already present.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // The element's fields are written at the current position, inside this section's
                // span, so everything written here counts toward the end offset recorded below.
                Rooms[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // The section ends wherever the writer stands after the payload, including every body
            // written by the nested calls.
            SPos_ZEnd = bw.Position;
            // Seeks back to the slot recorded before the placeholder, so the patch lands on the
            // placeholder's first byte.
            bw.Position=SPos_Rooms;
            // Example: if the slot sits at offset 120 and the payload ends at 180, then 180 is
            // written at 120. The value is the writer's Position and not a length; the length
            // would be 180 minus 120.
            bw.Write(SPos_ZEnd);
            // Without this seek the writer would stay just past the patched slot, and the next
            // section's tag would overwrite the start of this payload.
            bw.Position=SPos_ZEnd;
            // Every later section repeats the Rooms layout with a different field, tag pair and
            // element type. No index is written between sections, so the order of these blocks is
            // part of the stored layout.
            bw.Write(Utils.GetHash(4570992013352364847L, 7313750817654571989L));
            bw.Write(Utils.GetHash("RoomActions", "List<Asset>"));
            // Now holds the RoomActions slot offset. The Rooms value is no longer needed because
            // that slot has already been patched.
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#2 RoomActions
            {if(RoomActions == null) bw.Write(-1);
            else {
            bw.Write(RoomActions.Count);
            for(int i=0; i<RoomActions.Count; i++) {
            if(RoomActions[i] == null) {bw.Write(-1);}
            else if(RoomActions[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(RoomActions[i].Static_ObjectID);//isLibraryObject
            } else {int hash = RoomActions[i].HashID; bw.Write(hash);
            // The saved set still holds every HashID registered while Rooms was written, so a
            // RoomActions entry whose HashID is already there writes only that hash.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                RoomActions[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4016383580964109903L, 2863461954571450687L));
            bw.Write(Utils.GetHash("SpireConversations", "List<SpireConversation>"));
            // Reassigned to the SpireConversations slot. The previous slot was patched and left
            // behind before this tag was written.
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#3 SpireConversations
            {if(SpireConversations == null) bw.Write(-1);
            else {
            bw.Write(SpireConversations.Count);
            for(int i=0; i<SpireConversations.Count; i++) {
            if(SpireConversations[i] == null) {bw.Write(-1);}
            else if(SpireConversations[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(SpireConversations[i].Static_ObjectID);//isLibraryObject
            } else {int hash = SpireConversations[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                SpireConversations[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // If a nested SerializeBinVersionSafe throws before this point, the slot keeps the
            // placeholder value (its own offset) rather than an end offset, and OnAfterSerialize
            // is never reached.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            // RoomCostTable is a single object, not a list, so its section has no count or -1 list
            // header. The payload is one reference written with the same three-way encoding a list
            // element uses.
            bw.Write(Utils.GetHash(4016418502655466315L, 5164455062789205357L));
            bw.Write(Utils.GetHash("RoomCostTable", "RoomCostTable"));
            SPos_Rooms = bw.Position;
            // Same placeholder-then-patch scheme as the list sections, so this section is located
            // and bounded the same way even though its payload is a single reference.
            bw.Write(SPos_Rooms);
            //dat#4 RoomCostTable
            {if(RoomCostTable == null) bw.Write(-1);
            else if(RoomCostTable.Static_ObjectID != 0) {
                // A library cost table writes -2 and its Static_ObjectID and nothing more, so the
                // section ends right after those two values.
                bw.Write(-2);bw.Write(RoomCostTable.Static_ObjectID);//isLibraryObject
            } else {int hash = RoomCostTable.HashID; bw.Write(hash);
            // If the table's HashID was registered by an earlier section, only the hash is written
            // and the section ends straight after it. Otherwise the hash is registered and the
            // body follows.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                RoomCostTable.SerializeBinVersionSafe(bw);
            }
            }
            }
            // A null RoomCostTable ends the section right after a single -1, because the null
            // branch writes nothing else.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1036538009526303598L, 3329014639139878227L));
            bw.Write(Utils.GetHash("QuestStages", "List<QuestStage>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#5 QuestStages
            {if(QuestStages == null) bw.Write(-1);
            else {
            // A non-null but empty QuestStages writes 0 and the loop body never runs, so the
            // patched end offset points right after that 0.
            bw.Write(QuestStages.Count);
            for(int i=0; i<QuestStages.Count; i++) {
            if(QuestStages[i] == null) {bw.Write(-1);}
            else if(QuestStages[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(QuestStages[i].Static_ObjectID);//isLibraryObject
            } else {int hash = QuestStages[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                QuestStages[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // Example of the recorded span: with the slot at offset 300 and a count plus three
            // first-appearance stage bodies ending at 640, 640 is patched into offset 300.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(9157558207768521897L, 9085480397218846712L));
            // The type text "List<GoalType>" is hashed exactly as written and is not checked
            // against the field's real type, so the string and the field declaration have to be
            // kept in step by hand.
            bw.Write(Utils.GetHash("QuestGoals", "List<GoalType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#6 QuestGoals
            {if(QuestGoals == null) bw.Write(-1);
            else {
            bw.Write(QuestGoals.Count);
            for(int i=0; i<QuestGoals.Count; i++) {
            if(QuestGoals[i] == null) {bw.Write(-1);}
            else if(QuestGoals[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(QuestGoals[i].Static_ObjectID);//isLibraryObject
            } else {int hash = QuestGoals[i].HashID; bw.Write(hash);
            // Checking before adding means a goal that appears twice in QuestGoals is expanded at
            // its first index and written as a hash at its second.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                QuestGoals[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8031664410147840815L, 2771459776993976383L));
            bw.Write(Utils.GetHash("QuestOriginators", "List<QuestOriginator>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#7 QuestOriginators
            {if(QuestOriginators == null) bw.Write(-1);
            else {
            bw.Write(QuestOriginators.Count);
            for(int i=0; i<QuestOriginators.Count; i++) {
            // A null QuestOriginators entry writes -1 and still keeps its slot, so each later
            // entry stays at the same index in the stream as in the list.
            if(QuestOriginators[i] == null) {bw.Write(-1);}
            else if(QuestOriginators[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(QuestOriginators[i].Static_ObjectID);//isLibraryObject
            } else {int hash = QuestOriginators[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                QuestOriginators[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // Captured after the loop, so this offset also covers every body that the nested calls
            // wrote for originators appearing for the first time.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5132694570479513011L, 9167919779225398061L));
            bw.Write(Utils.GetHash("QuestType", "List<QuestType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#8 QuestType
            {if(QuestType == null) bw.Write(-1);
            else {
            // QuestType is the list field itself. A null value writes -1 for the whole payload;
            // any other value writes its Count ahead of the element records.
            bw.Write(QuestType.Count);
            for(int i=0; i<QuestType.Count; i++) {
            if(QuestType[i] == null) {bw.Write(-1);}
            else if(QuestType[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(QuestType[i].Static_ObjectID);//isLibraryObject
            } else {int hash = QuestType[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                QuestType[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            // From this seek until the seek forward two steps later, Position sits behind data
            // already written, so only the slot patch may happen in between.
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4575878523725952290L, 1693572034217840867L));
            bw.Write(Utils.GetHash("AbilityBases", "List<AbilityBase>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#9 AbilityBases
            {if(AbilityBases == null) bw.Write(-1);
            else {
            bw.Write(AbilityBases.Count);
            for(int i=0; i<AbilityBases.Count; i++) {
            if(AbilityBases[i] == null) {bw.Write(-1);}
            else if(AbilityBases[i].Static_ObjectID != 0) {
                // The library test runs before the HashID path. An ability with a non-zero
                // Static_ObjectID therefore writes -2 even if its HashID was registered elsewhere,
                // and it is never added to the saved set here.
                bw.Write(-2);bw.Write(AbilityBases[i].Static_ObjectID);//isLibraryObject
            } else {int hash = AbilityBases[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                AbilityBases[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // Example: two new AbilityBases entries whose bodies end at 900, after a slot at 812,
            // leave 900 stored at offset 812.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6910303923094112183L, 6910303807683642697L));
            bw.Write(Utils.GetHash("ModifierChecks", "List<ModifierCheck>"));
            SPos_Rooms = bw.Position;
            // The value written here only fills the slot to the right width. It is replaced by the
            // patch below, so nothing should read it as meaningful.
            bw.Write(SPos_Rooms);
            //dat#10 ModifierChecks
            {if(ModifierChecks == null) bw.Write(-1);
            else {
            bw.Write(ModifierChecks.Count);
            for(int i=0; i<ModifierChecks.Count; i++) {
            if(ModifierChecks[i] == null) {bw.Write(-1);}
            else if(ModifierChecks[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ModifierChecks[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ModifierChecks[i].HashID; bw.Write(hash);
            // A modifier check registered here is expanded only once in the whole output. Later
            // sections that meet the same HashID rely on this earlier body and write only the
            // hash.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ModifierChecks[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2846221858704374875L, 6304981671079182696L));
            bw.Write(Utils.GetHash("ConditionTokens", "List<ConditionTokenType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#11 ConditionTokens
            {if(ConditionTokens == null) bw.Write(-1);
            else {
            // The count is written once, but the loop rereads Count on each pass. If a nested call
            // below changed ConditionTokens, the written count and the records that follow would
            // disagree.
            bw.Write(ConditionTokens.Count);
            for(int i=0; i<ConditionTokens.Count; i++) {
            if(ConditionTokens[i] == null) {bw.Write(-1);}
            else if(ConditionTokens[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ConditionTokens[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ConditionTokens[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ConditionTokens[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for ConditionTokens, measured after any nested bodies and before the seek
            // back.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(9043142934400526032L, 6881404964288462805L));
            bw.Write(Utils.GetHash("Elements", "List<Element>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#12 Elements
            {if(Elements == null) bw.Write(-1);
            else {
            bw.Write(Elements.Count);
            for(int i=0; i<Elements.Count; i++) {
            // Example for Elements: entries [a new element, null] write that element's HashID and
            // body, then -1, after a count of 2.
            if(Elements[i] == null) {bw.Write(-1);}
            else if(Elements[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Elements[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Elements[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Elements[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            // Patching the slot overwrites the int in place and moves nothing, so the payload
            // bytes already written after the slot stay as they are.
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(540347265341387435L, 6881404800542833625L));
            // Cards is tagged with the literal type text List<CardType>. The same payload written
            // under another name or type text would carry a different second tag value.
            bw.Write(Utils.GetHash("Cards", "List<CardType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#13 Cards
            {if(Cards == null) bw.Write(-1);
            else {
            bw.Write(Cards.Count);
            for(int i=0; i<Cards.Count; i++) {
            if(Cards[i] == null) {bw.Write(-1);}
            else if(Cards[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Cards[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Cards[i].HashID; bw.Write(hash);
            // A card whose HashID was registered earlier, by an earlier section or by a nested
            // call that uses this writer's saved set, is written here as its hash only.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Cards[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1116808230715456901L, 7313750913502808668L));
            bw.Write(Utils.GetHash("ElementSpells", "List<SpellType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#14 ElementSpells
            {if(ElementSpells == null) bw.Write(-1);
            else {
            bw.Write(ElementSpells.Count);
            for(int i=0; i<ElementSpells.Count; i++) {
            if(ElementSpells[i] == null) {bw.Write(-1);}
            else if(ElementSpells[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ElementSpells[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ElementSpells[i].HashID; bw.Write(hash);
            // ElementSpells and EnemySpells both hold SpellType objects. A spell present in both
            // is expanded here, because this section comes first, and the EnemySpells section
            // later writes only its HashID.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ElementSpells[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // The span is recorded after the spell bodies, so a large spell appearing for the
            // first time enlarges this section and not the later section that refers to it.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(423338115529261585L, 7484981583687006082L));
            bw.Write(Utils.GetHash("GeneratedDecks", "List<GeneratedDeck>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#15 GeneratedDecks
            {if(GeneratedDecks == null) bw.Write(-1);
            else {
            // A null GeneratedDecks list writes -1 in place of a count and goes straight on to the
            // end-offset patch, so the payload is that single int.
            bw.Write(GeneratedDecks.Count);
            for(int i=0; i<GeneratedDecks.Count; i++) {
            if(GeneratedDecks[i] == null) {bw.Write(-1);}
            else if(GeneratedDecks[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(GeneratedDecks[i].Static_ObjectID);//isLibraryObject
            } else {int hash = GeneratedDecks[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // The nested deck code writes at the writer's current position, in the middle of
                // this section, so everything it writes falls inside the span patched below.
                GeneratedDecks[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6780347748618150002L, 6275944409980804280L));
            bw.Write(Utils.GetHash("RandomTokens", "List<RandomToken>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#16 RandomTokens
            {if(RandomTokens == null) bw.Write(-1);
            else {
            bw.Write(RandomTokens.Count);
            for(int i=0; i<RandomTokens.Count; i++) {
            if(RandomTokens[i] == null) {bw.Write(-1);}
            else if(RandomTokens[i].Static_ObjectID != 0) {
                // Library tokens become the pair -2, Static_ObjectID. A Static_ObjectID of 0
                // counts as not a library object, so that token falls through to the HashID path.
                bw.Write(-2);bw.Write(RandomTokens[i].Static_ObjectID);//isLibraryObject
            } else {int hash = RandomTokens[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                RandomTokens[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            // Seeks back to the RandomTokens slot. The slot offset was saved before the
            // placeholder was written, so this points at the placeholder's first byte.
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8013137674133132215L, 6283754800475619830L));
            bw.Write(Utils.GetHash("GroupTokens", "List<TokenGroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#17 GroupTokens
            {if(GroupTokens == null) bw.Write(-1);
            else {
            // The count comes straight from Count: a GroupTokens list of three entries with one
            // null writes 3, then three records, one of which is -1.
            bw.Write(GroupTokens.Count);
            for(int i=0; i<GroupTokens.Count; i++) {
            if(GroupTokens[i] == null) {bw.Write(-1);}
            else if(GroupTokens[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(GroupTokens[i].Static_ObjectID);//isLibraryObject
            } else {int hash = GroupTokens[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                GroupTokens[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of GroupTokens. After the seek forward, the next tag is written at exactly this
            // offset.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2244870208793820653L, 3397791488887961960L));
            bw.Write(Utils.GetHash("ComboSpells", "List<ComboSpellType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#18 ComboSpells
            {if(ComboSpells == null) bw.Write(-1);
            else {
            bw.Write(ComboSpells.Count);
            for(int i=0; i<ComboSpells.Count; i++) {
            if(ComboSpells[i] == null) {bw.Write(-1);}
            else if(ComboSpells[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ComboSpells[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ComboSpells[i].HashID; bw.Write(hash);
            // The saved set holds bare ints with no type, so a combo spell whose HashID equals
            // that of an earlier object of any type is not expanded here.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ComboSpells[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            // The stored value is an absolute writer Position, not a length: the ComboSpells
            // length is this value minus the slot offset.
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3833098876655600090L, 2103712325264571708L));
            bw.Write(Utils.GetHash("TravelMagic", "List<TravelMagicType>"));
            SPos_Rooms = bw.Position;
            // Placeholder for TravelMagic. If the method stops before the patch, this slot keeps
            // its own offset as its value.
            bw.Write(SPos_Rooms);
            //dat#19 TravelMagic
            {if(TravelMagic == null) bw.Write(-1);
            else {
            // With zero TravelMagic entries the section is still complete: tag pair, patched slot
            // and a single 0.
            bw.Write(TravelMagic.Count);
            for(int i=0; i<TravelMagic.Count; i++) {
            if(TravelMagic[i] == null) {bw.Write(-1);}
            else if(TravelMagic[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(TravelMagic[i].Static_ObjectID);//isLibraryObject
            } else {int hash = TravelMagic[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                TravelMagic[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(575813618206188428L, 4034577966620154898L));
            bw.Write(Utils.GetHash("ChaosMagic", "List<ChaosMagic>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#20 ChaosMagic
            {if(ChaosMagic == null) bw.Write(-1);
            else {
            bw.Write(ChaosMagic.Count);
            for(int i=0; i<ChaosMagic.Count; i++) {
            // Null ChaosMagic entries cost one int each and never touch the saved set.
            if(ChaosMagic[i] == null) {bw.Write(-1);}
            else if(ChaosMagic[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ChaosMagic[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ChaosMagic[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ChaosMagic[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // With only null entries, ChaosMagic ends after the count and one -1 per entry, since
            // the nested serializer is never called.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6416186604553160894L, 1011866850113536055L));
            bw.Write(Utils.GetHash("SpellClasses", "List<SpellClass>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#21 SpellClasses
            {if(SpellClasses == null) bw.Write(-1);
            else {
            bw.Write(SpellClasses.Count);
            for(int i=0; i<SpellClasses.Count; i++) {
            // Each SpellClasses slot starts with exactly one int (-1, -2 or the HashID), so the
            // kind of record follows from that first value as long as no HashID is itself -1 or
            // -2.
            if(SpellClasses[i] == null) {bw.Write(-1);}
            else if(SpellClasses[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(SpellClasses[i].Static_ObjectID);//isLibraryObject
            } else {int hash = SpellClasses[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                SpellClasses[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of SpellClasses, read before any seek so that it reflects the true end of the
            // payload.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(9186395230730436264L, 4574709024029129066L));
            // The tag strings read TokenRuleTypes and List<TokenRuleType>. Editing either string
            // changes the stored tag without changing the payload layout.
            bw.Write(Utils.GetHash("TokenRuleTypes", "List<TokenRuleType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#22 TokenRuleTypes
            {if(TokenRuleTypes == null) bw.Write(-1);
            else {
            bw.Write(TokenRuleTypes.Count);
            for(int i=0; i<TokenRuleTypes.Count; i++) {
            if(TokenRuleTypes[i] == null) {bw.Write(-1);}
            else if(TokenRuleTypes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(TokenRuleTypes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = TokenRuleTypes[i].HashID; bw.Write(hash);
            // A rule type seen for the first time is registered and expanded. Every later
            // occurrence in any section writes the hash alone.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                TokenRuleTypes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6881770721086185165L, 7313750913502808668L));
            bw.Write(Utils.GetHash("EnemySpells", "List<SpellType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#23 EnemySpells
            {if(EnemySpells == null) bw.Write(-1);
            else {
            bw.Write(EnemySpells.Count);
            for(int i=0; i<EnemySpells.Count; i++) {
            if(EnemySpells[i] == null) {bw.Write(-1);}
            else if(EnemySpells[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(EnemySpells[i].Static_ObjectID);//isLibraryObject
            } else {int hash = EnemySpells[i].HashID; bw.Write(hash);
            // Spells already expanded in ElementSpells have their HashID in the saved set by now,
            // so this branch is skipped for them and only the hash written above remains.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                EnemySpells[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // When every EnemySpells entry was already expanded in ElementSpells, the section
            // holds only the count and one hash per entry.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5586174229621494856L, 4433242063748169440L));
            bw.Write(Utils.GetHash("EnviromentalEffects", "List<EnviromentalEffectType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#24 EnviromentalEffects
            {if(EnviromentalEffects == null) bw.Write(-1);
            else {
            // EnviromentalEffects keeps that spelling in the field and in the tag string, and the
            // tag hash is computed from that exact text.
            bw.Write(EnviromentalEffects.Count);
            for(int i=0; i<EnviromentalEffects.Count; i++) {
            if(EnviromentalEffects[i] == null) {bw.Write(-1);}
            else if(EnviromentalEffects[i].Static_ObjectID != 0) {
                // A library effect adds -2 and its Static_ObjectID and no body, so every library
                // effect adds the same fixed amount to the section.
                bw.Write(-2);bw.Write(EnviromentalEffects[i].Static_ObjectID);//isLibraryObject
            } else {int hash = EnviromentalEffects[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                EnviromentalEffects[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2132623068118489908L, 4438463263222632417L));
            // The type text here is List<EnviromentalConditionType> while the field is
            // EnvironmentConditions, and both strings are hashed exactly as written.
            bw.Write(Utils.GetHash("EnvironmentConditions", "List<EnviromentalConditionType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#25 EnvironmentConditions
            {if(EnvironmentConditions == null) bw.Write(-1);
            else {
            bw.Write(EnvironmentConditions.Count);
            for(int i=0; i<EnvironmentConditions.Count; i++) {
            if(EnvironmentConditions[i] == null) {bw.Write(-1);}
            else if(EnvironmentConditions[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(EnvironmentConditions[i].Static_ObjectID);//isLibraryObject
            } else {int hash = EnvironmentConditions[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // Condition bodies go inline at this point. If one of these calls throws, the
                // stream stops partway and this section's slot is never patched.
                EnvironmentConditions[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8589600579423127064L, 7364620900102127900L));
            bw.Write(Utils.GetHash("RandomEE", "List<RandomEnviromentalEffect>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#26 RandomEE
            {if(RandomEE == null) bw.Write(-1);
            else {
            // RandomEE comes after both environmental lists, so an entry whose HashID was
            // registered while writing them is written here as a hash only.
            bw.Write(RandomEE.Count);
            for(int i=0; i<RandomEE.Count; i++) {
            if(RandomEE[i] == null) {bw.Write(-1);}
            else if(RandomEE[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(RandomEE[i].Static_ObjectID);//isLibraryObject
            } else {int hash = RandomEE[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                RandomEE[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // Example: a slot at 2000 followed by a count and two hash-only references ends three
            // values past the slot, and that offset is what gets patched in.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5008267683515754352L, 8034649252531944855L));
            bw.Write(Utils.GetHash("EncounterEntities", "List<EncounterEntityType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#27 EncounterEntities
            {if(EncounterEntities == null) bw.Write(-1);
            else {
            // The count is written before any entity body, so it tells how many records follow
            // even though each record's size varies.
            bw.Write(EncounterEntities.Count);
            for(int i=0; i<EncounterEntities.Count; i++) {
            if(EncounterEntities[i] == null) {bw.Write(-1);}
            else if(EncounterEntities[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(EncounterEntities[i].Static_ObjectID);//isLibraryObject
            } else {int hash = EncounterEntities[i].HashID; bw.Write(hash);
            // The hash is registered before expansion, so nested code that reaches the same entity
            // again and checks the saved set finds it there and does not expand it a second time.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                EncounterEntities[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3880610599738083721L, 6762904516636509522L));
            bw.Write(Utils.GetHash("EncounterRolls", "List<EncounterRoll>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#28 EncounterRolls
            {if(EncounterRolls == null) bw.Write(-1);
            else {
            bw.Write(EncounterRolls.Count);
            for(int i=0; i<EncounterRolls.Count; i++) {
            if(EncounterRolls[i] == null) {bw.Write(-1);}
            else if(EncounterRolls[i].Static_ObjectID != 0) {
                // A library roll is pinned to its Static_ObjectID only, and none of its fields are
                // written.
                bw.Write(-2);bw.Write(EncounterRolls[i].Static_ObjectID);//isLibraryObject
            } else {int hash = EncounterRolls[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                EncounterRolls[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // The end offset is read while Position is at the payload end, before the seek back
            // moves it.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5121844961620333103L, 2816001876808503398L));
            bw.Write(Utils.GetHash("DeathTypes", "List<DeathType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#29 DeathTypes
            {if(DeathTypes == null) bw.Write(-1);
            else {
            // A null DeathTypes writes -1 here; an empty one writes 0. Either way no element
            // record follows.
            bw.Write(DeathTypes.Count);
            for(int i=0; i<DeathTypes.Count; i++) {
            if(DeathTypes[i] == null) {bw.Write(-1);}
            else if(DeathTypes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(DeathTypes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = DeathTypes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                DeathTypes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            // Seeks back to the DeathTypes slot; the seek two steps later restores Position to the
            // section end.
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(575482831384561188L, 7493011218286985603L));
            bw.Write(Utils.GetHash("LocationEntities", "List<LocationEntityType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#30 LocationEntities
            {if(LocationEntities == null) bw.Write(-1);
            else {
            // Entity count header for LocationEntities, written before any nested bodies so its
            // position in the section is fixed.
            bw.Write(LocationEntities.Count);
            for(int i=0; i<LocationEntities.Count; i++) {
            if(LocationEntities[i] == null) {bw.Write(-1);}
            else if(LocationEntities[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(LocationEntities[i].Static_ObjectID);//isLibraryObject
            } else {int hash = LocationEntities[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                LocationEntities[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // Any LocationEntities body expanded through nested calls ends before this offset is
            // taken.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7134363908855316587L, 7602695188719878047L));
            bw.Write(Utils.GetHash("LocationTypes", "List<clLocationType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#31 LocationTypes
            {if(LocationTypes == null) bw.Write(-1);
            else {
            bw.Write(LocationTypes.Count);
            for(int i=0; i<LocationTypes.Count; i++) {
            if(LocationTypes[i] == null) {bw.Write(-1);}
            else if(LocationTypes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(LocationTypes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = LocationTypes[i].HashID; bw.Write(hash);
            // LocationTypes comes before DecorationLocations and both hold clLocationType, so a
            // location type present in both lists is expanded here and only referenced there.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                LocationTypes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of LocationTypes, including the bodies of every location type appearing for the
            // first time.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5752196032121343906L, 6761002165780679592L));
            bw.Write(Utils.GetHash("Dwellings", "List<DwellingType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#32 Dwellings
            {if(Dwellings == null) bw.Write(-1);
            else {
            // Dwellings writes its count and then one record per slot, in list order.
            bw.Write(Dwellings.Count);
            for(int i=0; i<Dwellings.Count; i++) {
            if(Dwellings[i] == null) {bw.Write(-1);}
            else if(Dwellings[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Dwellings[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Dwellings[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Dwellings[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // If no Dwellings entry is new, the span is just the count plus one marker or hash per
            // entry.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7941435632386274024L, 3327540838006939106L));
            bw.Write(Utils.GetHash("InterestPointTypes", "List<InterestPointType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#33 InterestPointTypes
            {if(InterestPointTypes == null) bw.Write(-1);
            else {
            // InterestPointTypes follows the same null, empty and count rules as every list
            // section.
            bw.Write(InterestPointTypes.Count);
            for(int i=0; i<InterestPointTypes.Count; i++) {
            if(InterestPointTypes[i] == null) {bw.Write(-1);}
            else if(InterestPointTypes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(InterestPointTypes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = InterestPointTypes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // Only interest point types whose HashID was not registered by any earlier section
                // reach this call.
                InterestPointTypes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8070127898901940405L, 7602695188719878047L));
            bw.Write(Utils.GetHash("DecorationLocations", "List<clLocationType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#34 DecorationLocations
            {if(DecorationLocations == null) bw.Write(-1);
            else {
            // DecorationLocations shares its element type with LocationTypes, which runs earlier,
            // so entries already written there show up here as HashIDs without bodies.
            bw.Write(DecorationLocations.Count);
            for(int i=0; i<DecorationLocations.Count; i++) {
            if(DecorationLocations[i] == null) {bw.Write(-1);}
            else if(DecorationLocations[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(DecorationLocations[i].Static_ObjectID);//isLibraryObject
            } else {int hash = DecorationLocations[i].HashID; bw.Write(hash);
            // A decoration location first seen here is registered, so any later section that meets
            // the same HashID refers back to this body.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                DecorationLocations[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3437330643057625575L, 6896091438224975771L));
            bw.Write(Utils.GetHash("AdventureDistribution", "List<RandomLocation>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#35 AdventureDistribution
            {if(AdventureDistribution == null) bw.Write(-1);
            else {
            // AdventureDistribution's count is followed by exactly that many records, provided the
            // list is not changed during the loop.
            bw.Write(AdventureDistribution.Count);
            for(int i=0; i<AdventureDistribution.Count; i++) {
            if(AdventureDistribution[i] == null) {bw.Write(-1);}
            else if(AdventureDistribution[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(AdventureDistribution[i].Static_ObjectID);//isLibraryObject
            } else {int hash = AdventureDistribution[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                AdventureDistribution[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // The AdventureDistribution span ends after the last record, whatever mix of nulls,
            // library ids and bodies it contains.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1097439660239628043L, 8519366941259982095L));
            // The type text List<MoralStoryType> differs from the field name AdventureTypes, and
            // the tag is computed from both exactly as written.
            bw.Write(Utils.GetHash("AdventureTypes", "List<MoralStoryType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#36 AdventureTypes
            {if(AdventureTypes == null) bw.Write(-1);
            else {
            bw.Write(AdventureTypes.Count);
            for(int i=0; i<AdventureTypes.Count; i++) {
            if(AdventureTypes[i] == null) {bw.Write(-1);}
            else if(AdventureTypes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(AdventureTypes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = AdventureTypes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A MoralStoryType body is written only here and only for a HashID not already in
                // the saved set.
                AdventureTypes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2146309895916919597L, 1137503032851338127L));
            bw.Write(Utils.GetHash("LocationGroups", "List<clLocationGroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#37 LocationGroups
            {if(LocationGroups == null) bw.Write(-1);
            else {
            // LocationGroups is written after LocationTypes, so group bodies that lead to
            // already-registered location types find those hashes present, if their code checks
            // the same set.
            bw.Write(LocationGroups.Count);
            for(int i=0; i<LocationGroups.Count; i++) {
            if(LocationGroups[i] == null) {bw.Write(-1);}
            else if(LocationGroups[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(LocationGroups[i].Static_ObjectID);//isLibraryObject
            } else {int hash = LocationGroups[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                LocationGroups[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for LocationGroups, patched into its slot next.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(306955491736294693L, 1315760028363062114L));
            bw.Write(Utils.GetHash("Creatures", "List<CreatureType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#38 Creatures
            {if(Creatures == null) bw.Write(-1);
            else {
            // Creatures is one of the later sections, so many HashIDs may already be registered by
            // now; the count still includes every slot, hash-only ones included.
            bw.Write(Creatures.Count);
            for(int i=0; i<Creatures.Count; i++) {
            if(Creatures[i] == null) {bw.Write(-1);}
            else if(Creatures[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Creatures[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Creatures[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // Full creature bodies appear only for HashIDs not yet in the saved set, which can
                // make this section far smaller than the number of creatures suggests.
                Creatures[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1138651448688218452L, 7984120744353948090L));
            // CreatureSpawnParties is tagged with List<ComplexSpawnRuleList>, a type text unlike
            // its field name, and both are hashed as given.
            bw.Write(Utils.GetHash("CreatureSpawnParties", "List<ComplexSpawnRuleList>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#39 CreatureSpawnParties
            {if(CreatureSpawnParties == null) bw.Write(-1);
            else {
            bw.Write(CreatureSpawnParties.Count);
            for(int i=0; i<CreatureSpawnParties.Count; i++) {
            if(CreatureSpawnParties[i] == null) {bw.Write(-1);}
            else if(CreatureSpawnParties[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(CreatureSpawnParties[i].Static_ObjectID);//isLibraryObject
            } else {int hash = CreatureSpawnParties[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A spawn party expanded here is registered before its body, so a reference back
                // to it from inside that body does not expand it again, if that code checks the
                // same set.
                CreatureSpawnParties[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8633367750233949074L, 9137778078897018874L));
            bw.Write(Utils.GetHash("SpawnRuleLists", "List<SpawnRuleList>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#40 SpawnRuleLists
            {if(SpawnRuleLists == null) bw.Write(-1);
            else {
            // SpawnRuleLists comes after CreatureSpawnParties; any rule list whose HashID was
            // registered while those parties were written appears here as a hash only.
            bw.Write(SpawnRuleLists.Count);
            for(int i=0; i<SpawnRuleLists.Count; i++) {
            if(SpawnRuleLists[i] == null) {bw.Write(-1);}
            else if(SpawnRuleLists[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(SpawnRuleLists[i].Static_ObjectID);//isLibraryObject
            } else {int hash = SpawnRuleLists[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                SpawnRuleLists[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // The end of SpawnRuleLists includes every rule list body written for the first time.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3305683258200734414L, 5755641304864438464L));
            bw.Write(Utils.GetHash("CreatureFamilies", "List<CreatureFamily>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#41 CreatureFamilies
            {if(CreatureFamilies == null) bw.Write(-1);
            else {
            // CreatureFamilies writes -1 or its count, then one record per family.
            bw.Write(CreatureFamilies.Count);
            for(int i=0; i<CreatureFamilies.Count; i++) {
            if(CreatureFamilies[i] == null) {bw.Write(-1);}
            else if(CreatureFamilies[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(CreatureFamilies[i].Static_ObjectID);//isLibraryObject
            } else {int hash = CreatureFamilies[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A family shared with an earlier section through the same HashID is not expanded
                // here; it was registered wherever it first appeared.
                CreatureFamilies[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5606231164386919753L, 562188601866175443L));
            bw.Write(Utils.GetHash("CreatureRealms", "List<CreatureRealm>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#42 CreatureRealms
            {if(CreatureRealms == null) bw.Write(-1);
            else {
            // CreatureRealms follows the families section, and the same count-then-records layout
            // applies.
            bw.Write(CreatureRealms.Count);
            for(int i=0; i<CreatureRealms.Count; i++) {
            if(CreatureRealms[i] == null) {bw.Write(-1);}
            else if(CreatureRealms[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(CreatureRealms[i].Static_ObjectID);//isLibraryObject
            } else {int hash = CreatureRealms[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                CreatureRealms[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of CreatureRealms, read before seeking back.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3974953712211876125L, 3326435070138536102L));
            bw.Write(Utils.GetHash("CampaignMaps", "List<CampaignMap>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#43 CampaignMaps
            {if(CampaignMaps == null) bw.Write(-1);
            else {
            // CampaignMaps writes its count first; with a null map list the section holds just -1.
            bw.Write(CampaignMaps.Count);
            for(int i=0; i<CampaignMaps.Count; i++) {
            if(CampaignMaps[i] == null) {bw.Write(-1);}
            else if(CampaignMaps[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(CampaignMaps[i].Static_ObjectID);//isLibraryObject
            } else {int hash = CampaignMaps[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // Each map body is written inline in this section, so a large map raises the
                // offset patched below.
                CampaignMaps[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1097471405886407425L, 521010524029315326L));
            bw.Write(Utils.GetHash("CampaignLoreObjects", "List<CampaignLore>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#44 CampaignLoreObjects
            {if(CampaignLoreObjects == null) bw.Write(-1);
            else {
            // CampaignLoreObjects follows CampaignMaps, so lore objects already registered through
            // map bodies, if those bodies use this set, are written here by hash.
            bw.Write(CampaignLoreObjects.Count);
            for(int i=0; i<CampaignLoreObjects.Count; i++) {
            if(CampaignLoreObjects[i] == null) {bw.Write(-1);}
            else if(CampaignLoreObjects[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(CampaignLoreObjects[i].Static_ObjectID);//isLibraryObject
            } else {int hash = CampaignLoreObjects[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                CampaignLoreObjects[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // Span end for CampaignLoreObjects, taken after any nested lore bodies.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8584004831889399063L, 6854622353033336959L));
            bw.Write(Utils.GetHash("HexEffects", "List<HexEffectType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#45 HexEffects
            {if(HexEffects == null) bw.Write(-1);
            else {
            // HexEffects writes its count and one record per effect in list order.
            bw.Write(HexEffects.Count);
            for(int i=0; i<HexEffects.Count; i++) {
            if(HexEffects[i] == null) {bw.Write(-1);}
            else if(HexEffects[i].Static_ObjectID != 0) {
                // A library hex effect writes -2 and its id, and its HashID is not registered by
                // this branch.
                bw.Write(-2);bw.Write(HexEffects[i].Static_ObjectID);//isLibraryObject
            } else {int hash = HexEffects[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                HexEffects[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7451300415892975750L, 4280562144301088211L));
            bw.Write(Utils.GetHash("Areas", "List<AreaType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#46 Areas
            {if(Areas == null) bw.Write(-1);
            else {
            // Areas writes -1 for a null list, otherwise the count and one record per area.
            bw.Write(Areas.Count);
            for(int i=0; i<Areas.Count; i++) {
            if(Areas[i] == null) {bw.Write(-1);}
            else if(Areas[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Areas[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Areas[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Areas[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Areas; a reader placed at the slot can reach the next tag through this offset
            // without parsing the area records.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8027777750041719706L, 7738885599540941076L));
            bw.Write(Utils.GetHash("Dangers", "List<DangerType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#47 Dangers
            {if(Dangers == null) bw.Write(-1);
            else {
            // Dangers follows Areas, and its count covers null, library and hash-only slots alike.
            bw.Write(Dangers.Count);
            for(int i=0; i<Dangers.Count; i++) {
            if(Dangers[i] == null) {bw.Write(-1);}
            else if(Dangers[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Dangers[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Dangers[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // Danger bodies appear only on the first registration of each HashID in the whole
                // output.
                Dangers[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(721286660915224043L, 7963073074583192681L));
            bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#48 Biomes
            {if(Biomes == null) bw.Write(-1);
            else {
            // Biomes writes its count, then one record per biome type.
            bw.Write(Biomes.Count);
            for(int i=0; i<Biomes.Count; i++) {
            if(Biomes[i] == null) {bw.Write(-1);}
            else if(Biomes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Biomes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Biomes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Biomes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for Biomes, read while Position is still at the payload end.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2175704565452742485L, 8588829918543060351L));
            bw.Write(Utils.GetHash("Seasons", "List<Season>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#49 Seasons
            {if(Seasons == null) bw.Write(-1);
            else {
            // Seasons uses the same layout: -1 or the count, then one record per season.
            bw.Write(Seasons.Count);
            for(int i=0; i<Seasons.Count; i++) {
            if(Seasons[i] == null) {bw.Write(-1);}
            else if(Seasons[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Seasons[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Seasons[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A season whose HashID was registered earlier, in any section, is not expanded
                // here.
                Seasons[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1820844549782800703L, 9098661248391911979L));
            bw.Write(Utils.GetHash("MapTriggers", "List<MapTriggerType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#50 MapTriggers
            {if(MapTriggers == null) bw.Write(-1);
            else {
            // MapTriggers writes its count and then one record per trigger.
            bw.Write(MapTriggers.Count);
            for(int i=0; i<MapTriggers.Count; i++) {
            if(MapTriggers[i] == null) {bw.Write(-1);}
            else if(MapTriggers[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(MapTriggers[i].Static_ObjectID);//isLibraryObject
            } else {int hash = MapTriggers[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                MapTriggers[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of MapTriggers, patched into its slot by the next two statements.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8883594753686542946L, 4560138972763951899L));
            bw.Write(Utils.GetHash("MapModifications", "List<MapModification>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#51 MapModifications
            {if(MapModifications == null) bw.Write(-1);
            else {
            // MapModifications follows MapTriggers; a null list writes -1 and ends the payload.
            bw.Write(MapModifications.Count);
            for(int i=0; i<MapModifications.Count; i++) {
            if(MapModifications[i] == null) {bw.Write(-1);}
            else if(MapModifications[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(MapModifications[i].Static_ObjectID);//isLibraryObject
            } else {int hash = MapModifications[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A modification body lands inside this section's span between the slot and the
                // patched end.
                MapModifications[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7590633168336759199L, 8743554594375902786L));
            bw.Write(Utils.GetHash("Cutscenes", "List<Cutscene>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#52 Cutscenes
            {if(Cutscenes == null) bw.Write(-1);
            else {
            // Cutscenes writes its count first, then one record per cutscene.
            bw.Write(Cutscenes.Count);
            for(int i=0; i<Cutscenes.Count; i++) {
            if(Cutscenes[i] == null) {bw.Write(-1);}
            else if(Cutscenes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Cutscenes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Cutscenes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Cutscenes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for Cutscenes, covering any nested bodies.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5719036319695893601L, 1107349979548610835L));
            bw.Write(Utils.GetHash("Music", "List<Music>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#53 Music
            {if(Music == null) bw.Write(-1);
            else {
            // Music writes -1 or its count, then one record per entry.
            bw.Write(Music.Count);
            for(int i=0; i<Music.Count; i++) {
            if(Music[i] == null) {bw.Write(-1);}
            else if(Music[i].Static_ObjectID != 0) {
                // A library music entry contributes -2 and its Static_ObjectID and nothing else.
                bw.Write(-2);bw.Write(Music[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Music[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Music[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4438915196660426702L, 3285993763054757842L));
            bw.Write(Utils.GetHash("LootTables", "List<LootTable>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#54 LootTables
            {if(LootTables == null) bw.Write(-1);
            else {
            // LootTables comes before Items, so a loot table's body is written before any item
            // body appears in this output.
            bw.Write(LootTables.Count);
            for(int i=0; i<LootTables.Count; i++) {
            if(LootTables[i] == null) {bw.Write(-1);}
            else if(LootTables[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(LootTables[i].Static_ObjectID);//isLibraryObject
            } else {int hash = LootTables[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                LootTables[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of LootTables, taken before the slot patch.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2828909845129868676L, 1405742100731796767L));
            bw.Write(Utils.GetHash("Items", "List<clItemType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#55 Items
            {if(Items == null) bw.Write(-1);
            else {
            // Items writes its count and one record per item type.
            bw.Write(Items.Count);
            for(int i=0; i<Items.Count; i++) {
            if(Items[i] == null) {bw.Write(-1);}
            else if(Items[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Items[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Items[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // An item already registered while loot tables were written, if that nested code
                // shares this set, is written here as its HashID only.
                Items[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4882551277059266994L, 6719989662309351103L));
            bw.Write(Utils.GetHash("ItemGroups", "List<clItemGroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#56 ItemGroups
            {if(ItemGroups == null) bw.Write(-1);
            else {
            // ItemGroups follows Items, so group entries can be hash-only when the same HashID was
            // registered earlier.
            bw.Write(ItemGroups.Count);
            for(int i=0; i<ItemGroups.Count; i++) {
            if(ItemGroups[i] == null) {bw.Write(-1);}
            else if(ItemGroups[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ItemGroups[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ItemGroups[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ItemGroups[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of ItemGroups, including any group bodies written for the first time.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5755221604770642754L, 8061064388649543976L));
            bw.Write(Utils.GetHash("Food", "List<FoodType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#57 Food
            {if(Food == null) bw.Write(-1);
            else {
            // Food writes -1 or its count, then one record per food type.
            bw.Write(Food.Count);
            for(int i=0; i<Food.Count; i++) {
            if(Food[i] == null) {bw.Write(-1);}
            else if(Food[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Food[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Food[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Food[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for Food; the seek back and patch follow.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2043735324303237351L, 2908426232523857212L));
            // UniqueCharacters is tagged with the type text List<CharacterID>, hashed exactly as
            // given together with the field name.
            bw.Write(Utils.GetHash("UniqueCharacters", "List<CharacterID>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#58 UniqueCharacters
            {if(UniqueCharacters == null) bw.Write(-1);
            else {
            bw.Write(UniqueCharacters.Count);
            for(int i=0; i<UniqueCharacters.Count; i++) {
            if(UniqueCharacters[i] == null) {bw.Write(-1);}
            else if(UniqueCharacters[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(UniqueCharacters[i].Static_ObjectID);//isLibraryObject
            } else {int hash = UniqueCharacters[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A character body is written here only for the first occurrence of its HashID
                // anywhere in the output.
                UniqueCharacters[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(109000995719537402L, 2252714418105572405L));
            bw.Write(Utils.GetHash("FaceSubgroups", "List<clFaceSubgroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#59 FaceSubgroups
            {if(FaceSubgroups == null) bw.Write(-1);
            else {
            // FaceSubgroups is written before FaceParts and FaceGroups, so it is where any
            // subgroup body first appears among the face sections.
            bw.Write(FaceSubgroups.Count);
            for(int i=0; i<FaceSubgroups.Count; i++) {
            if(FaceSubgroups[i] == null) {bw.Write(-1);}
            else if(FaceSubgroups[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(FaceSubgroups[i].Static_ObjectID);//isLibraryObject
            } else {int hash = FaceSubgroups[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                FaceSubgroups[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of FaceSubgroups, captured before seeking back.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7981268764675299240L, 7638995191707756206L));
            bw.Write(Utils.GetHash("FaceParts", "List<clFacePart>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#60 FaceParts
            {if(FaceParts == null) bw.Write(-1);
            else {
            // FaceParts writes its count and one record per part.
            bw.Write(FaceParts.Count);
            for(int i=0; i<FaceParts.Count; i++) {
            if(FaceParts[i] == null) {bw.Write(-1);}
            else if(FaceParts[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(FaceParts[i].Static_ObjectID);//isLibraryObject
            } else {int hash = FaceParts[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A face part already registered through a subgroup body, if that code uses the
                // same set, is written here by hash.
                FaceParts[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6648203274433601889L, 3855971504962005847L));
            bw.Write(Utils.GetHash("FaceGroups", "List<clFaceGroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#61 FaceGroups
            {if(FaceGroups == null) bw.Write(-1);
            else {
            // FaceGroups comes after the subgroup and part sections, and any entry whose HashID is
            // already registered is written as a hash.
            bw.Write(FaceGroups.Count);
            for(int i=0; i<FaceGroups.Count; i++) {
            if(FaceGroups[i] == null) {bw.Write(-1);}
            else if(FaceGroups[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(FaceGroups[i].Static_ObjectID);//isLibraryObject
            } else {int hash = FaceGroups[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                FaceGroups[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for FaceGroups.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3392488300165054542L, 2875857494914205074L));
            bw.Write(Utils.GetHash("FaceChanges", "List<FaceChange>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#62 FaceChanges
            {if(FaceChanges == null) bw.Write(-1);
            else {
            // FaceChanges writes -1 or its count, then one record per change.
            bw.Write(FaceChanges.Count);
            for(int i=0; i<FaceChanges.Count; i++) {
            if(FaceChanges[i] == null) {bw.Write(-1);}
            else if(FaceChanges[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(FaceChanges[i].Static_ObjectID);//isLibraryObject
            } else {int hash = FaceChanges[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                FaceChanges[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of FaceChanges, read before the seek back to its slot.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4053996885111709903L, 8197170348905776678L));
            bw.Write(Utils.GetHash("CharacterNames", "List<clCharacterName>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#63 CharacterNames
            {if(CharacterNames == null) bw.Write(-1);
            else {
            // CharacterNames writes its count first, then one record per name object.
            bw.Write(CharacterNames.Count);
            for(int i=0; i<CharacterNames.Count; i++) {
            if(CharacterNames[i] == null) {bw.Write(-1);}
            else if(CharacterNames[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(CharacterNames[i].Static_ObjectID);//isLibraryObject
            } else {int hash = CharacterNames[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                CharacterNames[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for CharacterNames.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1088670319545557353L, 8582659573457231557L));
            bw.Write(Utils.GetHash("Stats", "List<StatType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#64 Stats
            {if(Stats == null) bw.Write(-1);
            else {
            // Stats writes its count and one record per stat type.
            bw.Write(Stats.Count);
            for(int i=0; i<Stats.Count; i++) {
            if(Stats[i] == null) {bw.Write(-1);}
            else if(Stats[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Stats[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Stats[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Stats[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Stats; the patch writes this absolute offset into the Stats slot.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1717372237914409526L, 9067245051733694804L));
            bw.Write(Utils.GetHash("NewCharacters", "List<NewCharacter>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#65 NewCharacters
            {if(NewCharacters == null) bw.Write(-1);
            else {
            // NewCharacters follows Stats, so stat objects already registered there are referenced
            // by hash if they appear again through nested data.
            bw.Write(NewCharacters.Count);
            for(int i=0; i<NewCharacters.Count; i++) {
            if(NewCharacters[i] == null) {bw.Write(-1);}
            else if(NewCharacters[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(NewCharacters[i].Static_ObjectID);//isLibraryObject
            } else {int hash = NewCharacters[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                NewCharacters[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of NewCharacters, taken after any nested character bodies.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5180233930233685069L, 3306736024008335001L));
            bw.Write(Utils.GetHash("TraitRolls", "List<TraitRoll>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#66 TraitRolls
            {if(TraitRolls == null) bw.Write(-1);
            else {
            // TraitRolls writes -1 or its count, then one record per roll.
            bw.Write(TraitRolls.Count);
            for(int i=0; i<TraitRolls.Count; i++) {
            if(TraitRolls[i] == null) {bw.Write(-1);}
            else if(TraitRolls[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(TraitRolls[i].Static_ObjectID);//isLibraryObject
            } else {int hash = TraitRolls[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                TraitRolls[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for TraitRolls.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4570654821476024390L, 2264811392412536929L));
            bw.Write(Utils.GetHash("Injuries", "List<InjuryTrait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#67 Injuries
            {if(Injuries == null) bw.Write(-1);
            else {
            // Injuries writes its count, then one record per injury trait.
            bw.Write(Injuries.Count);
            for(int i=0; i<Injuries.Count; i++) {
            if(Injuries[i] == null) {bw.Write(-1);}
            else if(Injuries[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Injuries[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Injuries[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // An injury body is written only on the first registration of its HashID.
                Injuries[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1018331906510562184L, 5053557008637239286L));
            bw.Write(Utils.GetHash("DiseaseTraits", "List<DiseaseTrait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#68 DiseaseTraits
            {if(DiseaseTraits == null) bw.Write(-1);
            else {
            // DiseaseTraits writes its count and one record per disease.
            bw.Write(DiseaseTraits.Count);
            for(int i=0; i<DiseaseTraits.Count; i++) {
            if(DiseaseTraits[i] == null) {bw.Write(-1);}
            else if(DiseaseTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(DiseaseTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = DiseaseTraits[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                DiseaseTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of DiseaseTraits, captured before the slot patch.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3456524563486285746L, 934506499299020923L));
            bw.Write(Utils.GetHash("TraitProgression", "List<ProgressionGroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#69 TraitProgression
            {if(TraitProgression == null) bw.Write(-1);
            else {
            // TraitProgression is tagged with List<ProgressionGroup> and writes its count before
            // the group records.
            bw.Write(TraitProgression.Count);
            for(int i=0; i<TraitProgression.Count; i++) {
            if(TraitProgression[i] == null) {bw.Write(-1);}
            else if(TraitProgression[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(TraitProgression[i].Static_ObjectID);//isLibraryObject
            } else {int hash = TraitProgression[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                TraitProgression[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for TraitProgression.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8606305061947134603L, 1126457751758280828L));
            bw.Write(Utils.GetHash("Conditions", "List<Trait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#70 Conditions
            {if(Conditions == null) bw.Write(-1);
            else {
            // Conditions, PersonalTraits and FakeTraits all hold Trait objects, and Conditions
            // comes first, so a Trait shared with the other two is expanded here.
            bw.Write(Conditions.Count);
            for(int i=0; i<Conditions.Count; i++) {
            if(Conditions[i] == null) {bw.Write(-1);}
            else if(Conditions[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Conditions[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Conditions[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                // A condition registered here makes every later PersonalTraits or FakeTraits slot
                // with the same HashID a hash-only reference.
                Conditions[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8538256750992839377L, 539863650379385751L));
            bw.Write(Utils.GetHash("Dreams", "List<Dream>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#71 Dreams
            {if(Dreams == null) bw.Write(-1);
            else {
            // Dreams writes -1 or its count, then one record per dream.
            bw.Write(Dreams.Count);
            for(int i=0; i<Dreams.Count; i++) {
            if(Dreams[i] == null) {bw.Write(-1);}
            else if(Dreams[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Dreams[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Dreams[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Dreams[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Dreams, read before the seek back.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7459732138217359743L, 398086765929457330L));
            bw.Write(Utils.GetHash("HappyMoodSchemes", "List<MoodScheme>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#72 HappyMoodSchemes
            {if(HappyMoodSchemes == null) bw.Write(-1);
            else {
            // HappyMoodSchemes and SadMoodSchemes both hold MoodScheme objects, and this section
            // comes first, so a scheme in both lists is expanded here.
            bw.Write(HappyMoodSchemes.Count);
            for(int i=0; i<HappyMoodSchemes.Count; i++) {
            if(HappyMoodSchemes[i] == null) {bw.Write(-1);}
            else if(HappyMoodSchemes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(HappyMoodSchemes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = HappyMoodSchemes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                HappyMoodSchemes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of HappyMoodSchemes, including every scheme body written here for the first
            // time.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7316011897902468816L, 398086765929457330L));
            bw.Write(Utils.GetHash("SadMoodSchemes", "List<MoodScheme>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#73 SadMoodSchemes
            {if(SadMoodSchemes == null) bw.Write(-1);
            else {
            bw.Write(SadMoodSchemes.Count);
            for(int i=0; i<SadMoodSchemes.Count; i++) {
            if(SadMoodSchemes[i] == null) {bw.Write(-1);}
            else if(SadMoodSchemes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(SadMoodSchemes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = SadMoodSchemes[i].HashID; bw.Write(hash);
            // A scheme already expanded in HappyMoodSchemes is in the saved set, so only its
            // HashID appears here.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                SadMoodSchemes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // When every SadMoodSchemes entry is shared with HappyMoodSchemes, this span holds
            // only the count and one hash per entry.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6307498967835970966L, 6307498877859760945L));
            bw.Write(Utils.GetHash("MoodTraits", "List<MoodTrait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#74 MoodTraits
            {if(MoodTraits == null) bw.Write(-1);
            else {
            // MoodTraits is the first of three MoodTrait lists, ahead of NegativeMoodTraits and
            // InspirationTraits, so shared mood traits are expanded here.
            bw.Write(MoodTraits.Count);
            for(int i=0; i<MoodTraits.Count; i++) {
            if(MoodTraits[i] == null) {bw.Write(-1);}
            else if(MoodTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(MoodTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = MoodTraits[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                MoodTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for MoodTraits.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4436967907846648080L, 1126457751758280828L));
            bw.Write(Utils.GetHash("PersonalTraits", "List<Trait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#75 PersonalTraits
            {if(PersonalTraits == null) bw.Write(-1);
            else {
            bw.Write(PersonalTraits.Count);
            for(int i=0; i<PersonalTraits.Count; i++) {
            if(PersonalTraits[i] == null) {bw.Write(-1);}
            else if(PersonalTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(PersonalTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = PersonalTraits[i].HashID; bw.Write(hash);
            // A personal trait already expanded under Conditions is written here as its HashID
            // alone.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                PersonalTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of PersonalTraits, read before seeking back.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2275279774840633319L, 2275279621849198821L));
            bw.Write(Utils.GetHash("TraitGroups", "List<TraitGroup>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#76 TraitGroups
            {if(TraitGroups == null) bw.Write(-1);
            else {
            // TraitGroups writes its count and one record per group.
            bw.Write(TraitGroups.Count);
            for(int i=0; i<TraitGroups.Count; i++) {
            if(TraitGroups[i] == null) {bw.Write(-1);}
            else if(TraitGroups[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(TraitGroups[i].Static_ObjectID);//isLibraryObject
            } else {int hash = TraitGroups[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                TraitGroups[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for TraitGroups.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6764744861552929951L, 1126457751758280828L));
            bw.Write(Utils.GetHash("FakeTraits", "List<Trait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#77 FakeTraits
            {if(FakeTraits == null) bw.Write(-1);
            else {
            bw.Write(FakeTraits.Count);
            for(int i=0; i<FakeTraits.Count; i++) {
            if(FakeTraits[i] == null) {bw.Write(-1);}
            else if(FakeTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(FakeTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = FakeTraits[i].HashID; bw.Write(hash);
            // FakeTraits is the last of the three Trait lists, so any trait it shares with
            // Conditions or PersonalTraits is written here as a hash only.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                FakeTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of FakeTraits; a list made up entirely of shared traits produces a span of just
            // the count plus one hash per entry.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8515235412015469505L, 7434365836770562037L));
            bw.Write(Utils.GetHash("DrivingForces", "List<DrivingForce>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#78 DrivingForces
            {if(DrivingForces == null) bw.Write(-1);
            else {
            // DrivingForces writes -1 or its count, then one record per force.
            bw.Write(DrivingForces.Count);
            for(int i=0; i<DrivingForces.Count; i++) {
            if(DrivingForces[i] == null) {bw.Write(-1);}
            else if(DrivingForces[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(DrivingForces[i].Static_ObjectID);//isLibraryObject
            } else {int hash = DrivingForces[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                DrivingForces[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for DrivingForces.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(9129946519934567542L, 7977024634484912820L));
            bw.Write(Utils.GetHash("Essences", "List<Essence>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#79 Essences
            {if(Essences == null) bw.Write(-1);
            else {
            // Essences writes its count, then one record per essence.
            bw.Write(Essences.Count);
            for(int i=0; i<Essences.Count; i++) {
            if(Essences[i] == null) {bw.Write(-1);}
            else if(Essences[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Essences[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Essences[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Essences[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Essences, captured before the patch.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3412807140543957848L, 5718649901891061194L));
            bw.Write(Utils.GetHash("PoisonTraits", "List<PoisonTrait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#80 PoisonTraits
            {if(PoisonTraits == null) bw.Write(-1);
            else {
            // PoisonTraits writes its count and one record per poison trait.
            bw.Write(PoisonTraits.Count);
            for(int i=0; i<PoisonTraits.Count; i++) {
            if(PoisonTraits[i] == null) {bw.Write(-1);}
            else if(PoisonTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(PoisonTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = PoisonTraits[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                PoisonTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for PoisonTraits.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4611372779483509272L, 6307498877859760945L));
            bw.Write(Utils.GetHash("NegativeMoodTraits", "List<MoodTrait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#81 NegativeMoodTraits
            {if(NegativeMoodTraits == null) bw.Write(-1);
            else {
            bw.Write(NegativeMoodTraits.Count);
            for(int i=0; i<NegativeMoodTraits.Count; i++) {
            if(NegativeMoodTraits[i] == null) {bw.Write(-1);}
            else if(NegativeMoodTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(NegativeMoodTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = NegativeMoodTraits[i].HashID; bw.Write(hash);
            // A negative mood trait already expanded under MoodTraits is written here by HashID
            // only.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                NegativeMoodTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of NegativeMoodTraits.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1729069148442801841L, 6307498877859760945L));
            bw.Write(Utils.GetHash("InspirationTraits", "List<MoodTrait>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#82 InspirationTraits
            {if(InspirationTraits == null) bw.Write(-1);
            else {
            bw.Write(InspirationTraits.Count);
            for(int i=0; i<InspirationTraits.Count; i++) {
            if(InspirationTraits[i] == null) {bw.Write(-1);}
            else if(InspirationTraits[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(InspirationTraits[i].Static_ObjectID);//isLibraryObject
            } else {int hash = InspirationTraits[i].HashID; bw.Write(hash);
            // InspirationTraits comes after both earlier MoodTrait lists, so only mood traits not
            // registered there are expanded here.
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                InspirationTraits[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for InspirationTraits.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(2096770095501199306L, 4546721676578172484L));
            bw.Write(Utils.GetHash("Stories", "List<Story>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#83 Stories
            {if(Stories == null) bw.Write(-1);
            else {
            // Stories writes its count first; the story sections that follow can refer back to
            // bodies registered here.
            bw.Write(Stories.Count);
            for(int i=0; i<Stories.Count; i++) {
            if(Stories[i] == null) {bw.Write(-1);}
            else if(Stories[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Stories[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Stories[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Stories[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Stories, including any nested story bodies.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(1015906472393100370L, 5627585779296547134L));
            bw.Write(Utils.GetHash("StoryLines", "List<StoryLine>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#84 StoryLines
            {if(StoryLines == null) bw.Write(-1);
            else {
            // StoryLines writes -1 or its count, then one record per line.
            bw.Write(StoryLines.Count);
            for(int i=0; i<StoryLines.Count; i++) {
            if(StoryLines[i] == null) {bw.Write(-1);}
            else if(StoryLines[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(StoryLines[i].Static_ObjectID);//isLibraryObject
            } else {int hash = StoryLines[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                StoryLines[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for StoryLines.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3393808450856347941L, 8870184380853833821L));
            bw.Write(Utils.GetHash("DialogueLines", "List<CharacterLine>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#85 DialogueLines
            {if(DialogueLines == null) bw.Write(-1);
            else {
            // DialogueLines is tagged with List<CharacterLine> and writes its count before the
            // line records.
            bw.Write(DialogueLines.Count);
            for(int i=0; i<DialogueLines.Count; i++) {
            if(DialogueLines[i] == null) {bw.Write(-1);}
            else if(DialogueLines[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(DialogueLines[i].Static_ObjectID);//isLibraryObject
            } else {int hash = DialogueLines[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                DialogueLines[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of DialogueLines.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4490713824009319376L, 4058366909450743086L));
            bw.Write(Utils.GetHash("NPCLines", "List<NPCLine>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#86 NPCLines
            {if(NPCLines == null) bw.Write(-1);
            else {
            // NPCLines writes its count and one record per line.
            bw.Write(NPCLines.Count);
            for(int i=0; i<NPCLines.Count; i++) {
            if(NPCLines[i] == null) {bw.Write(-1);}
            else if(NPCLines[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(NPCLines[i].Static_ObjectID);//isLibraryObject
            } else {int hash = NPCLines[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                NPCLines[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for NPCLines.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6636412066351732349L, 7573160503195913837L));
            bw.Write(Utils.GetHash("ActionLines", "List<ActionLine>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#87 ActionLines
            {if(ActionLines == null) bw.Write(-1);
            else {
            // ActionLines writes -1 or its count, then one record per line.
            bw.Write(ActionLines.Count);
            for(int i=0; i<ActionLines.Count; i++) {
            if(ActionLines[i] == null) {bw.Write(-1);}
            else if(ActionLines[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ActionLines[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ActionLines[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ActionLines[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of ActionLines, read before the seek back.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4558329976327483303L, 1736476607050334470L));
            bw.Write(Utils.GetHash("StoryChoices", "List<ChoiceLine>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#88 StoryChoices
            {if(StoryChoices == null) bw.Write(-1);
            else {
            // StoryChoices is tagged with List<ChoiceLine> and writes its count first.
            bw.Write(StoryChoices.Count);
            for(int i=0; i<StoryChoices.Count; i++) {
            if(StoryChoices[i] == null) {bw.Write(-1);}
            else if(StoryChoices[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(StoryChoices[i].Static_ObjectID);//isLibraryObject
            } else {int hash = StoryChoices[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                StoryChoices[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for StoryChoices.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(8886537739684729568L, 2977815107830207293L));
            bw.Write(Utils.GetHash("Script", "List<Script>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#89 Script
            {if(Script == null) bw.Write(-1);
            else {
            // Script writes its count, then one record per script object.
            bw.Write(Script.Count);
            for(int i=0; i<Script.Count; i++) {
            if(Script[i] == null) {bw.Write(-1);}
            else if(Script[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Script[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Script[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Script[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Script, covering any nested script bodies.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4402614800908216615L, 655611949744305671L));
            bw.Write(Utils.GetHash("StoryMarkers", "List<StoryMarker>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#90 StoryMarkers
            {if(StoryMarkers == null) bw.Write(-1);
            else {
            // StoryMarkers writes -1 or its count, then one record per marker.
            bw.Write(StoryMarkers.Count);
            for(int i=0; i<StoryMarkers.Count; i++) {
            if(StoryMarkers[i] == null) {bw.Write(-1);}
            else if(StoryMarkers[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(StoryMarkers[i].Static_ObjectID);//isLibraryObject
            } else {int hash = StoryMarkers[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                StoryMarkers[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for StoryMarkers.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(5646167916211835354L, 5339356205917847011L));
            bw.Write(Utils.GetHash("TimerMarkers", "List<TimerMarker>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#91 TimerMarkers
            {if(TimerMarkers == null) bw.Write(-1);
            else {
            // TimerMarkers writes its count and one record per timer marker.
            bw.Write(TimerMarkers.Count);
            for(int i=0; i<TimerMarkers.Count; i++) {
            if(TimerMarkers[i] == null) {bw.Write(-1);}
            else if(TimerMarkers[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(TimerMarkers[i].Static_ObjectID);//isLibraryObject
            } else {int hash = TimerMarkers[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                TimerMarkers[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of TimerMarkers.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(4550683968441369363L, 4186441628640272803L));
            bw.Write(Utils.GetHash("LinesWithAlternative", "List<LineChooser>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#92 LinesWithAlternative
            {if(LinesWithAlternative == null) bw.Write(-1);
            else {
            // LinesWithAlternative is tagged with List<LineChooser>, and it comes after every line
            // section above, so lines it shares with them are hash-only.
            bw.Write(LinesWithAlternative.Count);
            for(int i=0; i<LinesWithAlternative.Count; i++) {
            if(LinesWithAlternative[i] == null) {bw.Write(-1);}
            else if(LinesWithAlternative[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(LinesWithAlternative[i].Static_ObjectID);//isLibraryObject
            } else {int hash = LinesWithAlternative[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                LinesWithAlternative[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for LinesWithAlternative.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(3910014730770311372L, 4810734650869679639L));
            bw.Write(Utils.GetHash("Colors", "List<clColor>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#93 Colors
            {if(Colors == null) bw.Write(-1);
            else {
            // Colors is written before ColorTypes, so color bodies registered here are referenced
            // by hash if ColorTypes data reaches them through the same set.
            bw.Write(Colors.Count);
            for(int i=0; i<Colors.Count; i++) {
            if(Colors[i] == null) {bw.Write(-1);}
            else if(Colors[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(Colors[i].Static_ObjectID);//isLibraryObject
            } else {int hash = Colors[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                Colors[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End of Colors.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(6918421090656886427L, 36920856341652507L));
            bw.Write(Utils.GetHash("ColorTypes", "List<clColorType>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#94 ColorTypes
            {if(ColorTypes == null) bw.Write(-1);
            else {
            // ColorTypes writes -1 or its count, then one record per color type.
            bw.Write(ColorTypes.Count);
            for(int i=0; i<ColorTypes.Count; i++) {
            if(ColorTypes[i] == null) {bw.Write(-1);}
            else if(ColorTypes[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(ColorTypes[i].Static_ObjectID);//isLibraryObject
            } else {int hash = ColorTypes[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                ColorTypes[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // End offset for ColorTypes.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            bw.Position=SPos_ZEnd;
            bw.Write(Utils.GetHash(7453314057924376190L, 6300392477098635871L));
            bw.Write(Utils.GetHash("AssetLists", "List<AssetList>"));
            SPos_Rooms = bw.Position;
            bw.Write(SPos_Rooms);
            //dat#95 AssetLists
            {if(AssetLists == null) bw.Write(-1);
            else {
            // AssetLists is the last section; any asset list whose HashID was registered anywhere
            // earlier is written here as a hash only.
            bw.Write(AssetLists.Count);
            for(int i=0; i<AssetLists.Count; i++) {
            if(AssetLists[i] == null) {bw.Write(-1);}
            else if(AssetLists[i].Static_ObjectID != 0) {
                bw.Write(-2);bw.Write(AssetLists[i].Static_ObjectID);//isLibraryObject
            } else {int hash = AssetLists[i].HashID; bw.Write(hash);
            if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash);
                AssetLists[i].SerializeBinVersionSafe(bw);
            }
            }
            }
            }
            }
            // The end of the last section is also the end of everything this method writes.
            SPos_ZEnd = bw.Position;
            bw.Position=SPos_Rooms;
            bw.Write(SPos_ZEnd);
            // Leaves the writer at the end of the whole block, so anything written afterwards is
            // appended rather than overwriting the last slot.
            bw.Position=SPos_ZEnd;
        // OnAfterSerialize is raised only after the last slot is patched and Position is back at
        // the end. If there are no subscribers, the null-conditional call does nothing, and if an
        // earlier step throws it is never reached.
        OnAfterSerialize?.Invoke();}
    }
}

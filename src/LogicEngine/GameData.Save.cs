/*
 * Writes every list that GameData holds to a FileStringSaver as a flat run of FSItem records,
 * opened by an 'O' item and closed by an 'E' item for the repository itself. Save visits the lists
 * in a fixed order. Each non-null list gets an 'O' header, a 'P' Count, one entry per index and an
 * 'E' closer. Each element is written as a null marker, as a StaticID when its own ObjectID
 * property is nonzero, as a full nested Save the first time its hash code is seen, or as a bare
 * Hash reference after that. fs.ObjSet is the state shared across all lists and nested calls, so
 * when one zero-id object sits in two lists, the earlier block in this method writes the full
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// A static repository of all objects in the game.
    /// </summary>
    public static partial class GameData
    {
	    
		/// <summary>
		/// Serialises the whole repository into fs. objName and objID label the opening and closing
		/// records of the repository, and key is carried only on the opening record as KeyValue,
		/// empty by default. fs is used without a null check. Every list that is null adds nothing,
		/// so a repository with no lists set still produces exactly two records: this method's
		/// first 'O' and last 'E'.
		/// </summary>
		public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
		{
			// The opening record for the repository. Its ListType "None" and FieldType "Static"
			// differ from the "List"/"Class" pair that every list header below uses. It is matched
			// by the 'E' written as the last step of this method with the same objName and objID,
			// so anything added between them lands inside this record.
			fs.Write(new FSItem('O') {Name = objName, FieldID = objID, ListType= "None", FieldType="Static", ClassID="70C226738F768244", KeyValue = key});
			// A null list writes nothing, not even a header. An empty list still writes its
			// header, a Count of "0" and its closer. The output therefore keeps a missing list and
			// an empty list apart, and that difference must be kept if this block is changed.
			if (Rooms != null)
				{
					// The header carries the hash code of the list object itself, cast to uint so
					// it prints without a sign: a hash of -2 is written as "4294967294", and 7
					// stays "7". The list's own hash is not added to fs.ObjSet; only elements are.
					// The FieldID here is repeated on the closing 'E' to pair the two.
					fs.Write(new FSItem('O') {Name = "Rooms", FieldID = "476F5DB9C2039151", ListType= "List", FieldType="Class", ClassID="2F6F555D8603684A", Hash = ((uint)Rooms.GetHashCode()).ToString()});
					// Count is read once for this record, while the loop below rereads Rooms.Count
					// on every pass. The list must not change size while it is being written, or
					// the number in this record and the entries that follow will differ.
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Rooms.Count.ToString()});
					// Every index contributes exactly one of four outcomes: a null marker, a
					// StaticID entry, a nested Save, or a Hash reference. Entries are named by
					// concatenating the index, so i = 2 gives "Rooms[2]".
					for (int i = 0; i < Rooms.Count; i++)
						{
						// The null test has to come first, because the RoomType_ObjectID read on
						// the next check would throw on a null element.
						if (Rooms[i] != null)
							{
								// A nonzero RoomType_ObjectID wins over the hash set. The room is
								// written by id alone, its fields are not saved, and its hash is
								// not recorded in fs.ObjSet. If the same room sits at two indexes,
								// it therefore yields two identical StaticID entries rather than
								// one entry and one Hash reference.
								if (Rooms[i].RoomType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Rooms[" + i + "]", StaticID  = Rooms[i].RoomType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Rooms[i].GetHashCode()))
								{
									// The hash is recorded before the nested Save runs. Any
									// fs.ObjSet lookup made during that call, or at a later index
									// or list in this method, already finds this room and falls to
									// the Hash branch instead of writing a second full copy or
									// recursing into it again.
									fs.ObjSet.Add(Rooms[i].GetHashCode());
									// The nested call receives the indexed name, an empty field id
									// (list elements carry none, unlike the single RoomCostTable
									// further down), and the same uint hash text that later
									// references will carry. That shared text is what ties a
									// Hash-only entry back to this full record.
									Rooms[i].Save(fs, "Rooms["+i+"]", "", ((uint)Rooms[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									// This branch is reached only for a zero-id room whose hash is
									// already in fs.ObjSet. For example, with one room object
									// stored at Rooms[0] and Rooms[3], index 0 goes through the
									// full Save and index 3 writes only this entry, named
									// "Rooms[3]", with the matching hash text.
									fs.Write(new FSItem('P') {Name = "Rooms[" + i + "]", Hash = ((uint)Rooms[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								// A null element still takes up its index, as the literal text
								// "null" in Value rather than an absent item. Every index from 0
								// to Count-1 is therefore represented, and the named positions
								// after a null element do not shift.
								fs.Write(new FSItem('P') {Name = "Rooms[" + i + "]", Value = "null"});										
							}
						}
					// Closes the Rooms header with the same Name and FieldID. Hash, ClassID and
					// Count are not repeated, so the opener alone describes the list.
					fs.Write(new FSItem('E') {Name = "Rooms", FieldID = "476F5DB9C2039151"});
				}
			// RoomActions uses the same four-way pattern, but the element property that decides a
			// StaticID write is Asset_ObjectID, not a property named after the list. Renaming or
			// retyping that property needs matching edits in this test and in the entry on the
			// StaticID branch.
			if (RoomActions != null)
				{
					fs.Write(new FSItem('O') {Name = "RoomActions", FieldID = "3F6F6D049B03EB2F", ListType= "List", FieldType="Class", ClassID="657FA99E660603D5", Hash = ((uint)RoomActions.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = RoomActions.Count.ToString()});
					for (int i = 0; i < RoomActions.Count; i++)
						{
						if (RoomActions[i] != null)
							{
								if (RoomActions[i].Asset_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "RoomActions[" + i + "]", StaticID  = RoomActions[i].Asset_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(RoomActions[i].GetHashCode()))
								{
									fs.ObjSet.Add(RoomActions[i].GetHashCode());
									// Like every list element here, an action saved in full is
									// recorded under its index name, for example "RoomActions[0]",
									// with an empty field id. Because the hash was added to
									// fs.ObjSet just before this call, a later Rooms-style list
									// holding the same action object would only reference it.
									RoomActions[i].Save(fs, "RoomActions["+i+"]", "", ((uint)RoomActions[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "RoomActions[" + i + "]", Hash = ((uint)RoomActions[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "RoomActions[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "RoomActions", FieldID = "3F6F6D049B03EB2F"});
				}
			// SpireConversations keys its StaticID test on SpireConversation_ObjectID. A list of
			// three items where the middle one is null writes Count "3", then two element entries
			// around a "SpireConversations[1]" entry whose Value is "null".
			if (SpireConversations != null)
				{
					fs.Write(new FSItem('O') {Name = "SpireConversations", FieldID = "37BD0F965113BE4F", ListType= "List", FieldType="Class", ClassID="27BD0F79F613B93F", Hash = ((uint)SpireConversations.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = SpireConversations.Count.ToString()});
					for (int i = 0; i < SpireConversations.Count; i++)
						{
						if (SpireConversations[i] != null)
							{
								if (SpireConversations[i].SpireConversation_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "SpireConversations[" + i + "]", StaticID  = SpireConversations[i].SpireConversation_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(SpireConversations[i].GetHashCode()))
								{
									fs.ObjSet.Add(SpireConversations[i].GetHashCode());
									SpireConversations[i].Save(fs, "SpireConversations["+i+"]", "", ((uint)SpireConversations[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "SpireConversations[" + i + "]", Hash = ((uint)SpireConversations[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "SpireConversations[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "SpireConversations", FieldID = "37BD0F965113BE4F"});
				}
			// RoomCostTable is a single object, not a list, so it gets no 'O'/'E' header, no Count
			// and no null marker. When it is null, nothing about it appears in the output, and the
			// Quest lists follow straight after SpireConversations.
			if (RoomCostTable != null)
				{
					// With a nonzero RoomCostTable_ObjectID, one 'P' item is written. Unlike list
					// entries, it also carries ClassID, FieldType and FieldID, because there is no
					// enclosing list header to supply them. Its Name has no index suffix.
					if (RoomCostTable.RoomCostTable_ObjectID != 0)
						{
							fs.Write(new FSItem('P') {Name = "RoomCostTable", ClassID="47ABD4846404AD6D", FieldType="Class", FieldID="37BD2F592815DB4B", StaticID  = RoomCostTable.RoomCostTable_ObjectID.ToString()});
						}
					else if (!fs.ObjSet.Contains(RoomCostTable.GetHashCode()))
						{
							// As with list elements, the hash is recorded before the nested Save.
							// A RoomCostTable object that already appeared, with a zero id, inside
							// one of the lists written earlier is referenced here rather than
							// saved twice.
							fs.ObjSet.Add(RoomCostTable.GetHashCode());
							// This is the only nested Save in the method that passes a real field
							// id, "37BD2F592815DB4B", as the second argument. Every list element
							// passes an empty string there.
							RoomCostTable.Save(fs, "RoomCostTable", "37BD2F592815DB4B", ((uint)RoomCostTable.GetHashCode()).ToString(), "");
						}	
					else
						{
							// The Hash-only form for RoomCostTable repeats ClassID, FieldType and
							// FieldID too, so both its reference form and its StaticID form carry
							// the same type information as a plain list header would.
							fs.Write(new FSItem('P') {Name = "RoomCostTable",  Hash = ((uint)RoomCostTable.GetHashCode()).ToString(), ClassID="47ABD4846404AD6D", FieldType="Class", FieldID="37BD2F592815DB4B"});									
						}	
				}
			// QuestStages tests QuestStage_ObjectID. Among the quest-related lists written here,
			// this is the first, so a zero-id stage object that also appears in a later list is
			// saved in full under a "QuestStages[i]" name.
			if (QuestStages != null)
				{
					fs.Write(new FSItem('O') {Name = "QuestStages", FieldID = "0E6285D3EE017B6E", ListType= "List", FieldType="Class", ClassID="2E33092D2A01F553", Hash = ((uint)QuestStages.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = QuestStages.Count.ToString()});
					for (int i = 0; i < QuestStages.Count; i++)
						{
						if (QuestStages[i] != null)
							{
								if (QuestStages[i].QuestStage_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "QuestStages[" + i + "]", StaticID  = QuestStages[i].QuestStage_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(QuestStages[i].GetHashCode()))
								{
									fs.ObjSet.Add(QuestStages[i].GetHashCode());
									QuestStages[i].Save(fs, "QuestStages["+i+"]", "", ((uint)QuestStages[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "QuestStages[" + i + "]", Hash = ((uint)QuestStages[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "QuestStages[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "QuestStages", FieldID = "0E6285D3EE017B6E"});
				}
			// QuestGoals decides static entries by GoalType_ObjectID, a property whose name does
			// not follow the list name. If a goal has GoalType_ObjectID 12, its entry holds
			// StaticID "12" and none of its other fields are written.
			if (QuestGoals != null)
				{
					fs.Write(new FSItem('O') {Name = "QuestGoals", FieldID = "7F162EABD0016CA9", ListType= "List", FieldType="Class", ClassID="7E161C48CA0117F8", Hash = ((uint)QuestGoals.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = QuestGoals.Count.ToString()});
					for (int i = 0; i < QuestGoals.Count; i++)
						{
						if (QuestGoals[i] != null)
							{
								if (QuestGoals[i].GoalType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "QuestGoals[" + i + "]", StaticID  = QuestGoals[i].GoalType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(QuestGoals[i].GetHashCode()))
								{
									fs.ObjSet.Add(QuestGoals[i].GetHashCode());
									QuestGoals[i].Save(fs, "QuestGoals["+i+"]", "", ((uint)QuestGoals[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "QuestGoals[" + i + "]", Hash = ((uint)QuestGoals[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "QuestGoals[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "QuestGoals", FieldID = "7F162EABD0016CA9"});
				}
			// QuestOriginators uses QuestOriginator_ObjectID. An empty originator list writes
			// three records: the header, Count "0", and the closer. A null list writes none.
			if (QuestOriginators != null)
				{
					fs.Write(new FSItem('O') {Name = "QuestOriginators", FieldID = "6F76343A3A02632F", ListType= "List", FieldType="Class", ClassID="267633FBBD02603F", Hash = ((uint)QuestOriginators.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = QuestOriginators.Count.ToString()});
					for (int i = 0; i < QuestOriginators.Count; i++)
						{
						if (QuestOriginators[i] != null)
							{
								if (QuestOriginators[i].QuestOriginator_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "QuestOriginators[" + i + "]", StaticID  = QuestOriginators[i].QuestOriginator_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(QuestOriginators[i].GetHashCode()))
								{
									fs.ObjSet.Add(QuestOriginators[i].GetHashCode());
									QuestOriginators[i].Save(fs, "QuestOriginators["+i+"]", "", ((uint)QuestOriginators[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "QuestOriginators[" + i + "]", Hash = ((uint)QuestOriginators[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "QuestOriginators[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "QuestOriginators", FieldID = "6F76343A3A02632F"});
				}
			// QuestType is a list despite its singular name; it is counted, indexed and closed
			// like the others, and QuestType_ObjectID decides StaticID entries. Its entries are
			// named "QuestType[0]", "QuestType[1]" and so on.
			if (QuestType != null)
				{
					fs.Write(new FSItem('O') {Name = "QuestType", FieldID = "473AFE848601EDB3", ListType= "List", FieldType="Class", ClassID="7F3AFE772A01EB2D", Hash = ((uint)QuestType.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = QuestType.Count.ToString()});
					for (int i = 0; i < QuestType.Count; i++)
						{
						if (QuestType[i] != null)
							{
								if (QuestType[i].QuestType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "QuestType[" + i + "]", StaticID  = QuestType[i].QuestType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(QuestType[i].GetHashCode()))
								{
									fs.ObjSet.Add(QuestType[i].GetHashCode());
									QuestType[i].Save(fs, "QuestType["+i+"]", "", ((uint)QuestType[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "QuestType[" + i + "]", Hash = ((uint)QuestType[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "QuestType[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "QuestType", FieldID = "473AFE848601EDB3"});
				}
			// AbilityBases checks AbilityBase_ObjectID. Two different ability objects with equal
			// GetHashCode values are treated as one here: the second takes the Hash branch,
			// because fs.ObjSet holds only the int hash, not the object.
			if (AbilityBases != null)
				{
					fs.Write(new FSItem('O') {Name = "AbilityBases", FieldID = "3F80C945F6063522", ListType= "List", FieldType="Class", ClassID="1780C6CACD1710E3", Hash = ((uint)AbilityBases.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = AbilityBases.Count.ToString()});
					for (int i = 0; i < AbilityBases.Count; i++)
						{
						if (AbilityBases[i] != null)
							{
								if (AbilityBases[i].AbilityBase_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "AbilityBases[" + i + "]", StaticID  = AbilityBases[i].AbilityBase_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(AbilityBases[i].GetHashCode()))
								{
									fs.ObjSet.Add(AbilityBases[i].GetHashCode());
									AbilityBases[i].Save(fs, "AbilityBases["+i+"]", "", ((uint)AbilityBases[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "AbilityBases[" + i + "]", Hash = ((uint)AbilityBases[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "AbilityBases[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "AbilityBases", FieldID = "3F80C945F6063522"});
				}
			// ModifierChecks checks ModifierCheck_ObjectID. Its ClassID string is given in full on
			// the header only; element entries carry no ClassID of their own.
			if (ModifierChecks != null)
				{
					fs.Write(new FSItem('O') {Name = "ModifierChecks", FieldID = "5FE654CE420347B7", ListType= "List", FieldType="Class", ClassID="5FE654B363034549", Hash = ((uint)ModifierChecks.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ModifierChecks.Count.ToString()});
					for (int i = 0; i < ModifierChecks.Count; i++)
						{
						if (ModifierChecks[i] != null)
							{
								if (ModifierChecks[i].ModifierCheck_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ModifierChecks[" + i + "]", StaticID  = ModifierChecks[i].ModifierCheck_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ModifierChecks[i].GetHashCode()))
								{
									fs.ObjSet.Add(ModifierChecks[i].GetHashCode());
									ModifierChecks[i].Save(fs, "ModifierChecks["+i+"]", "", ((uint)ModifierChecks[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ModifierChecks[" + i + "]", Hash = ((uint)ModifierChecks[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ModifierChecks[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ModifierChecks", FieldID = "5FE654CE420347B7"});
				}
			// ConditionTokens tests ConditionTokenType_ObjectID. With entries at indexes 0 and 1
			// holding one token object of id 0, the output has a full Save for
			// "ConditionTokens[0]" followed by a Hash-only 'P' for "ConditionTokens[1]".
			if (ConditionTokens != null)
				{
					fs.Write(new FSItem('O') {Name = "ConditionTokens", FieldID = "277FCFB35806BC5B", ListType= "List", FieldType="Class", ClassID="577FCB6CB4060168", Hash = ((uint)ConditionTokens.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ConditionTokens.Count.ToString()});
					for (int i = 0; i < ConditionTokens.Count; i++)
						{
						if (ConditionTokens[i] != null)
							{
								if (ConditionTokens[i].ConditionTokenType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ConditionTokens[" + i + "]", StaticID  = ConditionTokens[i].ConditionTokenType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ConditionTokens[i].GetHashCode()))
								{
									fs.ObjSet.Add(ConditionTokens[i].GetHashCode());
									ConditionTokens[i].Save(fs, "ConditionTokens["+i+"]", "", ((uint)ConditionTokens[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ConditionTokens[" + i + "]", Hash = ((uint)ConditionTokens[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ConditionTokens[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ConditionTokens", FieldID = "277FCFB35806BC5B"});
				}
			// Elements uses Element_ObjectID. Because the check for an id comes before the
			// fs.ObjSet lookup, an element with a nonzero id is written as a StaticID even if its
			// hash was recorded earlier by some other path.
			if (Elements != null)
				{
					fs.Write(new FSItem('O') {Name = "Elements", FieldID = "7D7FB2961206E6D0", ListType= "List", FieldType="Class", ClassID="5F7FA95B1405FFD5", Hash = ((uint)Elements.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Elements.Count.ToString()});
					for (int i = 0; i < Elements.Count; i++)
						{
						if (Elements[i] != null)
							{
								if (Elements[i].Element_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Elements[" + i + "]", StaticID  = Elements[i].Element_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Elements[i].GetHashCode()))
								{
									fs.ObjSet.Add(Elements[i].GetHashCode());
									Elements[i].Save(fs, "Elements["+i+"]", "", ((uint)Elements[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Elements[" + i + "]", Hash = ((uint)Elements[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Elements[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Elements", FieldID = "7D7FB2961206E6D0"});
				}
			// Cards decides static entries by CardType_ObjectID. For a card object at index 1 and
			// again at index 4 with CardType_ObjectID 0, index 1 calls the card's Save with name
			// "Cards[1]", and index 4 writes only a 'P' named "Cards[4]" with the hash text.
			if (Cards != null)
				{
					fs.Write(new FSItem('O') {Name = "Cards", FieldID = "077FB2F99606F2AB", ListType= "List", FieldType="Class", ClassID="5F7FA934F405FBD9", Hash = ((uint)Cards.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Cards.Count.ToString()});
					for (int i = 0; i < Cards.Count; i++)
						{
						if (Cards[i] != null)
							{
								if (Cards[i].CardType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Cards[" + i + "]", StaticID  = Cards[i].CardType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Cards[i].GetHashCode()))
								{
									fs.ObjSet.Add(Cards[i].GetHashCode());
									Cards[i].Save(fs, "Cards["+i+"]", "", ((uint)Cards[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Cards[" + i + "]", Hash = ((uint)Cards[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Cards[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Cards", FieldID = "077FB2F99606F2AB"});
				}
			// ElementSpells uses SpellType_ObjectID, and its header has the same ClassID text as
			// the EnemySpells header further down. Because ElementSpells is written first, a
			// zero-id spell object held by both lists is saved in full here and only referenced by
			// hash there.
			if (ElementSpells != null)
				{
					fs.Write(new FSItem('O') {Name = "ElementSpells", FieldID = "0F7FB32B3206FD85", ListType= "List", FieldType="Class", ClassID="657FA9B4B7060A5C", Hash = ((uint)ElementSpells.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ElementSpells.Count.ToString()});
					for (int i = 0; i < ElementSpells.Count; i++)
						{
						if (ElementSpells[i] != null)
							{
								if (ElementSpells[i].SpellType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ElementSpells[" + i + "]", StaticID  = ElementSpells[i].SpellType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ElementSpells[i].GetHashCode()))
								{
									fs.ObjSet.Add(ElementSpells[i].GetHashCode());
									ElementSpells[i].Save(fs, "ElementSpells["+i+"]", "", ((uint)ElementSpells[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ElementSpells[" + i + "]", Hash = ((uint)ElementSpells[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ElementSpells[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ElementSpells", FieldID = "0F7FB32B3206FD85"});
				}
			// GeneratedDecks tests GeneratedDeck_ObjectID. Each full Save is passed the element's
			// uint hash as text, and that exact text is what any later reference entry for the
			// same deck carries in its Hash field.
			if (GeneratedDecks != null)
				{
					fs.Write(new FSItem('O') {Name = "GeneratedDecks", FieldID = "05DFFFC5EC014211", ListType= "List", FieldType="Class", ClassID="67DFFF17DE013782", Hash = ((uint)GeneratedDecks.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = GeneratedDecks.Count.ToString()});
					for (int i = 0; i < GeneratedDecks.Count; i++)
						{
						if (GeneratedDecks[i] != null)
							{
								if (GeneratedDecks[i].GeneratedDeck_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "GeneratedDecks[" + i + "]", StaticID  = GeneratedDecks[i].GeneratedDeck_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(GeneratedDecks[i].GetHashCode()))
								{
									fs.ObjSet.Add(GeneratedDecks[i].GetHashCode());
									GeneratedDecks[i].Save(fs, "GeneratedDecks["+i+"]", "", ((uint)GeneratedDecks[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "GeneratedDecks[" + i + "]", Hash = ((uint)GeneratedDecks[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "GeneratedDecks[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "GeneratedDecks", FieldID = "05DFFFC5EC014211"});
				}
			// RandomTokens uses RandomToken_ObjectID. A token whose GetHashCode returns
			// int.MinValue is recorded in fs.ObjSet as -2147483648 but written as the text
			// "2147483648", since only the string form is cast to uint.
			if (RandomTokens != null)
				{
					fs.Write(new FSItem('O') {Name = "RandomTokens", FieldID = "5E18A25A82012072", ListType= "List", FieldType="Class", ClassID="5718A23083011CB8", Hash = ((uint)RandomTokens.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = RandomTokens.Count.ToString()});
					for (int i = 0; i < RandomTokens.Count; i++)
						{
						if (RandomTokens[i] != null)
							{
								if (RandomTokens[i].RandomToken_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "RandomTokens[" + i + "]", StaticID  = RandomTokens[i].RandomToken_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(RandomTokens[i].GetHashCode()))
								{
									fs.ObjSet.Add(RandomTokens[i].GetHashCode());
									RandomTokens[i].Save(fs, "RandomTokens["+i+"]", "", ((uint)RandomTokens[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "RandomTokens[" + i + "]", Hash = ((uint)RandomTokens[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "RandomTokens[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "RandomTokens", FieldID = "5E18A25A82012072"});
				}
			// GroupTokens decides static entries through TokenGroup_ObjectID, whose word order
			// differs from the list name. A null element here, as everywhere, writes Value "null"
			// and leaves fs.ObjSet untouched.
			if (GroupTokens != null)
				{
					fs.Write(new FSItem('O') {Name = "GroupTokens", FieldID = "6F3462425B0153B7", ListType= "List", FieldType="Class", ClassID="573461B2C20141F6", Hash = ((uint)GroupTokens.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = GroupTokens.Count.ToString()});
					for (int i = 0; i < GroupTokens.Count; i++)
						{
						if (GroupTokens[i] != null)
							{
								if (GroupTokens[i].TokenGroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "GroupTokens[" + i + "]", StaticID  = GroupTokens[i].TokenGroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(GroupTokens[i].GetHashCode()))
								{
									fs.ObjSet.Add(GroupTokens[i].GetHashCode());
									GroupTokens[i].Save(fs, "GroupTokens["+i+"]", "", ((uint)GroupTokens[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "GroupTokens[" + i + "]", Hash = ((uint)GroupTokens[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "GroupTokens[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "GroupTokens", FieldID = "6F3462425B0153B7"});
				}
			// ComboSpells checks ComboSpellType_ObjectID. Its ClassID differs from the one shared
			// by ElementSpells and EnemySpells, so combo spells are described under their own type
			// string on the header.
			if (ComboSpells != null)
				{
					fs.Write(new FSItem('O') {Name = "ComboSpells", FieldID = "1F27618FA2033DED", ListType= "List", FieldType="Class", ClassID="2F27615B5C033968", Hash = ((uint)ComboSpells.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ComboSpells.Count.ToString()});
					for (int i = 0; i < ComboSpells.Count; i++)
						{
						if (ComboSpells[i] != null)
							{
								if (ComboSpells[i].ComboSpellType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ComboSpells[" + i + "]", StaticID  = ComboSpells[i].ComboSpellType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ComboSpells[i].GetHashCode()))
								{
									fs.ObjSet.Add(ComboSpells[i].GetHashCode());
									ComboSpells[i].Save(fs, "ComboSpells["+i+"]", "", ((uint)ComboSpells[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ComboSpells[" + i + "]", Hash = ((uint)ComboSpells[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ComboSpells[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ComboSpells", FieldID = "1F27618FA2033DED"});
				}
			// TravelMagic tests TravelMagicType_ObjectID. With two items, both nonzero, the block
			// writes a header, Count "2", two StaticID 'P' items and the closer, and it neither
			// reads nor changes fs.ObjSet.
			if (TravelMagic != null)
				{
					fs.Write(new FSItem('O') {Name = "TravelMagic", FieldID = "3531E71EA40181DA", ListType= "List", FieldType="Class", ClassID="1D31E336C1017D3C", Hash = ((uint)TravelMagic.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = TravelMagic.Count.ToString()});
					for (int i = 0; i < TravelMagic.Count; i++)
						{
						if (TravelMagic[i] != null)
							{
								if (TravelMagic[i].TravelMagicType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "TravelMagic[" + i + "]", StaticID  = TravelMagic[i].TravelMagicType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(TravelMagic[i].GetHashCode()))
								{
									fs.ObjSet.Add(TravelMagic[i].GetHashCode());
									TravelMagic[i].Save(fs, "TravelMagic["+i+"]", "", ((uint)TravelMagic[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "TravelMagic[" + i + "]", Hash = ((uint)TravelMagic[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "TravelMagic[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "TravelMagic", FieldID = "3531E71EA40181DA"});
				}
			// ChaosMagic checks ChaosMagic_ObjectID, a property with the same stem as the list
			// name. A zero-id element that was already saved in full by any earlier list in this
			// method appears here as a Hash-only entry.
			if (ChaosMagic != null)
				{
					fs.Write(new FSItem('O') {Name = "ChaosMagic", FieldID = "07FDB36F5A03238C", ListType= "List", FieldType="Class", ClassID="37FDB348D7031C12", Hash = ((uint)ChaosMagic.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ChaosMagic.Count.ToString()});
					for (int i = 0; i < ChaosMagic.Count; i++)
						{
						if (ChaosMagic[i] != null)
							{
								if (ChaosMagic[i].ChaosMagic_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ChaosMagic[" + i + "]", StaticID  = ChaosMagic[i].ChaosMagic_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ChaosMagic[i].GetHashCode()))
								{
									fs.ObjSet.Add(ChaosMagic[i].GetHashCode());
									ChaosMagic[i].Save(fs, "ChaosMagic["+i+"]", "", ((uint)ChaosMagic[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ChaosMagic[" + i + "]", Hash = ((uint)ChaosMagic[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ChaosMagic[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ChaosMagic", FieldID = "07FDB36F5A03238C"});
				}
			// SpellClasses uses SpellClass_ObjectID. The block sits between ChaosMagic and
			// TokenRuleTypes, and moving it would only change which list gets the full copy of any
			// zero-id object it shares with them.
			if (SpellClasses != null)
				{
					fs.Write(new FSItem('O') {Name = "SpellClasses", FieldID = "590ADFB8F102C8BE", ListType= "List", FieldType="Class", ClassID="0E0ADF8A0102C037", Hash = ((uint)SpellClasses.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = SpellClasses.Count.ToString()});
					for (int i = 0; i < SpellClasses.Count; i++)
						{
						if (SpellClasses[i] != null)
							{
								if (SpellClasses[i].SpellClass_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "SpellClasses[" + i + "]", StaticID  = SpellClasses[i].SpellClass_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(SpellClasses[i].GetHashCode()))
								{
									fs.ObjSet.Add(SpellClasses[i].GetHashCode());
									SpellClasses[i].Save(fs, "SpellClasses["+i+"]", "", ((uint)SpellClasses[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "SpellClasses[" + i + "]", Hash = ((uint)SpellClasses[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "SpellClasses[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "SpellClasses", FieldID = "590ADFB8F102C8BE"});
				}
			// TokenRuleTypes tests TokenRuleType_ObjectID. Its FieldID text is also written on the
			// closing record, and the two must stay identical for the header and closer to pair
			// up.
			if (TokenRuleTypes != null)
				{
					fs.Write(new FSItem('O') {Name = "TokenRuleTypes", FieldID = "7F7CA1CA6E07BEA8", ListType= "List", FieldType="Class", ClassID="3F7CA19E9807B96A", Hash = ((uint)TokenRuleTypes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = TokenRuleTypes.Count.ToString()});
					for (int i = 0; i < TokenRuleTypes.Count; i++)
						{
						if (TokenRuleTypes[i] != null)
							{
								if (TokenRuleTypes[i].TokenRuleType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "TokenRuleTypes[" + i + "]", StaticID  = TokenRuleTypes[i].TokenRuleType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(TokenRuleTypes[i].GetHashCode()))
								{
									fs.ObjSet.Add(TokenRuleTypes[i].GetHashCode());
									TokenRuleTypes[i].Save(fs, "TokenRuleTypes["+i+"]", "", ((uint)TokenRuleTypes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "TokenRuleTypes[" + i + "]", Hash = ((uint)TokenRuleTypes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "TokenRuleTypes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "TokenRuleTypes", FieldID = "7F7CA1CA6E07BEA8"});
				}
			// EnemySpells uses SpellType_ObjectID and the same ClassID as ElementSpells. A zero-id
			// spell already written in full under ElementSpells is emitted here only as
			// "EnemySpells[i]" with its hash text.
			if (EnemySpells != null)
				{
					fs.Write(new FSItem('O') {Name = "EnemySpells", FieldID = "5F80F60278069ECD", ListType= "List", FieldType="Class", ClassID="657FA9B4B7060A5C", Hash = ((uint)EnemySpells.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = EnemySpells.Count.ToString()});
					for (int i = 0; i < EnemySpells.Count; i++)
						{
						if (EnemySpells[i] != null)
							{
								if (EnemySpells[i].SpellType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "EnemySpells[" + i + "]", StaticID  = EnemySpells[i].SpellType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(EnemySpells[i].GetHashCode()))
								{
									fs.ObjSet.Add(EnemySpells[i].GetHashCode());
									// The full save of an enemy spell receives the name
									// "EnemySpells[i]" even when the same object type appears in
									// ElementSpells. The name reflects the list position, not the
									// spell itself.
									EnemySpells[i].Save(fs, "EnemySpells["+i+"]", "", ((uint)EnemySpells[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "EnemySpells[" + i + "]", Hash = ((uint)EnemySpells[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "EnemySpells[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "EnemySpells", FieldID = "5F80F60278069ECD"});
				}
			// EnviromentalEffects, spelled as in its field name, checks
			// EnviromentalEffectType_ObjectID. The header Name and the 'E' Name are both taken
			// from the same literal text, so a rename must change both.
			if (EnviromentalEffects != null)
				{
					fs.Write(new FSItem('O') {Name = "EnviromentalEffects", FieldID = "4D8613DD7207D448", ListType= "List", FieldType="Class", ClassID="3D860A2B2D077EE0", Hash = ((uint)EnviromentalEffects.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = EnviromentalEffects.Count.ToString()});
					for (int i = 0; i < EnviromentalEffects.Count; i++)
						{
						if (EnviromentalEffects[i] != null)
							{
								if (EnviromentalEffects[i].EnviromentalEffectType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "EnviromentalEffects[" + i + "]", StaticID  = EnviromentalEffects[i].EnviromentalEffectType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(EnviromentalEffects[i].GetHashCode()))
								{
									fs.ObjSet.Add(EnviromentalEffects[i].GetHashCode());
									EnviromentalEffects[i].Save(fs, "EnviromentalEffects["+i+"]", "", ((uint)EnviromentalEffects[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "EnviromentalEffects[" + i + "]", Hash = ((uint)EnviromentalEffects[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "EnviromentalEffects[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "EnviromentalEffects", FieldID = "4D8613DD7207D448"});
				}
			// EnvironmentConditions is spelled differently from its element property,
			// EnviromentalConditionType_ObjectID. That property alone decides whether an element
			// becomes a StaticID entry.
			if (EnvironmentConditions != null)
				{
					fs.Write(new FSItem('O') {Name = "EnvironmentConditions", FieldID = "1D9899619F019B34", ListType= "List", FieldType="Class", ClassID="3D9896D269018FE1", Hash = ((uint)EnvironmentConditions.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = EnvironmentConditions.Count.ToString()});
					for (int i = 0; i < EnvironmentConditions.Count; i++)
						{
						if (EnvironmentConditions[i] != null)
							{
								if (EnvironmentConditions[i].EnviromentalConditionType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "EnvironmentConditions[" + i + "]", StaticID  = EnvironmentConditions[i].EnviromentalConditionType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(EnvironmentConditions[i].GetHashCode()))
								{
									fs.ObjSet.Add(EnvironmentConditions[i].GetHashCode());
									EnvironmentConditions[i].Save(fs, "EnvironmentConditions["+i+"]", "", ((uint)EnvironmentConditions[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "EnvironmentConditions[" + i + "]", Hash = ((uint)EnvironmentConditions[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "EnvironmentConditions[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "EnvironmentConditions", FieldID = "1D9899619F019B34"});
				}
			// RandomEE tests RandomEnviromentalEffect_ObjectID. With one element, a zero id and an
			// unseen hash, the block writes a header, Count "1", the element's nested records
			// under "RandomEE[0]", and the closer.
			if (RandomEE != null)
				{
					fs.Write(new FSItem('O') {Name = "RandomEE", FieldID = "77346437A3014618", ListType= "List", FieldType="Class", ClassID="663463B07001411C", Hash = ((uint)RandomEE.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = RandomEE.Count.ToString()});
					for (int i = 0; i < RandomEE.Count; i++)
						{
						if (RandomEE[i] != null)
							{
								if (RandomEE[i].RandomEnviromentalEffect_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "RandomEE[" + i + "]", StaticID  = RandomEE[i].RandomEnviromentalEffect_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(RandomEE[i].GetHashCode()))
								{
									fs.ObjSet.Add(RandomEE[i].GetHashCode());
									RandomEE[i].Save(fs, "RandomEE["+i+"]", "", ((uint)RandomEE[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "RandomEE[" + i + "]", Hash = ((uint)RandomEE[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "RandomEE[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "RandomEE", FieldID = "77346437A3014618"});
				}
			// EncounterEntities uses EncounterEntityType_ObjectID. Entries after a nested Save
			// continue at the next index, so the nested records of "EncounterEntities[0]" come
			// before any record for index 1.
			if (EncounterEntities != null)
				{
					fs.Write(new FSItem('O') {Name = "EncounterEntities", FieldID = "4580F0EC58066770", ListType= "List", FieldType="Class", ClassID="6F80CEED00063D97", Hash = ((uint)EncounterEntities.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = EncounterEntities.Count.ToString()});
					for (int i = 0; i < EncounterEntities.Count; i++)
						{
						if (EncounterEntities[i] != null)
							{
								if (EncounterEntities[i].EncounterEntityType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "EncounterEntities[" + i + "]", StaticID  = EncounterEntities[i].EncounterEntityType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(EncounterEntities[i].GetHashCode()))
								{
									fs.ObjSet.Add(EncounterEntities[i].GetHashCode());
									EncounterEntities[i].Save(fs, "EncounterEntities["+i+"]", "", ((uint)EncounterEntities[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "EncounterEntities[" + i + "]", Hash = ((uint)EncounterEntities[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "EncounterEntities[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "EncounterEntities", FieldID = "4580F0EC58066770"});
				}
			// EncounterRolls checks EncounterRoll_ObjectID. A roll object referenced from inside
			// an already-saved encounter entity, if that nested Save recorded its hash in
			// fs.ObjSet, is written here as a Hash reference.
			if (EncounterRolls != null)
				{
					fs.Write(new FSItem('O') {Name = "EncounterRolls", FieldID = "35DAB2C7B5010989", ListType= "List", FieldType="Class", ClassID="5DDAA9D394010552", Hash = ((uint)EncounterRolls.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = EncounterRolls.Count.ToString()});
					for (int i = 0; i < EncounterRolls.Count; i++)
						{
						if (EncounterRolls[i] != null)
							{
								if (EncounterRolls[i].EncounterRoll_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "EncounterRolls[" + i + "]", StaticID  = EncounterRolls[i].EncounterRoll_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(EncounterRolls[i].GetHashCode()))
								{
									fs.ObjSet.Add(EncounterRolls[i].GetHashCode());
									EncounterRolls[i].Save(fs, "EncounterRolls["+i+"]", "", ((uint)EncounterRolls[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "EncounterRolls[" + i + "]", Hash = ((uint)EncounterRolls[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "EncounterRolls[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "EncounterRolls", FieldID = "35DAB2C7B5010989"});
				}
			// DeathTypes tests DeathType_ObjectID. The header Hash is the list's hash code rather
			// than any element's, so two GameData saves of the same list object print the same
			// header hash.
			if (DeathTypes != null)
				{
					fs.Write(new FSItem('O') {Name = "DeathTypes", FieldID = "471472DB1C01122F", ListType= "List", FieldType="Class", ClassID="271472C982011066", Hash = ((uint)DeathTypes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = DeathTypes.Count.ToString()});
					for (int i = 0; i < DeathTypes.Count; i++)
						{
						if (DeathTypes[i] != null)
							{
								if (DeathTypes[i].DeathType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "DeathTypes[" + i + "]", StaticID  = DeathTypes[i].DeathType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(DeathTypes[i].GetHashCode()))
								{
									fs.ObjSet.Add(DeathTypes[i].GetHashCode());
									DeathTypes[i].Save(fs, "DeathTypes["+i+"]", "", ((uint)DeathTypes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "DeathTypes[" + i + "]", Hash = ((uint)DeathTypes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "DeathTypes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "DeathTypes", FieldID = "471472DB1C01122F"});
				}
			// LocationEntities uses LocationEntityType_ObjectID. The list contents are walked by
			// index only, so the output order follows the list's own order with no sorting.
			if (LocationEntities != null)
				{
					fs.Write(new FSItem('O') {Name = "LocationEntities", FieldID = "07FC86960B034624", ListType= "List", FieldType="Class", ClassID="67FC8600DC034183", Hash = ((uint)LocationEntities.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = LocationEntities.Count.ToString()});
					for (int i = 0; i < LocationEntities.Count; i++)
						{
						if (LocationEntities[i] != null)
							{
								if (LocationEntities[i].LocationEntityType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "LocationEntities[" + i + "]", StaticID  = LocationEntities[i].LocationEntityType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(LocationEntities[i].GetHashCode()))
								{
									fs.ObjSet.Add(LocationEntities[i].GetHashCode());
									LocationEntities[i].Save(fs, "LocationEntities["+i+"]", "", ((uint)LocationEntities[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "LocationEntities[" + i + "]", Hash = ((uint)LocationEntities[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "LocationEntities[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "LocationEntities", FieldID = "07FC86960B034624"});
				}
			// LocationTypes checks clLocationType_ObjectID, and its header ClassID text is the
			// same as that of DecorationLocations further down. A zero-id location object in both
			// lists is saved in full here and referenced there.
			if (LocationTypes != null)
				{
					fs.Write(new FSItem('O') {Name = "LocationTypes", FieldID = "63025A2CF5B0406B", ListType= "List", FieldType="Class", ClassID="698232FE4B383F9F", Hash = ((uint)LocationTypes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = LocationTypes.Count.ToString()});
					for (int i = 0; i < LocationTypes.Count; i++)
						{
						if (LocationTypes[i] != null)
							{
								if (LocationTypes[i].clLocationType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "LocationTypes[" + i + "]", StaticID  = LocationTypes[i].clLocationType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(LocationTypes[i].GetHashCode()))
								{
									fs.ObjSet.Add(LocationTypes[i].GetHashCode());
									LocationTypes[i].Save(fs, "LocationTypes["+i+"]", "", ((uint)LocationTypes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "LocationTypes[" + i + "]", Hash = ((uint)LocationTypes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "LocationTypes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "LocationTypes", FieldID = "63025A2CF5B0406B"});
				}
			// Dwellings tests DwellingType_ObjectID. A dwelling with id 5 appearing at indexes 0
			// and 2 gives two StaticID "5" entries, because the StaticID branch does not record
			// anything in fs.ObjSet.
			if (Dwellings != null)
				{
					fs.Write(new FSItem('O') {Name = "Dwellings", FieldID = "4FD3E7D095010FA2", ListType= "List", FieldType="Class", ClassID="5DD3E7A601010BA8", Hash = ((uint)Dwellings.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Dwellings.Count.ToString()});
					for (int i = 0; i < Dwellings.Count; i++)
						{
						if (Dwellings[i] != null)
							{
								if (Dwellings[i].DwellingType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Dwellings[" + i + "]", StaticID  = Dwellings[i].DwellingType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Dwellings[i].GetHashCode()))
								{
									fs.ObjSet.Add(Dwellings[i].GetHashCode());
									Dwellings[i].Save(fs, "Dwellings["+i+"]", "", ((uint)Dwellings[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Dwellings[" + i + "]", Hash = ((uint)Dwellings[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Dwellings[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Dwellings", FieldID = "4FD3E7D095010FA2"});
				}
			// InterestPointTypes uses InterestPointType_ObjectID. As with every list, an element
			// that throws inside its own Save leaves the header unclosed, because there is no
			// try/finally around the loop.
			if (InterestPointTypes != null)
				{
					fs.Write(new FSItem('O') {Name = "InterestPointTypes", FieldID = "6E35A5A1D30372E8", ListType= "List", FieldType="Class", ClassID="2E2DCCC319025DE2", Hash = ((uint)InterestPointTypes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = InterestPointTypes.Count.ToString()});
					for (int i = 0; i < InterestPointTypes.Count; i++)
						{
						if (InterestPointTypes[i] != null)
							{
								if (InterestPointTypes[i].InterestPointType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "InterestPointTypes[" + i + "]", StaticID  = InterestPointTypes[i].InterestPointType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(InterestPointTypes[i].GetHashCode()))
								{
									fs.ObjSet.Add(InterestPointTypes[i].GetHashCode());
									InterestPointTypes[i].Save(fs, "InterestPointTypes["+i+"]", "", ((uint)InterestPointTypes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "InterestPointTypes[" + i + "]", Hash = ((uint)InterestPointTypes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "InterestPointTypes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "InterestPointTypes", FieldID = "6E35A5A1D30372E8"});
				}
			// DecorationLocations checks clLocationType_ObjectID, the same property and ClassID as
			// LocationTypes. Its header still has its own FieldID, so the two lists stay apart in
			// the output even though their elements share a type.
			if (DecorationLocations != null)
				{
					fs.Write(new FSItem('O') {Name = "DecorationLocations", FieldID = "6FFEDA91120508B5", ListType= "List", FieldType="Class", ClassID="698232FE4B383F9F", Hash = ((uint)DecorationLocations.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = DecorationLocations.Count.ToString()});
					for (int i = 0; i < DecorationLocations.Count; i++)
						{
						if (DecorationLocations[i] != null)
							{
								if (DecorationLocations[i].clLocationType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "DecorationLocations[" + i + "]", StaticID  = DecorationLocations[i].clLocationType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(DecorationLocations[i].GetHashCode()))
								{
									fs.ObjSet.Add(DecorationLocations[i].GetHashCode());
									// A decoration location reaches this full Save only if
									// LocationTypes, written earlier, did not already save the
									// same zero-id object.
									DecorationLocations[i].Save(fs, "DecorationLocations["+i+"]", "", ((uint)DecorationLocations[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "DecorationLocations[" + i + "]", Hash = ((uint)DecorationLocations[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "DecorationLocations[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "DecorationLocations", FieldID = "6FFEDA91120508B5"});
				}
			// AdventureDistribution decides static entries by RandomLocation_ObjectID. An element
			// whose id is 0 and whose hash is new is saved in full as "AdventureDistribution[i]".
			if (AdventureDistribution != null)
				{
					fs.Write(new FSItem('O') {Name = "AdventureDistribution", FieldID = "2FB3DA021303C9E7", ListType= "List", FieldType="Class", ClassID="5FB3D6A04203279B", Hash = ((uint)AdventureDistribution.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = AdventureDistribution.Count.ToString()});
					for (int i = 0; i < AdventureDistribution.Count; i++)
						{
						if (AdventureDistribution[i] != null)
							{
								if (AdventureDistribution[i].RandomLocation_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "AdventureDistribution[" + i + "]", StaticID  = AdventureDistribution[i].RandomLocation_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(AdventureDistribution[i].GetHashCode()))
								{
									fs.ObjSet.Add(AdventureDistribution[i].GetHashCode());
									AdventureDistribution[i].Save(fs, "AdventureDistribution["+i+"]", "", ((uint)AdventureDistribution[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "AdventureDistribution[" + i + "]", Hash = ((uint)AdventureDistribution[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "AdventureDistribution[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "AdventureDistribution", FieldID = "2FB3DA021303C9E7"});
				}
			// AdventureTypes tests MoralStoryType_ObjectID, a name unrelated to the list's. That
			// property must be the one set when an adventure type is meant to be written by id
			// only.
			if (AdventureTypes != null)
				{
					fs.Write(new FSItem('O') {Name = "AdventureTypes", FieldID = "0F3AE38E7702270B", ListType= "List", FieldType="Class", ClassID="763ADF187501E50F", Hash = ((uint)AdventureTypes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = AdventureTypes.Count.ToString()});
					for (int i = 0; i < AdventureTypes.Count; i++)
						{
						if (AdventureTypes[i] != null)
							{
								if (AdventureTypes[i].MoralStoryType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "AdventureTypes[" + i + "]", StaticID  = AdventureTypes[i].MoralStoryType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(AdventureTypes[i].GetHashCode()))
								{
									fs.ObjSet.Add(AdventureTypes[i].GetHashCode());
									AdventureTypes[i].Save(fs, "AdventureTypes["+i+"]", "", ((uint)AdventureTypes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "AdventureTypes[" + i + "]", Hash = ((uint)AdventureTypes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "AdventureTypes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "AdventureTypes", FieldID = "0F3AE38E7702270B"});
				}
			// LocationGroups uses clLocationGroup_ObjectID. A null group at index 0 and a saved
			// group at index 1 produce a "LocationGroups[0]" entry with Value "null", then the
			// nested records for "LocationGroups[1]".
			if (LocationGroups != null)
				{
					fs.Write(new FSItem('O') {Name = "LocationGroups", FieldID = "1DC9397A8C089B2D", ListType= "List", FieldType="Class", ClassID="0FC938FB4C08938F", Hash = ((uint)LocationGroups.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = LocationGroups.Count.ToString()});
					for (int i = 0; i < LocationGroups.Count; i++)
						{
						if (LocationGroups[i] != null)
							{
								if (LocationGroups[i].clLocationGroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "LocationGroups[" + i + "]", StaticID  = LocationGroups[i].clLocationGroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(LocationGroups[i].GetHashCode()))
								{
									fs.ObjSet.Add(LocationGroups[i].GetHashCode());
									LocationGroups[i].Save(fs, "LocationGroups["+i+"]", "", ((uint)LocationGroups[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "LocationGroups[" + i + "]", Hash = ((uint)LocationGroups[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "LocationGroups[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "LocationGroups", FieldID = "1DC9397A8C089B2D"});
				}
			// Creatures checks CreatureType_ObjectID. Creatures come after the location lists, so
			// a zero-id creature already saved inside one of those lists' nested records, if that
			// Save recorded it, appears here by hash.
			if (Creatures != null)
				{
					fs.Write(new FSItem('O') {Name = "Creatures", FieldID = "04428664B6CC1525", ListType= "List", FieldType="Class", ClassID="124284C64C3CFB62", Hash = ((uint)Creatures.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Creatures.Count.ToString()});
					for (int i = 0; i < Creatures.Count; i++)
						{
						if (Creatures[i] != null)
							{
								if (Creatures[i].CreatureType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Creatures[" + i + "]", StaticID  = Creatures[i].CreatureType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Creatures[i].GetHashCode()))
								{
									fs.ObjSet.Add(Creatures[i].GetHashCode());
									Creatures[i].Save(fs, "Creatures["+i+"]", "", ((uint)Creatures[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Creatures[" + i + "]", Hash = ((uint)Creatures[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Creatures[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Creatures", FieldID = "04428664B6CC1525"});
				}
			// CreatureSpawnParties tests ComplexSpawnRuleList_ObjectID. The StaticID text is that
			// id's ToString output, so an id of 30 is written as "30".
			if (CreatureSpawnParties != null)
				{
					fs.Write(new FSItem('O') {Name = "CreatureSpawnParties", FieldID = "0FCD4D75B20B9154", ListType= "List", FieldType="Class", ClassID="6ECD4B83EB0B61BA", Hash = ((uint)CreatureSpawnParties.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = CreatureSpawnParties.Count.ToString()});
					for (int i = 0; i < CreatureSpawnParties.Count; i++)
						{
						if (CreatureSpawnParties[i] != null)
							{
								if (CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "CreatureSpawnParties[" + i + "]", StaticID  = CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(CreatureSpawnParties[i].GetHashCode()))
								{
									fs.ObjSet.Add(CreatureSpawnParties[i].GetHashCode());
									CreatureSpawnParties[i].Save(fs, "CreatureSpawnParties["+i+"]", "", ((uint)CreatureSpawnParties[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "CreatureSpawnParties[" + i + "]", Hash = ((uint)CreatureSpawnParties[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "CreatureSpawnParties[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "CreatureSpawnParties", FieldID = "0FCD4D75B20B9154"});
				}
			// SpawnRuleLists uses SpawnRuleList_ObjectID. Although CreatureSpawnParties elements
			// check a ComplexSpawnRuleList id, the two lists are independent here, each with its
			// own header, FieldID and ClassID.
			if (SpawnRuleLists != null)
				{
					fs.Write(new FSItem('O') {Name = "SpawnRuleLists", FieldID = "77CFE23A30020392", ListType= "List", FieldType="Class", ClassID="7ECFE8BFAD0217FA", Hash = ((uint)SpawnRuleLists.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = SpawnRuleLists.Count.ToString()});
					for (int i = 0; i < SpawnRuleLists.Count; i++)
						{
						if (SpawnRuleLists[i] != null)
							{
								if (SpawnRuleLists[i].SpawnRuleList_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "SpawnRuleLists[" + i + "]", StaticID  = SpawnRuleLists[i].SpawnRuleList_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(SpawnRuleLists[i].GetHashCode()))
								{
									fs.ObjSet.Add(SpawnRuleLists[i].GetHashCode());
									SpawnRuleLists[i].Save(fs, "SpawnRuleLists["+i+"]", "", ((uint)SpawnRuleLists[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "SpawnRuleLists[" + i + "]", Hash = ((uint)SpawnRuleLists[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "SpawnRuleLists[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "SpawnRuleLists", FieldID = "77CFE23A30020392"});
				}
			// CreatureFamilies checks CreatureFamily_ObjectID. A family reached first through the
			// nested Save of a creature above would, if recorded in fs.ObjSet there, be written
			// here only as a reference.
			if (CreatureFamilies != null)
				{
					fs.Write(new FSItem('O') {Name = "CreatureFamilies", FieldID = "2DE02568B902BACE", ListType= "List", FieldType="Class", ClassID="4FE02545A702B8C0", Hash = ((uint)CreatureFamilies.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = CreatureFamilies.Count.ToString()});
					for (int i = 0; i < CreatureFamilies.Count; i++)
						{
						if (CreatureFamilies[i] != null)
							{
								if (CreatureFamilies[i].CreatureFamily_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "CreatureFamilies[" + i + "]", StaticID  = CreatureFamilies[i].CreatureFamily_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(CreatureFamilies[i].GetHashCode()))
								{
									fs.ObjSet.Add(CreatureFamilies[i].GetHashCode());
									CreatureFamilies[i].Save(fs, "CreatureFamilies["+i+"]", "", ((uint)CreatureFamilies[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "CreatureFamilies[" + i + "]", Hash = ((uint)CreatureFamilies[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "CreatureFamilies[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "CreatureFamilies", FieldID = "2DE02568B902BACE"});
				}
			// CreatureRealms tests CreatureRealm_ObjectID. With Count "0", the loop body never
			// runs, and the header is followed directly by its closer.
			if (CreatureRealms != null)
				{
					fs.Write(new FSItem('O') {Name = "CreatureRealms", FieldID = "4DCD558A7A01C549", ListType= "List", FieldType="Class", ClassID="07CD4B8E0701C3D3", Hash = ((uint)CreatureRealms.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = CreatureRealms.Count.ToString()});
					for (int i = 0; i < CreatureRealms.Count; i++)
						{
						if (CreatureRealms[i] != null)
							{
								if (CreatureRealms[i].CreatureRealm_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "CreatureRealms[" + i + "]", StaticID  = CreatureRealms[i].CreatureRealm_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(CreatureRealms[i].GetHashCode()))
								{
									fs.ObjSet.Add(CreatureRealms[i].GetHashCode());
									CreatureRealms[i].Save(fs, "CreatureRealms["+i+"]", "", ((uint)CreatureRealms[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "CreatureRealms[" + i + "]", Hash = ((uint)CreatureRealms[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "CreatureRealms[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "CreatureRealms", FieldID = "4DCD558A7A01C549"});
				}
			// CampaignMaps uses CampaignMap_ObjectID. The list's hash text on the header is
			// computed separately from those of its elements, and a map's hash and its list's hash
			// are unrelated values.
			if (CampaignMaps != null)
				{
					fs.Write(new FSItem('O') {Name = "CampaignMaps", FieldID = "3729DF574F02591D", ListType= "List", FieldType="Class", ClassID="2E29DF12740250A6", Hash = ((uint)CampaignMaps.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = CampaignMaps.Count.ToString()});
					for (int i = 0; i < CampaignMaps.Count; i++)
						{
						if (CampaignMaps[i] != null)
							{
								if (CampaignMaps[i].CampaignMap_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "CampaignMaps[" + i + "]", StaticID  = CampaignMaps[i].CampaignMap_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(CampaignMaps[i].GetHashCode()))
								{
									fs.ObjSet.Add(CampaignMaps[i].GetHashCode());
									CampaignMaps[i].Save(fs, "CampaignMaps["+i+"]", "", ((uint)CampaignMaps[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "CampaignMaps[" + i + "]", Hash = ((uint)CampaignMaps[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "CampaignMaps[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "CampaignMaps", FieldID = "3729DF574F02591D"});
				}
			// CampaignLoreObjects decides static entries by CampaignLore_ObjectID, which is
			// shorter than the list name. The indexed names still use the full list name, for
			// example "CampaignLoreObjects[3]".
			if (CampaignLoreObjects != null)
				{
					fs.Write(new FSItem('O') {Name = "CampaignLoreObjects", FieldID = "0F3B006DD3020301", ListType= "List", FieldType="Class", ClassID="073B004FA901E8FE", Hash = ((uint)CampaignLoreObjects.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = CampaignLoreObjects.Count.ToString()});
					for (int i = 0; i < CampaignLoreObjects.Count; i++)
						{
						if (CampaignLoreObjects[i] != null)
							{
								if (CampaignLoreObjects[i].CampaignLore_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "CampaignLoreObjects[" + i + "]", StaticID  = CampaignLoreObjects[i].CampaignLore_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(CampaignLoreObjects[i].GetHashCode()))
								{
									fs.ObjSet.Add(CampaignLoreObjects[i].GetHashCode());
									CampaignLoreObjects[i].Save(fs, "CampaignLoreObjects["+i+"]", "", ((uint)CampaignLoreObjects[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "CampaignLoreObjects[" + i + "]", Hash = ((uint)CampaignLoreObjects[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "CampaignLoreObjects[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "CampaignLoreObjects", FieldID = "0F3B006DD3020301"});
				}
			// HexEffects checks HexEffectType_ObjectID. The block writes only through fs.Write and
			// fs.ObjSet, and it reads the list without modifying it.
			if (HexEffects != null)
				{
					fs.Write(new FSItem('O') {Name = "HexEffects", FieldID = "772082EA23011D17", ListType= "List", FieldType="Class", ClassID="5F2082B67601187F", Hash = ((uint)HexEffects.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = HexEffects.Count.ToString()});
					for (int i = 0; i < HexEffects.Count; i++)
						{
						if (HexEffects[i] != null)
							{
								if (HexEffects[i].HexEffectType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "HexEffects[" + i + "]", StaticID  = HexEffects[i].HexEffectType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(HexEffects[i].GetHashCode()))
								{
									fs.ObjSet.Add(HexEffects[i].GetHashCode());
									HexEffects[i].Save(fs, "HexEffects["+i+"]", "", ((uint)HexEffects[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "HexEffects[" + i + "]", Hash = ((uint)HexEffects[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "HexEffects[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "HexEffects", FieldID = "772082EA23011D17"});
				}
			// Areas tests AreaType_ObjectID. An area whose id is nonzero is fully described by
			// that id in the output, so its other field values are not preserved by this method.
			if (Areas != null)
				{
					fs.Write(new FSItem('O') {Name = "Areas", FieldID = "6768563FE4057086", ListType= "List", FieldType="Class", ClassID="3B679C97420CFDD3", Hash = ((uint)Areas.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Areas.Count.ToString()});
					for (int i = 0; i < Areas.Count; i++)
						{
						if (Areas[i] != null)
							{
								if (Areas[i].AreaType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Areas[" + i + "]", StaticID  = Areas[i].AreaType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Areas[i].GetHashCode()))
								{
									fs.ObjSet.Add(Areas[i].GetHashCode());
									Areas[i].Save(fs, "Areas["+i+"]", "", ((uint)Areas[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Areas[" + i + "]", Hash = ((uint)Areas[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Areas[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Areas", FieldID = "6768563FE4057086"});
				}
			// Dangers uses DangerType_ObjectID. Two null entries in a row produce two separate
			// "null" entries, named "Dangers[i]" and "Dangers[i+1]".
			if (Dangers != null)
				{
					fs.Write(new FSItem('O') {Name = "Dangers", FieldID = "6F686554A705739A", ListType= "List", FieldType="Class", ClassID="6B660B734E061114", Hash = ((uint)Dangers.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Dangers.Count.ToString()});
					for (int i = 0; i < Dangers.Count; i++)
						{
						if (Dangers[i] != null)
							{
								if (Dangers[i].DangerType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Dangers[" + i + "]", StaticID  = Dangers[i].DangerType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Dangers[i].GetHashCode()))
								{
									fs.ObjSet.Add(Dangers[i].GetHashCode());
									Dangers[i].Save(fs, "Dangers["+i+"]", "", ((uint)Dangers[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Dangers[" + i + "]", Hash = ((uint)Dangers[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Dangers[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Dangers", FieldID = "6F686554A705739A"});
				}
			// Biomes checks clBiomeType_ObjectID. Its header FieldID text starts a new pairing,
			// independent of the area and danger headers written just before.
			if (Biomes != null)
				{
					fs.Write(new FSItem('O') {Name = "Biomes", FieldID = "0A02866585145DEB", ListType= "List", FieldType="Class", ClassID="6E8284C56B024469", Hash = ((uint)Biomes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Biomes.Count.ToString()});
					for (int i = 0; i < Biomes.Count; i++)
						{
						if (Biomes[i] != null)
							{
								if (Biomes[i].clBiomeType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Biomes[" + i + "]", StaticID  = Biomes[i].clBiomeType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
								{
									fs.ObjSet.Add(Biomes[i].GetHashCode());
									Biomes[i].Save(fs, "Biomes["+i+"]", "", ((uint)Biomes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Biomes[" + i + "]", Hash = ((uint)Biomes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Biomes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Biomes", FieldID = "0A02866585145DEB"});
				}
			// Seasons tests Season_ObjectID. For a three-item list with ids 1, 0 and 0, where the
			// last two are the same object, the output holds StaticID "1", one full Save for
			// "Seasons[1]", and a Hash-only "Seasons[2]".
			if (Seasons != null)
				{
					fs.Write(new FSItem('O') {Name = "Seasons", FieldID = "1E31A7C660019F55", ListType= "List", FieldType="Class", ClassID="7731A74E2B019D7F", Hash = ((uint)Seasons.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Seasons.Count.ToString()});
					for (int i = 0; i < Seasons.Count; i++)
						{
						if (Seasons[i] != null)
							{
								if (Seasons[i].Season_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Seasons[" + i + "]", StaticID  = Seasons[i].Season_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Seasons[i].GetHashCode()))
								{
									fs.ObjSet.Add(Seasons[i].GetHashCode());
									Seasons[i].Save(fs, "Seasons["+i+"]", "", ((uint)Seasons[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Seasons[" + i + "]", Hash = ((uint)Seasons[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Seasons[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Seasons", FieldID = "1E31A7C660019F55"});
				}
			// MapTriggers uses MapTriggerType_ObjectID. A trigger saved in full records its hash
			// first, so a trigger list that refers back to itself through its fields meets its own
			// hash during the nested Save.
			if (MapTriggers != null)
				{
					fs.Write(new FSItem('O') {Name = "MapTriggers", FieldID = "1944F0788502893F", ListType= "List", FieldType="Class", ClassID="7E44F032DA031A2B", Hash = ((uint)MapTriggers.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = MapTriggers.Count.ToString()});
					for (int i = 0; i < MapTriggers.Count; i++)
						{
						if (MapTriggers[i] != null)
							{
								if (MapTriggers[i].MapTriggerType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "MapTriggers[" + i + "]", StaticID  = MapTriggers[i].MapTriggerType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(MapTriggers[i].GetHashCode()))
								{
									fs.ObjSet.Add(MapTriggers[i].GetHashCode());
									MapTriggers[i].Save(fs, "MapTriggers["+i+"]", "", ((uint)MapTriggers[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "MapTriggers[" + i + "]", Hash = ((uint)MapTriggers[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "MapTriggers[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "MapTriggers", FieldID = "1944F0788502893F"});
				}
			// MapModifications checks MapModification_ObjectID. Like MapTriggers, it writes
			// elements in list order, and the Count on its header covers nulls as well as real
			// entries.
			if (MapModifications != null)
				{
					fs.Write(new FSItem('O') {Name = "MapModifications", FieldID = "7B48DE5C76029A62", ListType= "List", FieldType="Class", ClassID="3F48DE3C2E02931B", Hash = ((uint)MapModifications.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = MapModifications.Count.ToString()});
					for (int i = 0; i < MapModifications.Count; i++)
						{
						if (MapModifications[i] != null)
							{
								if (MapModifications[i].MapModification_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "MapModifications[" + i + "]", StaticID  = MapModifications[i].MapModification_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(MapModifications[i].GetHashCode()))
								{
									fs.ObjSet.Add(MapModifications[i].GetHashCode());
									MapModifications[i].Save(fs, "MapModifications["+i+"]", "", ((uint)MapModifications[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "MapModifications[" + i + "]", Hash = ((uint)MapModifications[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "MapModifications[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "MapModifications", FieldID = "7B48DE5C76029A62"});
				}
			// Cutscenes tests Cutscene_ObjectID. The header Count text is produced by int.ToString
			// on the list count, so a list of 12 cutscenes writes "12".
			if (Cutscenes != null)
				{
					fs.Write(new FSItem('O') {Name = "Cutscenes", FieldID = "695758A65302A99F", ListType= "List", FieldType="Class", ClassID="795758940802A642", Hash = ((uint)Cutscenes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Cutscenes.Count.ToString()});
					for (int i = 0; i < Cutscenes.Count; i++)
						{
						if (Cutscenes[i] != null)
							{
								if (Cutscenes[i].Cutscene_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Cutscenes[" + i + "]", StaticID  = Cutscenes[i].Cutscene_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Cutscenes[i].GetHashCode()))
								{
									fs.ObjSet.Add(Cutscenes[i].GetHashCode());
									Cutscenes[i].Save(fs, "Cutscenes["+i+"]", "", ((uint)Cutscenes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Cutscenes[" + i + "]", Hash = ((uint)Cutscenes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Cutscenes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Cutscenes", FieldID = "695758A65302A99F"});
				}
			// Music uses Music_ObjectID, a property named after the list itself. A zero-id track
			// that is already in fs.ObjSet is written as a reference named "Music[i]".
			if (Music != null)
				{
					fs.Write(new FSItem('O') {Name = "Music", FieldID = "4F5E193B6507F461", ListType= "List", FieldType="Class", ClassID="0F5E18F07D07F113", Hash = ((uint)Music.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Music.Count.ToString()});
					for (int i = 0; i < Music.Count; i++)
						{
						if (Music[i] != null)
							{
								if (Music[i].Music_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Music[" + i + "]", StaticID  = Music[i].Music_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Music[i].GetHashCode()))
								{
									fs.ObjSet.Add(Music[i].GetHashCode());
									Music[i].Save(fs, "Music["+i+"]", "", ((uint)Music[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Music[" + i + "]", Hash = ((uint)Music[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Music[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Music", FieldID = "4F5E193B6507F461"});
				}
			// LootTables checks LootTable_ObjectID. Loot tables are written before the item lists,
			// so a zero-id item saved inside a loot table's nested records, if recorded there, is
			// only referenced under Items.
			if (LootTables != null)
				{
					fs.Write(new FSItem('O') {Name = "LootTables", FieldID = "3D9A31DA5D0727CE", ListType= "List", FieldType="Class", ClassID="2D9A31EAE50727D2", Hash = ((uint)LootTables.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = LootTables.Count.ToString()});
					for (int i = 0; i < LootTables.Count; i++)
						{
						if (LootTables[i] != null)
							{
								if (LootTables[i].LootTable_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "LootTables[" + i + "]", StaticID  = LootTables[i].LootTable_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(LootTables[i].GetHashCode()))
								{
									fs.ObjSet.Add(LootTables[i].GetHashCode());
									LootTables[i].Save(fs, "LootTables["+i+"]", "", ((uint)LootTables[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "LootTables[" + i + "]", Hash = ((uint)LootTables[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "LootTables[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "LootTables", FieldID = "3D9A31DA5D0727CE"});
				}
			// Items tests clItemType_ObjectID. An item with id 0 is saved in full only the first
			// time its hash appears in this save pass.
			if (Items != null)
				{
					fs.Write(new FSItem('O') {Name = "Items", FieldID = "27424E8414923584", ListType= "List", FieldType="Class", ClassID="138232FE1FEE1D1F", Hash = ((uint)Items.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Items.Count.ToString()});
					for (int i = 0; i < Items.Count; i++)
						{
						if (Items[i] != null)
							{
								if (Items[i].clItemType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Items[" + i + "]", StaticID  = Items[i].clItemType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Items[i].GetHashCode()))
								{
									fs.ObjSet.Add(Items[i].GetHashCode());
									Items[i].Save(fs, "Items["+i+"]", "", ((uint)Items[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Items[" + i + "]", Hash = ((uint)Items[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Items[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Items", FieldID = "27424E8414923584"});
				}
			// ItemGroups uses clItemGroup_ObjectID. A group with a nonzero id is written as a
			// single StaticID entry, so the items inside that group are not reached from this
			// block.
			if (ItemGroups != null)
				{
					fs.Write(new FSItem('O') {Name = "ItemGroups", FieldID = "43C24E8482BF59B2", ListType= "List", FieldType="Class", ClassID="5D4232FE6C3EFEBF", Hash = ((uint)ItemGroups.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ItemGroups.Count.ToString()});
					for (int i = 0; i < ItemGroups.Count; i++)
						{
						if (ItemGroups[i] != null)
							{
								if (ItemGroups[i].clItemGroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ItemGroups[" + i + "]", StaticID  = ItemGroups[i].clItemGroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ItemGroups[i].GetHashCode()))
								{
									fs.ObjSet.Add(ItemGroups[i].GetHashCode());
									ItemGroups[i].Save(fs, "ItemGroups["+i+"]", "", ((uint)ItemGroups[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ItemGroups[" + i + "]", Hash = ((uint)ItemGroups[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ItemGroups[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ItemGroups", FieldID = "43C24E8482BF59B2"});
				}
			// Food checks FoodType_ObjectID. The list name is singular, yet entries are indexed
			// the same way, as "Food[0]", "Food[1]" and so on.
			if (Food != null)
				{
					fs.Write(new FSItem('O') {Name = "Food", FieldID = "4FDEA78E9C01FB42", ListType= "List", FieldType="Class", ClassID="6FDEA75A2501E928", Hash = ((uint)Food.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Food.Count.ToString()});
					for (int i = 0; i < Food.Count; i++)
						{
						if (Food[i] != null)
							{
								if (Food[i].FoodType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Food[" + i + "]", StaticID  = Food[i].FoodType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Food[i].GetHashCode()))
								{
									fs.ObjSet.Add(Food[i].GetHashCode());
									Food[i].Save(fs, "Food["+i+"]", "", ((uint)Food[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Food[" + i + "]", Hash = ((uint)Food[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Food[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Food", FieldID = "4FDEA78E9C01FB42"});
				}
			// UniqueCharacters tests CharacterID_ObjectID. A character with that id set to 0 is
			// saved in full, and a later list holding the same object writes only its hash.
			if (UniqueCharacters != null)
				{
					fs.Write(new FSItem('O') {Name = "UniqueCharacters", FieldID = "1C5CCE73040320E7", ListType= "List", FieldType="Class", ClassID="285CCE3FBD031D3C", Hash = ((uint)UniqueCharacters.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = UniqueCharacters.Count.ToString()});
					for (int i = 0; i < UniqueCharacters.Count; i++)
						{
						if (UniqueCharacters[i] != null)
							{
								if (UniqueCharacters[i].CharacterID_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "UniqueCharacters[" + i + "]", StaticID  = UniqueCharacters[i].CharacterID_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(UniqueCharacters[i].GetHashCode()))
								{
									fs.ObjSet.Add(UniqueCharacters[i].GetHashCode());
									UniqueCharacters[i].Save(fs, "UniqueCharacters["+i+"]", "", ((uint)UniqueCharacters[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "UniqueCharacters[" + i + "]", Hash = ((uint)UniqueCharacters[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "UniqueCharacters[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "UniqueCharacters", FieldID = "1C5CCE73040320E7"});
				}
			// FaceSubgroups uses clFaceSubgroup_ObjectID. It is written before FaceParts and
			// FaceGroups, so among these three lists it gets the full copy of any zero-id object
			// they share.
			if (FaceSubgroups != null)
				{
					fs.Write(new FSItem('O') {Name = "FaceSubgroups", FieldID = "01833FD3FE06E2FA", ListType= "List", FieldType="Class", ClassID="1F433FD3EF955C35", Hash = ((uint)FaceSubgroups.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = FaceSubgroups.Count.ToString()});
					for (int i = 0; i < FaceSubgroups.Count; i++)
						{
						if (FaceSubgroups[i] != null)
							{
								if (FaceSubgroups[i].clFaceSubgroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "FaceSubgroups[" + i + "]", StaticID  = FaceSubgroups[i].clFaceSubgroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(FaceSubgroups[i].GetHashCode()))
								{
									fs.ObjSet.Add(FaceSubgroups[i].GetHashCode());
									FaceSubgroups[i].Save(fs, "FaceSubgroups["+i+"]", "", ((uint)FaceSubgroups[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "FaceSubgroups[" + i + "]", Hash = ((uint)FaceSubgroups[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "FaceSubgroups[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "FaceSubgroups", FieldID = "01833FD3FE06E2FA"});
				}
			// FaceParts checks clFacePart_ObjectID. A part already written in full as part of a
			// subgroup, if that nested Save recorded its hash, appears here as a Hash-only entry.
			if (FaceParts != null)
				{
					fs.Write(new FSItem('O') {Name = "FaceParts", FieldID = "6EC329A7A76457A8", ListType= "List", FieldType="Class", ClassID="6A0329A75AA866AE", Hash = ((uint)FaceParts.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = FaceParts.Count.ToString()});
					for (int i = 0; i < FaceParts.Count; i++)
						{
						if (FaceParts[i] != null)
							{
								if (FaceParts[i].clFacePart_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "FaceParts[" + i + "]", StaticID  = FaceParts[i].clFacePart_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(FaceParts[i].GetHashCode()))
								{
									fs.ObjSet.Add(FaceParts[i].GetHashCode());
									FaceParts[i].Save(fs, "FaceParts["+i+"]", "", ((uint)FaceParts[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "FaceParts[" + i + "]", Hash = ((uint)FaceParts[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "FaceParts[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "FaceParts", FieldID = "6EC329A7A76457A8"});
				}
			// FaceGroups tests clFaceGroup_ObjectID. The header FieldID and the closing FieldID
			// are the same literal text, and they differ from the FaceParts pair just before.
			if (FaceGroups != null)
				{
					fs.Write(new FSItem('O') {Name = "FaceGroups", FieldID = "5C4329A787342161", ListType= "List", FieldType="Class", ClassID="358329A76949EB57", Hash = ((uint)FaceGroups.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = FaceGroups.Count.ToString()});
					for (int i = 0; i < FaceGroups.Count; i++)
						{
						if (FaceGroups[i] != null)
							{
								if (FaceGroups[i].clFaceGroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "FaceGroups[" + i + "]", StaticID  = FaceGroups[i].clFaceGroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(FaceGroups[i].GetHashCode()))
								{
									fs.ObjSet.Add(FaceGroups[i].GetHashCode());
									FaceGroups[i].Save(fs, "FaceGroups["+i+"]", "", ((uint)FaceGroups[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "FaceGroups[" + i + "]", Hash = ((uint)FaceGroups[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "FaceGroups[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "FaceGroups", FieldID = "5C4329A787342161"});
				}
			// FaceChanges uses FaceChange_ObjectID. A null face change writes the text "null" as
			// its Value, so an element can never be written as an empty entry.
			if (FaceChanges != null)
				{
					fs.Write(new FSItem('O') {Name = "FaceChanges", FieldID = "2F148A228401C04E", ListType= "List", FieldType="Class", ClassID="27E9192799018592", Hash = ((uint)FaceChanges.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = FaceChanges.Count.ToString()});
					for (int i = 0; i < FaceChanges.Count; i++)
						{
						if (FaceChanges[i] != null)
							{
								if (FaceChanges[i].FaceChange_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "FaceChanges[" + i + "]", StaticID  = FaceChanges[i].FaceChange_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(FaceChanges[i].GetHashCode()))
								{
									fs.ObjSet.Add(FaceChanges[i].GetHashCode());
									FaceChanges[i].Save(fs, "FaceChanges["+i+"]", "", ((uint)FaceChanges[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "FaceChanges[" + i + "]", Hash = ((uint)FaceChanges[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "FaceChanges[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "FaceChanges", FieldID = "2F148A228401C04E"});
				}
			// CharacterNames checks clCharacterName_ObjectID. With two names, one with id 4 and
			// one null, the output holds StaticID "4" for index 0 and Value "null" for index 1.
			if (CharacterNames != null)
				{
					fs.Write(new FSItem('O') {Name = "CharacterNames", FieldID = "3842B0B0219FA0CF", ListType= "List", FieldType="Class", ClassID="71C2330079E4C626", Hash = ((uint)CharacterNames.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = CharacterNames.Count.ToString()});
					for (int i = 0; i < CharacterNames.Count; i++)
						{
						if (CharacterNames[i] != null)
							{
								if (CharacterNames[i].clCharacterName_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "CharacterNames[" + i + "]", StaticID  = CharacterNames[i].clCharacterName_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(CharacterNames[i].GetHashCode()))
								{
									fs.ObjSet.Add(CharacterNames[i].GetHashCode());
									CharacterNames[i].Save(fs, "CharacterNames["+i+"]", "", ((uint)CharacterNames[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "CharacterNames[" + i + "]", Hash = ((uint)CharacterNames[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "CharacterNames[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "CharacterNames", FieldID = "3842B0B0219FA0CF"});
				}
			// Stats tests StatType_ObjectID. The Count item of every list uses FieldType "Int",
			// and here that gives the number of stat entries that follow before the closer.
			if (Stats != null)
				{
					fs.Write(new FSItem('O') {Name = "Stats", FieldID = "0F1BBBE33A062169", ListType= "List", FieldType="Class", ClassID="771BBB68C0061EC5", Hash = ((uint)Stats.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Stats.Count.ToString()});
					for (int i = 0; i < Stats.Count; i++)
						{
						if (Stats[i] != null)
							{
								if (Stats[i].StatType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Stats[" + i + "]", StaticID  = Stats[i].StatType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Stats[i].GetHashCode()))
								{
									fs.ObjSet.Add(Stats[i].GetHashCode());
									Stats[i].Save(fs, "Stats["+i+"]", "", ((uint)Stats[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Stats[" + i + "]", Hash = ((uint)Stats[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Stats[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Stats", FieldID = "0F1BBBE33A062169"});
				}
			// NewCharacters uses NewCharacter_ObjectID. A new-character object whose hash was
			// recorded while saving UniqueCharacters would be referenced here, as long as its id
			// is 0.
			if (NewCharacters != null)
				{
					fs.Write(new FSItem('O') {Name = "NewCharacters", FieldID = "17D554F38C018A36", ListType= "List", FieldType="Class", ClassID="7DD5535590015954", Hash = ((uint)NewCharacters.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = NewCharacters.Count.ToString()});
					for (int i = 0; i < NewCharacters.Count; i++)
						{
						if (NewCharacters[i] != null)
							{
								if (NewCharacters[i].NewCharacter_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "NewCharacters[" + i + "]", StaticID  = NewCharacters[i].NewCharacter_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(NewCharacters[i].GetHashCode()))
								{
									fs.ObjSet.Add(NewCharacters[i].GetHashCode());
									NewCharacters[i].Save(fs, "NewCharacters["+i+"]", "", ((uint)NewCharacters[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "NewCharacters[" + i + "]", Hash = ((uint)NewCharacters[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "NewCharacters[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "NewCharacters", FieldID = "17D554F38C018A36"});
				}
			// TraitRolls checks TraitRoll_ObjectID. Trait rolls are written before the trait lists
			// themselves, so ordering decides which block emits a shared zero-id object in full.
			if (TraitRolls != null)
				{
					fs.Write(new FSItem('O') {Name = "TraitRolls", FieldID = "47E3E3504101244D", ListType= "List", FieldType="Class", ClassID="2DE3E2E4DD011E99", Hash = ((uint)TraitRolls.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = TraitRolls.Count.ToString()});
					for (int i = 0; i < TraitRolls.Count; i++)
						{
						if (TraitRolls[i] != null)
							{
								if (TraitRolls[i].TraitRoll_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "TraitRolls[" + i + "]", StaticID  = TraitRolls[i].TraitRoll_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(TraitRolls[i].GetHashCode()))
								{
									fs.ObjSet.Add(TraitRolls[i].GetHashCode());
									TraitRolls[i].Save(fs, "TraitRolls["+i+"]", "", ((uint)TraitRolls[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "TraitRolls[" + i + "]", Hash = ((uint)TraitRolls[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "TraitRolls[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "TraitRolls", FieldID = "47E3E3504101244D"});
				}
			// Injuries decides static entries by InjuryTrait_ObjectID. An injury with id 0 and a
			// new hash is passed its uint hash text, such as "305419896" for a hash of 305419896.
			if (Injuries != null)
				{
					fs.Write(new FSItem('O') {Name = "Injuries", FieldID = "3F6E3A5801014046", ListType= "List", FieldType="Class", ClassID="1F6E39F64001D061", Hash = ((uint)Injuries.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Injuries.Count.ToString()});
					for (int i = 0; i < Injuries.Count; i++)
						{
						if (Injuries[i] != null)
							{
								if (Injuries[i].InjuryTrait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Injuries[" + i + "]", StaticID  = Injuries[i].InjuryTrait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Injuries[i].GetHashCode()))
								{
									fs.ObjSet.Add(Injuries[i].GetHashCode());
									Injuries[i].Save(fs, "Injuries["+i+"]", "", ((uint)Injuries[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Injuries[" + i + "]", Hash = ((uint)Injuries[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Injuries[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Injuries", FieldID = "3F6E3A5801014046"});
				}
			// DiseaseTraits tests DiseaseTrait_ObjectID. The list is independent of Injuries and
			// writes its own header, even though both hold trait-like elements.
			if (DiseaseTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "DiseaseTraits", FieldID = "0E21D7793F022388", ListType= "List", FieldType="Class", ClassID="4621D75310021FF6", Hash = ((uint)DiseaseTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = DiseaseTraits.Count.ToString()});
					for (int i = 0; i < DiseaseTraits.Count; i++)
						{
						if (DiseaseTraits[i] != null)
							{
								if (DiseaseTraits[i].DiseaseTrait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "DiseaseTraits[" + i + "]", StaticID  = DiseaseTraits[i].DiseaseTrait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(DiseaseTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(DiseaseTraits[i].GetHashCode());
									DiseaseTraits[i].Save(fs, "DiseaseTraits["+i+"]", "", ((uint)DiseaseTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "DiseaseTraits[" + i + "]", Hash = ((uint)DiseaseTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "DiseaseTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "DiseaseTraits", FieldID = "0E21D7793F022388"});
				}
			// TraitProgression uses ProgressionGroup_ObjectID. Its entries are named
			// "TraitProgression[i]" after the list, not after the element type.
			if (TraitProgression != null)
				{
					fs.Write(new FSItem('O') {Name = "TraitProgression", FieldID = "2FF80AC6EC031FB2", ListType= "List", FieldType="Class", ClassID="0CF808B5BB03107B", Hash = ((uint)TraitProgression.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = TraitProgression.Count.ToString()});
					for (int i = 0; i < TraitProgression.Count; i++)
						{
						if (TraitProgression[i] != null)
							{
								if (TraitProgression[i].ProgressionGroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "TraitProgression[" + i + "]", StaticID  = TraitProgression[i].ProgressionGroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(TraitProgression[i].GetHashCode()))
								{
									fs.ObjSet.Add(TraitProgression[i].GetHashCode());
									TraitProgression[i].Save(fs, "TraitProgression["+i+"]", "", ((uint)TraitProgression[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "TraitProgression[" + i + "]", Hash = ((uint)TraitProgression[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "TraitProgression[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "TraitProgression", FieldID = "2FF80AC6EC031FB2"});
				}
			// Conditions checks Trait_ObjectID and has the same header ClassID as PersonalTraits
			// and FakeTraits. Being written first of the three, it gets the full copy of a zero-id
			// trait object held by more than one of them.
			if (Conditions != null)
				{
					fs.Write(new FSItem('O') {Name = "Conditions", FieldID = "776FBCDB0E01528B", ListType= "List", FieldType="Class", ClassID="0FA1FB5B6409987C", Hash = ((uint)Conditions.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Conditions.Count.ToString()});
					for (int i = 0; i < Conditions.Count; i++)
						{
						if (Conditions[i] != null)
							{
								if (Conditions[i].Trait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Conditions[" + i + "]", StaticID  = Conditions[i].Trait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Conditions[i].GetHashCode()))
								{
									fs.ObjSet.Add(Conditions[i].GetHashCode());
									// A condition saved here is recorded in fs.ObjSet. If
									// PersonalTraits or FakeTraits hold the same object with
									// Trait_ObjectID 0, they write "PersonalTraits[i]" or
									// "FakeTraits[i]" with the matching hash text.
									Conditions[i].Save(fs, "Conditions["+i+"]", "", ((uint)Conditions[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Conditions[" + i + "]", Hash = ((uint)Conditions[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Conditions[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Conditions", FieldID = "776FBCDB0E01528B"});
				}
			// Dreams tests Dream_ObjectID. A list holding only null entries still writes its
			// header, Count and one "null" entry per index.
			if (Dreams != null)
				{
					fs.Write(new FSItem('O') {Name = "Dreams", FieldID = "767DFB47040252D1", ListType= "List", FieldType="Class", ClassID="077DFB2134024B97", Hash = ((uint)Dreams.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Dreams.Count.ToString()});
					for (int i = 0; i < Dreams.Count; i++)
						{
						if (Dreams[i] != null)
							{
								if (Dreams[i].Dream_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Dreams[" + i + "]", StaticID  = Dreams[i].Dream_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Dreams[i].GetHashCode()))
								{
									fs.ObjSet.Add(Dreams[i].GetHashCode());
									Dreams[i].Save(fs, "Dreams["+i+"]", "", ((uint)Dreams[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Dreams[" + i + "]", Hash = ((uint)Dreams[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Dreams[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Dreams", FieldID = "767DFB47040252D1"});
				}
			// HappyMoodSchemes uses MoodScheme_ObjectID and the same ClassID as SadMoodSchemes
			// below. Because it is written first, a zero-id scheme in both lists is saved in full
			// here and referenced there.
			if (HappyMoodSchemes != null)
				{
					fs.Write(new FSItem('O') {Name = "HappyMoodSchemes", FieldID = "67864ADB3A02C97F", ListType= "List", FieldType="Class", ClassID="058649CDF10266B2", Hash = ((uint)HappyMoodSchemes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = HappyMoodSchemes.Count.ToString()});
					for (int i = 0; i < HappyMoodSchemes.Count; i++)
						{
						if (HappyMoodSchemes[i] != null)
							{
								if (HappyMoodSchemes[i].MoodScheme_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "HappyMoodSchemes[" + i + "]", StaticID  = HappyMoodSchemes[i].MoodScheme_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(HappyMoodSchemes[i].GetHashCode()))
								{
									fs.ObjSet.Add(HappyMoodSchemes[i].GetHashCode());
									HappyMoodSchemes[i].Save(fs, "HappyMoodSchemes["+i+"]", "", ((uint)HappyMoodSchemes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "HappyMoodSchemes[" + i + "]", Hash = ((uint)HappyMoodSchemes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "HappyMoodSchemes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "HappyMoodSchemes", FieldID = "67864ADB3A02C97F"});
				}
			// SadMoodSchemes checks MoodScheme_ObjectID, like HappyMoodSchemes. Any zero-id scheme
			// already saved under HappyMoodSchemes is written here only by hash.
			if (SadMoodSchemes != null)
				{
					fs.Write(new FSItem('O') {Name = "SadMoodSchemes", FieldID = "6587B20F2B020ED0", ListType= "List", FieldType="Class", ClassID="058649CDF10266B2", Hash = ((uint)SadMoodSchemes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = SadMoodSchemes.Count.ToString()});
					for (int i = 0; i < SadMoodSchemes.Count; i++)
						{
						if (SadMoodSchemes[i] != null)
							{
								if (SadMoodSchemes[i].MoodScheme_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "SadMoodSchemes[" + i + "]", StaticID  = SadMoodSchemes[i].MoodScheme_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(SadMoodSchemes[i].GetHashCode()))
								{
									fs.ObjSet.Add(SadMoodSchemes[i].GetHashCode());
									SadMoodSchemes[i].Save(fs, "SadMoodSchemes["+i+"]", "", ((uint)SadMoodSchemes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "SadMoodSchemes[" + i + "]", Hash = ((uint)SadMoodSchemes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "SadMoodSchemes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "SadMoodSchemes", FieldID = "6587B20F2B020ED0"});
				}
			// MoodTraits tests MoodTrait_ObjectID and shares its header ClassID with
			// NegativeMoodTraits and InspirationTraits. It comes before both, so its zero-id
			// elements are the ones saved in full if shared.
			if (MoodTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "MoodTraits", FieldID = "5788BCE487018D96", ListType= "List", FieldType="Class", ClassID="5788BCCF94018B31", Hash = ((uint)MoodTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = MoodTraits.Count.ToString()});
					for (int i = 0; i < MoodTraits.Count; i++)
						{
						if (MoodTraits[i] != null)
							{
								if (MoodTraits[i].MoodTrait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "MoodTraits[" + i + "]", StaticID  = MoodTraits[i].MoodTrait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(MoodTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(MoodTraits[i].GetHashCode());
									MoodTraits[i].Save(fs, "MoodTraits["+i+"]", "", ((uint)MoodTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "MoodTraits[" + i + "]", Hash = ((uint)MoodTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "MoodTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "MoodTraits", FieldID = "5788BCE487018D96"});
				}
			// PersonalTraits uses Trait_ObjectID and the same ClassID as Conditions. Zero-id
			// traits already saved under Conditions appear here as Hash-only entries.
			if (PersonalTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "PersonalTraits", FieldID = "3D9346CDDB01F110", ListType= "List", FieldType="Class", ClassID="0FA1FB5B6409987C", Hash = ((uint)PersonalTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = PersonalTraits.Count.ToString()});
					for (int i = 0; i < PersonalTraits.Count; i++)
						{
						if (PersonalTraits[i] != null)
							{
								if (PersonalTraits[i].Trait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "PersonalTraits[" + i + "]", StaticID  = PersonalTraits[i].Trait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(PersonalTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(PersonalTraits[i].GetHashCode());
									PersonalTraits[i].Save(fs, "PersonalTraits["+i+"]", "", ((uint)PersonalTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "PersonalTraits[" + i + "]", Hash = ((uint)PersonalTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "PersonalTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "PersonalTraits", FieldID = "3D9346CDDB01F110"});
				}
			// TraitGroups checks TraitGroup_ObjectID. Its entries name the group by index; any
			// traits inside a group are written, if at all, by the group's own Save.
			if (TraitGroups != null)
				{
					fs.Write(new FSItem('O') {Name = "TraitGroups", FieldID = "1F936AE67801B7E7", ListType= "List", FieldType="Class", ClassID="1F936AC2D901B0E5", Hash = ((uint)TraitGroups.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = TraitGroups.Count.ToString()});
					for (int i = 0; i < TraitGroups.Count; i++)
						{
						if (TraitGroups[i] != null)
							{
								if (TraitGroups[i].TraitGroup_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "TraitGroups[" + i + "]", StaticID  = TraitGroups[i].TraitGroup_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(TraitGroups[i].GetHashCode()))
								{
									fs.ObjSet.Add(TraitGroups[i].GetHashCode());
									TraitGroups[i].Save(fs, "TraitGroups["+i+"]", "", ((uint)TraitGroups[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "TraitGroups[" + i + "]", Hash = ((uint)TraitGroups[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "TraitGroups[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "TraitGroups", FieldID = "1F936AE67801B7E7"});
				}
			// FakeTraits tests Trait_ObjectID and shares its ClassID with Conditions and
			// PersonalTraits. It is the last of the three, so a shared zero-id trait is only
			// referenced here.
			if (FakeTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "FakeTraits", FieldID = "5DE1339C4502EC9F", ListType= "List", FieldType="Class", ClassID="0FA1FB5B6409987C", Hash = ((uint)FakeTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = FakeTraits.Count.ToString()});
					for (int i = 0; i < FakeTraits.Count; i++)
						{
						if (FakeTraits[i] != null)
							{
								if (FakeTraits[i].Trait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "FakeTraits[" + i + "]", StaticID  = FakeTraits[i].Trait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(FakeTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(FakeTraits[i].GetHashCode());
									FakeTraits[i].Save(fs, "FakeTraits["+i+"]", "", ((uint)FakeTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "FakeTraits[" + i + "]", Hash = ((uint)FakeTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "FakeTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "FakeTraits", FieldID = "5DE1339C4502EC9F"});
				}
			// DrivingForces uses DrivingForce_ObjectID. A single zero-id force whose hash is new
			// writes one nested Save named "DrivingForces[0]" between its Count and closer.
			if (DrivingForces != null)
				{
					fs.Write(new FSItem('O') {Name = "DrivingForces", FieldID = "762C317DD80253C1", ListType= "List", FieldType="Class", ClassID="672C2C56EF024FF5", Hash = ((uint)DrivingForces.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = DrivingForces.Count.ToString()});
					for (int i = 0; i < DrivingForces.Count; i++)
						{
						if (DrivingForces[i] != null)
							{
								if (DrivingForces[i].DrivingForce_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "DrivingForces[" + i + "]", StaticID  = DrivingForces[i].DrivingForce_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(DrivingForces[i].GetHashCode()))
								{
									fs.ObjSet.Add(DrivingForces[i].GetHashCode());
									DrivingForces[i].Save(fs, "DrivingForces["+i+"]", "", ((uint)DrivingForces[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "DrivingForces[" + i + "]", Hash = ((uint)DrivingForces[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "DrivingForces[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "DrivingForces", FieldID = "762C317DD80253C1"});
				}
			// Essences checks Essence_ObjectID. As with every list, the hash text passed to the
			// nested Save is the same text a later reference will carry.
			if (Essences != null)
				{
					fs.Write(new FSItem('O') {Name = "Essences", FieldID = "7EB415FCC3038476", ListType= "List", FieldType="Class", ClassID="6EB415A4170372B4", Hash = ((uint)Essences.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Essences.Count.ToString()});
					for (int i = 0; i < Essences.Count; i++)
						{
						if (Essences[i] != null)
							{
								if (Essences[i].Essence_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Essences[" + i + "]", StaticID  = Essences[i].Essence_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Essences[i].GetHashCode()))
								{
									fs.ObjSet.Add(Essences[i].GetHashCode());
									Essences[i].Save(fs, "Essences["+i+"]", "", ((uint)Essences[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Essences[" + i + "]", Hash = ((uint)Essences[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Essences[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Essences", FieldID = "7EB415FCC3038476"});
				}
			// PoisonTraits tests PoisonTrait_ObjectID. It has its own ClassID, unlike the three
			// lists that share the Trait_ObjectID-based type string.
			if (PoisonTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "PoisonTraits", FieldID = "2F5CBA03330A0B58", ListType= "List", FieldType="Class", ClassID="4F5CB9C97D0A05CA", Hash = ((uint)PoisonTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = PoisonTraits.Count.ToString()});
					for (int i = 0; i < PoisonTraits.Count; i++)
						{
						if (PoisonTraits[i] != null)
							{
								if (PoisonTraits[i].PoisonTrait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "PoisonTraits[" + i + "]", StaticID  = PoisonTraits[i].PoisonTrait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(PoisonTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(PoisonTraits[i].GetHashCode());
									PoisonTraits[i].Save(fs, "PoisonTraits["+i+"]", "", ((uint)PoisonTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "PoisonTraits[" + i + "]", Hash = ((uint)PoisonTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "PoisonTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "PoisonTraits", FieldID = "2F5CBA03330A0B58"});
				}
			// NegativeMoodTraits uses MoodTrait_ObjectID and the same ClassID as MoodTraits. A
			// zero-id mood trait saved there in full is written here as "NegativeMoodTraits[i]"
			// with only its hash.
			if (NegativeMoodTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "NegativeMoodTraits", FieldID = "3FFEE31C60053218", ListType= "List", FieldType="Class", ClassID="5788BCCF94018B31", Hash = ((uint)NegativeMoodTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = NegativeMoodTraits.Count.ToString()});
					for (int i = 0; i < NegativeMoodTraits.Count; i++)
						{
						if (NegativeMoodTraits[i] != null)
							{
								if (NegativeMoodTraits[i].MoodTrait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "NegativeMoodTraits[" + i + "]", StaticID  = NegativeMoodTraits[i].MoodTrait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(NegativeMoodTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(NegativeMoodTraits[i].GetHashCode());
									NegativeMoodTraits[i].Save(fs, "NegativeMoodTraits["+i+"]", "", ((uint)NegativeMoodTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "NegativeMoodTraits[" + i + "]", Hash = ((uint)NegativeMoodTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "NegativeMoodTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "NegativeMoodTraits", FieldID = "3FFEE31C60053218"});
				}
			// InspirationTraits checks MoodTrait_ObjectID as well, the third list to share that
			// ClassID. It comes last of the three, so shared zero-id objects appear here only as
			// references.
			if (InspirationTraits != null)
				{
					fs.Write(new FSItem('O') {Name = "InspirationTraits", FieldID = "17FEE33AC10536B1", ListType= "List", FieldType="Class", ClassID="5788BCCF94018B31", Hash = ((uint)InspirationTraits.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = InspirationTraits.Count.ToString()});
					for (int i = 0; i < InspirationTraits.Count; i++)
						{
						if (InspirationTraits[i] != null)
							{
								if (InspirationTraits[i].MoodTrait_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "InspirationTraits[" + i + "]", StaticID  = InspirationTraits[i].MoodTrait_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(InspirationTraits[i].GetHashCode()))
								{
									fs.ObjSet.Add(InspirationTraits[i].GetHashCode());
									InspirationTraits[i].Save(fs, "InspirationTraits["+i+"]", "", ((uint)InspirationTraits[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "InspirationTraits[" + i + "]", Hash = ((uint)InspirationTraits[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "InspirationTraits[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "InspirationTraits", FieldID = "17FEE33AC10536B1"});
				}
			// Stories tests Story_ObjectID. The story lists that follow have their own headers,
			// and a zero-id line already saved inside a story's nested records, if recorded there,
			// is referenced later.
			if (Stories != null)
				{
					fs.Write(new FSItem('O') {Name = "Stories", FieldID = "1D19394AEE02C7CA", ListType= "List", FieldType="Class", ClassID="3F1933467902AE44", Hash = ((uint)Stories.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Stories.Count.ToString()});
					for (int i = 0; i < Stories.Count; i++)
						{
						if (Stories[i] != null)
							{
								if (Stories[i].Story_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Stories[" + i + "]", StaticID  = Stories[i].Story_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Stories[i].GetHashCode()))
								{
									fs.ObjSet.Add(Stories[i].GetHashCode());
									Stories[i].Save(fs, "Stories["+i+"]", "", ((uint)Stories[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Stories[" + i + "]", Hash = ((uint)Stories[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Stories[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Stories", FieldID = "1D19394AEE02C7CA"});
				}
			// StoryLines uses StoryLine_ObjectID. The list of lines is written in index order, and
			// a line at a later index that repeats an earlier zero-id object becomes a Hash-only
			// entry.
			if (StoryLines != null)
				{
					fs.Write(new FSItem('O') {Name = "StoryLines", FieldID = "0E19398DDC02CC52", ListType= "List", FieldType="Class", ClassID="4E1933733602B13E", Hash = ((uint)StoryLines.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = StoryLines.Count.ToString()});
					for (int i = 0; i < StoryLines.Count; i++)
						{
						if (StoryLines[i] != null)
							{
								if (StoryLines[i].StoryLine_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "StoryLines[" + i + "]", StaticID  = StoryLines[i].StoryLine_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(StoryLines[i].GetHashCode()))
								{
									fs.ObjSet.Add(StoryLines[i].GetHashCode());
									StoryLines[i].Save(fs, "StoryLines["+i+"]", "", ((uint)StoryLines[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "StoryLines[" + i + "]", Hash = ((uint)StoryLines[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "StoryLines[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "StoryLines", FieldID = "0E19398DDC02CC52"});
				}
			// DialogueLines decides static entries by CharacterLine_ObjectID. A line with id 9
			// writes StaticID "9" under "DialogueLines[i]" and is not recorded in fs.ObjSet.
			if (DialogueLines != null)
				{
					fs.Write(new FSItem('O') {Name = "DialogueLines", FieldID = "2F193ACE0D02E925", ListType= "List", FieldType="Class", ClassID="7B1939B2B902D05D", Hash = ((uint)DialogueLines.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = DialogueLines.Count.ToString()});
					for (int i = 0; i < DialogueLines.Count; i++)
						{
						if (DialogueLines[i] != null)
							{
								if (DialogueLines[i].CharacterLine_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "DialogueLines[" + i + "]", StaticID  = DialogueLines[i].CharacterLine_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(DialogueLines[i].GetHashCode()))
								{
									fs.ObjSet.Add(DialogueLines[i].GetHashCode());
									DialogueLines[i].Save(fs, "DialogueLines["+i+"]", "", ((uint)DialogueLines[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "DialogueLines[" + i + "]", Hash = ((uint)DialogueLines[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "DialogueLines[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "DialogueLines", FieldID = "2F193ACE0D02E925"});
				}
			// NPCLines checks NPCLine_ObjectID. Its block follows the same shape as DialogueLines
			// but with a separate FieldID and ClassID on its header.
			if (NPCLines != null)
				{
					fs.Write(new FSItem('O') {Name = "NPCLines", FieldID = "3E52386E1C02F3D0", ListType= "List", FieldType="Class", ClassID="38523733B602ED2E", Hash = ((uint)NPCLines.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = NPCLines.Count.ToString()});
					for (int i = 0; i < NPCLines.Count; i++)
						{
						if (NPCLines[i] != null)
							{
								if (NPCLines[i].NPCLine_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "NPCLines[" + i + "]", StaticID  = NPCLines[i].NPCLine_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(NPCLines[i].GetHashCode()))
								{
									fs.ObjSet.Add(NPCLines[i].GetHashCode());
									NPCLines[i].Save(fs, "NPCLines["+i+"]", "", ((uint)NPCLines[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "NPCLines[" + i + "]", Hash = ((uint)NPCLines[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "NPCLines[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "NPCLines", FieldID = "3E52386E1C02F3D0"});
				}
			// ActionLines tests ActionLine_ObjectID. A null action line is marked "null" and does
			// not advance any shared state.
			if (ActionLines != null)
				{
					fs.Write(new FSItem('O') {Name = "ActionLines", FieldID = "5C19459CF602D67D", ListType= "List", FieldType="Class", ClassID="6919455A7402CE6D", Hash = ((uint)ActionLines.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ActionLines.Count.ToString()});
					for (int i = 0; i < ActionLines.Count; i++)
						{
						if (ActionLines[i] != null)
							{
								if (ActionLines[i].ActionLine_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ActionLines[" + i + "]", StaticID  = ActionLines[i].ActionLine_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ActionLines[i].GetHashCode()))
								{
									fs.ObjSet.Add(ActionLines[i].GetHashCode());
									ActionLines[i].Save(fs, "ActionLines["+i+"]", "", ((uint)ActionLines[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ActionLines[" + i + "]", Hash = ((uint)ActionLines[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ActionLines[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ActionLines", FieldID = "5C19459CF602D67D"});
				}
			// StoryChoices uses ChoiceLine_ObjectID, a name that differs from the list's. That
			// property alone decides whether a choice is written by id.
			if (StoryChoices != null)
				{
					fs.Write(new FSItem('O') {Name = "StoryChoices", FieldID = "3F4270F66003AFA7", ListType= "List", FieldType="Class", ClassID="181934461C02C106", Hash = ((uint)StoryChoices.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = StoryChoices.Count.ToString()});
					for (int i = 0; i < StoryChoices.Count; i++)
						{
						if (StoryChoices[i] != null)
							{
								if (StoryChoices[i].ChoiceLine_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "StoryChoices[" + i + "]", StaticID  = StoryChoices[i].ChoiceLine_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(StoryChoices[i].GetHashCode()))
								{
									fs.ObjSet.Add(StoryChoices[i].GetHashCode());
									StoryChoices[i].Save(fs, "StoryChoices["+i+"]", "", ((uint)StoryChoices[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "StoryChoices[" + i + "]", Hash = ((uint)StoryChoices[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "StoryChoices[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "StoryChoices", FieldID = "3F4270F66003AFA7"});
				}
			// Script is a list despite its singular name, and Script_ObjectID decides its static
			// entries. Its entries are named "Script[0]", "Script[1]" and so on.
			if (Script != null)
				{
					fs.Write(new FSItem('O') {Name = "Script", FieldID = "7B5352FDC902D2E0", ListType= "List", FieldType="Class", ClassID="295353103D02D33D", Hash = ((uint)Script.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Script.Count.ToString()});
					for (int i = 0; i < Script.Count; i++)
						{
						if (Script[i] != null)
							{
								if (Script[i].Script_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Script[" + i + "]", StaticID  = Script[i].Script_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Script[i].GetHashCode()))
								{
									fs.ObjSet.Add(Script[i].GetHashCode());
									Script[i].Save(fs, "Script["+i+"]", "", ((uint)Script[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Script[" + i + "]", Hash = ((uint)Script[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Script[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Script", FieldID = "7B5352FDC902D2E0"});
				}
			// StoryMarkers checks StoryMarker_ObjectID. Markers saved in full are recorded before
			// their nested Save, as in every block.
			if (StoryMarkers != null)
				{
					fs.Write(new FSItem('O') {Name = "StoryMarkers", FieldID = "3D193AD5DB02E927", ListType= "List", FieldType="Class", ClassID="091933983F02B607", Hash = ((uint)StoryMarkers.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = StoryMarkers.Count.ToString()});
					for (int i = 0; i < StoryMarkers.Count; i++)
						{
						if (StoryMarkers[i] != null)
							{
								if (StoryMarkers[i].StoryMarker_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "StoryMarkers[" + i + "]", StaticID  = StoryMarkers[i].StoryMarker_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(StoryMarkers[i].GetHashCode()))
								{
									fs.ObjSet.Add(StoryMarkers[i].GetHashCode());
									StoryMarkers[i].Save(fs, "StoryMarkers["+i+"]", "", ((uint)StoryMarkers[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "StoryMarkers[" + i + "]", Hash = ((uint)StoryMarkers[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "StoryMarkers[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "StoryMarkers", FieldID = "3D193AD5DB02E927"});
				}
			// TimerMarkers tests TimerMarker_ObjectID. Its header has its own ClassID, distinct
			// from the one on StoryMarkers.
			if (TimerMarkers != null)
				{
					fs.Write(new FSItem('O') {Name = "TimerMarkers", FieldID = "4E5B37CE1C0391DA", ListType= "List", FieldType="Class", ClassID="4A19342E1F02BDE3", Hash = ((uint)TimerMarkers.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = TimerMarkers.Count.ToString()});
					for (int i = 0; i < TimerMarkers.Count; i++)
						{
						if (TimerMarkers[i] != null)
							{
								if (TimerMarkers[i].TimerMarker_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "TimerMarkers[" + i + "]", StaticID  = TimerMarkers[i].TimerMarker_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(TimerMarkers[i].GetHashCode()))
								{
									fs.ObjSet.Add(TimerMarkers[i].GetHashCode());
									TimerMarkers[i].Save(fs, "TimerMarkers["+i+"]", "", ((uint)TimerMarkers[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "TimerMarkers[" + i + "]", Hash = ((uint)TimerMarkers[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "TimerMarkers[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "TimerMarkers", FieldID = "4E5B37CE1C0391DA"});
				}
			// LinesWithAlternative uses LineChooser_ObjectID. A zero-id chooser already saved
			// among the story lines above, if recorded in fs.ObjSet, is written here as a
			// reference.
			if (LinesWithAlternative != null)
				{
					fs.Write(new FSItem('O') {Name = "LinesWithAlternative", FieldID = "3F2746F570034313", ListType= "List", FieldType="Class", ClassID="3A193A7B0402E1A3", Hash = ((uint)LinesWithAlternative.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = LinesWithAlternative.Count.ToString()});
					for (int i = 0; i < LinesWithAlternative.Count; i++)
						{
						if (LinesWithAlternative[i] != null)
							{
								if (LinesWithAlternative[i].LineChooser_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "LinesWithAlternative[" + i + "]", StaticID  = LinesWithAlternative[i].LineChooser_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(LinesWithAlternative[i].GetHashCode()))
								{
									fs.ObjSet.Add(LinesWithAlternative[i].GetHashCode());
									LinesWithAlternative[i].Save(fs, "LinesWithAlternative["+i+"]", "", ((uint)LinesWithAlternative[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "LinesWithAlternative[" + i + "]", Hash = ((uint)LinesWithAlternative[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "LinesWithAlternative[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "LinesWithAlternative", FieldID = "3F2746F570034313"});
				}
			// Colors checks clColor_ObjectID. With colors at indexes 0 and 1 being one zero-id
			// object, index 0 is saved in full and index 1 is written as "Colors[1]" with the hash
			// text.
			if (Colors != null)
				{
					fs.Write(new FSItem('O') {Name = "Colors", FieldID = "364329AE761BE8CC", ListType= "List", FieldType="Class", ClassID="42C329AD35C00617", Hash = ((uint)Colors.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = Colors.Count.ToString()});
					for (int i = 0; i < Colors.Count; i++)
						{
						if (Colors[i] != null)
							{
								if (Colors[i].clColor_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "Colors[" + i + "]", StaticID  = Colors[i].clColor_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(Colors[i].GetHashCode()))
								{
									fs.ObjSet.Add(Colors[i].GetHashCode());
									Colors[i].Save(fs, "Colors["+i+"]", "", ((uint)Colors[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "Colors[" + i + "]", Hash = ((uint)Colors[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "Colors[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "Colors", FieldID = "364329AE761BE8CC"});
				}
			// ColorTypes tests clColorType_ObjectID. It follows Colors, so a color type first
			// saved through a color's nested records, if recorded there, is only referenced here.
			if (ColorTypes != null)
				{
					fs.Write(new FSItem('O') {Name = "ColorTypes", FieldID = "60032B539B2C9E9B", ListType= "List", FieldType="Class", ClassID="00832B52BF0C241B", Hash = ((uint)ColorTypes.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = ColorTypes.Count.ToString()});
					for (int i = 0; i < ColorTypes.Count; i++)
						{
						if (ColorTypes[i] != null)
							{
								if (ColorTypes[i].clColorType_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "ColorTypes[" + i + "]", StaticID  = ColorTypes[i].clColorType_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(ColorTypes[i].GetHashCode()))
								{
									fs.ObjSet.Add(ColorTypes[i].GetHashCode());
									ColorTypes[i].Save(fs, "ColorTypes["+i+"]", "", ((uint)ColorTypes[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "ColorTypes[" + i + "]", Hash = ((uint)ColorTypes[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "ColorTypes[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "ColorTypes", FieldID = "60032B539B2C9E9B"});
				}
			// AssetLists uses AssetList_ObjectID and is the last list written. Any zero-id asset
			// list already saved by an earlier block appears here only as a Hash-only entry.
			if (AssetLists != null)
				{
					fs.Write(new FSItem('O') {Name = "AssetLists", FieldID = "676F7DA57601F67E", ListType= "List", FieldType="Class", ClassID="576F7D93B701F25F", Hash = ((uint)AssetLists.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') {Name = "Count", FieldType="Int",  Value  = AssetLists.Count.ToString()});
					for (int i = 0; i < AssetLists.Count; i++)
						{
						if (AssetLists[i] != null)
							{
								if (AssetLists[i].AssetList_ObjectID != 0)
									{
											fs.Write(new FSItem('P') {Name = "AssetLists[" + i + "]", StaticID  = AssetLists[i].AssetList_ObjectID.ToString()});
									}
								else if (!fs.ObjSet.Contains(AssetLists[i].GetHashCode()))
								{
									fs.ObjSet.Add(AssetLists[i].GetHashCode());
									AssetLists[i].Save(fs, "AssetLists["+i+"]", "", ((uint)AssetLists[i].GetHashCode()).ToString(), "");
								}	
								else
								{
									fs.Write(new FSItem('P') {Name = "AssetLists[" + i + "]", Hash = ((uint)AssetLists[i].GetHashCode()).ToString()});									
								}										
							}
							else
							{
								fs.Write(new FSItem('P') {Name = "AssetLists[" + i + "]", Value = "null"});										
							}
						}
					fs.Write(new FSItem('E') {Name = "AssetLists", FieldID = "676F7DA57601F67E"});
				}
			// Closes the repository record opened at the top of this method with the same objName
			// and objID. Because it is written unconditionally, even a repository with every list
			// null produces a matched opener and closer.
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
		}
    }
}

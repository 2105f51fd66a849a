/*
 * Writes the GameData collections into a GBufferWriter as one flat binary stream, with one section
 * per collection in a fixed order, so that order is the stream layout. The OnBeforeSerialize hook
 * runs first, before any value is written. Each section writes -1 for a missing collection, or
 * else its count followed by one tag per entry. An entry's tag is -1 when it is null, -2 plus its
 * Static_ObjectID when that id is nonzero, or its HashID. A HashID tag is followed by the entry's
 * own SerializeBin body only the first time bw sees that id. The set of already written ids lives
 * in bw and is shared with every nested SerializeBin call, so an object reached from several
 * places gets its body once, at its first occurrence, and later occurrences carry only the id.
 */
using System;

namespace LogicEngine
{
	//Contains all the gamedata in a game.
    public static partial class GameData
    {
        /// <summary>
        /// Returns nothing; the result is the sequence of values appended to bw, section by
        /// section, with no length prefix or separator between sections. Ids that bw already
        /// reports as saved when this method starts are treated as written, so their entries get a
        /// bare HashID here and no body. To get every body, a caller must pass a writer whose saved
        /// set does not yet hold these ids.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            // Raised before the first write, so any change a handler makes to the collections is
            // captured in the stream. The null check skips the call when nothing is attached,
            // because invoking a null delegate would throw.
            if (OnBeforeSerialize != null) OnBeforeSerialize();
{
	// Null and empty differ in the stream: a null collection writes the single value -1, while an
	// empty one writes a count of 0 and no entries.
	if (Rooms == null)
	{
		bw.Write(-1);
	}
	else
	{
		// The count comes before the entries so a reader knows how many tags follow. Every entry
		// writes at least one value, so a list of 3 is followed by at least 3 values.
		bw.Write(Rooms.Count);
		// Walks the list by index in list order, so entry order in the stream matches the
		// collection order.
		for (var i = 0; i < Rooms.Count; i++)
		{
			// A null slot still writes a tag (-1) instead of being dropped, which keeps each tag
			// at the same index as its entry. For example, [a, null, b] writes a count of 3 and
			// then three tags.
			if (Rooms[i] == null)
			{
				bw.Write(-1);
			}
			else if (Rooms[i].Static_ObjectID != 0)
			{
				// A nonzero Static_ObjectID takes precedence over HashID. The entry is written as
				// -2 followed by that id, with no body, so its contents are not written anywhere
				// in this section.
				bw.Write(-2);
				bw.Write(Rooms[i].Static_ObjectID);
			}
			else
			{
				// Reached only for non-null entries whose Static_ObjectID is 0.
				var objectid=	Rooms[i].HashID ;
				// The id is written even when the body is skipped, so every non-null entry without
				// a static id leaves its HashID at its slot.
				bw.Write(objectid);
				// Example: Rooms = [null, s, h, h], where s has Static_ObjectID 7 and h has HashID
				// 42. The stream gets 4, -1, -2, 7, 42, then the body of h, then 42. The second 42
				// has no body because bw already holds that id.
				if (!bw.ContainSavedObject(objectid))
				{
					// The id is marked before the body is written. If the body leads back to this
					// same object through its own references, that inner visit finds the id and
					// writes only the HashID, so a cycle ends instead of recursing without limit.
					bw.AddToSaveObject(objectid);
					// The entry writes its own body into the same bw. Any object that body
					// references and records in bw's saved set is laid out inline here, and later
					// sections write that object as a bare HashID.
					Rooms[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Same tagging as Rooms. An action whose id a room's body already added to bw's saved set
	// appears here as its HashID only, with no body after it.
	if (RoomActions == null)
	{
		bw.Write(-1);
	}
	else
	{
		// This count sits directly after the last value of the Rooms section.
		bw.Write(RoomActions.Count);
		for (var i = 0; i < RoomActions.Count; i++)
		{
			if (RoomActions[i] == null)
			{
				bw.Write(-1);
			}
			else if (RoomActions[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(RoomActions[i].Static_ObjectID);
			}
			else
			{
				// Read only after both earlier branches are ruled out, so the HashID of a static
				// or null action is never taken.
				var objectid=	RoomActions[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					RoomActions[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// The first value here, -1 or a count, follows straight after the last RoomActions value.
	// Decoding it depends on having consumed every earlier value exactly.
	if (SpireConversations == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(SpireConversations.Count);
		for (var i = 0; i < SpireConversations.Count; i++)
		{
			if (SpireConversations[i] == null)
			{
				bw.Write(-1);
			}
			else if (SpireConversations[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SpireConversations[i].Static_ObjectID);
			}
			else
			{
				var objectid=	SpireConversations[i].HashID ;
				bw.Write(objectid);
				// Only the first occurrence of a HashID in the whole call gets a body, whatever
				// section that occurrence is in.
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					SpireConversations[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // RoomCostTable is a single object rather than a list, and it is the only section here without
    // a count. It writes exactly one tag: -1, -2 plus a static id, or a HashID with an optional
    // body.
    if (RoomCostTable == null)
    {
        bw.Write(-1);
    }
    else if (RoomCostTable.Static_ObjectID != 0)
    {
        // A static table writes two values and no body, the same pair used for static list
        // entries.
        bw.Write(-2);
        bw.Write(RoomCostTable.Static_ObjectID);
    }
    else
    {
        var objectid = RoomCostTable.HashID;
        bw.Write(objectid);
        // If an earlier body already recorded this table's id in bw, only the HashID is written
        // here and no table body follows.
        if (!bw.ContainSavedObject(objectid))
        {
            bw.AddToSaveObject(objectid);
            RoomCostTable.SerializeBin(bw);
        }
    }
}
{
	// A reader tells a null list from a present one by value alone: -1 means null, while the count
	// of a standard collection is 0 or more.
	if (QuestStages == null)
	{
		bw.Write(-1);
	}
	else
	{
		// This count follows directly after the single RoomCostTable tag, or after its body when
		// one was written.
		bw.Write(QuestStages.Count);
		for (var i = 0; i < QuestStages.Count; i++)
		{
			if (QuestStages[i] == null)
			{
				bw.Write(-1);
			}
			else if (QuestStages[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(QuestStages[i].Static_ObjectID);
			}
			else
			{
				var objectid=	QuestStages[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					QuestStages[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Duplicate references within one list are allowed. A goal that appears at two indices writes
	// its body at the first index and a bare HashID at the second.
	if (QuestGoals == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(QuestGoals.Count);
		for (var i = 0; i < QuestGoals.Count; i++)
		{
			if (QuestGoals[i] == null)
			{
				bw.Write(-1);
			}
			else if (QuestGoals[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(QuestGoals[i].Static_ObjectID);
			}
			else
			{
				var objectid=	QuestGoals[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					// The id is added to bw before the goal's body, so anything the body writes
					// can already find this goal in bw's saved set.
					bw.AddToSaveObject(objectid);
					QuestGoals[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Entries are not skipped, so the number of tags equals the count even when every entry is
	// null. Three nulls give 3, -1, -1, -1.
	if (QuestOriginators == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(QuestOriginators.Count);
		for (var i = 0; i < QuestOriginators.Count; i++)
		{
			if (QuestOriginators[i] == null)
			{
				bw.Write(-1);
			}
			else if (QuestOriginators[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(QuestOriginators[i].Static_ObjectID);
			}
			else
			{
				var objectid=	QuestOriginators[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					QuestOriginators[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// The count counts references, not distinct objects. A list holding the same object twice
	// writes 2, id, body, id.
	if (QuestType == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(QuestType.Count);
		for (var i = 0; i < QuestType.Count; i++)
		{
			if (QuestType[i] == null)
			{
				bw.Write(-1);
			}
			else if (QuestType[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(QuestType[i].Static_ObjectID);
			}
			else
			{
				var objectid=	QuestType[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					QuestType[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // A static entry takes one more value than a null one. For example, [null, static 5] writes 2,
    // -1, -2, 5.
    if (AbilityBases == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(AbilityBases.Count);
        for (var i = 0; i < AbilityBases.Count; i++)
        {
            if (AbilityBases[i] == null)
            {
                bw.Write(-1);
            }
            else if (AbilityBases[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(AbilityBases[i].Static_ObjectID);
            }
            else
            {
                // Taken only when Static_ObjectID is 0. An object with both a static id and a
                // HashID is written by its static id.
                var objectid=AbilityBases[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    AbilityBases[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // An empty ModifierChecks writes only 0, so the next section's leading value follows
    // immediately.
    if (ModifierChecks == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(ModifierChecks.Count);
        for (var i = 0; i < ModifierChecks.Count; i++)
        {
            if (ModifierChecks[i] == null)
            {
                bw.Write(-1);
            }
            else if (ModifierChecks[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ModifierChecks[i].Static_ObjectID);
            }
            else
            {
                var objectid=ModifierChecks[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    ModifierChecks[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // The static check runs before HashID is read. A static entry therefore adds nothing to bw's
    // saved set and cannot stop a later entry with the same HashID from getting its body.
    if (ConditionTokens == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(ConditionTokens.Count);
        for (var i = 0; i < ConditionTokens.Count; i++)
        {
            if (ConditionTokens[i] == null)
            {
                bw.Write(-1);
            }
            else if (ConditionTokens[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ConditionTokens[i].Static_ObjectID);
            }
            else
            {
                var objectid=ConditionTokens[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    ConditionTokens[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// An element body written here is the only one in the stream. Any later list section in this
	// method holding the same HashID writes just the id.
	if (Elements == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Elements.Count);
		for (var i = 0; i < Elements.Count; i++)
		{
			if (Elements[i] == null)
			{
				bw.Write(-1);
			}
			else if (Elements[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Elements[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Elements[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Elements[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Cards come after Elements. A card whose element was written above, and that the card's body
	// records in bw, refers to that element by id only.
	if (Cards == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Cards.Count);
		for (var i = 0; i < Cards.Count; i++)
		{
			if (Cards[i] == null)
			{
				bw.Write(-1);
			}
			else if (Cards[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Cards[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Cards[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					// The card's body is written in place at its first occurrence, so bw's saved
					// set grows as this loop runs.
					Cards[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// ElementSpells follows Cards. Its -1 or count is the next value after the last card tag or
	// card body.
	if (ElementSpells == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(ElementSpells.Count);
		for (var i = 0; i < ElementSpells.Count; i++)
		{
			if (ElementSpells[i] == null)
			{
				bw.Write(-1);
			}
			else if (ElementSpells[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(ElementSpells[i].Static_ObjectID);
			}
			else
			{
				var objectid=	ElementSpells[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					ElementSpells[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// A GeneratedDecks entry already written inside an earlier body reuses that id, and no second
	// deck body appears here.
	if (GeneratedDecks == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(GeneratedDecks.Count);
		for (var i = 0; i < GeneratedDecks.Count; i++)
		{
			if (GeneratedDecks[i] == null)
			{
				bw.Write(-1);
			}
			else if (GeneratedDecks[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(GeneratedDecks[i].Static_ObjectID);
			}
			else
			{
				var objectid=	GeneratedDecks[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					GeneratedDecks[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// RandomTokens uses the same three tags. A list [t, t, null] with t's HashID 9 writes 3, 9,
	// body, 9, -1.
	if (RandomTokens == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(RandomTokens.Count);
		for (var i = 0; i < RandomTokens.Count; i++)
		{
			if (RandomTokens[i] == null)
			{
				bw.Write(-1);
			}
			else if (RandomTokens[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(RandomTokens[i].Static_ObjectID);
			}
			else
			{
				var objectid=	RandomTokens[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					RandomTokens[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// GroupTokens is encoded the same way as RandomTokens and directly follows it.
	if (GroupTokens == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(GroupTokens.Count);
		for (var i = 0; i < GroupTokens.Count; i++)
		{
			if (GroupTokens[i] == null)
			{
				bw.Write(-1);
			}
			else if (GroupTokens[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(GroupTokens[i].Static_ObjectID);
			}
			else
			{
				var objectid=	GroupTokens[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					GroupTokens[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Inserting a new section before this one would shift every value that follows, including
	// where shared bodies end up, so new collections change the stream layout wherever they are
	// added.
	if (ComboSpells == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(ComboSpells.Count);
		for (var i = 0; i < ComboSpells.Count; i++)
		{
			if (ComboSpells[i] == null)
			{
				bw.Write(-1);
			}
			else if (ComboSpells[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(ComboSpells[i].Static_ObjectID);
			}
			else
			{
				var objectid=	ComboSpells[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					ComboSpells[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // TravelMagic follows ComboSpells. A null TravelMagic still takes one value (-1) so later
    // sections keep their place.
    if (TravelMagic == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(TravelMagic.Count);
        for (var i = 0; i < TravelMagic.Count; i++)
        {
            if (TravelMagic[i] == null)
            {
                bw.Write(-1);
            }
            else if (TravelMagic[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(TravelMagic[i].Static_ObjectID);
            }
            else
            {
                var objectid=TravelMagic[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    TravelMagic[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // ChaosMagic entries with a static id are written by reference only. Their bodies never appear
    // in this stream through this loop.
    if (ChaosMagic == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(ChaosMagic.Count);
        for (var i = 0; i < ChaosMagic.Count; i++)
        {
            if (ChaosMagic[i] == null)
            {
                bw.Write(-1);
            }
            else if (ChaosMagic[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ChaosMagic[i].Static_ObjectID);
            }
            else
            {
                var objectid=ChaosMagic[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    ChaosMagic[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// SpellClasses is written after the spell lists above. A class that those spell bodies already
	// recorded appears here as its HashID alone.
	if (SpellClasses == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(SpellClasses.Count);
		for (var i = 0; i < SpellClasses.Count; i++)
		{
			if (SpellClasses[i] == null)
			{
				bw.Write(-1);
			}
			else if (SpellClasses[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SpellClasses[i].Static_ObjectID);
			}
			else
			{
				var objectid=	SpellClasses[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					SpellClasses[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // TokenRuleTypes follows SpellClasses with identical per-entry tags.
    if (TokenRuleTypes == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(TokenRuleTypes.Count);
        for (var i = 0; i < TokenRuleTypes.Count; i++)
        {
            if (TokenRuleTypes[i] == null)
            {
                bw.Write(-1);
            }
            else if (TokenRuleTypes[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(TokenRuleTypes[i].Static_ObjectID);
            }
            else
            {
                var objectid=TokenRuleTypes[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    TokenRuleTypes[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// EnemySpells follows TokenRuleTypes. An enemy spell already written by an earlier body, under
	// the same HashID, takes only its id here.
	if (EnemySpells == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(EnemySpells.Count);
		for (var i = 0; i < EnemySpells.Count; i++)
		{
			if (EnemySpells[i] == null)
			{
				bw.Write(-1);
			}
			else if (EnemySpells[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EnemySpells[i].Static_ObjectID);
			}
			else
			{
				var objectid=	EnemySpells[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					EnemySpells[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// EnviromentalEffects comes before EnvironmentConditions. Reordering the two would change
	// which section holds a shared object's body.
	if (EnviromentalEffects == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(EnviromentalEffects.Count);
		for (var i = 0; i < EnviromentalEffects.Count; i++)
		{
			if (EnviromentalEffects[i] == null)
			{
				bw.Write(-1);
			}
			else if (EnviromentalEffects[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EnviromentalEffects[i].Static_ObjectID);
			}
			else
			{
				var objectid=	EnviromentalEffects[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					EnviromentalEffects[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// EnvironmentConditions follows the effects list. Its first value tells a null list (-1) from
	// a count.
	if (EnvironmentConditions == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(EnvironmentConditions.Count);
		for (var i = 0; i < EnvironmentConditions.Count; i++)
		{
			if (EnvironmentConditions[i] == null)
			{
				bw.Write(-1);
			}
			else if (EnvironmentConditions[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EnvironmentConditions[i].Static_ObjectID);
			}
			else
			{
				var objectid=	EnvironmentConditions[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					EnvironmentConditions[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// RandomEE is written like every other list section. An empty one writes a single 0.
	if (RandomEE == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(RandomEE.Count);
		for (var i = 0; i < RandomEE.Count; i++)
		{
			if (RandomEE[i] == null)
			{
				bw.Write(-1);
			}
			else if (RandomEE[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(RandomEE[i].Static_ObjectID);
			}
			else
			{
				var objectid=	RandomEE[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					RandomEE[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// EncounterEntities follows RandomEE. Each entity body is written at its first occurrence in
	// the call, which may be here or inside an earlier body.
	if (EncounterEntities == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(EncounterEntities.Count);
		for (var i = 0; i < EncounterEntities.Count; i++)
		{
			if (EncounterEntities[i] == null)
			{
				bw.Write(-1);
			}
			else if (EncounterEntities[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EncounterEntities[i].Static_ObjectID);
			}
			else
			{
				var objectid=	EncounterEntities[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					EncounterEntities[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// EncounterRolls follows the entities. A roll listing the same HashID as an entity would be
	// written here as an id only, because bw keys its saved set by id alone.
	if (EncounterRolls == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(EncounterRolls.Count);
		for (var i = 0; i < EncounterRolls.Count; i++)
		{
			if (EncounterRolls[i] == null)
			{
				bw.Write(-1);
			}
			else if (EncounterRolls[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EncounterRolls[i].Static_ObjectID);
			}
			else
			{
				var objectid=	EncounterRolls[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					EncounterRolls[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// DeathTypes follows EncounterRolls. A list of two distinct new types writes 2, id1, body1,
	// id2, body2.
	if (DeathTypes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(DeathTypes.Count);
		for (var i = 0; i < DeathTypes.Count; i++)
		{
			if (DeathTypes[i] == null)
			{
				bw.Write(-1);
			}
			else if (DeathTypes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(DeathTypes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	DeathTypes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					DeathTypes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // LocationEntities begins the run of location sections that follows DeathTypes.
    if (LocationEntities == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(LocationEntities.Count);
        for (var i = 0; i < LocationEntities.Count; i++)
        {
            if (LocationEntities[i] == null)
            {
                bw.Write(-1);
            }
            else if (LocationEntities[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(LocationEntities[i].Static_ObjectID);
            }
            else
            {
                var objectid=LocationEntities[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    LocationEntities[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// LocationTypes follows LocationEntities. The same bw saved set spans both, so a type an
	// entity body already recorded writes just its id here.
	if (LocationTypes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(LocationTypes.Count);
		for (var i = 0; i < LocationTypes.Count; i++)
		{
			if (LocationTypes[i] == null)
			{
				bw.Write(-1);
			}
			else if (LocationTypes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(LocationTypes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	LocationTypes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					LocationTypes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Dwellings follows LocationTypes with the same tagging.
	if (Dwellings == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Dwellings.Count);
		for (var i = 0; i < Dwellings.Count; i++)
		{
			if (Dwellings[i] == null)
			{
				bw.Write(-1);
			}
			else if (Dwellings[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Dwellings[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Dwellings[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Dwellings[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// InterestPointTypes follows Dwellings. A null list still writes -1 so DecorationLocations
	// stays in position.
	if (InterestPointTypes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(InterestPointTypes.Count);
		for (var i = 0; i < InterestPointTypes.Count; i++)
		{
			if (InterestPointTypes[i] == null)
			{
				bw.Write(-1);
			}
			else if (InterestPointTypes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(InterestPointTypes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	InterestPointTypes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					InterestPointTypes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// DecorationLocations is the last of the location-point sections before the adventure lists.
	if (DecorationLocations == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(DecorationLocations.Count);
		for (var i = 0; i < DecorationLocations.Count; i++)
		{
			if (DecorationLocations[i] == null)
			{
				bw.Write(-1);
			}
			else if (DecorationLocations[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(DecorationLocations[i].Static_ObjectID);
			}
			else
			{
				var objectid=	DecorationLocations[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					DecorationLocations[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // AdventureDistribution entries keep their list order in the stream, including null slots
    // written as -1.
    if (AdventureDistribution == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(AdventureDistribution.Count);
        for (var i = 0; i < AdventureDistribution.Count; i++)
        {
            if (AdventureDistribution[i] == null)
            {
                bw.Write(-1);
            }
            else if (AdventureDistribution[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(AdventureDistribution[i].Static_ObjectID);
            }
            else
            {
                var objectid=AdventureDistribution[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    AdventureDistribution[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // AdventureTypes follows AdventureDistribution. A type already written by a distribution body,
    // under the same HashID, appears here as id only.
    if (AdventureTypes == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(AdventureTypes.Count);
        for (var i = 0; i < AdventureTypes.Count; i++)
        {
            if (AdventureTypes[i] == null)
            {
                bw.Write(-1);
            }
            else if (AdventureTypes[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(AdventureTypes[i].Static_ObjectID);
            }
            else
            {
                var objectid=AdventureTypes[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    AdventureTypes[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // LocationGroups follows AdventureTypes, and each entry is written with the same three-way
    // tag.
    if (LocationGroups == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(LocationGroups.Count);
        for (var i = 0; i < LocationGroups.Count; i++)
        {
            if (LocationGroups[i] == null)
            {
                bw.Write(-1);
            }
            else if (LocationGroups[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(LocationGroups[i].Static_ObjectID);
            }
            else
            {
                var objectid=LocationGroups[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    LocationGroups[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // Creatures follows LocationGroups. A creature body may record ids in bw for objects that
    // later sections, such as families or realms, then write as ids only.
    if (Creatures == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(Creatures.Count);
        for (var i = 0; i < Creatures.Count; i++)
        {
            if (Creatures[i] == null)
            {
                bw.Write(-1);
            }
            else if (Creatures[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Creatures[i].Static_ObjectID);
            }
            else
            {
                var objectid=Creatures[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    Creatures[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // CreatureSpawnParties follows Creatures. A party's creatures that were written above need
    // only their ids if the party body writes them through bw.
    if (CreatureSpawnParties == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(CreatureSpawnParties.Count);
        for (var i = 0; i < CreatureSpawnParties.Count; i++)
        {
            if (CreatureSpawnParties[i] == null)
            {
                bw.Write(-1);
            }
            else if (CreatureSpawnParties[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(CreatureSpawnParties[i].Static_ObjectID);
            }
            else
            {
                var objectid=CreatureSpawnParties[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    CreatureSpawnParties[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // SpawnRuleLists follows the spawn parties with the same encoding.
    if (SpawnRuleLists == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(SpawnRuleLists.Count);
        for (var i = 0; i < SpawnRuleLists.Count; i++)
        {
            if (SpawnRuleLists[i] == null)
            {
                bw.Write(-1);
            }
            else if (SpawnRuleLists[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(SpawnRuleLists[i].Static_ObjectID);
            }
            else
            {
                var objectid=SpawnRuleLists[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    SpawnRuleLists[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// CreatureFamilies comes after Creatures, so a family first reached through a creature body is
	// laid out there, not here.
	if (CreatureFamilies == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(CreatureFamilies.Count);
		for (var i = 0; i < CreatureFamilies.Count; i++)
		{
			if (CreatureFamilies[i] == null)
			{
				bw.Write(-1);
			}
			else if (CreatureFamilies[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CreatureFamilies[i].Static_ObjectID);
			}
			else
			{
				var objectid=	CreatureFamilies[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					CreatureFamilies[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// CreatureRealms follows CreatureFamilies. A realm with Static_ObjectID 3 writes -2, 3 and no
	// body.
	if (CreatureRealms == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(CreatureRealms.Count);
		for (var i = 0; i < CreatureRealms.Count; i++)
		{
			if (CreatureRealms[i] == null)
			{
				bw.Write(-1);
			}
			else if (CreatureRealms[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CreatureRealms[i].Static_ObjectID);
			}
			else
			{
				var objectid=	CreatureRealms[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);

					// Runs only after the realm's id is in bw, so the realm's own body cannot
					// write this realm's body a second time.
					CreatureRealms[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// CampaignMaps follows CreatureRealms. A null map at index 0 of a two-entry list writes 2, -1,
	// then the second entry's tag.
	if (CampaignMaps == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(CampaignMaps.Count);
		for (var i = 0; i < CampaignMaps.Count; i++)
		{
			if (CampaignMaps[i] == null)
			{
				bw.Write(-1);
			}
			else if (CampaignMaps[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CampaignMaps[i].Static_ObjectID);
			}
			else
			{
				var objectid=	CampaignMaps[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					CampaignMaps[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // CampaignLoreObjects follows CampaignMaps with identical tagging.
    if (CampaignLoreObjects == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(CampaignLoreObjects.Count);
        for (var i = 0; i < CampaignLoreObjects.Count; i++)
        {
            if (CampaignLoreObjects[i] == null)
            {
                bw.Write(-1);
            }
            else if (CampaignLoreObjects[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(CampaignLoreObjects[i].Static_ObjectID);
            }
            else
            {
                var objectid=CampaignLoreObjects[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    CampaignLoreObjects[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// HexEffects follows CampaignLoreObjects. An effect already written in an earlier body writes
	// only its id here.
	if (HexEffects == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(HexEffects.Count);
		for (var i = 0; i < HexEffects.Count; i++)
		{
			if (HexEffects[i] == null)
			{
				bw.Write(-1);
			}
			else if (HexEffects[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(HexEffects[i].Static_ObjectID);
			}
			else
			{
				var objectid=	HexEffects[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					HexEffects[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // Areas follows HexEffects. Its count or -1 is the next value in the stream.
    if (Areas == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(Areas.Count);
        for (var i = 0; i < Areas.Count; i++)
        {
            if (Areas[i] == null)
            {
                bw.Write(-1);
            }
            else if (Areas[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Areas[i].Static_ObjectID);
            }
            else
            {
                var objectid=Areas[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    Areas[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // Dangers follows Areas with the same per-entry handling.
    if (Dangers == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(Dangers.Count);
        for (var i = 0; i < Dangers.Count; i++)
        {
            if (Dangers[i] == null)
            {
                bw.Write(-1);
            }
            else if (Dangers[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Dangers[i].Static_ObjectID);
            }
            else
            {
                var objectid=Dangers[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    Dangers[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // Biomes follows Dangers. A biome that an area body already recorded in bw is written here as
    // id only.
    if (Biomes == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(Biomes.Count);
        for (var i = 0; i < Biomes.Count; i++)
        {
            if (Biomes[i] == null)
            {
                bw.Write(-1);
            }
            else if (Biomes[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Biomes[i].Static_ObjectID);
            }
            else
            {
                var objectid=Biomes[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    Biomes[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // Seasons follows Biomes and uses the same encoding.
    if (Seasons == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(Seasons.Count);
        for (var i = 0; i < Seasons.Count; i++)
        {
            if (Seasons[i] == null)
            {
                bw.Write(-1);
            }
            else if (Seasons[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Seasons[i].Static_ObjectID);
            }
            else
            {
                var objectid=Seasons[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    Seasons[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// MapTriggers follows Seasons. A trigger referenced twice writes its body only at its first
	// index.
	if (MapTriggers == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(MapTriggers.Count);
		for (var i = 0; i < MapTriggers.Count; i++)
		{
			if (MapTriggers[i] == null)
			{
				bw.Write(-1);
			}
			else if (MapTriggers[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(MapTriggers[i].Static_ObjectID);
			}
			else
			{
				var objectid=	MapTriggers[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					MapTriggers[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// MapModifications follows MapTriggers with the same tags.
	if (MapModifications == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(MapModifications.Count);
		for (var i = 0; i < MapModifications.Count; i++)
		{
			if (MapModifications[i] == null)
			{
				bw.Write(-1);
			}
			else if (MapModifications[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(MapModifications[i].Static_ObjectID);
			}
			else
			{
				var objectid=	MapModifications[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					MapModifications[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Cutscenes follows MapModifications. An empty list writes only 0.
	if (Cutscenes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Cutscenes.Count);
		for (var i = 0; i < Cutscenes.Count; i++)
		{
			if (Cutscenes[i] == null)
			{
				bw.Write(-1);
			}
			else if (Cutscenes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Cutscenes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Cutscenes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Cutscenes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Music follows Cutscenes. Static entries write -2 and their id, and no body.
	if (Music == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Music.Count);
		for (var i = 0; i < Music.Count; i++)
		{
			if (Music[i] == null)
			{
				bw.Write(-1);
			}
			else if (Music[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Music[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Music[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Music[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// LootTables follows Music. A table first reached here gets its body written here.
	if (LootTables == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(LootTables.Count);
		for (var i = 0; i < LootTables.Count; i++)
		{
			if (LootTables[i] == null)
			{
				bw.Write(-1);
			}
			else if (LootTables[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(LootTables[i].Static_ObjectID);
			}
			else
			{
				var objectid=	LootTables[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					LootTables[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Items comes after LootTables. An item a loot table body already recorded in bw is written
	// here as its HashID only.
	if (Items == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Items.Count);
		for (var i = 0; i < Items.Count; i++)
		{
			if (Items[i] == null)
			{
				bw.Write(-1);
			}
			else if (Items[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Items[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Items[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Items[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // ItemGroups follows Items. A group body referencing an item written above can reuse its id.
    if (ItemGroups == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(ItemGroups.Count);
        for (var i = 0; i < ItemGroups.Count; i++)
        {
            if (ItemGroups[i] == null)
            {
                bw.Write(-1);
            }
            else if (ItemGroups[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ItemGroups[i].Static_ObjectID);
            }
            else
            {
                var objectid=ItemGroups[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    ItemGroups[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// Food follows ItemGroups with the same tagging rules.
	if (Food == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Food.Count);
		for (var i = 0; i < Food.Count; i++)
		{
			if (Food[i] == null)
			{
				bw.Write(-1);
			}
			else if (Food[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Food[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Food[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Food[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // UniqueCharacters follows Food. A character written earlier, under the same HashID, writes
    // just its id here.
    if (UniqueCharacters == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(UniqueCharacters.Count);
        for (var i = 0; i < UniqueCharacters.Count; i++)
        {
            if (UniqueCharacters[i] == null)
            {
                bw.Write(-1);
            }
            else if (UniqueCharacters[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(UniqueCharacters[i].Static_ObjectID);
            }
            else
            {
                var objectid=UniqueCharacters[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    UniqueCharacters[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// FaceSubgroups starts the face-related sections that follow UniqueCharacters.
	if (FaceSubgroups == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(FaceSubgroups.Count);
		for (var i = 0; i < FaceSubgroups.Count; i++)
		{
			if (FaceSubgroups[i] == null)
			{
				bw.Write(-1);
			}
			else if (FaceSubgroups[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(FaceSubgroups[i].Static_ObjectID);
			}
			else
			{
				var objectid=	FaceSubgroups[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					FaceSubgroups[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// FaceParts follows FaceSubgroups. A part already written by a subgroup body is written here
	// as id only.
	if (FaceParts == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(FaceParts.Count);
		for (var i = 0; i < FaceParts.Count; i++)
		{
			if (FaceParts[i] == null)
			{
				bw.Write(-1);
			}
			else if (FaceParts[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(FaceParts[i].Static_ObjectID);
			}
			else
			{
				var objectid=	FaceParts[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					FaceParts[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// FaceGroups follows FaceParts with the same encoding.
	if (FaceGroups == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(FaceGroups.Count);
		for (var i = 0; i < FaceGroups.Count; i++)
		{
			if (FaceGroups[i] == null)
			{
				bw.Write(-1);
			}
			else if (FaceGroups[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(FaceGroups[i].Static_ObjectID);
			}
			else
			{
				var objectid=	FaceGroups[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					FaceGroups[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// FaceChanges is the last face-related section before CharacterNames.
	if (FaceChanges == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(FaceChanges.Count);
		for (var i = 0; i < FaceChanges.Count; i++)
		{
			if (FaceChanges[i] == null)
			{
				bw.Write(-1);
			}
			else if (FaceChanges[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(FaceChanges[i].Static_ObjectID);
			}
			else
			{
				var objectid=	FaceChanges[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					FaceChanges[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// CharacterNames follows FaceChanges. A null entry in the middle of the list writes -1 at its
	// index.
	if (CharacterNames == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(CharacterNames.Count);
		for (var i = 0; i < CharacterNames.Count; i++)
		{
			if (CharacterNames[i] == null)
			{
				bw.Write(-1);
			}
			else if (CharacterNames[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CharacterNames[i].Static_ObjectID);
			}
			else
			{
				var objectid=	CharacterNames[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					CharacterNames[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Stats follows CharacterNames. A two-entry list where both entries are the same object writes
	// 2, id, body, id.
	if (Stats == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Stats.Count);
		for (var i = 0; i < Stats.Count; i++)
		{
			if (Stats[i] == null)
			{
				bw.Write(-1);
			}
			else if (Stats[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Stats[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Stats[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Stats[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// NewCharacters follows Stats. Their bodies may record stats or traits that later sections
	// then write as ids only.
	if (NewCharacters == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(NewCharacters.Count);
		for (var i = 0; i < NewCharacters.Count; i++)
		{
			if (NewCharacters[i] == null)
			{
				bw.Write(-1);
			}
			else if (NewCharacters[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(NewCharacters[i].Static_ObjectID);
			}
			else
			{
				var objectid=	NewCharacters[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					NewCharacters[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // TraitRolls follows NewCharacters with the same three-way tag.
    if (TraitRolls == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(TraitRolls.Count);
        for (var i = 0; i < TraitRolls.Count; i++)
        {
            if (TraitRolls[i] == null)
            {
                bw.Write(-1);
            }
            else if (TraitRolls[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(TraitRolls[i].Static_ObjectID);
            }
            else
            {
                var objectid=TraitRolls[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    TraitRolls[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// Injuries follows TraitRolls. Static injuries write -2 and their id, and no body.
	if (Injuries == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Injuries.Count);
		for (var i = 0; i < Injuries.Count; i++)
		{
			if (Injuries[i] == null)
			{
				bw.Write(-1);
			}
			else if (Injuries[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Injuries[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Injuries[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Injuries[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // DiseaseTraits follows Injuries and is encoded the same way.
    if (DiseaseTraits == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(DiseaseTraits.Count);
        for (var i = 0; i < DiseaseTraits.Count; i++)
        {
            if (DiseaseTraits[i] == null)
            {
                bw.Write(-1);
            }
            else if (DiseaseTraits[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(DiseaseTraits[i].Static_ObjectID);
            }
            else
            {
                var objectid=DiseaseTraits[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    DiseaseTraits[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// TraitProgression follows DiseaseTraits. A progression entry already written in an earlier
	// body writes only its id here.
	if (TraitProgression == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(TraitProgression.Count);
		for (var i = 0; i < TraitProgression.Count; i++)
		{
			if (TraitProgression[i] == null)
			{
				bw.Write(-1);
			}
			else if (TraitProgression[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TraitProgression[i].Static_ObjectID);
			}
			else
			{
				var objectid=	TraitProgression[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					TraitProgression[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Conditions follows TraitProgression. Its first value is -1 for null or the count.
	if (Conditions == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Conditions.Count);
		for (var i = 0; i < Conditions.Count; i++)
		{
			if (Conditions[i] == null)
			{
				bw.Write(-1);
			}
			else if (Conditions[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Conditions[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Conditions[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Conditions[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Dreams follows Conditions with the same encoding.
	if (Dreams == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Dreams.Count);
		for (var i = 0; i < Dreams.Count; i++)
		{
			if (Dreams[i] == null)
			{
				bw.Write(-1);
			}
			else if (Dreams[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Dreams[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Dreams[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Dreams[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// HappyMoodSchemes comes before SadMoodSchemes. Swapping them would move any shared body from
	// one section to the other.
	if (HappyMoodSchemes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(HappyMoodSchemes.Count);
		for (var i = 0; i < HappyMoodSchemes.Count; i++)
		{
			if (HappyMoodSchemes[i] == null)
			{
				bw.Write(-1);
			}
			else if (HappyMoodSchemes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(HappyMoodSchemes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	HappyMoodSchemes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					HappyMoodSchemes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// SadMoodSchemes follows HappyMoodSchemes with the same tags.
	if (SadMoodSchemes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(SadMoodSchemes.Count);
		for (var i = 0; i < SadMoodSchemes.Count; i++)
		{
			if (SadMoodSchemes[i] == null)
			{
				bw.Write(-1);
			}
			else if (SadMoodSchemes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SadMoodSchemes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	SadMoodSchemes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					SadMoodSchemes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// MoodTraits follows the mood schemes. A trait that a scheme body recorded in bw is written
	// here as id only.
	if (MoodTraits == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(MoodTraits.Count);
		for (var i = 0; i < MoodTraits.Count; i++)
		{
			if (MoodTraits[i] == null)
			{
				bw.Write(-1);
			}
			else if (MoodTraits[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(MoodTraits[i].Static_ObjectID);
			}
			else
			{
				var objectid=	MoodTraits[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					MoodTraits[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// PersonalTraits follows MoodTraits, one tag per entry.
	if (PersonalTraits == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(PersonalTraits.Count);
		for (var i = 0; i < PersonalTraits.Count; i++)
		{
			if (PersonalTraits[i] == null)
			{
				bw.Write(-1);
			}
			else if (PersonalTraits[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(PersonalTraits[i].Static_ObjectID);
			}
			else
			{
				var objectid=	PersonalTraits[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					PersonalTraits[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // TraitGroups follows PersonalTraits. A group listing traits written above can reference them
    // by id.
    if (TraitGroups == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(TraitGroups.Count);
        for (var i = 0; i < TraitGroups.Count; i++)
        {
            if (TraitGroups[i] == null)
            {
                bw.Write(-1);
            }
            else if (TraitGroups[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(TraitGroups[i].Static_ObjectID);
            }
            else
            {
                var objectid=TraitGroups[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    TraitGroups[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// FakeTraits follows TraitGroups with identical tagging.
	if (FakeTraits == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(FakeTraits.Count);
		for (var i = 0; i < FakeTraits.Count; i++)
		{
			if (FakeTraits[i] == null)
			{
				bw.Write(-1);
			}
			else if (FakeTraits[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(FakeTraits[i].Static_ObjectID);
			}
			else
			{
				var objectid=	FakeTraits[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					FakeTraits[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// DrivingForces follows FakeTraits. An empty list writes only 0.
	if (DrivingForces == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(DrivingForces.Count);
		for (var i = 0; i < DrivingForces.Count; i++)
		{
			if (DrivingForces[i] == null)
			{
				bw.Write(-1);
			}
			else if (DrivingForces[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(DrivingForces[i].Static_ObjectID);
			}
			else
			{
				var objectid=	DrivingForces[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					DrivingForces[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Essences follows DrivingForces. Only the first occurrence of a HashID in the call gets a
	// body.
	if (Essences == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Essences.Count);
		for (var i = 0; i < Essences.Count; i++)
		{
			if (Essences[i] == null)
			{
				bw.Write(-1);
			}
			else if (Essences[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Essences[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Essences[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Essences[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // PoisonTraits follows Essences. A null entry writes -1 and takes a single value.
    if (PoisonTraits == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(PoisonTraits.Count);
        for (var i = 0; i < PoisonTraits.Count; i++)
        {
            if (PoisonTraits[i] == null)
            {
                bw.Write(-1);
            }
            else if (PoisonTraits[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(PoisonTraits[i].Static_ObjectID);
            }
            else
            {
                var objectid=PoisonTraits[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    PoisonTraits[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// NegativeMoodTraits follows PoisonTraits and is encoded the same way.
	if (NegativeMoodTraits == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(NegativeMoodTraits.Count);
		for (var i = 0; i < NegativeMoodTraits.Count; i++)
		{
			if (NegativeMoodTraits[i] == null)
			{
				bw.Write(-1);
			}
			else if (NegativeMoodTraits[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(NegativeMoodTraits[i].Static_ObjectID);
			}
			else
			{
				var objectid=	NegativeMoodTraits[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					NegativeMoodTraits[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// InspirationTraits is the last trait section before the story sections.
	if (InspirationTraits == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(InspirationTraits.Count);
		for (var i = 0; i < InspirationTraits.Count; i++)
		{
			if (InspirationTraits[i] == null)
			{
				bw.Write(-1);
			}
			else if (InspirationTraits[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(InspirationTraits[i].Static_ObjectID);
			}
			else
			{
				var objectid=	InspirationTraits[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					InspirationTraits[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Stories follows InspirationTraits. A story body may record lines or choices in bw, and the
	// sections below then write those as ids only.
	if (Stories == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Stories.Count);
		for (var i = 0; i < Stories.Count; i++)
		{
			if (Stories[i] == null)
			{
				bw.Write(-1);
			}
			else if (Stories[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Stories[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Stories[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Stories[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// StoryLines follows Stories. A line already written inside a story body appears here as its
	// HashID alone.
	if (StoryLines == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(StoryLines.Count);
		for (var i = 0; i < StoryLines.Count; i++)
		{
			if (StoryLines[i] == null)
			{
				bw.Write(-1);
			}
			else if (StoryLines[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(StoryLines[i].Static_ObjectID);
			}
			else
			{
				var objectid=	StoryLines[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					StoryLines[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// DialogueLines follows StoryLines with the same tags.
	if (DialogueLines == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(DialogueLines.Count);
		for (var i = 0; i < DialogueLines.Count; i++)
		{
			if (DialogueLines[i] == null)
			{
				bw.Write(-1);
			}
			else if (DialogueLines[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(DialogueLines[i].Static_ObjectID);
			}
			else
			{
				var objectid=	DialogueLines[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					DialogueLines[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// NPCLines follows DialogueLines. A line shared with an earlier section is written there in
	// full and here by id only.
	if (NPCLines == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(NPCLines.Count);
		for (var i = 0; i < NPCLines.Count; i++)
		{
			if (NPCLines[i] == null)
			{
				bw.Write(-1);
			}
			else if (NPCLines[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(NPCLines[i].Static_ObjectID);
			}
			else
			{
				var objectid=	NPCLines[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					NPCLines[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// ActionLines follows NPCLines with the same encoding.
	if (ActionLines == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(ActionLines.Count);
		for (var i = 0; i < ActionLines.Count; i++)
		{
			if (ActionLines[i] == null)
			{
				bw.Write(-1);
			}
			else if (ActionLines[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(ActionLines[i].Static_ObjectID);
			}
			else
			{
				var objectid=	ActionLines[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					ActionLines[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// StoryChoices follows ActionLines. A choice referenced twice writes its body only once.
	if (StoryChoices == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(StoryChoices.Count);
		for (var i = 0; i < StoryChoices.Count; i++)
		{
			if (StoryChoices[i] == null)
			{
				bw.Write(-1);
			}
			else if (StoryChoices[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(StoryChoices[i].Static_ObjectID);
			}
			else
			{
				var objectid=	StoryChoices[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					StoryChoices[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Script follows StoryChoices. A static script entry writes -2 and its id.
	if (Script == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Script.Count);
		for (var i = 0; i < Script.Count; i++)
		{
			if (Script[i] == null)
			{
				bw.Write(-1);
			}
			else if (Script[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Script[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Script[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Script[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // StoryMarkers follows Script, one tag per marker.
    if (StoryMarkers == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(StoryMarkers.Count);
        for (var i = 0; i < StoryMarkers.Count; i++)
        {
            if (StoryMarkers[i] == null)
            {
                bw.Write(-1);
            }
            else if (StoryMarkers[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(StoryMarkers[i].Static_ObjectID);
            }
            else
            {
                var objectid=StoryMarkers[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    StoryMarkers[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
    // TimerMarkers follows StoryMarkers with the same three-way tag.
    if (TimerMarkers == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(TimerMarkers.Count);
        for (var i = 0; i < TimerMarkers.Count; i++)
        {
            if (TimerMarkers[i] == null)
            {
                bw.Write(-1);
            }
            else if (TimerMarkers[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(TimerMarkers[i].Static_ObjectID);
            }
            else
            {
                var objectid=TimerMarkers[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    TimerMarkers[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
{
	// LinesWithAlternative follows TimerMarkers. A line written in an earlier story section
	// appears here as id only.
	if (LinesWithAlternative == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(LinesWithAlternative.Count);
		for (var i = 0; i < LinesWithAlternative.Count; i++)
		{
			if (LinesWithAlternative[i] == null)
			{
				bw.Write(-1);
			}
			else if (LinesWithAlternative[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(LinesWithAlternative[i].Static_ObjectID);
			}
			else
			{
				var objectid=	LinesWithAlternative[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					LinesWithAlternative[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// Colors follows LinesWithAlternative. A null list writes -1.
	if (Colors == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(Colors.Count);
		for (var i = 0; i < Colors.Count; i++)
		{
			if (Colors[i] == null)
			{
				bw.Write(-1);
			}
			else if (Colors[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Colors[i].Static_ObjectID);
			}
			else
			{
				var objectid=	Colors[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					Colors[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
	// ColorTypes follows Colors. A type already recorded by a color body writes just its id here.
	if (ColorTypes == null)
	{
		bw.Write(-1);
	}
	else
	{
		bw.Write(ColorTypes.Count);
		for (var i = 0; i < ColorTypes.Count; i++)
		{
			if (ColorTypes[i] == null)
			{
				bw.Write(-1);
			}
			else if (ColorTypes[i].Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(ColorTypes[i].Static_ObjectID);
			}
			else
			{
				var objectid=	ColorTypes[i].HashID ;
				bw.Write(objectid);
				if (!bw.ContainSavedObject(objectid))
				{
					bw.AddToSaveObject(objectid);
					ColorTypes[i].SerializeBin(bw);
				}
				
			}

		}
	}
}
{
    // AssetLists is the final section. No end marker is written, so the stream ends with the last
    // AssetLists value.
    if (AssetLists == null)
    {
        bw.Write(-1);
    }
    else
    {
        bw.Write(AssetLists.Count);
        for (var i = 0; i < AssetLists.Count; i++)
        {
            if (AssetLists[i] == null)
            {
                bw.Write(-1);
            }
            else if (AssetLists[i].Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(AssetLists[i].Static_ObjectID);
            }
            else
            {
                var objectid=AssetLists[i].HashID ;
                bw.Write(objectid);
                if (!bw.ContainSavedObject(objectid))
                {
                    bw.AddToSaveObject(objectid);
                    AssetLists[i].SerializeBin(bw);
                }
				
            }

        }
    }
}
        }
    }
}

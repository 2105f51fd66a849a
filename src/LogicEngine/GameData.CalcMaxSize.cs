/*
 * Computes an upper bound for a progress counter by walking every top-level collection of GameData
 * and recording, in the shared ProgressCalc, one step for each piece the walk reaches. Every
 * non-null list gets two IncMax(1) calls before its elements and one after. Each element then
 * costs one IncMax(1) call, unless its ..._ObjectID is zero and its hash code is not yet in
 * ObjSet; in that case it is expanded by calling the element's own CalcMaxSize with the same
 * ProgressCalc. ObjSet is shared by this method and every nested CalcMaxSize, so an object with a
 * given hash code is expanded at most once per walk, however many lists reach it. MaxValue is
 * incremented directly once on entry and once on exit, bracketing the whole walk.
 */
using System;
using System.Linq;
using UnityEngine;

namespace LogicEngine
{
	public static partial class GameData
	{
		/// <summary>
		/// Returns nothing; the result is built up in pc itself, whose MaxValue and ObjSet this
		/// call and every nested CalcMaxSize update in place. pc must be non-null because the first
		/// statement dereferences it. ObjSet must exist whenever some list holds an element whose
		/// ObjectID is zero, since that is the first point where it is read.
		/// </summary>
		private static void CalcMaxSize(ProgressCalc pc)
		{
			// Entry step, applied directly to MaxValue instead of through IncMax. Even when every
			// collection below is null, MaxValue still rises by exactly two in total: this
			// increment plus the one at the end.
			pc.MaxValue++;
			// Sets the pattern every list below repeats. In these notes a step means one IncMax(1)
			// call. A null list costs no steps. A non-null list costs two steps up front and one
			// closing step. In between, each element costs one step if it is null, has a nonzero
			// ID, or was already seen; otherwise it costs whatever its own CalcMaxSize adds.
			// Example: Rooms = [null, A with RoomType_ObjectID 7, B with ID 0 unseen, B again]
			// gives 2 + 1 + 1 + 1 + 1 = 6 steps here, plus B's contribution.
			if (Rooms != null)
			{
				// Both leading steps happen for any non-null list, including an empty one, so an
				// empty Rooms still costs 2 + 0 + 1 = 3 steps.
				pc.IncMax(1);
				pc.IncMax(1);
				// Elements are visited in index order. That order decides which copy of a repeated
				// zero-ID room is expanded (the first) and which copies cost one step each.
				for (int i = 0; i < Rooms.Count; i++)
				{
					// A null slot still costs one step through the else branch below, unlike a
					// null list, which costs nothing at all.
					if (Rooms[i] != null)
					{
						// A nonzero RoomType_ObjectID means the room is only counted, never
						// walked. It costs one step however much data it holds, and its hash code
						// is not added to ObjSet.
						if (Rooms[i].RoomType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Rooms[i].GetHashCode()))
						{
							// The hash code is recorded before recursing. If the room's nested
							// data leads back to this same room, the nested check then finds it
							// and costs one step instead of recursing again. Recording it only
							// after the call would let such a cycle recurse without end.
							pc.ObjSet.Add(Rooms[i].GetHashCode());
							// The same pc is passed down, so everything this room reaches adds to
							// the shared total and marks its own objects in ObjSet. An object
							// first expanded inside this call costs only one step when a later
							// list here meets it.
							Rooms[i].CalcMaxSize(pc);
						}
						else
						{
							// Identity is judged only by GetHashCode. Any element whose hash code
							// is already in ObjSet costs one step and is not walked, whether it
							// was recorded by this list, an earlier list, or a nested call.
							pc.IncMax(1);
						}
					}
					else
					{
						// Null element: one step, no recursion and no ObjSet entry.
						pc.IncMax(1);
					}
				}
				// Closing step for Rooms, made after the loop even when the list had no elements.
				pc.IncMax(1);
			}
			// RoomActions decides between counting and expanding by Asset_ObjectID, not by a
			// property named after the list. Example: three actions, all with a nonzero
			// Asset_ObjectID, give 2 + 3 + 1 = 6 steps and no recursion.
			if (RoomActions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int j = 0; j < RoomActions.Count; j++)
				{
					if (RoomActions[j] != null)
					{
						if (RoomActions[j].Asset_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(RoomActions[j].GetHashCode()))
						{
							pc.ObjSet.Add(RoomActions[j].GetHashCode());
							// Objects reached inside an action's CalcMaxSize land in ObjSet too.
							// If a later list holds the same object, that later copy costs one
							// step and is not expanded again.
							RoomActions[j].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// SpireConversations keys on SpireConversation_ObjectID. One zero-ID conversation
			// listed twice gives 2 steps, the first copy's nested contribution, 1 step for the
			// second copy, and the closing step.
			if (SpireConversations != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int k = 0; k < SpireConversations.Count; k++)
				{
					if (SpireConversations[k] != null)
					{
						if (SpireConversations[k].SpireConversation_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(SpireConversations[k].GetHashCode()))
						{
							pc.ObjSet.Add(SpireConversations[k].GetHashCode());
							SpireConversations[k].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// RoomCostTable is a single object, not a list, so it gets no framing steps. A null
			// table adds nothing. A nonzero RoomCostTable_ObjectID or an already-seen hash costs
			// one step. An unseen zero-ID table costs zero steps here and only what its own
			// CalcMaxSize adds.
			if (RoomCostTable != null)
			{
				if (RoomCostTable.RoomCostTable_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else if (!pc.ObjSet.Contains(RoomCostTable.GetHashCode()))
				{
					pc.ObjSet.Add(RoomCostTable.GetHashCode());
					RoomCostTable.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			// QuestStages keys on QuestStage_ObjectID. Example: [null, unseen zero-ID stage S]
			// gives 2 + 1 + S's contribution + 1 steps.
			if (QuestStages != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int l = 0; l < QuestStages.Count; l++)
				{
					if (QuestStages[l] != null)
					{
						if (QuestStages[l].QuestStage_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(QuestStages[l].GetHashCode()))
						{
							pc.ObjSet.Add(QuestStages[l].GetHashCode());
							QuestStages[l].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// QuestGoals keys on GoalType_ObjectID. A goal whose hash code was already recorded
			// during an earlier nested call, such as while a quest stage was expanded, costs only
			// one step here.
			if (QuestGoals != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int m = 0; m < QuestGoals.Count; m++)
				{
					if (QuestGoals[m] != null)
					{
						if (QuestGoals[m].GoalType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(QuestGoals[m].GetHashCode()))
						{
							pc.ObjSet.Add(QuestGoals[m].GetHashCode());
							// Expansion here can itself reach objects held by lists further down.
							// Those objects are then counted, not expanded, when their own
							// top-level list is visited.
							QuestGoals[m].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// QuestOriginators keys on QuestOriginator_ObjectID. An originator with ID 0 whose
			// hash code is already in ObjSet costs the same single step as one with a nonzero ID.
			if (QuestOriginators != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int n = 0; n < QuestOriginators.Count; n++)
				{
					if (QuestOriginators[n] != null)
					{
						if (QuestOriginators[n].QuestOriginator_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(QuestOriginators[n].GetHashCode()))
						{
							pc.ObjSet.Add(QuestOriginators[n].GetHashCode());
							QuestOriginators[n].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// QuestType is walked as a list through Count and the indexer, and each element is
			// tested on QuestType_ObjectID. An empty QuestType still costs 3 steps.
			if (QuestType != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < QuestType.Count; i++)
				{
					if (QuestType[i] != null)
					{
						if (QuestType[i].QuestType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(QuestType[i].GetHashCode()))
						{
							pc.ObjSet.Add(QuestType[i].GetHashCode());
							QuestType[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// AbilityBases keys on AbilityBase_ObjectID. Four abilities with nonzero IDs and one
			// null slot give 2 + 5 + 1 = 8 steps.
			if (AbilityBases != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AbilityBases.Count; i++)
				{
					if (AbilityBases[i] != null)
					{
						if (AbilityBases[i].AbilityBase_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(AbilityBases[i].GetHashCode()))
						{
							pc.ObjSet.Add(AbilityBases[i].GetHashCode());
							AbilityBases[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ModifierChecks keys on ModifierCheck_ObjectID. Two zero-ID checks with different
			// hash codes are both expanded, each through its own CalcMaxSize with the shared pc.
			if (ModifierChecks != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ModifierChecks.Count; i++)
				{
					if (ModifierChecks[i] != null)
					{
						if (ModifierChecks[i].ModifierCheck_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ModifierChecks[i].GetHashCode()))
						{
							pc.ObjSet.Add(ModifierChecks[i].GetHashCode());
							ModifierChecks[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ConditionTokens tests ConditionTokenType_ObjectID, not a property named after the
			// list; a zero value there is what allows the token to be walked.
			if (ConditionTokens != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ConditionTokens.Count; i++)
				{
					if (ConditionTokens[i] != null)
					{
						if (ConditionTokens[i].ConditionTokenType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ConditionTokens[i].GetHashCode()))
						{
							pc.ObjSet.Add(ConditionTokens[i].GetHashCode());
							ConditionTokens[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Elements keys on Element_ObjectID. Elements already expanded during any earlier
			// list's nested calls cost one step here.
			if (Elements != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Elements.Count; i++)
				{
					if (Elements[i] != null)
					{
						if (Elements[i].Element_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Elements[i].GetHashCode()))
						{
							pc.ObjSet.Add(Elements[i].GetHashCode());
							Elements[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Cards keys on CardType_ObjectID. A list of ten cards that are all already recorded
			// gives 2 + 10 + 1 = 13 steps and no recursion.
			if (Cards != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Cards.Count; i++)
				{
					if (Cards[i] != null)
					{
						if (Cards[i].CardType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Cards[i].GetHashCode()))
						{
							pc.ObjSet.Add(Cards[i].GetHashCode());
							Cards[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ElementSpells tests SpellType_ObjectID, the same property name EnemySpells tests
			// further down. An object held by both lists is expanded here, because this list is
			// visited first, and costs one step in EnemySpells.
			if (ElementSpells != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ElementSpells.Count; i++)
				{
					if (ElementSpells[i] != null)
					{
						if (ElementSpells[i].SpellType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ElementSpells[i].GetHashCode()))
						{
							pc.ObjSet.Add(ElementSpells[i].GetHashCode());
							ElementSpells[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// GeneratedDecks keys on GeneratedDeck_ObjectID. A deck is expanded only on its first
			// unseen, zero-ID occurrence across the whole walk.
			if (GeneratedDecks != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < GeneratedDecks.Count; i++)
				{
					if (GeneratedDecks[i] != null)
					{
						if (GeneratedDecks[i].GeneratedDeck_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(GeneratedDecks[i].GetHashCode()))
						{
							pc.ObjSet.Add(GeneratedDecks[i].GetHashCode());
							GeneratedDecks[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// RandomTokens keys on RandomToken_ObjectID. A null RandomTokens list costs nothing,
			// while a list holding just one null slot costs 2 + 1 + 1 = 4 steps.
			if (RandomTokens != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < RandomTokens.Count; i++)
				{
					if (RandomTokens[i] != null)
					{
						if (RandomTokens[i].RandomToken_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(RandomTokens[i].GetHashCode()))
						{
							pc.ObjSet.Add(RandomTokens[i].GetHashCode());
							RandomTokens[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// GroupTokens tests TokenGroup_ObjectID. Framing and per-element cost follow the Rooms
			// pattern unchanged.
			if (GroupTokens != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < GroupTokens.Count; i++)
				{
					if (GroupTokens[i] != null)
					{
						if (GroupTokens[i].TokenGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(GroupTokens[i].GetHashCode()))
						{
							pc.ObjSet.Add(GroupTokens[i].GetHashCode());
							GroupTokens[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ComboSpells keys on ComboSpellType_ObjectID. A zero-ID combo spell recorded in
			// ObjSet by an earlier nested call costs a single step here.
			if (ComboSpells != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ComboSpells.Count; i++)
				{
					if (ComboSpells[i] != null)
					{
						if (ComboSpells[i].ComboSpellType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ComboSpells[i].GetHashCode()))
						{
							pc.ObjSet.Add(ComboSpells[i].GetHashCode());
							ComboSpells[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// TravelMagic keys on TravelMagicType_ObjectID. Two slots referring to one zero-ID
			// object cost its nested contribution once plus one step for the second slot.
			if (TravelMagic != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TravelMagic.Count; i++)
				{
					if (TravelMagic[i] != null)
					{
						if (TravelMagic[i].TravelMagicType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(TravelMagic[i].GetHashCode()))
						{
							pc.ObjSet.Add(TravelMagic[i].GetHashCode());
							TravelMagic[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ChaosMagic keys on ChaosMagic_ObjectID. An empty list still adds its three framing
			// steps.
			if (ChaosMagic != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ChaosMagic.Count; i++)
				{
					if (ChaosMagic[i] != null)
					{
						if (ChaosMagic[i].ChaosMagic_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ChaosMagic[i].GetHashCode()))
						{
							pc.ObjSet.Add(ChaosMagic[i].GetHashCode());
							ChaosMagic[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// SpellClasses keys on SpellClass_ObjectID. Any class reached earlier through a
			// spell's nested CalcMaxSize is only counted here, not walked again.
			if (SpellClasses != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < SpellClasses.Count; i++)
				{
					if (SpellClasses[i] != null)
					{
						if (SpellClasses[i].SpellClass_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(SpellClasses[i].GetHashCode()))
						{
							pc.ObjSet.Add(SpellClasses[i].GetHashCode());
							SpellClasses[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// TokenRuleTypes keys on TokenRuleType_ObjectID, with the same three-way choice per
			// element: count it, expand it, or count it as seen.
			if (TokenRuleTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TokenRuleTypes.Count; i++)
				{
					if (TokenRuleTypes[i] != null)
					{
						if (TokenRuleTypes[i].TokenRuleType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(TokenRuleTypes[i].GetHashCode()))
						{
							pc.ObjSet.Add(TokenRuleTypes[i].GetHashCode());
							TokenRuleTypes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// EnemySpells reads SpellType_ObjectID like ElementSpells. Objects already expanded
			// from ElementSpells have their hash codes in ObjSet and cost one step each here.
			if (EnemySpells != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < EnemySpells.Count; i++)
				{
					if (EnemySpells[i] != null)
					{
						if (EnemySpells[i].SpellType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(EnemySpells[i].GetHashCode()))
						{
							pc.ObjSet.Add(EnemySpells[i].GetHashCode());
							EnemySpells[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// EnviromentalEffects tests EnviromentalEffectType_ObjectID, spelled as the code
			// spells it. Three unseen zero-ID effects give 2 + 1 steps plus their three nested
			// contributions.
			if (EnviromentalEffects != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < EnviromentalEffects.Count; i++)
				{
					if (EnviromentalEffects[i] != null)
					{
						if (EnviromentalEffects[i].EnviromentalEffectType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(EnviromentalEffects[i].GetHashCode()))
						{
							pc.ObjSet.Add(EnviromentalEffects[i].GetHashCode());
							EnviromentalEffects[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// EnvironmentConditions is spelled differently from the property it tests,
			// EnviromentalConditionType_ObjectID. Both names must be kept exactly as declared for
			// this to compile.
			if (EnvironmentConditions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < EnvironmentConditions.Count; i++)
				{
					if (EnvironmentConditions[i] != null)
					{
						if (EnvironmentConditions[i].EnviromentalConditionType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(EnvironmentConditions[i].GetHashCode()))
						{
							pc.ObjSet.Add(EnvironmentConditions[i].GetHashCode());
							EnvironmentConditions[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// RandomEE keys on RandomEnviromentalEffect_ObjectID. A random effect reached earlier
			// through an environmental effect's nested data costs one step.
			if (RandomEE != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < RandomEE.Count; i++)
				{
					if (RandomEE[i] != null)
					{
						if (RandomEE[i].RandomEnviromentalEffect_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(RandomEE[i].GetHashCode()))
						{
							pc.ObjSet.Add(RandomEE[i].GetHashCode());
							RandomEE[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// EncounterEntities keys on EncounterEntityType_ObjectID. Nulls, referenced entities
			// and repeats each add one step between the framing steps.
			if (EncounterEntities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < EncounterEntities.Count; i++)
				{
					if (EncounterEntities[i] != null)
					{
						if (EncounterEntities[i].EncounterEntityType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(EncounterEntities[i].GetHashCode()))
						{
							pc.ObjSet.Add(EncounterEntities[i].GetHashCode());
							EncounterEntities[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// EncounterRolls keys on EncounterRoll_ObjectID. Two rolls with nonzero IDs give 2 + 2
			// + 1 = 5 steps.
			if (EncounterRolls != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < EncounterRolls.Count; i++)
				{
					if (EncounterRolls[i] != null)
					{
						if (EncounterRolls[i].EncounterRoll_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(EncounterRolls[i].GetHashCode()))
						{
							pc.ObjSet.Add(EncounterRolls[i].GetHashCode());
							EncounterRolls[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// DeathTypes keys on DeathType_ObjectID, following the same framing and per-element
			// rule as every list above.
			if (DeathTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < DeathTypes.Count; i++)
				{
					if (DeathTypes[i] != null)
					{
						if (DeathTypes[i].DeathType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(DeathTypes[i].GetHashCode()))
						{
							pc.ObjSet.Add(DeathTypes[i].GetHashCode());
							DeathTypes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// LocationEntities keys on LocationEntityType_ObjectID. Entities expanded earlier, for
			// example inside an encounter's nested data, are only counted here.
			if (LocationEntities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < LocationEntities.Count; i++)
				{
					if (LocationEntities[i] != null)
					{
						if (LocationEntities[i].LocationEntityType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(LocationEntities[i].GetHashCode()))
						{
							pc.ObjSet.Add(LocationEntities[i].GetHashCode());
							LocationEntities[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// LocationTypes tests clLocationType_ObjectID, the same property name
			// DecorationLocations tests below. A shared object is expanded here first and then
			// costs one step in that later list.
			if (LocationTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < LocationTypes.Count; i++)
				{
					if (LocationTypes[i] != null)
					{
						if (LocationTypes[i].clLocationType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(LocationTypes[i].GetHashCode()))
						{
							pc.ObjSet.Add(LocationTypes[i].GetHashCode());
							LocationTypes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Dwellings keys on DwellingType_ObjectID. A null Dwellings costs nothing, and an
			// empty one costs 3 steps.
			if (Dwellings != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Dwellings.Count; i++)
				{
					if (Dwellings[i] != null)
					{
						if (Dwellings[i].DwellingType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Dwellings[i].GetHashCode()))
						{
							pc.ObjSet.Add(Dwellings[i].GetHashCode());
							Dwellings[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// InterestPointTypes keys on InterestPointType_ObjectID. Only zero-ID, unseen entries
			// trigger their own CalcMaxSize.
			if (InterestPointTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < InterestPointTypes.Count; i++)
				{
					if (InterestPointTypes[i] != null)
					{
						if (InterestPointTypes[i].InterestPointType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(InterestPointTypes[i].GetHashCode()))
						{
							pc.ObjSet.Add(InterestPointTypes[i].GetHashCode());
							InterestPointTypes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// DecorationLocations reads clLocationType_ObjectID like LocationTypes. Because
			// LocationTypes is visited earlier, any object in both lists is expanded there and
			// costs one step here.
			if (DecorationLocations != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < DecorationLocations.Count; i++)
				{
					if (DecorationLocations[i] != null)
					{
						if (DecorationLocations[i].clLocationType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(DecorationLocations[i].GetHashCode()))
						{
							pc.ObjSet.Add(DecorationLocations[i].GetHashCode());
							DecorationLocations[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// AdventureDistribution tests RandomLocation_ObjectID rather than a property named
			// after the list. A zero value there still allows expansion on first sight.
			if (AdventureDistribution != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AdventureDistribution.Count; i++)
				{
					if (AdventureDistribution[i] != null)
					{
						if (AdventureDistribution[i].RandomLocation_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(AdventureDistribution[i].GetHashCode()))
						{
							pc.ObjSet.Add(AdventureDistribution[i].GetHashCode());
							AdventureDistribution[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// AdventureTypes tests MoralStoryType_ObjectID. Two null slots and one nonzero entry
			// give 2 + 3 + 1 = 6 steps.
			if (AdventureTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AdventureTypes.Count; i++)
				{
					if (AdventureTypes[i] != null)
					{
						if (AdventureTypes[i].MoralStoryType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(AdventureTypes[i].GetHashCode()))
						{
							pc.ObjSet.Add(AdventureTypes[i].GetHashCode());
							AdventureTypes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// LocationGroups keys on clLocationGroup_ObjectID. Groups already walked through a
			// location's nested data are counted once here.
			if (LocationGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < LocationGroups.Count; i++)
				{
					if (LocationGroups[i] != null)
					{
						if (LocationGroups[i].clLocationGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(LocationGroups[i].GetHashCode()))
						{
							pc.ObjSet.Add(LocationGroups[i].GetHashCode());
							LocationGroups[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Creatures keys on CreatureType_ObjectID. Every creature costs exactly one step
			// unless it is zero-ID and unseen, in which case it costs its nested contribution
			// instead.
			if (Creatures != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Creatures.Count; i++)
				{
					if (Creatures[i] != null)
					{
						if (Creatures[i].CreatureType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Creatures[i].GetHashCode()))
						{
							pc.ObjSet.Add(Creatures[i].GetHashCode());
							Creatures[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// CreatureSpawnParties tests ComplexSpawnRuleList_ObjectID. The per-element choice is
			// otherwise the same as in Rooms.
			if (CreatureSpawnParties != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < CreatureSpawnParties.Count; i++)
				{
					if (CreatureSpawnParties[i] != null)
					{
						if (CreatureSpawnParties[i].ComplexSpawnRuleList_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(CreatureSpawnParties[i].GetHashCode()))
						{
							pc.ObjSet.Add(CreatureSpawnParties[i].GetHashCode());
							CreatureSpawnParties[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// SpawnRuleLists keys on SpawnRuleList_ObjectID. Rule lists already expanded via
			// CreatureSpawnParties or creatures cost one step here.
			if (SpawnRuleLists != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < SpawnRuleLists.Count; i++)
				{
					if (SpawnRuleLists[i] != null)
					{
						if (SpawnRuleLists[i].SpawnRuleList_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(SpawnRuleLists[i].GetHashCode()))
						{
							pc.ObjSet.Add(SpawnRuleLists[i].GetHashCode());
							SpawnRuleLists[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// CreatureFamilies keys on CreatureFamily_ObjectID. An empty family list adds the
			// three framing steps and nothing else.
			if (CreatureFamilies != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < CreatureFamilies.Count; i++)
				{
					if (CreatureFamilies[i] != null)
					{
						if (CreatureFamilies[i].CreatureFamily_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(CreatureFamilies[i].GetHashCode()))
						{
							pc.ObjSet.Add(CreatureFamilies[i].GetHashCode());
							CreatureFamilies[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// CreatureRealms keys on CreatureRealm_ObjectID. A realm listed twice is expanded only
			// for its first zero-ID occurrence.
			if (CreatureRealms != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < CreatureRealms.Count; i++)
				{
					if (CreatureRealms[i] != null)
					{
						if (CreatureRealms[i].CreatureRealm_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(CreatureRealms[i].GetHashCode()))
						{
							pc.ObjSet.Add(CreatureRealms[i].GetHashCode());
							CreatureRealms[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// CampaignMaps keys on CampaignMap_ObjectID. A map expanded here records its nested
			// objects, so later lists such as Areas or Biomes only count them.
			if (CampaignMaps != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < CampaignMaps.Count; i++)
				{
					if (CampaignMaps[i] != null)
					{
						if (CampaignMaps[i].CampaignMap_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(CampaignMaps[i].GetHashCode()))
						{
							pc.ObjSet.Add(CampaignMaps[i].GetHashCode());
							CampaignMaps[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// CampaignLoreObjects tests CampaignLore_ObjectID. Five lore entries with nonzero IDs
			// give 2 + 5 + 1 = 8 steps.
			if (CampaignLoreObjects != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < CampaignLoreObjects.Count; i++)
				{
					if (CampaignLoreObjects[i] != null)
					{
						if (CampaignLoreObjects[i].CampaignLore_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(CampaignLoreObjects[i].GetHashCode()))
						{
							pc.ObjSet.Add(CampaignLoreObjects[i].GetHashCode());
							CampaignLoreObjects[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// HexEffects keys on HexEffectType_ObjectID, with the same null, referenced, expanded
			// and repeat cases as every list above.
			if (HexEffects != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < HexEffects.Count; i++)
				{
					if (HexEffects[i] != null)
					{
						if (HexEffects[i].HexEffectType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(HexEffects[i].GetHashCode()))
						{
							pc.ObjSet.Add(HexEffects[i].GetHashCode());
							HexEffects[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Areas keys on AreaType_ObjectID. An area whose hash code entered ObjSet during an
			// earlier nested call costs one step.
			if (Areas != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Areas.Count; i++)
				{
					if (Areas[i] != null)
					{
						if (Areas[i].AreaType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Areas[i].GetHashCode()))
						{
							pc.ObjSet.Add(Areas[i].GetHashCode());
							Areas[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Dangers keys on DangerType_ObjectID. A null slot and a repeated danger each add one
			// step.
			if (Dangers != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Dangers.Count; i++)
				{
					if (Dangers[i] != null)
					{
						if (Dangers[i].DangerType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Dangers[i].GetHashCode()))
						{
							pc.ObjSet.Add(Dangers[i].GetHashCode());
							Dangers[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Biomes tests clBiomeType_ObjectID. An empty Biomes still contributes 3 steps, while
			// a null one contributes none.
			if (Biomes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Biomes.Count; i++)
				{
					if (Biomes[i] != null)
					{
						if (Biomes[i].clBiomeType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
						{
							pc.ObjSet.Add(Biomes[i].GetHashCode());
							Biomes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Seasons keys on Season_ObjectID. Only the first zero-ID occurrence of each season is
			// expanded.
			if (Seasons != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Seasons.Count; i++)
				{
					if (Seasons[i] != null)
					{
						if (Seasons[i].Season_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Seasons[i].GetHashCode()))
						{
							pc.ObjSet.Add(Seasons[i].GetHashCode());
							Seasons[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// MapTriggers keys on MapTriggerType_ObjectID. Three triggers, one of them null, all
			// others nonzero, give 2 + 3 + 1 = 6 steps.
			if (MapTriggers != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < MapTriggers.Count; i++)
				{
					if (MapTriggers[i] != null)
					{
						if (MapTriggers[i].MapTriggerType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(MapTriggers[i].GetHashCode()))
						{
							pc.ObjSet.Add(MapTriggers[i].GetHashCode());
							MapTriggers[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// MapModifications keys on MapModification_ObjectID and follows the Rooms pattern
			// unchanged.
			if (MapModifications != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < MapModifications.Count; i++)
				{
					if (MapModifications[i] != null)
					{
						if (MapModifications[i].MapModification_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(MapModifications[i].GetHashCode()))
						{
							pc.ObjSet.Add(MapModifications[i].GetHashCode());
							MapModifications[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Cutscenes keys on Cutscene_ObjectID. A cutscene reached earlier through a trigger's
			// or story's nested data is only counted here.
			if (Cutscenes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Cutscenes.Count; i++)
				{
					if (Cutscenes[i] != null)
					{
						if (Cutscenes[i].Cutscene_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Cutscenes[i].GetHashCode()))
						{
							pc.ObjSet.Add(Cutscenes[i].GetHashCode());
							Cutscenes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Music keys on Music_ObjectID. The list is walked by Count and index like all the
			// others.
			if (Music != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Music.Count; i++)
				{
					if (Music[i] != null)
					{
						if (Music[i].Music_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Music[i].GetHashCode()))
						{
							pc.ObjSet.Add(Music[i].GetHashCode());
							Music[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// LootTables keys on LootTable_ObjectID. A table expanded here records its nested
			// objects, so later lists that also hold them only count them.
			if (LootTables != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < LootTables.Count; i++)
				{
					if (LootTables[i] != null)
					{
						if (LootTables[i].LootTable_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(LootTables[i].GetHashCode()))
						{
							pc.ObjSet.Add(LootTables[i].GetHashCode());
							LootTables[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Items tests clItemType_ObjectID. Items already expanded from loot tables above cost
			// one step each.
			if (Items != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clItemType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Items[i].GetHashCode()))
						{
							pc.ObjSet.Add(Items[i].GetHashCode());
							Items[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ItemGroups keys on clItemGroup_ObjectID. Two null slots give 2 + 2 + 1 = 5 steps.
			if (ItemGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ItemGroups.Count; i++)
				{
					if (ItemGroups[i] != null)
					{
						if (ItemGroups[i].clItemGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ItemGroups[i].GetHashCode()))
						{
							pc.ObjSet.Add(ItemGroups[i].GetHashCode());
							ItemGroups[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Food keys on FoodType_ObjectID. A food entry that is also an item already seen costs
			// one step here.
			if (Food != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Food.Count; i++)
				{
					if (Food[i] != null)
					{
						if (Food[i].FoodType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Food[i].GetHashCode()))
						{
							pc.ObjSet.Add(Food[i].GetHashCode());
							Food[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// UniqueCharacters tests CharacterID_ObjectID. A zero value there, together with an
			// unseen hash code, leads to a full walk of the character.
			if (UniqueCharacters != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < UniqueCharacters.Count; i++)
				{
					if (UniqueCharacters[i] != null)
					{
						if (UniqueCharacters[i].CharacterID_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(UniqueCharacters[i].GetHashCode()))
						{
							pc.ObjSet.Add(UniqueCharacters[i].GetHashCode());
							UniqueCharacters[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// FaceSubgroups keys on clFaceSubgroup_ObjectID and follows the Rooms pattern
			// unchanged.
			if (FaceSubgroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < FaceSubgroups.Count; i++)
				{
					if (FaceSubgroups[i] != null)
					{
						if (FaceSubgroups[i].clFaceSubgroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(FaceSubgroups[i].GetHashCode()))
						{
							pc.ObjSet.Add(FaceSubgroups[i].GetHashCode());
							FaceSubgroups[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// FaceParts keys on clFacePart_ObjectID. Parts reached first through a subgroup's
			// nested data are only counted here.
			if (FaceParts != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < FaceParts.Count; i++)
				{
					if (FaceParts[i] != null)
					{
						if (FaceParts[i].clFacePart_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(FaceParts[i].GetHashCode()))
						{
							pc.ObjSet.Add(FaceParts[i].GetHashCode());
							FaceParts[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// FaceGroups keys on clFaceGroup_ObjectID. An empty list adds the three framing steps.
			if (FaceGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < FaceGroups.Count; i++)
				{
					if (FaceGroups[i] != null)
					{
						if (FaceGroups[i].clFaceGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(FaceGroups[i].GetHashCode()))
						{
							pc.ObjSet.Add(FaceGroups[i].GetHashCode());
							FaceGroups[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// FaceChanges keys on FaceChange_ObjectID. Repeated hash codes in this list cost one
			// step after the first expansion.
			if (FaceChanges != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < FaceChanges.Count; i++)
				{
					if (FaceChanges[i] != null)
					{
						if (FaceChanges[i].FaceChange_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(FaceChanges[i].GetHashCode()))
						{
							pc.ObjSet.Add(FaceChanges[i].GetHashCode());
							FaceChanges[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// CharacterNames keys on clCharacterName_ObjectID. Four names with nonzero IDs give 2
			// + 4 + 1 = 7 steps.
			if (CharacterNames != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < CharacterNames.Count; i++)
				{
					if (CharacterNames[i] != null)
					{
						if (CharacterNames[i].clCharacterName_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(CharacterNames[i].GetHashCode()))
						{
							pc.ObjSet.Add(CharacterNames[i].GetHashCode());
							CharacterNames[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Stats keys on StatType_ObjectID. A stat first expanded inside a character's nested
			// data costs one step here.
			if (Stats != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Stats.Count; i++)
				{
					if (Stats[i] != null)
					{
						if (Stats[i].StatType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Stats[i].GetHashCode()))
						{
							pc.ObjSet.Add(Stats[i].GetHashCode());
							Stats[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// NewCharacters keys on NewCharacter_ObjectID and follows the Rooms pattern unchanged.
			if (NewCharacters != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < NewCharacters.Count; i++)
				{
					if (NewCharacters[i] != null)
					{
						if (NewCharacters[i].NewCharacter_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(NewCharacters[i].GetHashCode()))
						{
							pc.ObjSet.Add(NewCharacters[i].GetHashCode());
							NewCharacters[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// TraitRolls keys on TraitRoll_ObjectID. A null roll slot costs one step, the same as
			// a referenced roll.
			if (TraitRolls != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TraitRolls.Count; i++)
				{
					if (TraitRolls[i] != null)
					{
						if (TraitRolls[i].TraitRoll_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(TraitRolls[i].GetHashCode()))
						{
							pc.ObjSet.Add(TraitRolls[i].GetHashCode());
							TraitRolls[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Injuries tests InjuryTrait_ObjectID, not a property named after the list. A zero
			// value plus an unseen hash code causes expansion.
			if (Injuries != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Injuries.Count; i++)
				{
					if (Injuries[i] != null)
					{
						if (Injuries[i].InjuryTrait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Injuries[i].GetHashCode()))
						{
							pc.ObjSet.Add(Injuries[i].GetHashCode());
							Injuries[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// DiseaseTraits keys on DiseaseTrait_ObjectID. Entries already expanded via injuries
			// or characters are only counted.
			if (DiseaseTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < DiseaseTraits.Count; i++)
				{
					if (DiseaseTraits[i] != null)
					{
						if (DiseaseTraits[i].DiseaseTrait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(DiseaseTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(DiseaseTraits[i].GetHashCode());
							DiseaseTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// TraitProgression tests ProgressionGroup_ObjectID. An empty list still costs 3 steps.
			if (TraitProgression != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TraitProgression.Count; i++)
				{
					if (TraitProgression[i] != null)
					{
						if (TraitProgression[i].ProgressionGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(TraitProgression[i].GetHashCode()))
						{
							pc.ObjSet.Add(TraitProgression[i].GetHashCode());
							TraitProgression[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Conditions tests Trait_ObjectID, the same property name PersonalTraits and
			// FakeTraits test later. An object held by several of these lists is expanded at its
			// first zero-ID, unseen occurrence, which is here when Conditions holds it.
			if (Conditions != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Conditions.Count; i++)
				{
					if (Conditions[i] != null)
					{
						if (Conditions[i].Trait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Conditions[i].GetHashCode()))
						{
							pc.ObjSet.Add(Conditions[i].GetHashCode());
							// Whatever this condition reaches is recorded in ObjSet, so matching
							// entries in PersonalTraits or FakeTraits later cost one step each.
							Conditions[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Dreams keys on Dream_ObjectID. Two dreams, one null and one zero-ID unseen, give 2 +
			// 1 + 1 steps plus the dream's nested contribution.
			if (Dreams != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Dreams.Count; i++)
				{
					if (Dreams[i] != null)
					{
						if (Dreams[i].Dream_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Dreams[i].GetHashCode()))
						{
							pc.ObjSet.Add(Dreams[i].GetHashCode());
							Dreams[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// HappyMoodSchemes tests MoodScheme_ObjectID, as SadMoodSchemes does next. A scheme in
			// both lists is expanded here and costs one step there.
			if (HappyMoodSchemes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < HappyMoodSchemes.Count; i++)
				{
					if (HappyMoodSchemes[i] != null)
					{
						if (HappyMoodSchemes[i].MoodScheme_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(HappyMoodSchemes[i].GetHashCode()))
						{
							pc.ObjSet.Add(HappyMoodSchemes[i].GetHashCode());
							HappyMoodSchemes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// SadMoodSchemes reads MoodScheme_ObjectID. Schemes already recorded from
			// HappyMoodSchemes or nested data are counted, not walked.
			if (SadMoodSchemes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < SadMoodSchemes.Count; i++)
				{
					if (SadMoodSchemes[i] != null)
					{
						if (SadMoodSchemes[i].MoodScheme_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(SadMoodSchemes[i].GetHashCode()))
						{
							pc.ObjSet.Add(SadMoodSchemes[i].GetHashCode());
							SadMoodSchemes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// MoodTraits tests MoodTrait_ObjectID, shared with NegativeMoodTraits and
			// InspirationTraits further down. This is the earliest of the three lists, so a shared
			// object is expanded here.
			if (MoodTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < MoodTraits.Count; i++)
				{
					if (MoodTraits[i] != null)
					{
						if (MoodTraits[i].MoodTrait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(MoodTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(MoodTraits[i].GetHashCode());
							MoodTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// PersonalTraits reads Trait_ObjectID like Conditions. A trait already expanded from
			// Conditions has its hash code in ObjSet and costs one step.
			if (PersonalTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < PersonalTraits.Count; i++)
				{
					if (PersonalTraits[i] != null)
					{
						if (PersonalTraits[i].Trait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(PersonalTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(PersonalTraits[i].GetHashCode());
							PersonalTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// TraitGroups keys on TraitGroup_ObjectID. Groups reached earlier through a trait's
			// nested data are only counted.
			if (TraitGroups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TraitGroups.Count; i++)
				{
					if (TraitGroups[i] != null)
					{
						if (TraitGroups[i].TraitGroup_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(TraitGroups[i].GetHashCode()))
						{
							pc.ObjSet.Add(TraitGroups[i].GetHashCode());
							TraitGroups[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// FakeTraits also reads Trait_ObjectID. Being the last of the three lists that read
			// it, it expands only objects not already recorded by Conditions, PersonalTraits or
			// nested calls.
			if (FakeTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < FakeTraits.Count; i++)
				{
					if (FakeTraits[i] != null)
					{
						if (FakeTraits[i].Trait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(FakeTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(FakeTraits[i].GetHashCode());
							FakeTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// DrivingForces keys on DrivingForce_ObjectID and follows the Rooms pattern unchanged.
			if (DrivingForces != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < DrivingForces.Count; i++)
				{
					if (DrivingForces[i] != null)
					{
						if (DrivingForces[i].DrivingForce_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(DrivingForces[i].GetHashCode()))
						{
							pc.ObjSet.Add(DrivingForces[i].GetHashCode());
							DrivingForces[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Essences keys on Essence_ObjectID. Three essences with nonzero IDs give 2 + 3 + 1 =
			// 6 steps.
			if (Essences != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Essences.Count; i++)
				{
					if (Essences[i] != null)
					{
						if (Essences[i].Essence_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Essences[i].GetHashCode()))
						{
							pc.ObjSet.Add(Essences[i].GetHashCode());
							Essences[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// PoisonTraits keys on PoisonTrait_ObjectID. A null PoisonTraits adds nothing, while
			// an empty one adds 3 steps.
			if (PoisonTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < PoisonTraits.Count; i++)
				{
					if (PoisonTraits[i] != null)
					{
						if (PoisonTraits[i].PoisonTrait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(PoisonTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(PoisonTraits[i].GetHashCode());
							PoisonTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// NegativeMoodTraits reads MoodTrait_ObjectID. Objects already expanded from
			// MoodTraits cost one step here.
			if (NegativeMoodTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < NegativeMoodTraits.Count; i++)
				{
					if (NegativeMoodTraits[i] != null)
					{
						if (NegativeMoodTraits[i].MoodTrait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(NegativeMoodTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(NegativeMoodTraits[i].GetHashCode());
							NegativeMoodTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// InspirationTraits is the third list reading MoodTrait_ObjectID. It expands only mood
			// traits not already recorded by MoodTraits, NegativeMoodTraits or nested calls.
			if (InspirationTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < InspirationTraits.Count; i++)
				{
					if (InspirationTraits[i] != null)
					{
						if (InspirationTraits[i].MoodTrait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(InspirationTraits[i].GetHashCode()))
						{
							pc.ObjSet.Add(InspirationTraits[i].GetHashCode());
							InspirationTraits[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Stories keys on Story_ObjectID. A story expanded here records the lines it reaches,
			// which the line lists below then only count.
			if (Stories != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Stories.Count; i++)
				{
					if (Stories[i] != null)
					{
						if (Stories[i].Story_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Stories[i].GetHashCode()))
						{
							pc.ObjSet.Add(Stories[i].GetHashCode());
							Stories[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// StoryLines keys on StoryLine_ObjectID. Lines recorded while a story was expanded
			// cost one step each here.
			if (StoryLines != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < StoryLines.Count; i++)
				{
					if (StoryLines[i] != null)
					{
						if (StoryLines[i].StoryLine_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(StoryLines[i].GetHashCode()))
						{
							pc.ObjSet.Add(StoryLines[i].GetHashCode());
							StoryLines[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// DialogueLines tests CharacterLine_ObjectID rather than a property named after the
			// list, with the usual three cases.
			if (DialogueLines != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < DialogueLines.Count; i++)
				{
					if (DialogueLines[i] != null)
					{
						if (DialogueLines[i].CharacterLine_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(DialogueLines[i].GetHashCode()))
						{
							pc.ObjSet.Add(DialogueLines[i].GetHashCode());
							DialogueLines[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// NPCLines keys on NPCLine_ObjectID. Two null slots and one unseen zero-ID line give 2
			// + 2 + 1 steps plus that line's nested contribution.
			if (NPCLines != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < NPCLines.Count; i++)
				{
					if (NPCLines[i] != null)
					{
						if (NPCLines[i].NPCLine_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(NPCLines[i].GetHashCode()))
						{
							pc.ObjSet.Add(NPCLines[i].GetHashCode());
							NPCLines[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ActionLines keys on ActionLine_ObjectID and follows the Rooms pattern unchanged.
			if (ActionLines != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ActionLines.Count; i++)
				{
					if (ActionLines[i] != null)
					{
						if (ActionLines[i].ActionLine_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ActionLines[i].GetHashCode()))
						{
							pc.ObjSet.Add(ActionLines[i].GetHashCode());
							ActionLines[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// StoryChoices tests ChoiceLine_ObjectID. Choices reached first through a story's
			// nested data are only counted here.
			if (StoryChoices != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < StoryChoices.Count; i++)
				{
					if (StoryChoices[i] != null)
					{
						if (StoryChoices[i].ChoiceLine_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(StoryChoices[i].GetHashCode()))
						{
							pc.ObjSet.Add(StoryChoices[i].GetHashCode());
							StoryChoices[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Script is a list despite its singular name, and each entry is tested on
			// Script_ObjectID. An empty Script still adds 3 steps.
			if (Script != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Script.Count; i++)
				{
					if (Script[i] != null)
					{
						if (Script[i].Script_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Script[i].GetHashCode()))
						{
							pc.ObjSet.Add(Script[i].GetHashCode());
							Script[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// StoryMarkers keys on StoryMarker_ObjectID. A marker repeated in this list is
			// expanded once and counted once per extra copy.
			if (StoryMarkers != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < StoryMarkers.Count; i++)
				{
					if (StoryMarkers[i] != null)
					{
						if (StoryMarkers[i].StoryMarker_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(StoryMarkers[i].GetHashCode()))
						{
							pc.ObjSet.Add(StoryMarkers[i].GetHashCode());
							StoryMarkers[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// TimerMarkers keys on TimerMarker_ObjectID, with the same framing and per-element
			// cost as StoryMarkers.
			if (TimerMarkers != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < TimerMarkers.Count; i++)
				{
					if (TimerMarkers[i] != null)
					{
						if (TimerMarkers[i].TimerMarker_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(TimerMarkers[i].GetHashCode()))
						{
							pc.ObjSet.Add(TimerMarkers[i].GetHashCode());
							TimerMarkers[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// LinesWithAlternative tests LineChooser_ObjectID. A zero value and an unseen hash
			// code lead to a call of that entry's CalcMaxSize.
			if (LinesWithAlternative != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < LinesWithAlternative.Count; i++)
				{
					if (LinesWithAlternative[i] != null)
					{
						if (LinesWithAlternative[i].LineChooser_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(LinesWithAlternative[i].GetHashCode()))
						{
							pc.ObjSet.Add(LinesWithAlternative[i].GetHashCode());
							LinesWithAlternative[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Colors tests clColor_ObjectID. Colors recorded during earlier nested calls, such as
			// from face parts, cost one step here.
			if (Colors != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Colors.Count; i++)
				{
					if (Colors[i] != null)
					{
						if (Colors[i].clColor_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Colors[i].GetHashCode()))
						{
							pc.ObjSet.Add(Colors[i].GetHashCode());
							Colors[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// ColorTypes keys on clColorType_ObjectID. Five entries, all already seen, give 2 + 5
			// + 1 = 8 steps.
			if (ColorTypes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ColorTypes.Count; i++)
				{
					if (ColorTypes[i] != null)
					{
						if (ColorTypes[i].clColorType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ColorTypes[i].GetHashCode()))
						{
							pc.ObjSet.Add(ColorTypes[i].GetHashCode());
							ColorTypes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// AssetLists is the last list walked. Anything it reaches that earlier lists or nested
			// calls already recorded is counted, not expanded.
			if (AssetLists != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AssetLists.Count; i++)
				{
					if (AssetLists[i] != null)
					{
						if (AssetLists[i].AssetList_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(AssetLists[i].GetHashCode()))
						{
							pc.ObjSet.Add(AssetLists[i].GetHashCode());
							AssetLists[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			// Exit step, applied directly to MaxValue. Together with the entry step it adds
			// exactly two to MaxValue on every call, beyond all IncMax calls made by this method
			// and its nested calls.
			pc.MaxValue++;
		}
	}
}

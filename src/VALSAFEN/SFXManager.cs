/*
 * Turns game, battle, map and UI events into audio by building clip-name strings and handing them
 * to GM.AudioManager. Init subscribes static handlers to events across the game. Most handlers
 * pick a fixed key, or build one from an EditorObjectName, and play it once; a few build a list
 * that is played as a sequence. Looping ambients are started and stopped by key strings with the
 * prefixes Ambient_EE_, Ambient_Entity_ and Ambient_Location_, so each stop must build exactly the
 * same string as its start. ActiveLocations and IsMapAmbientPlaying are the only state, and the
 * map-ambient methods share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
	public static class SFXManager
	{
		/// <summary>
		/// Wires every handler below to its event source. Each call adds the handlers again, so
		/// calling it twice makes every event play its sound twice.
		/// </summary>
		public static void Init()
		{
			GameLogic.OnCommandExecute += OnCommandExecute;
			GM.UIManager.OnFormShow += OnUIForm;
			// This event carries only the token type. The lambda adapts it to OnTokenActivated's
			// two-parameter form by passing null for the entity, which OnTokenActivated never
			// reads.
			TokenLogic.ActivatingToken += delegate(ConditionTokenType type)
			{
				SFXManager.OnTokenActivated(null, type);
			};
			TokenLogic.PropogatingToken += OnTokenPropogated;
			// OnTokenActivated is shared with the TokenLogic lambda above, so both sources produce
			// the same Activate_ clip.
			EntityReactCommand.ActivatingToken += OnTokenActivated;
			SelectSpellCommand.OnSelectSpell += OnSelectSpell;
			BattleController.OnSpellCastClick += OnSpellCastClick;
			SpellScheme.OnSpellSchemeUpdated += OnSpellSchemeUpdated;
			BattleController.OnElementSelect += OnElementSelect;
			BattleController.OnElementHover += OnElementHover;
			GrantExtraActionCommand.OnConcentrateActivate += OnConcentrateActivate;
			EncounterDeathCommand.OnEntityDeath += OnEntityDeath;
			EncounterDeathCommand.OnMageDeath += OnMageDeath;
			RetreatFromEncounterCommand.OnEntityRetreat += OnEntityRetreat;
			RetreatFromEncounterCommand.OnMageRetreat += OnMageRetreat;
			EnrageCommand.OnEnrage += OnEnrage;
			PlayCardCommand.OnAddCard += OnAddElement;
			CardBattleState.OnPhaseStart += OnBattlePhaseStart;
			EnvironmentPhase.OnModifierTrigger += OnModifierTrigger;
			// Both inventory events feed the same handler, so adding one item or several plays the
			// same clip.
			AddItemsToInventoryCommand.OnAddItems += OnGainedInventory;
			AddItemToInventoryCommand.OnAddItem += OnGainedInventory;
			ItemLogic.ItemConsumed += ItemConsumed;
			PlayerTurnState.PlayerTurnStart += PlayerTurnStart;
			BehaviourController.StopPartyBehaviour += StopPartyBehaviour;
			MapLogic.CreaturePartySpawned += CreaturePartySpawned;
			SpawnEnviromentalEffectCommand.OnSpawnEnviromentalEffect += OnSpawnEnviromentalEfect;
			RemoveEnviromentalEffectCommand.OnRemoveEnviromentalEffect += OnRemoveEnviromentalEfect;
			SpawnEnemyCommand.EntityAdded += EnableEntityAmbient;

			// A retreating entity has two handlers. OnEntityRetreat plays the retreat sound, and
			// this one stops that entity type's ambient loop. They run in the order they were
			// subscribed.
			RetreatFromEncounterCommand.OnEntityRetreat += StopEntityAmbient;
			CardBattleState.OnStartEncounter += OnStartEncounter;
			CardBattleState.OnFinishEncounter += OnFinishEncounter;
			// Delegate.Combine appends this handler to any already assigned instead of replacing
			// them.
			GM.EventManager.OnGameDataUnloaded = (Action)Delegate.Combine(GM.EventManager.OnGameDataUnloaded, new Action(OnGameDataUnloaded));
			MoveToState.OnArrivePlayer += OnArrivePlayer;
			HexMap.OnCoordsVisibilityChange += OnOpenedCoords;
			
			UIInspirationIndicator.MoraleBarCompleted += MoraleBarCompleted;
			UIInspirationIndicator.MoraleBarOff += MoraleBarOff;
			UIInspirationIndicator.MoraleBarIncreases += MoraleBarIncreases;

			LogicEngine.Character.MoodChange += MoodChange;

			StoryPlayer.ChoiceMade += OnStoryChoiceMade;
		}

	    /// <summary>
	    /// Always plays the up or down clip first. If the mood state changed, it adds the clip for
	    /// the new state. For example, decreasing into state -2 plays Mood_Decreases then
	    /// Mood_Misery. A stateIndex outside -3..3 adds nothing, so only the first clip plays.
	    /// </summary>
	    private static void MoodChange(Character character, bool isIncreasing, bool stateUpdated, int stateIndex)
	    {
	        List<string> another = new List<string> ();
	        another.Add(isIncreasing ? "Mood_Increases" : "Mood_Decreases");
	        if (stateUpdated)
            {
                switch (stateIndex)
                {
	                case -3:
		                another.Add("Mood_Depression"); break;
	                case -2:
		                another.Add("Mood_Misery"); break;
	                case -1:
		                another.Add("Mood_Unhappiness"); break;
	                case 0:
		                another.Add("Mood_Calmness"); break;
	                case 1:
		                another.Add("Mood_Contentment"); break;
	                case 2:
		                another.Add("Mood_Joy"); break;
	                case 3:
		                another.Add("Mood_Euphoria"); break;
                }
            }

        	GM.AudioManager.PlaySFXSequence(another);
	    }

	    private static void MoraleBarOff()
	    {
		    GM.AudioManager.PlaySFX("Party_Morale_BarRemoved");
	    }

	    private static void MoraleBarIncreases()
	    {
		    GM.AudioManager.PlaySFX("Party_Morale_Increase");
	    }

		/// <summary>
		/// The completion clip and the bar-removed clip go out as one sequence so they play in that
		/// order rather than together.
		/// </summary>
		private static void MoraleBarCompleted()
		{
			GM.AudioManager.PlaySFXSequence(new List<string> ()
			{
				"Party_Morale_Complete",
				"Party_Morale_BarRemoved"
			});
		}

		/// <summary>
		/// The first loop plays Party_Detected at most once, however many revealed hexes hold a
		/// party. The second loop stops at the first hex with a location, so the list holds zero or
		/// one clip and nothing plays when no revealed hex has one.
		/// </summary>
		private static void OnOpenedCoords(List<HexCoord> obj)
		{
			foreach (HexCoord hexCoord in obj)
			{
				if (MapUtils.CoordData (hexCoord).Party != null)
				{
					GM.AudioManager.PlaySFX ("Party_Detected");
					break;
				}
			}	

			List<string> audioClips = new List<string>();
			foreach (HexCoord hexCoord in obj)
			{
				if (MapUtils.CoordData (hexCoord).Location != null)
				{
					audioClips.Add ("Location_" + MapUtils.CoordData (hexCoord).Location.Type.EditorObjectName + "_Detected");
					break;
				}
			}

			if (audioClips.Count > 0)
			{
				GM.AudioManager.PlaySFXSequence (audioClips);
			}
		}

		/// <summary>
		/// Uses a danger-specific movement clip only for the first danger on the hex, and only if a
		/// clip with that exact key exists. Otherwise it falls back to the biome clip. Either way,
		/// the map ambient is then refreshed for the new position.
		/// </summary>
		private static void OnArrivePlayer(HexCoord obj)
		{
			if (MapUtils.CoordData (obj).Dangers.Count > 0)
			{
				if (GM.AudioManager.HasSFX ("Party_Moves_Danger_" +
				                       MapUtils.CoordData (obj).Dangers [0].Type.EditorObjectName))
				{
					GM.AudioManager.PlaySFX ("Party_Moves_Danger_" +
					                         MapUtils.CoordData (obj).Dangers [0].Type.EditorObjectName);
				}
				else
				{
					GM.AudioManager.PlaySFX ("Party_Moves_" + MapUtils.CoordData (obj).BiomeType.EditorObjectName);
				}
			}
			else
			{
				GM.AudioManager.PlaySFX ("Party_Moves_" + MapUtils.CoordData (obj).BiomeType.EditorObjectName);
			}
			ChangeMapAmbient (obj);
		}

		private static void OnElementHover(bool obj)
		{
			if (obj)
			{
				GM.AudioManager.PlaySFX("Mechanic_ElementHoverAvailable");
			}
			else
			{
				GM.AudioManager.PlaySFX("Mechanic_ElementHoverUnavailable");
			}
		}

		/// <summary>
		/// Stops every loop and forgets the tracked location types, so the next ChangeMapAmbient
		/// call treats every visible location as new and starts its loop again.
		/// </summary>
		private static void OnGameDataUnloaded()
		{
			ActiveLocations.Clear();
			GM.AudioManager.StopAllLoops();
		}

		/// <summary>
		/// Reads initiative from the CardBattleState.instance singleton, not from the argument.
		/// </summary>
		static void OnStartEncounter(CardBattleState obj)
		{
			GM.AudioManager.PlaySFX(
				CardBattleState.instance.HaveInitiative ? "Encounter_Player_Initiates" : "Encounter_Player_Attacked");
		}
		/// <summary>
		/// Stops the loops this encounter may have started: one per environmental effect, one per
		/// remaining EncounterEntity enemy (other BaseEntity kinds are skipped) and the active
		/// location's ambient. Enemies that already died had their loop stopped in OnEntityDeath.
		/// </summary>
		static void OnFinishEncounter(CardBattleState obj)
		{
			foreach (EnviromentalEffect enviromentalEffect in obj.Effects)
			{
				OnRemoveEnviromentalEfect(enviromentalEffect.Type);
			}

			foreach (BaseEntity baseEntity in obj.Enemies)
			{
				EncounterEntity encounterEntity = baseEntity as EncounterEntity;
				if (encounterEntity != null)
				{
					StopEntityAmbient(encounterEntity.Type);	
				}
			}

			if (obj.ActiveLocation != null)
			{
				StopEntityAmbient(obj.ActiveLocation);
			}
		}

		 /// <summary>
		 /// Must build the same key as OnSpawnEnviromentalEfect, or the loop keeps playing.
		 /// </summary>
		 static void OnRemoveEnviromentalEfect(EnviromentalEffectType obj)
		{
			GM.AudioManager.StopLoop("Ambient_EE_" + obj.EditorObjectName);
		}

		static void OnSpawnEnviromentalEfect(EnviromentalEffectType obj)
		{
			GM.AudioManager.PlayLoop("Ambient_EE_" + obj.EditorObjectName);
		}

		/// <summary>
		/// Used for spawned enemies and for spawned locations. StopEntityAmbient builds the
		/// matching key.
		/// </summary>
		static void EnableEntityAmbient(EncounterEntityType obj)
		{
			GM.AudioManager.PlayLoop("Ambient_Entity_" + obj.EditorObjectName);
		}

		static void StopEntityAmbient(EncounterEntityType obj)
		{
			GM.AudioManager.StopLoop("Ambient_Entity_" + obj.EditorObjectName);
		}

		/// <summary>
		/// Tests the executed command against each known command type in turn. The first type that
		/// matches picks the sound, so at most one branch runs per command. Commands matching none
		/// of the types play nothing.
		/// </summary>
		static void OnCommandExecute(ICommand obj)
		{
			ICommand command = obj;
			if (command != null)
			{
				ChangeSeasonCommand changeSeasonCommand = command as ChangeSeasonCommand;
				if (changeSeasonCommand != null)
				{
					GM.AudioManager.PlaySFX("Change_Season_" + changeSeasonCommand.Season.EditorObjectName);
				}
				else
				{
					AddTokenCommand addTokenCommand = command as AddTokenCommand;
					if (addTokenCommand != null)
					{
						SFXManager.OnTokenAdded(addTokenCommand);
					}
					else
					{
						RemoveTokenCommand removeTokenCommand = command as RemoveTokenCommand;
						if (removeTokenCommand != null)
						{
							SFXManager.OnTokenRemoved(removeTokenCommand);
						}
						else
						{
							AbsorbTokenCommand absorbTokenCommand = command as AbsorbTokenCommand;
							if (absorbTokenCommand != null)
							{
								GM.AudioManager.PlaySFX("Mechanic_Absorbed");
							}
							else
							{
								DrawCardFromDeckCommand cmd = command as DrawCardFromDeckCommand;
								if (cmd != null)
								{
									GM.AudioManager.PlaySFX("Mechanic_ElementDeal");
								}
								else
								{
									DiscardSpellCommand discardSpellCommand = command as DiscardSpellCommand;
									if (discardSpellCommand != null)
									{
										// A discard that is part of playing the spell is skipped,
										// so the cancel sound plays only when the spell is
										// discarded unplayed. The card discard below follows the
										// same rule.
										if (!discardSpellCommand.IsPlayed)
										{
											GM.AudioManager.PlaySFX("Mechanic_SpellCancel");
										}
									}
									else
									{
										DiscardCardCommand discardCardCommand = command as DiscardCardCommand;
										if (discardCardCommand != null)
										{
											if (!discardCardCommand.IsPlayed)
											{
												GM.AudioManager.PlaySFX("Mechanic_ElementDiscard");										
											}
										}
										else
										{
											ChooseTargetCommand chooseTargetCommand = command as ChooseTargetCommand;
											if (chooseTargetCommand != null)
											{
												// Target choices made by a Mage are silent; only
												// other owners play the enemy cue.
												if (!(chooseTargetCommand.Owner is Mage))
												{
													GM.AudioManager.PlaySFX("Encounter_Enemy_ChooseTarget");
												}
											}
											else
											{
												SpawnEnemyCommand spawnEnemyCommand = command as SpawnEnemyCommand;
												if (spawnEnemyCommand != null)
												{
													GM.AudioManager.PlaySFX("Mechanic_Spawned");
												}
												else
												{
													PrepareAttackCommand prepareAttackCommand = command as PrepareAttackCommand;
													if (prepareAttackCommand != null)
													{
														GM.AudioManager.PlaySFX("Encounter_Enemy_GoingToAttack");
													}
													else
													{
														ProgressAttackCommand progressAttackCommand = command as ProgressAttackCommand;
														if (progressAttackCommand != null)
														{
															// Reads whether the owner's attack is now complete.
															// While it is still building, each step plays the
															// add-point clip; the step that completes it plays
															// the finish clip instead.
															if (!progressAttackCommand.Owner.Attack.Value.IsComplete.Value)										
															{
																GM.AudioManager.PlaySFX("Encounter_Enemy_Add_Action_Point");	
															}
															else
															{
																GM.AudioManager.PlaySFX("Encounter_Enemy_Finish_Multi_Action");
															}
														}
														else
														{
															PlayConfusionCommand playConfusionCommand = command as PlayConfusionCommand;
															if (playConfusionCommand != null)
															{
																GM.AudioManager.PlaySFX("Activate_Confusion");
															}
															else
															{
																PlaySpellCommand playSpellCommand = command as PlaySpellCommand;
																if (playSpellCommand != null)
																{
																	SFXManager.OnSpellPlayed(playSpellCommand);
																}
																else
																{
																	MissSpellCommand missSpellCommand = command as MissSpellCommand;
																	if (missSpellCommand != null)
																	{
																		SFXManager.OnAttackMissed();
																	}
																	else
																	{
																		DodgeTokenCommand dodgeTokenCommand = command as DodgeTokenCommand;
																		if (dodgeTokenCommand != null)
																		{
																			GM.AudioManager.PlaySFX("Mechanic_Dodged");			
																		}
																		else
																		{
																			AddItemToEncounterCommand addItemToEncounterCommand  = command as AddItemToEncounterCommand;
																			if (addItemToEncounterCommand != null)
																			{
																				ItemUsed(addItemToEncounterCommand.Item.ItemType);
																			}
																			else
																			{
																				ChangeHungerStateCommand changeHungerStateCommand = command as ChangeHungerStateCommand;
																				if (changeHungerStateCommand != null)
																				{
																					GM.AudioManager.PlaySFX("Party_HungerState_" + changeHungerStateCommand.HungerState.EditorObjectName);			
																				}
																				else
																				{
																					ChangeEssenceCommand changeEssenceCommand = command as ChangeEssenceCommand;
																					if (changeEssenceCommand != null)
																					{
																						// Only a positive value counts as a gain. Zero and
																						// negative values both play the spend clip, e.g. a
																						// value of -2 plays Spend_Essence_ followed by the
																						// essence name.
																						if (changeEssenceCommand.EssenceValue.Value > 0)
																						{
																							GM.AudioManager.PlaySFX("Gain_Essence_" + changeEssenceCommand.EssenceValue.Essence.EditorObjectName);																	
																						}
																						else
																						{
																							GM.AudioManager.PlaySFX("Spend_Essence_" + changeEssenceCommand.EssenceValue.Essence.EditorObjectName);
																						}
																					}
																					else
																					{
																						ChangeDrivingForceCommand changeDrivingForceCommand = command as ChangeDrivingForceCommand;
																						if (changeDrivingForceCommand != null)
																						{
																							GM.AudioManager.PlaySFX("Gain_Score_" + changeDrivingForceCommand.DrivingForceValue.Force.EditorObjectName);																								
																						}
																						else
																						{
																							ChangeClothesCommand changeClothesCommand = command as ChangeClothesCommand;
																							if (changeClothesCommand != null)
																							{
																								GM.AudioManager.PlaySFX("Mechanic_Equip_Dress");																					
																							}
																							else
																							{
																								ChangeEquipmentCommand changeEquipmentCommand = command as ChangeEquipmentCommand;
																								if (changeEquipmentCommand != null)
																								{
																									GM.AudioManager.PlaySFX("Mechanic_Equip_Item");										
																								}
																								else
																								{
																									MergePartyCommand mergePartyCommand = command as MergePartyCommand;
																									if (mergePartyCommand != null)
																									{
																										// Merges outside the player's view make no sound.
																										if (mergePartyCommand.IsInPlayerView)
																										{
																											GM.AudioManager.PlaySFX("Party_Merges");											
																										}
																									}
																									else
																									{
																										CheckAlertStateCommand checkAlertStateCommand = command as CheckAlertStateCommand;
																										if (checkAlertStateCommand != null)
																										{
																											// Plays a behaviour cue only when the alert check
																											// actually changed the state.
																											if (checkAlertStateCommand.StateUpdated)
																											{
																												OnNewBehaviour(checkAlertStateCommand.MoveBehaviour);				
																											}
																										}
																										else
																										{
																											SpawnLocationCommand spawnLocationCommand = command as SpawnLocationCommand;
																											if (spawnLocationCommand != null)
																											{
																												// A spawned location starts a looping ambient under
																												// the Ambient_Entity_ prefix, not under the
																												// Ambient_Location_ prefix that ChangeMapAmbient
																												// uses.
																												EnableEntityAmbient(spawnLocationCommand.EntityType);
																											}
																											else
																											{
																												StartStoryCommand startStoryCommand = command as StartStoryCommand;
																												if (startStoryCommand != null)
																												{
																													GM.AudioManager.PlaySFX("Start_Story_" + startStoryCommand.Story.EditorObjectName);																							
																												}
																												else
																												{
																													if (command is StartScriptCommand)
																													{
																														GM.AudioManager.PlaySFX("Start_Script");
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}

								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a party's new movement behaviour to a start cue. Return plays nothing. Any value
		/// not listed throws ArgumentOutOfRangeException, which leaves OnCommandExecute through the
		/// command event.
		/// </summary>
		private static void OnNewBehaviour(eMoveBehaviour obj)
		{
			switch (obj)
			{
				case eMoveBehaviour.None:
					GM.AudioManager.PlaySFX("Party_Starts_Idle");
					break;
				case eMoveBehaviour.RandomWandering:
					GM.AudioManager.PlaySFX("Party_Starts_Snooze");
					break;
				case eMoveBehaviour.Fear:
					GM.AudioManager.PlaySFX("Party_Starts_Panic");
					break;
				case eMoveBehaviour.Target:
					GM.AudioManager.PlaySFX("Party_Starts_Alert");
					break;
				case eMoveBehaviour.Attack:
					GM.AudioManager.PlaySFX("Party_Starts_Pursuit");
					break;
				case eMoveBehaviour.Return:
					break;
				default:
					throw new ArgumentOutOfRangeException("obj", obj, null);
			}
		}

		private static void OnAddActionPoint()
		{
			GM.AudioManager.PlaySFX("Entity_Add_Action_Point");
		}

		/// <summary>
		/// Returns early when there is no player party or no spawned party. Otherwise the cue plays
		/// only when the spawn is strictly closer than CONST.FIELD_OF_VIEW to the player party. For
		/// example, with a field of view of 5, a distance of 5 is silent.
		/// </summary>
		private static void CreaturePartySpawned(CreatureParty obj)
		{
			if (SM.Game.Map.PlayerParties.Count == 0 || obj == null)
			{
				return;
			}

			if (HexCoord.Distance (obj.Coord, SM.Game.PlayerParty.Coord) < CONST.FIELD_OF_VIEW)
			{
				GM.AudioManager.PlaySFX("Entity_Spawned_Generic");
			}
		}

		/// <summary>
		/// Only the ends of wandering and fear have a sound. Every other behaviour, and any value
		/// not listed, ends silently, since there is no default branch.
		/// </summary>
		private static void StopPartyBehaviour(OverrideBehaviour overrideBehaviourEvent)
		{
			switch (overrideBehaviourEvent.Behaviour)
			{
				case eMoveBehaviour.RandomWandering:
					GM.AudioManager.PlaySFX("Party_Stops_Snooze");
					break;
				case eMoveBehaviour.None:
					break;
				case eMoveBehaviour.Return:
					break;
				case eMoveBehaviour.Fear:
					GM.AudioManager.PlaySFX("Party_Stops_Scared");
					break;
				case eMoveBehaviour.Target:
					break;
				case eMoveBehaviour.Attack:
					break;
			}
		}

		/// <summary>
		/// Matches on the player's name. The AI's turn starting plays the user's turn-end cue. The
		/// User's turn plays Expedition_Start in round 1 and the turn-start cue after that. Any
		/// other name plays nothing.
		/// </summary>
		static void PlayerTurnStart(Player p)
		{
			string name = p.Name;
			if (name != "AI")
			{
				if (name != "User")
				{
					return;
				}
				if (SM.Game.Round == 1)
				{
					GM.AudioManager.PlaySFX("Expedition_Start");
				}
				else
				{
					GM.AudioManager.PlaySFX("Player_Turn_Start");
				}
			}
			else
			{
				GM.AudioManager.PlaySFX("Player_Turn_End");
			}
		}

		static void ItemUsed(clItemType obj)
		{
			GM.AudioManager.PlaySFX("UseItem_" + obj.EditorObjectName);
		}

		/// <summary>
		/// The token-system argument is not used; the clip depends only on the item type.
		/// </summary>
		static void ItemConsumed(clItemType obj, IHasTokenSystem hasTokenSystem)
		{	
			GM.AudioManager.PlaySFX("ConsumeItem_" + obj.EditorObjectName);
		}

		/// <summary>
		/// Sends a one-clip list through the sequence player rather than calling PlaySFX.
		/// </summary>
		static void OnTokenAdded(AddTokenCommand obj)
		{
			List<string> sfx = new List<string>();
			sfx.Add("Add_Token_" + obj.TokenType.EditorObjectName);
			GM.AudioManager.PlaySFXSequence (sfx);
		}

		/// <summary>
		/// The clip depends on who owns the inventory: loot for the battle state, a gain for a
		/// party, and silence for any other owner.
		/// </summary>
		static void OnGainedInventory(Inventory inventory)
		{
			if (inventory.Owner is CardBattleState)
			{
				GM.AudioManager.PlaySFX("Mechanic_LootAdded");
			}
			else
			{
				if (inventory.Owner is Party)
				{
					GM.AudioManager.PlaySFX("Mechanic_GainedInventory");
				}
			}
		}

		/// <summary>
		/// Scheme updates play a sound only once the scheme is complete.
		/// </summary>
		static void OnSpellSchemeUpdated(SpellScheme obj)
		{
			if (obj.IsComplete.Value)
			{
				GM.AudioManager.PlaySFX("Mechanic_SpellReady");
			}
		}

		static void OnSpellCastClick()
		{
			GM.AudioManager.PlaySFX("Mechanic_SpellCast");
		}

		static void OnSelectSpell()
		{
			GM.AudioManager.PlaySFX("Mechanic_SelectSpell");
		}

		static void OnConcentrateActivate()
		{
			GM.AudioManager.PlaySFX("Mechanic_Concentrate");
		}

		static void OnElementSelect()
		{
			GM.AudioManager.PlaySFX("Mechanic_ElementSelect");
		}

		/// <summary>
		/// Matches the phase by type, and the first match wins. Phases that match none of the types
		/// are silent.
		/// </summary>
		static void OnBattlePhaseStart(BattlePhase obj)
		{
			BattlePhase battlePhase = obj;
			if (battlePhase != null)
			{
				BeforePlayerPhase beforePlayerPhase = battlePhase as BeforePlayerPhase;
				if (beforePlayerPhase != null)
				{
					List<string> sfx = new List<string> ();

					sfx.Add("Encounter_Player_Round");
					// Retreat is announced only in the round that equals RetreatCondition exactly.
					// With RetreatCondition 3, round 3 plays Encounter_Player_Round then
					// Encounter_Retreat_Available, and round 4 plays only the round clip.
					if (CardBattleState.instance.RetreatCondition == CardBattleState.instance.CurrentRound.Value)
					{
						sfx.Add ("Encounter_Retreat_Available");
					}
					GM.AudioManager.PlaySFXSequence(sfx);
				}
				else
				{
					EnvironmentPhase environmentPhase = battlePhase as EnvironmentPhase;
					if (environmentPhase != null)
					{
						GM.AudioManager.PlaySFX("Encounter_EE_Round");
					}
					else
					{
						BeforeEnemyPhase beforeEnemyPhase = battlePhase as BeforeEnemyPhase;
						if (beforeEnemyPhase != null)
						{
							GM.AudioManager.PlaySFX("Encounter_Enemy_Round");
						}
						else
						{
							RoundStartPhase roundStartPhase = battlePhase as RoundStartPhase;
							if (roundStartPhase != null)
							{
								GM.AudioManager.PlaySFX("Encounter_New_Round");
							}
							else
							{
								WinPhase winPhase = battlePhase as WinPhase;
								if (winPhase != null)
								{
									GM.AudioManager.PlaySFX("Encounter_End_Win");
								}
								else
								{
									LosePhase losePhase = battlePhase as LosePhase;
									if (losePhase != null)
									{
										// Counts dead chosen mages. If fewer than all are dead,
										// the loss counts as a retreat: 1 dead of 3 plays
										// Encounter_End_Retreat. If all are dead it plays
										// Encounter_End_Lose, and so does an empty list, since 0 <
										// 0 is false.
										if (CardBattleState.instance.ChosenMages.Count(x => (x as Character).IsDead) < CardBattleState.instance.ChosenMages.Count)
										{
											GM.AudioManager.PlaySFX("Encounter_End_Retreat");
										}
										else
										{
											GM.AudioManager.PlaySFX("Encounter_End_Lose");
										}
									}
									else
									{
										RetreatPhase retreatPhase = battlePhase as RetreatPhase;
										if (retreatPhase != null)
										{ 
											GM.AudioManager.PlaySFX("Encounter_End_Retreat"); 
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Plays a window cue for the listed form types only. Every other form opens silently.
		/// </summary>
		static void OnUIForm(UIForm obj)
		{
			UIForm uiForm = obj;
			if (uiForm != null)
			{
				UICharacterProfileForm uiProfileForm = uiForm as UICharacterProfileForm;
				if (uiProfileForm != null)
				{
					GM.AudioManager.PlaySFX ("UIWindow_CharacterSheet");
				}
				else
				{
					UIAlchemyCauldronForm alchemyForm = uiForm as UIAlchemyCauldronForm;
					if (alchemyForm != null)
					{
						GM.AudioManager.PlaySFX ("UIWindow_Concocting");
					}
					else
					{
						UIInventoryItemSelectForm inventoryForm = uiForm as UIInventoryItemSelectForm;
						if (inventoryForm != null)
						{
							GM.AudioManager.PlaySFX ("UIWindow_Inventory");
						}
						else
						{
							UIPartyInfoForm foodForm = uiForm as UIPartyInfoForm;
							if (foodForm != null)
							{
								GM.AudioManager.PlaySFX ("UIWindow_Food");
							}
							else
							{
								UISpellbookForm spellbookForm = uiForm as UISpellbookForm;
								if (spellbookForm != null)
								{
									GM.AudioManager.PlaySFX ("UIWindow_Spellbook");
								}
								else
								{
									UIDiscoveryForm discoveryForm = uiForm as UIDiscoveryForm;
									if (discoveryForm != null)
									{
										GM.AudioManager.PlaySFX ("UIWindow_Encyclopedia");
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The trigger arrives as object; only environmental effects produce a sound.
		/// </summary>
		static void OnModifierTrigger(object obj)
		{
			EnviromentalEffect enviromentalEffect = obj as EnviromentalEffect;
			if (enviromentalEffect != null)
			{
				GM.AudioManager.PlaySFX("EE_Action_" + enviromentalEffect.Type.EditorObjectName);
			}
		}

		/// <summary>
		/// Spells with a Mage in their play data share one generic clip. Spells played without a
		/// mage use a clip named after the spell type.
		/// </summary>
		static void OnSpellPlayed(PlaySpellCommand playSpellCommand)
		{
			if (playSpellCommand.PlaySpellData.Mage != null)
			{
				GM.AudioManager.PlaySFX("Spells_Generic");	
			}
			else
			{
				GM.AudioManager.PlaySFX("Attack_" + playSpellCommand.SpellType.EditorObjectName);
			}
		}

		static void OnEnrage()
		{
			GM.AudioManager.PlaySFX("Mechanic_Enraged");
		}

		static void OnMageRetreat(Mage obj)
		{
			GM.AudioManager.PlaySFX("Mechanic_Retreated");
		}

		static void OnEntityRetreat(EncounterEntityType obj)
		{
			GM.AudioManager.PlaySFX("Mechanic_Retreated");
		}

		static void OnMageDeath(Mage obj)
		{
			GM.AudioManager.PlaySFX("Mechanic_CharacterDeath");
		}

		static void OnAttackMissed()
		{
			GM.AudioManager.PlaySFX("Mechanic_Missed");
		}

		static void OnAddElement(Element obj)
		{
			GM.AudioManager.PlaySFX("Element_" + obj.EditorObjectName);
		}

		/// <summary>
		/// With no death type, only the destroy clip plays. Otherwise the destroy clip and the
		/// death-type clip play as a sequence in that order. The entity's ambient loop is then
		/// stopped if it is an EncounterEntity.
		/// </summary>
		static void OnEntityDeath(BaseEntity baseEntity, DeathType deathType)
		{
			if (deathType == null)
			{
				GM.AudioManager.PlaySFX("Destroy_" + baseEntity.Type.EditorObjectName);
			}
			else
			{
				GM.AudioManager.PlaySFXSequence (new List<string> () {"Destroy_" + baseEntity.Type.EditorObjectName, "Death_" + deathType.EditorObjectName});
			}

			EncounterEntity encounterEntity = baseEntity as EncounterEntity;
			if (encounterEntity != null)
			{
				StopEntityAmbient(encounterEntity.Type);
			}
		}

		static void OnTokenActivated(IHasTokenSystem entity, ConditionTokenType conditionTokenType)
		{
			GM.AudioManager.PlaySFX("Activate_" + conditionTokenType.EditorObjectName);
		}

		static void OnTokenPropogated(ConditionTokenType obj)
		{
			GM.AudioManager.PlaySFX("Propagate_" + obj.EditorObjectName);
		}

		/// <summary>
		/// Removals flagged Silent make no sound.
		/// </summary>
		static void OnTokenRemoved(RemoveTokenCommand removeTokenCommand)
		{
			if (!removeTokenCommand.Silent)
			{
				GM.AudioManager.PlaySFX("Remove_Token_" + removeTokenCommand.TokenType.EditorObjectName);
			}
		}

		static void OnStoryChoiceMade(BaseStoryLine obj)
		{
			GM.AudioManager.PlaySFX("StoryChoice_" + obj.EditorObjectName);
		}

		/// <summary>
		/// Gathers the distinct location types within CONST.FIELD_OF_VIEW of the hex, starts loops
		/// for types not yet active and stops loops for active types no longer in view. For
		/// example, with {A, B} active and {B, C} in view, C starts, A stops and ActiveLocations
		/// becomes {B, C}. It plays loops whatever IsMapAmbientPlaying holds.
		/// </summary>
		public static void ChangeMapAmbient(HexCoord hexCoord)
		{
			List<HexCoord> coordsInFieldOfView = HexUtils.GetCircle (hexCoord, CONST.FIELD_OF_VIEW);

			List<clLocationType> unityLocations = new List<clLocationType>();
			
			foreach (HexCoord coord in coordsInFieldOfView)
			{
				// Hexes with no map data are skipped along with hexes that have no location.
				if (MapUtils.CoordData(coord) != null && MapUtils.CoordData(coord).Location != null)
				{
					if (!unityLocations.Contains(MapUtils.CoordData(coord).Location.Type))
					{
						unityLocations.Add(MapUtils.CoordData(coord).Location.Type);	
					}
				}
			}

			// Both differences are materialised with ToList before ActiveLocations changes. Left
			// lazy, they would enumerate the list while the loops below modify it, and List<T>
			// throws InvalidOperationException in that case.
			List<clLocationType> tokensToActivate = unityLocations.Except(ActiveLocations).ToList();

			List<clLocationType> tokensToRemove = ActiveLocations.Except(unityLocations).ToList();

			foreach (clLocationType t in tokensToActivate)
			{
				ActiveLocations.Add(t);
				GM.AudioManager.PlayLoop("Ambient_Location_" +t.EditorObjectName);
			}

			foreach (clLocationType t in tokensToRemove)
			{
				ActiveLocations.Remove(t);
				GM.AudioManager.StopLoop("Ambient_Location_" +t.EditorObjectName);
			}		
		}

		/// <summary>
		/// The location types whose ambient loops ChangeMapAmbient has started. PlayMapAmbient and
		/// StopMapAmbient replay or stop the same set, and OnGameDataUnloaded clears it.
		/// </summary>
		public static List<clLocationType> ActiveLocations = new List<clLocationType>();

		/// <summary>
		/// Restarts the loop of every tracked location only if the map ambient is marked stopped,
		/// so repeated calls do not start loops twice.
		/// </summary>
		public static void PlayMapAmbient()
		{
			if (!IsMapAmbientPlaying)
			{
				foreach (clLocationType t in ActiveLocations)
				{
					GM.AudioManager.PlayLoop("Ambient_Location_" + t.EditorObjectName);
				}
				IsMapAmbientPlaying = true;
			}
		}

		/// <summary>
		/// Stops the tracked loops but keeps ActiveLocations, so a later PlayMapAmbient can bring
		/// back the same set.
		/// </summary>
		public static void StopMapAmbient()
		{
			if (IsMapAmbientPlaying)
			{
				foreach (clLocationType t in ActiveLocations)
				{
					GM.AudioManager.StopLoop("Ambient_Location_" + t.EditorObjectName);
				}
				IsMapAmbientPlaying = false;
			}
		}

		/// <summary>
		/// Starts as true, so PlayMapAmbient does nothing until StopMapAmbient has run once.
		/// </summary>
		public static bool IsMapAmbientPlaying = true;
	}
}

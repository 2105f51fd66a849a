/*
 * Gives fixed names to slots in GameData's shared tables of areas, dangers, biomes, seasons, map
 * triggers, map modifications, cutscenes, music and loot tables. Each nested static class wraps
 * one table, and each of its properties reads or writes one hard-coded index, so callers can write
 * Biomes_Obj.Swamp instead of GameData.Biomes[0]. No data is stored in these classes: every getter
 * indexes the table as it is at that moment, and every setter writes straight into it, so a value
 * assigned through a property or directly into the table is seen through both paths. The tables
 * must be filled before any property is read. Their order must match the indices used here, or
 * each name silently resolves to a different entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace LogicEngine
{
	public static partial class GameData
	{
		public static partial class Areas_Obj
		{
			/// <summary>
			/// Areas_Obj names slots 7 to 10 of GameData.Areas. The getter returns whatever the
			/// table holds right now, and the setter overwrites the slot, so Areas_Obj.Agony = x
			/// has the same effect as GameData.Areas[7] = x, and later readers of either form see
			/// x. If GameData.Areas is an array or list with fewer than eight entries, reading or
			/// writing Agony throws an out-of-range exception instead of returning a default.
			/// </summary>
			public static AreaType Agony
			{
				get{ return GameData.Areas [7];}
				set{ GameData.Areas [7] = value; }
			}
			/// <summary>
			/// Each property's index is one higher than the one before it: 7, 8, 9, 10. Those
			/// numbers are the only link between a name and an entry. If an entry is inserted into
			/// GameData.Areas before slot 7, every name here moves to a different area, and nothing
			/// reports an error.
			/// </summary>
			public static AreaType BloodsuckersSwarm
			{
				get{ return GameData.Areas [8];}
				set{ GameData.Areas [8] = value; }
			}
			public static AreaType ThickFog
			{
				get{ return GameData.Areas [9];}
				set{ GameData.Areas [9] = value; }
			}
			/// <summary>
			/// This is the highest slot this class touches, so GameData.Areas needs at least eleven
			/// entries before SwampBeastTentacles can be used.
			/// </summary>
			public static AreaType SwampBeastTentacles
			{
				get{ return GameData.Areas [10];}
				set{ GameData.Areas [10] = value; }
			}
		}
		/// <summary>
		/// Dangers_Obj names the nine slots 0 to 8 of GameData.Dangers, one property per slot with
		/// no gaps. The GameData.Dangers member is read again on every access. If that reference is
		/// pointed at a different table, these properties follow the new table at once. If a slot
		/// holds null, the getter returns null, and the caller has to handle it.
		/// </summary>
		public static class Dangers_Obj
		{
			public static DangerType Rain
			{
				get{ return GameData.Dangers [0];}
				set{ GameData.Dangers [0] = value; }
			}
			public static DangerType Hurricane
			{
				get{ return GameData.Dangers [1];}
				set{ GameData.Dangers [1] = value; }
			}
			/// <summary>
			/// Worked case: after Dangers_Obj.CreeperWhiffs = d, the expression GameData.Dangers[2]
			/// == d stays true until something writes slot 2 again, through this property or
			/// through the table directly.
			/// </summary>
			public static DangerType CreeperWhiffs
			{
				get{ return GameData.Dangers [2];}
				set{ GameData.Dangers [2] = value; }
			}
			public static DangerType WeaverTraps
			{
				get{ return GameData.Dangers [3];}
				set{ GameData.Dangers [3] = value; }
			}
			public static DangerType Dragonwire
			{
				get{ return GameData.Dangers [4];}
				set{ GameData.Dangers [4] = value; }
			}
			public static DangerType MiseryFog
			{
				get{ return GameData.Dangers [5];}
				set{ GameData.Dangers [5] = value; }
			}
			public static DangerType Bloodsuckers
			{
				get{ return GameData.Dangers [6];}
				set{ GameData.Dangers [6] = value; }
			}
			public static DangerType SwampBeastRoot
			{
				get{ return GameData.Dangers [7];}
				set{ GameData.Dangers [7] = value; }
			}
			/// <summary>
			/// Slot 8 is the last one named here, so GameData.Dangers must hold at least nine
			/// entries before CloudOfSpores can be read or written.
			/// </summary>
			public static DangerType CloudOfSpores
			{
				get{ return GameData.Dangers [8];}
				set{ GameData.Dangers [8] = value; }
			}
		}
		/// <summary>
		/// Biomes_Obj names the thirty slots 0 to 29 of GameData.Biomes, in index order, each of
		/// type clBiomeType. The property names are only labels on indices. For example, Swamp and
		/// Wetland are slots 0 and 1 and have no other connection to each other in this code.
		/// Changing one slot never changes another.
		/// </summary>
		public static class Biomes_Obj
		{
			public static clBiomeType Swamp
			{
				get{ return GameData.Biomes [0];}
				set{ GameData.Biomes [0] = value; }
			}
			public static clBiomeType Wetland
			{
				get{ return GameData.Biomes [1];}
				set{ GameData.Biomes [1] = value; }
			}
			/// <summary>
			/// Several names pair a region with a road variant: SwampRoadGround at 2,
			/// ElderwoodRoadGround at 11, ForestRoadGround at 19 and plain RoadGround at 23. Each
			/// is a separate slot, so replacing one road biome leaves the other three untouched.
			/// </summary>
			public static clBiomeType SwampRoadGround
			{
				get{ return GameData.Biomes [2];}
				set{ GameData.Biomes [2] = value; }
			}
			public static clBiomeType MagicBarrier
			{
				get{ return GameData.Biomes [3];}
				set{ GameData.Biomes [3] = value; }
			}
			public static clBiomeType OorlVillage
			{
				get{ return GameData.Biomes [4];}
				set{ GameData.Biomes [4] = value; }
			}
			public static clBiomeType Ruins
			{
				get{ return GameData.Biomes [5];}
				set{ GameData.Biomes [5] = value; }
			}
			public static clBiomeType Lake
			{
				get{ return GameData.Biomes [6];}
				set{ GameData.Biomes [6] = value; }
			}
			public static clBiomeType Elderwood
			{
				get{ return GameData.Biomes [7];}
				set{ GameData.Biomes [7] = value; }
			}
			public static clBiomeType ElderwoodSpores
			{
				get{ return GameData.Biomes [8];}
				set{ GameData.Biomes [8] = value; }
			}
			/// <summary>
			/// The impassable variants are also separate, scattered slots: ImpassableElderwood at
			/// 9, ImpassableWebs at 14 and ImpassableForest at 21. Code that handles all of them
			/// has to name each property, because they do not form a contiguous range of indices.
			/// </summary>
			public static clBiomeType ImpassableElderwood
			{
				get{ return GameData.Biomes [9];}
				set{ GameData.Biomes [9] = value; }
			}
			public static clBiomeType DeadZone
			{
				get{ return GameData.Biomes [10];}
				set{ GameData.Biomes [10] = value; }
			}
			public static clBiomeType ElderwoodRoadGround
			{
				get{ return GameData.Biomes [11];}
				set{ GameData.Biomes [11] = value; }
			}
			public static clBiomeType ContestedArea
			{
				get{ return GameData.Biomes [12];}
				set{ GameData.Biomes [12] = value; }
			}
			public static clBiomeType Cave
			{
				get{ return GameData.Biomes [13];}
				set{ GameData.Biomes [13] = value; }
			}
			public static clBiomeType ImpassableWebs
			{
				get{ return GameData.Biomes [14];}
				set{ GameData.Biomes [14] = value; }
			}
			public static clBiomeType WeaverForest
			{
				get{ return GameData.Biomes [15];}
				set{ GameData.Biomes [15] = value; }
			}
			/// <summary>
			/// Forest is slot 16. It is separate from WeaverForest at 15 and ImpassableForest at
			/// 21, even though the names overlap.
			/// </summary>
			public static clBiomeType Forest
			{
				get{ return GameData.Biomes [16];}
				set{ GameData.Biomes [16] = value; }
			}
			public static clBiomeType DarkMountainsTrees
			{
				get{ return GameData.Biomes [17];}
				set{ GameData.Biomes [17] = value; }
			}
			public static clBiomeType BlackSite
			{
				get{ return GameData.Biomes [18];}
				set{ GameData.Biomes [18] = value; }
			}
			public static clBiomeType ForestRoadGround
			{
				get{ return GameData.Biomes [19];}
				set{ GameData.Biomes [19] = value; }
			}
			public static clBiomeType BridgeRiver
			{
				get{ return GameData.Biomes [20];}
				set{ GameData.Biomes [20] = value; }
			}
			public static clBiomeType ImpassableForest
			{
				get{ return GameData.Biomes [21];}
				set{ GameData.Biomes [21] = value; }
			}
			public static clBiomeType DarkMountains
			{
				get{ return GameData.Biomes [22];}
				set{ GameData.Biomes [22] = value; }
			}
			/// <summary>
			/// RoadGround at 23 and VillageGround at 24 are neighbouring slots. Reordering them in
			/// GameData.Biomes would swap what these two names return.
			/// </summary>
			public static clBiomeType RoadGround
			{
				get{ return GameData.Biomes [23];}
				set{ GameData.Biomes [23] = value; }
			}
			public static clBiomeType VillageGround
			{
				get{ return GameData.Biomes [24];}
				set{ GameData.Biomes [24] = value; }
			}
			public static clBiomeType VillageBurned
			{
				get{ return GameData.Biomes [25];}
				set{ GameData.Biomes [25] = value; }
			}
			public static clBiomeType Plain
			{
				get{ return GameData.Biomes [26];}
				set{ GameData.Biomes [26] = value; }
			}
			public static clBiomeType Hills
			{
				get{ return GameData.Biomes [27];}
				set{ GameData.Biomes [27] = value; }
			}
			public static clBiomeType Mountains
			{
				get{ return GameData.Biomes [28];}
				set{ GameData.Biomes [28] = value; }
			}
			/// <summary>
			/// River is the highest biome slot, 29, so GameData.Biomes needs at least thirty
			/// entries before this property can be used.
			/// </summary>
			public static clBiomeType River
			{
				get{ return GameData.Biomes [29];}
				set{ GameData.Biomes [29] = value; }
			}
		}
		/// <summary>
		/// Seasons_Obj names slots 0 to 2 of GameData.Seasons. A table with fewer than three
		/// entries makes BrokenMoon throw an out-of-range exception when it is accessed, if the
		/// table is an array or list.
		/// </summary>
		public static class Seasons_Obj
		{
			public static Season MaidenMoon
			{
				get{ return GameData.Seasons [0];}
				set{ GameData.Seasons [0] = value; }
			}
			public static Season PhantomMoon
			{
				get{ return GameData.Seasons [1];}
				set{ GameData.Seasons [1] = value; }
			}
			public static Season BrokenMoon
			{
				get{ return GameData.Seasons [2];}
				set{ GameData.Seasons [2] = value; }
			}
		}
		/// <summary>
		/// MapTriggers_Obj names the forty-one slots 0 to 40 of GameData.MapTriggers, one property
		/// per index with no gaps. Each trigger name maps only to its index. Renaming a property is
		/// safe, but changing its number moves it to a different trigger entry.
		/// </summary>
		public static class MapTriggers_Obj
		{
			public static MapTriggerType C1Prologue_AudioTrigger
			{
				get{ return GameData.MapTriggers [0];}
				set{ GameData.MapTriggers [0] = value; }
			}
			public static MapTriggerType C1Blacksite_AudioTrigger
			{
				get{ return GameData.MapTriggers [1];}
				set{ GameData.MapTriggers [1] = value; }
			}
			public static MapTriggerType ChaseOpening_Trigger
			{
				get{ return GameData.MapTriggers [2];}
				set{ GameData.MapTriggers [2] = value; }
			}
			public static MapTriggerType ChaseBridge_Trigger
			{
				get{ return GameData.MapTriggers [3];}
				set{ GameData.MapTriggers [3] = value; }
			}
			public static MapTriggerType ChaseBridgeCrossed_Trigger
			{
				get{ return GameData.MapTriggers [4];}
				set{ GameData.MapTriggers [4] = value; }
			}
			public static MapTriggerType Crucified_Trigger
			{
				get{ return GameData.MapTriggers [5];}
				set{ GameData.MapTriggers [5] = value; }
			}
			/// <summary>
			/// Slot 6. This is not the same slot as ScavengerCampNoticed_Trigger at 18, despite the
			/// near-identical name. A value written through one of these properties is not visible
			/// through the other.
			/// </summary>
			public static MapTriggerType ScavengersCampNoticed_Trigger
			{
				get{ return GameData.MapTriggers [6];}
				set{ GameData.MapTriggers [6] = value; }
			}
			public static MapTriggerType BlackSiteEntrance_Trigger
			{
				get{ return GameData.MapTriggers [7];}
				set{ GameData.MapTriggers [7] = value; }
			}
			public static MapTriggerType BlackSiteTower_Trigger
			{
				get{ return GameData.MapTriggers [8];}
				set{ GameData.MapTriggers [8] = value; }
			}
			public static MapTriggerType BlackSiteEnlightener_Trigger
			{
				get{ return GameData.MapTriggers [9];}
				set{ GameData.MapTriggers [9] = value; }
			}
			public static MapTriggerType BlackSiteAshes_Trigger
			{
				get{ return GameData.MapTriggers [10];}
				set{ GameData.MapTriggers [10] = value; }
			}
			public static MapTriggerType BlackSiteBones_Trigger
			{
				get{ return GameData.MapTriggers [11];}
				set{ GameData.MapTriggers [11] = value; }
			}
			public static MapTriggerType WildMageMet_Trigger
			{
				get{ return GameData.MapTriggers [12];}
				set{ GameData.MapTriggers [12] = value; }
			}
			public static MapTriggerType WildMageSmoke_Trigger
			{
				get{ return GameData.MapTriggers [13];}
				set{ GameData.MapTriggers [13] = value; }
			}
			public static MapTriggerType MazeArtefact_Trigger
			{
				get{ return GameData.MapTriggers [14];}
				set{ GameData.MapTriggers [14] = value; }
			}
			public static MapTriggerType MazeEntrance_Trigger
			{
				get{ return GameData.MapTriggers [15];}
				set{ GameData.MapTriggers [15] = value; }
			}
			/// <summary>
			/// CocoonNoticed_Trigger at 16 and AliveCocoonNoticed_Trigger at 17 are neighbouring
			/// but separate slots. Each keeps its own value.
			/// </summary>
			public static MapTriggerType CocoonNoticed_Trigger
			{
				get{ return GameData.MapTriggers [16];}
				set{ GameData.MapTriggers [16] = value; }
			}
			public static MapTriggerType AliveCocoonNoticed_Trigger
			{
				get{ return GameData.MapTriggers [17];}
				set{ GameData.MapTriggers [17] = value; }
			}
			/// <summary>
			/// Slot 18. See ScavengersCampNoticed_Trigger at slot 6. The two names differ by one
			/// letter but point at different entries of GameData.MapTriggers.
			/// </summary>
			public static MapTriggerType ScavengerCampNoticed_Trigger
			{
				get{ return GameData.MapTriggers [18];}
				set{ GameData.MapTriggers [18] = value; }
			}
			public static MapTriggerType WeaverVillageNoticed_Trigger
			{
				get{ return GameData.MapTriggers [19];}
				set{ GameData.MapTriggers [19] = value; }
			}
			public static MapTriggerType LimblessTorsoNoticed_Trigger
			{
				get{ return GameData.MapTriggers [20];}
				set{ GameData.MapTriggers [20] = value; }
			}
			public static MapTriggerType TornLimbsNoticed_Trigger
			{
				get{ return GameData.MapTriggers [21];}
				set{ GameData.MapTriggers [21] = value; }
			}
			public static MapTriggerType HeadsOnTree_Trigger
			{
				get{ return GameData.MapTriggers [22];}
				set{ GameData.MapTriggers [22] = value; }
			}
			public static MapTriggerType WoundedScavengerNoticed_Trigger
			{
				get{ return GameData.MapTriggers [23];}
				set{ GameData.MapTriggers [23] = value; }
			}
			/// <summary>
			/// C2BarrowsNoticed_Trigger is slot 24 and C2BarrowsOffNoticed_Trigger is slot 25.
			/// Reading one never reads the other.
			/// </summary>
			public static MapTriggerType C2BarrowsNoticed_Trigger
			{
				get{ return GameData.MapTriggers [24];}
				set{ GameData.MapTriggers [24] = value; }
			}
			public static MapTriggerType C2BarrowsOffNoticed_Trigger
			{
				get{ return GameData.MapTriggers [25];}
				set{ GameData.MapTriggers [25] = value; }
			}
			public static MapTriggerType C3AlchemistTreasureEntrance_Trigger
			{
				get{ return GameData.MapTriggers [26];}
				set{ GameData.MapTriggers [26] = value; }
			}
			public static MapTriggerType WildlingVillageEntrance_Trigger
			{
				get{ return GameData.MapTriggers [27];}
				set{ GameData.MapTriggers [27] = value; }
			}
			/// <summary>
			/// WoundedWildlingFarIntro_Trigger at 28 and WoundedWildlingIntro_Trigger at 29 are
			/// separate entries, so each can hold a different trigger object.
			/// </summary>
			public static MapTriggerType WoundedWildlingFarIntro_Trigger
			{
				get{ return GameData.MapTriggers [28];}
				set{ GameData.MapTriggers [28] = value; }
			}
			public static MapTriggerType WoundedWildlingIntro_Trigger
			{
				get{ return GameData.MapTriggers [29];}
				set{ GameData.MapTriggers [29] = value; }
			}
			public static MapTriggerType LeafclawsSpotted_Trigger
			{
				get{ return GameData.MapTriggers [30];}
				set{ GameData.MapTriggers [30] = value; }
			}
			public static MapTriggerType CrossingSwampRiver_Trigger
			{
				get{ return GameData.MapTriggers [31];}
				set{ GameData.MapTriggers [31] = value; }
			}
			public static MapTriggerType SwampBarrier_Trigger
			{
				get{ return GameData.MapTriggers [32];}
				set{ GameData.MapTriggers [32] = value; }
			}
			public static MapTriggerType SwampBarrierExamine_Trigger
			{
				get{ return GameData.MapTriggers [33];}
				set{ GameData.MapTriggers [33] = value; }
			}
			public static MapTriggerType MeetBloodsuckers_Trigger
			{
				get{ return GameData.MapTriggers [34];}
				set{ GameData.MapTriggers [34] = value; }
			}
			public static MapTriggerType SwampCagedMage_Trigger
			{
				get{ return GameData.MapTriggers [35];}
				set{ GameData.MapTriggers [35] = value; }
			}
			public static MapTriggerType MeetRoots_Trigger
			{
				get{ return GameData.MapTriggers [36];}
				set{ GameData.MapTriggers [36] = value; }
			}
			public static MapTriggerType MeetBeast_Trigger
			{
				get{ return GameData.MapTriggers [37];}
				set{ GameData.MapTriggers [37] = value; }
			}
			public static MapTriggerType MeetMonolith_Trigger
			{
				get{ return GameData.MapTriggers [38];}
				set{ GameData.MapTriggers [38] = value; }
			}
			public static MapTriggerType OorlBog_Trigger
			{
				get{ return GameData.MapTriggers [39];}
				set{ GameData.MapTriggers [39] = value; }
			}
			/// <summary>
			/// MeetSwampPalace_Trigger is the highest trigger slot, 40, so GameData.MapTriggers
			/// needs at least forty-one entries before it can be used.
			/// </summary>
			public static MapTriggerType MeetSwampPalace_Trigger
			{
				get{ return GameData.MapTriggers [40];}
				set{ GameData.MapTriggers [40] = value; }
			}
		}
		/// <summary>
		/// MapModifications_Obj names the twenty-five slots 0 to 24 of GameData.MapModifications in
		/// order. As with the other wrappers, each getter reads the table directly and each setter
		/// writes it directly, with no copy or validation in between. Assigning null here stores
		/// null in that slot for every other reader.
		/// </summary>
		public static class MapModifications_Obj
		{
			public static MapModification Prisoners_Freed_MapModifier
			{
				get{ return GameData.MapModifications [0];}
				set{ GameData.MapModifications [0] = value; }
			}
			public static MapModification Prisoners_Sacrificed_MapModifier
			{
				get{ return GameData.MapModifications [1];}
				set{ GameData.MapModifications [1] = value; }
			}
			public static MapModification BridgeDestroyed_MapModifier
			{
				get{ return GameData.MapModifications [2];}
				set{ GameData.MapModifications [2] = value; }
			}
			public static MapModification CairnC1_MapModifier
			{
				get{ return GameData.MapModifications [3];}
				set{ GameData.MapModifications [3] = value; }
			}
			public static MapModification AlertedScavengers_MapModifier
			{
				get{ return GameData.MapModifications [4];}
				set{ GameData.MapModifications [4] = value; }
			}
			public static MapModification ScavengersDestroyed_MapModifier
			{
				get{ return GameData.MapModifications [5];}
				set{ GameData.MapModifications [5] = value; }
			}
			public static MapModification BroodmotherAwake_MapModifier
			{
				get{ return GameData.MapModifications [6];}
				set{ GameData.MapModifications [6] = value; }
			}
			public static MapModification CairnC2_MapModifier
			{
				get{ return GameData.MapModifications [7];}
				set{ GameData.MapModifications [7] = value; }
			}
			public static MapModification BurnWeaverForest_MapModifier
			{
				get{ return GameData.MapModifications [8];}
				set{ GameData.MapModifications [8] = value; }
			}
			public static MapModification AlchemistOff_MapModifier
			{
				get{ return GameData.MapModifications [9];}
				set{ GameData.MapModifications [9] = value; }
			}
			public static MapModification WeaversShouldDie_MapModifier
			{
				get{ return GameData.MapModifications [10];}
				set{ GameData.MapModifications [10] = value; }
			}
			public static MapModification WeaversSaved_MapModifier
			{
				get{ return GameData.MapModifications [11];}
				set{ GameData.MapModifications [11] = value; }
			}
			/// <summary>
			/// The name ends in _Modifier instead of _MapModifier, but it is still an ordinary
			/// slot, 12, of the same GameData.MapModifications table.
			/// </summary>
			public static MapModification ScavengersChangeCamp_Modifier
			{
				get{ return GameData.MapModifications [12];}
				set{ GameData.MapModifications [12] = value; }
			}
			public static MapModification AgitatedWeaverHelp_MapModifier
			{
				get{ return GameData.MapModifications [13];}
				set{ GameData.MapModifications [13] = value; }
			}
			public static MapModification ScavengerInfo_MapModifier
			{
				get{ return GameData.MapModifications [14];}
				set{ GameData.MapModifications [14] = value; }
			}
			public static MapModification OpenSpreaders_MapModifier
			{
				get{ return GameData.MapModifications [15];}
				set{ GameData.MapModifications [15] = value; }
			}
			public static MapModification FamiliarFace_MapModifier
			{
				get{ return GameData.MapModifications [16];}
				set{ GameData.MapModifications [16] = value; }
			}
			public static MapModification LeafclawsSiegeDestroyed_MapModifier
			{
				get{ return GameData.MapModifications [17];}
				set{ GameData.MapModifications [17] = value; }
			}
			public static MapModification SpreadersFight_MapModifier
			{
				get{ return GameData.MapModifications [18];}
				set{ GameData.MapModifications [18] = value; }
			}
			public static MapModification KillWildlings_MapModifier
			{
				get{ return GameData.MapModifications [19];}
				set{ GameData.MapModifications [19] = value; }
			}
			public static MapModification OpenDeadZone_MapModifier
			{
				get{ return GameData.MapModifications [20];}
				set{ GameData.MapModifications [20] = value; }
			}
			/// <summary>
			/// The cairn entries are not contiguous: CairnC1 is at 3, CairnC2 at 7, CairnC3 at 21
			/// and CairnC4 at 24. The chapter digit in the name cannot be used to compute the
			/// index.
			/// </summary>
			public static MapModification CairnC3_MapModifier
			{
				get{ return GameData.MapModifications [21];}
				set{ GameData.MapModifications [21] = value; }
			}
			public static MapModification SwampBeastEasy_MapModifier
			{
				get{ return GameData.MapModifications [22];}
				set{ GameData.MapModifications [22] = value; }
			}
			public static MapModification RemoveBarrier_MapModifier
			{
				get{ return GameData.MapModifications [23];}
				set{ GameData.MapModifications [23] = value; }
			}
			public static MapModification CairnC4_MapModifier
			{
				// CairnC4_MapModifier is the highest slot, 24, so GameData.MapModifications needs
				// at least twenty-five entries before it can be used.
				get{ return GameData.MapModifications [24];}
				set{ GameData.MapModifications [24] = value; }
			}
		}
		/// <summary>
		/// Cutscenes_Obj names one slot, index 0 of GameData.Cutscenes. The table needs at least
		/// one entry before BridgeLightning can be used.
		/// </summary>
		public static class Cutscenes_Obj
		{
			public static Cutscene BridgeLightning
			{
				get{ return GameData.Cutscenes [0];}
				set{ GameData.Cutscenes [0] = value; }
			}
		}
		/// <summary>
		/// Music_Obj names the twelve slots 0 to 11 of GameData.Music. The chapter prefix does not
		/// decide the slot. For example, C1Chase is at 5, after C2Chase at 4. Only the index has to
		/// match the order in which GameData.Music is filled.
		/// </summary>
		public static class Music_Obj
		{
			public static Music C1Prologue
			{
				get{ return GameData.Music [0];}
				set{ GameData.Music [0] = value; }
			}
			public static Music C1Blacksite
			{
				get{ return GameData.Music [1];}
				set{ GameData.Music [1] = value; }
			}
			public static Music C2Global
			{
				get{ return GameData.Music [2];}
				set{ GameData.Music [2] = value; }
			}
			public static Music C2WeaverForest
			{
				get{ return GameData.Music [3];}
				set{ GameData.Music [3] = value; }
			}
			public static Music C2Chase
			{
				get{ return GameData.Music [4];}
				set{ GameData.Music [4] = value; }
			}
			/// <summary>
			/// Slot 5. It comes after the C2 entries at 2 to 4, so swapping C1Chase and C2Chase
			/// would require changing both indices and leaving the table order alone.
			/// </summary>
			public static Music C1Chase
			{
				get{ return GameData.Music [5];}
				set{ GameData.Music [5] = value; }
			}
			public static Music C3WeaverForest
			{
				get{ return GameData.Music [6];}
				set{ GameData.Music [6] = value; }
			}
			public static Music C3Elderwood
			{
				get{ return GameData.Music [7];}
				set{ GameData.Music [7] = value; }
			}
			public static Music C3CursedZone
			{
				get{ return GameData.Music [8];}
				set{ GameData.Music [8] = value; }
			}
			public static Music C4Wildlands
			{
				get{ return GameData.Music [9];}
				set{ GameData.Music [9] = value; }
			}
			public static Music C4Swamp
			{
				get{ return GameData.Music [10];}
				set{ GameData.Music [10] = value; }
			}
			/// <summary>
			/// C4SwampBeast is the highest music slot, 11, so GameData.Music needs at least twelve
			/// entries before this property can be used.
			/// </summary>
			public static Music C4SwampBeast
			{
				get{ return GameData.Music [11];}
				set{ GameData.Music [11] = value; }
			}
		}
		public static partial class LootTables_Obj
		{
			/// <summary>
			/// LootTables_Obj names the sixty-three slots 0 to 62 of GameData.LootTables, one
			/// property per index with no gaps. Each property returns the table currently stored in
			/// that slot. Assigning a different LootTable replaces the slot for all readers,
			/// including code that indexes GameData.LootTables directly.
			/// </summary>
			public static LootTable DrownerLoot
			{
				get{ return GameData.LootTables [0];}
				set{ GameData.LootTables [0] = value; }
			}
			public static LootTable OorlLoot
			{
				get{ return GameData.LootTables [1];}
				set{ GameData.LootTables [1] = value; }
			}
			public static LootTable EarthLeechLoot
			{
				get{ return GameData.LootTables [2];}
				set{ GameData.LootTables [2] = value; }
			}
			public static LootTable LakeSnarerLoot
			{
				get{ return GameData.LootTables [3];}
				set{ GameData.LootTables [3] = value; }
			}
			public static LootTable OorlVillageLoot
			{
				get{ return GameData.LootTables [4];}
				set{ GameData.LootTables [4] = value; }
			}
			public static LootTable CreeperLoot
			{
				get{ return GameData.LootTables [5];}
				set{ GameData.LootTables [5] = value; }
			}
			public static LootTable SwampMageLoot
			{
				get{ return GameData.LootTables [6];}
				set{ GameData.LootTables [6] = value; }
			}
			public static LootTable BarrowsHardLoot
			{
				get{ return GameData.LootTables [7];}
				set{ GameData.LootTables [7] = value; }
			}
			public static LootTable AbandonedPalaceHardLoot
			{
				get{ return GameData.LootTables [8];}
				set{ GameData.LootTables [8] = value; }
			}
			public static LootTable SpreaderLoot
			{
				get{ return GameData.LootTables [9];}
				set{ GameData.LootTables [9] = value; }
			}
			public static LootTable SpreaderRetreatLoot
			{
				get{ return GameData.LootTables [10];}
				set{ GameData.LootTables [10] = value; }
			}
			public static LootTable SpreaderOutpostLoot
			{
				get{ return GameData.LootTables [11];}
				set{ GameData.LootTables [11] = value; }
			}
			public static LootTable LeafclawDestroyed
			{
				get{ return GameData.LootTables [12];}
				set{ GameData.LootTables [12] = value; }
			}
			public static LootTable LeafclawDenLoot
			{
				get{ return GameData.LootTables [13];}
				set{ GameData.LootTables [13] = value; }
			}
			public static LootTable WeeperLoot
			{
				get{ return GameData.LootTables [14];}
				set{ GameData.LootTables [14] = value; }
			}
			public static LootTable RunawaySonGift
			{
				get{ return GameData.LootTables [15];}
				set{ GameData.LootTables [15] = value; }
			}
			public static LootTable DistressedFatherGift
			{
				get{ return GameData.LootTables [16];}
				set{ GameData.LootTables [16] = value; }
			}
			public static LootTable FamiliarFaceGift
			{
				get{ return GameData.LootTables [17];}
				set{ GameData.LootTables [17] = value; }
			}
			public static LootTable SplitjawDestroy
			{
				get{ return GameData.LootTables [18];}
				set{ GameData.LootTables [18] = value; }
			}
			public static LootTable BlackpawLoot
			{
				get{ return GameData.LootTables [19];}
				set{ GameData.LootTables [19] = value; }
			}
			public static LootTable WeaverColonyLoot
			{
				get{ return GameData.LootTables [20];}
				set{ GameData.LootTables [20] = value; }
			}
			public static LootTable WeaverlingDestroy
			{
				get{ return GameData.LootTables [21];}
				set{ GameData.LootTables [21] = value; }
			}
			public static LootTable WeaverScoutDestroy
			{
				get{ return GameData.LootTables [22];}
				set{ GameData.LootTables [22] = value; }
			}
			public static LootTable WeaverProtectorDestroy
			{
				get{ return GameData.LootTables [23];}
				set{ GameData.LootTables [23] = value; }
			}
			public static LootTable ScavengerReward
			{
				get{ return GameData.LootTables [24];}
				set{ GameData.LootTables [24] = value; }
			}
			public static LootTable WeaversReward
			{
				get{ return GameData.LootTables [25];}
				set{ GameData.LootTables [25] = value; }
			}
			public static LootTable Cocoon1Loot
			{
				get{ return GameData.LootTables [26];}
				set{ GameData.LootTables [26] = value; }
			}
			public static LootTable Cocoon2Loot
			{
				get{ return GameData.LootTables [27];}
				set{ GameData.LootTables [27] = value; }
			}
			/// <summary>
			/// The trailing digit is part of the name, not the index. GigglerBonus2 reads slot 28,
			/// so bonus n is at slot 26 + n for n from 2 to 6. For example, GigglerBonus5 = 26 + 5
			/// = 31.
			/// </summary>
			public static LootTable GigglerBonus2
			{
				get{ return GameData.LootTables [28];}
				set{ GameData.LootTables [28] = value; }
			}
			public static LootTable GigglerBonus3
			{
				get{ return GameData.LootTables [29];}
				set{ GameData.LootTables [29] = value; }
			}
			public static LootTable GigglerBonus4
			{
				get{ return GameData.LootTables [30];}
				set{ GameData.LootTables [30] = value; }
			}
			public static LootTable GigglerBonus5
			{
				get{ return GameData.LootTables [31];}
				set{ GameData.LootTables [31] = value; }
			}
			public static LootTable GigglerBonus6
			{
				get{ return GameData.LootTables [32];}
				set{ GameData.LootTables [32] = value; }
			}
			/// <summary>
			/// GigglerOffspringDamage at 33, GigglerAdultDamage at 34 and GigglerElderDamage at 35
			/// are three separate slots. Each can hold its own LootTable.
			/// </summary>
			public static LootTable GigglerOffspringDamage
			{
				get{ return GameData.LootTables [33];}
				set{ GameData.LootTables [33] = value; }
			}
			public static LootTable GigglerAdultDamage
			{
				get{ return GameData.LootTables [34];}
				set{ GameData.LootTables [34] = value; }
			}
			public static LootTable GigglerElderDamage
			{
				get{ return GameData.LootTables [35];}
				set{ GameData.LootTables [35] = value; }
			}
			public static LootTable GigglerRetreat
			{
				get{ return GameData.LootTables [36];}
				set{ GameData.LootTables [36] = value; }
			}
			public static LootTable SpittersDispelled
			{
				get{ return GameData.LootTables [37];}
				set{ GameData.LootTables [37] = value; }
			}
			public static LootTable SpittersDestroyed
			{
				get{ return GameData.LootTables [38];}
				set{ GameData.LootTables [38] = value; }
			}
			/// <summary>
			/// The ShadowBonus entries follow the same pattern as the Giggler bonuses, with a
			/// different offset: bonus n is at slot 37 + n. So ShadowBonus2 is 39 and ShadowBonus6
			/// is 37 + 6 = 43.
			/// </summary>
			public static LootTable ShadowBonus2
			{
				get{ return GameData.LootTables [39];}
				set{ GameData.LootTables [39] = value; }
			}
			public static LootTable ShadowBonus3
			{
				get{ return GameData.LootTables [40];}
				set{ GameData.LootTables [40] = value; }
			}
			public static LootTable ShadowBonus4
			{
				get{ return GameData.LootTables [41];}
				set{ GameData.LootTables [41] = value; }
			}
			public static LootTable ShadowBonus5
			{
				get{ return GameData.LootTables [42];}
				set{ GameData.LootTables [42] = value; }
			}
			public static LootTable ShadowBonus6
			{
				get{ return GameData.LootTables [43];}
				set{ GameData.LootTables [43] = value; }
			}
			public static LootTable ShadowCapture
			{
				get{ return GameData.LootTables [44];}
				set{ GameData.LootTables [44] = value; }
			}
			/// <summary>
			/// SorrowShadowsLoot at 45, FearShadowsLoot at 46 and RageShadowsLoot at 47 are
			/// neighbouring slots. Reordering those three entries in GameData.LootTables would swap
			/// the tables these names return.
			/// </summary>
			public static LootTable SorrowShadowsLoot
			{
				get{ return GameData.LootTables [45];}
				set{ GameData.LootTables [45] = value; }
			}
			public static LootTable FearShadowsLoot
			{
				get{ return GameData.LootTables [46];}
				set{ GameData.LootTables [46] = value; }
			}
			public static LootTable RageShadowsLoot
			{
				get{ return GameData.LootTables [47];}
				set{ GameData.LootTables [47] = value; }
			}
			public static LootTable ShadowRetreat
			{
				get{ return GameData.LootTables [48];}
				set{ GameData.LootTables [48] = value; }
			}
			/// <summary>
			/// The barrow tables alternate between unlocked and burned: EasyUnlocked 49, EasyBurned
			/// 50, NormalUnlocked 51, NormalBurned 52. BarrowsHardLoot sits separately at slot 7.
			/// </summary>
			public static LootTable BarrowsEasyUnlocked
			{
				get{ return GameData.LootTables [49];}
				set{ GameData.LootTables [49] = value; }
			}
			public static LootTable BarrowsEasyBurned
			{
				get{ return GameData.LootTables [50];}
				set{ GameData.LootTables [50] = value; }
			}
			public static LootTable BarrowsNormalUnlocked
			{
				get{ return GameData.LootTables [51];}
				set{ GameData.LootTables [51] = value; }
			}
			public static LootTable BarrowsNormalBurned
			{
				get{ return GameData.LootTables [52];}
				set{ GameData.LootTables [52] = value; }
			}
			/// <summary>
			/// GH n Destroy is at slot 52 + n, so GH1Destroy is 53 and GH3Destroy is 52 + 3 = 55.
			/// </summary>
			public static LootTable GH1Destroy
			{
				get{ return GameData.LootTables [53];}
				set{ GameData.LootTables [53] = value; }
			}
			public static LootTable GH2Destroy
			{
				get{ return GameData.LootTables [54];}
				set{ GameData.LootTables [54] = value; }
			}
			public static LootTable GH3Destroy
			{
				get{ return GameData.LootTables [55];}
				set{ GameData.LootTables [55] = value; }
			}
			/// <summary>
			/// ScavengerLoot at 56 and ScavengerArcherLoot at 57 are separate from ScavengerReward
			/// at 24, even though all three names start with Scavenger.
			/// </summary>
			public static LootTable ScavengerLoot
			{
				get{ return GameData.LootTables [56];}
				set{ GameData.LootTables [56] = value; }
			}
			public static LootTable ScavengerArcherLoot
			{
				get{ return GameData.LootTables [57];}
				set{ GameData.LootTables [57] = value; }
			}
			public static LootTable SpireSuppliesL1
			{
				get{ return GameData.LootTables [58];}
				set{ GameData.LootTables [58] = value; }
			}
			public static LootTable HauntedPalaceLoot
			{
				get{ return GameData.LootTables [59];}
				set{ GameData.LootTables [59] = value; }
			}
			public static LootTable WildMageAmulet
			{
				get{ return GameData.LootTables [60];}
				set{ GameData.LootTables [60] = value; }
			}
			public static LootTable InquisitorGift
			{
				get{ return GameData.LootTables [61];}
				set{ GameData.LootTables [61] = value; }
			}
			/// <summary>
			/// AshesL1 is the highest loot slot, 62, so GameData.LootTables needs at least
			/// sixty-three entries. A shorter array or list makes this property throw an
			/// out-of-range exception when it is accessed.
			/// </summary>
			public static LootTable AshesL1
			{
				get{ return GameData.LootTables [62];}
				set{ GameData.LootTables [62] = value; }
			}
		}
	}
}

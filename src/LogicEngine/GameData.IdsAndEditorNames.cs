/*
 * Fills in fixed data on the collections of the static GameData class. InitValues0 first writes
 * integer ID values into chosen entries of LocationTypes, Biomes, Items, ItemGroups, FaceParts and
 * CharacterNames. It then writes an EditorObjectName string into entries of thirty-five
 * collections, each filled from index 0 upward without gaps. The method only assigns members of
 * elements that must already exist and creates no collections or elements, so whatever builds them
 * has to run first. Every assignment sits in one try block: the first one that throws stops all
 * later ones, and the exception is passed to Error.AddError instead of propagating.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        #region InitValues
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is writing into shared static
        /// state. Calling it twice rewrites the same values, so a repeat call changes nothing
        /// unless other code altered these members in between. Every target index is a literal. If
        /// a collection is shorter than the highest index written to it, that write throws. For
        /// example, FaceParts needs at least 211 entries because index 210 is written, and
        /// DecorationLocations needs at least 131.
        /// </summary>
        public static void InitValues0()
        {
            // One try covers about a thousand assignments, so order matters. A failure at an early
            // line skips every later line, including collections that are unrelated to the one
            // that failed. For example, if LocationTypes held only 20 elements, the very first
            // statement would throw an index error. No ID after it and no EditorObjectName in the
            // method would be set, yet the call would still return normally.
            try
            {
                // The literal is too large for int, so C# types it as long, and ID must accept a
                // long constant. This element is written again further down, where
                // LocationTypes[23] gets an EditorObjectName. Both writes must hit the same object
                // for the entry to end up with an ID and a name. Because the ID is set first, a
                // failure anywhere between the two leaves this entry with an ID but no name from
                // this method.
                LocationTypes[23].ID = 7428440268749218761;
                // Only Biomes[7] receives an ID here. Any other Biomes entries keep whatever ID
                // they already had, since this method does not touch them. Index 7 means Biomes
                // must hold at least 8 elements before the call, or this line throws and nothing
                // after it runs.
                Biomes[7].ID = 4001640230905019753;
                // Items 8 and 9 are consecutive entries that each get their own literal. These are
                // the only Items writes in the method. Items must already hold at least 10
                // elements, and both elements must be non-null if they are reference types.
                Items[8].ID = 6757760487036900533;
                Items[9].ID = 6901875673451812037;
                // ItemGroups[14] is the only ItemGroups entry the method touches, so ItemGroups
                // needs at least 15 elements. Because these writes go through the indexer and then
                // set a member, each collection must be either an array or hold class instances.
                // The C# language rejects assigning a member of a struct returned by a list
                // indexer.
                ItemGroups[14].ID = 7941419363620562292;
                // The FaceParts indices are sparse and rise in irregular steps: 19 to 22, then 27,
                // 29, 32, then 46 to 50, and so on up to 210. Every index in the gaps keeps
                // whatever ID it had before the call. Code reading FaceParts IDs cannot assume
                // each entry was set here.
                FaceParts[19].ID = 829565488771024856;
                FaceParts[20].ID = 4558545980151379276;
                FaceParts[21].ID = 2162630978435367729;
                FaceParts[22].ID = 2649019738191873301;
                FaceParts[27].ID = 991695071794701784;
                FaceParts[29].ID = 1388011839025808406;
                FaceParts[32].ID = 3315552479799271943;
                FaceParts[46].ID = 3135408494705464193;
                FaceParts[47].ID = 7837166505679770615;
                FaceParts[48].ID = 5819553872359228948;
                FaceParts[49].ID = 6486086617209537422;
                FaceParts[50].ID = 325162326965906695;
                FaceParts[56].ID = 6774316994475509145;
                FaceParts[57].ID = 6378000227816653564;
                FaceParts[64].ID = 4522517180684878165;
                FaceParts[65].ID = 3855984435851545070;
                // The gaps keep widening through this run, with 65 jumping to 73, then 79 and 82.
                // Adding a FaceParts entry between existing indices does not shift these writes.
                // Each one addresses a fixed position, so inserting or removing elements earlier
                // in FaceParts would move a literal ID onto a different element.
                FaceParts[73].ID = 1856386201300766424;
                FaceParts[79].ID = 6954460979484659311;
                FaceParts[82].ID = 523320711600084602;
                FaceParts[97].ID = 649421500514528305;
                FaceParts[98].ID = 5963669063172955352;
                FaceParts[99].ID = 7602979327536335701;
                FaceParts[105].ID = 1388011842036826466;
                FaceParts[106].ID = 6666230605314522191;
                FaceParts[107].ID = 5603381093254593827;
                FaceParts[113].ID = 1658227819463856079;
                FaceParts[114].ID = 3603782858703597138;
                FaceParts[119].ID = 3225480486739413565;
                FaceParts[120].ID = 8377598460369502482;
                FaceParts[123].ID = 4648617968986684817;
                FaceParts[124].ID = 397219920651811826;
                // Here the index jumps from 124 to 137, the widest step so far. Entries 125
                // through 136 are skipped. Later lines reach 152 to 157 and 162 to 176 in smaller
                // runs, so the collection must keep its current ordering for these literals to
                // stay attached to the intended entries.
                FaceParts[137].ID = 6197856240803285955;
                FaceParts[138].ID = 3009307704623251198;
                FaceParts[139].ID = 6864388985653571516;
                FaceParts[140].ID = 793536687894213488;
                FaceParts[152].ID = 775522290424397915;
                FaceParts[153].ID = 6053741053701985533;
                FaceParts[154].ID = 1532127027820889322;
                FaceParts[156].ID = 2414832554788105674;
                FaceParts[157].ID = 3351581277260903188;
                FaceParts[162].ID = 2955264511274074822;
                FaceParts[163].ID = 8323555267062545515;
                FaceParts[165].ID = 4018114023350848604;
                FaceParts[166].ID = 5621395490524720715;
                FaceParts[168].ID = 3801941241164411768;
                FaceParts[171].ID = 2468875751501491658;
                FaceParts[175].ID = 1045738269316013939;
                FaceParts[176].ID = 6792331393961190742;
                FaceParts[187].ID = 2504904548643665444;
                FaceParts[188].ID = 8449656056771597963;
                FaceParts[193].ID = 6125798649575911634;
                FaceParts[194].ID = 2000501390941232779;
                FaceParts[195].ID = 4126200415061148250;
                FaceParts[196].ID = 2108587782077392924;
                FaceParts[199].ID = 6630201807957837239;
                FaceParts[200].ID = 6341971431728001857;
                // This is the last and highest FaceParts index written, so it sets the minimum
                // FaceParts length at 211 elements. It is also the final ID write for FaceParts
                // before CharacterNames begins. A short FaceParts list therefore stops
                // CharacterNames and every EditorObjectName from being set.
                FaceParts[210].ID = 2486890150697793392;
                // CharacterNames receives IDs in two separate runs. This first run covers indices
                // 0 through 13 without gaps, fourteen entries in all, each with its own distinct
                // literal.
                CharacterNames[0].ID = 1099780809226229677;
                CharacterNames[1].ID = 5008905285783811040;
                CharacterNames[2].ID = 3153422239307157821;
                CharacterNames[3].ID = 3027321449740775007;
                CharacterNames[4].ID = 8089367430905203524;
                CharacterNames[5].ID = 8539727393642243651;
                CharacterNames[6].ID = 3225479833345049362;
                CharacterNames[7].ID = 217075282261549107;
                CharacterNames[8].ID = 4126199758819130690;
                CharacterNames[9].ID = 5153020473859594817;
                CharacterNames[10].ID = 7909223445810329234;
                CharacterNames[11].ID = 7206661903940522916;
                CharacterNames[12].ID = 5351178857463869193;
                CharacterNames[13].ID = 613392049470098366;
                // The second run of CharacterNames starts at 100 and continues without gaps to
                // 136, thirty-seven entries. Indices 14 through 99 are never touched by this
                // method, so they keep their prior IDs. CharacterNames must already hold at least
                // 137 elements; a shorter collection fails inside this run and skips the rest.
                CharacterNames[100].ID = 7404820287544796225;
                CharacterNames[101].ID = 1514111974944178551;
                CharacterNames[102].ID = 2540932689984642815;
                CharacterNames[103].ID = 2414831900418259998;
                CharacterNames[104].ID = 3441652615458722121;
                CharacterNames[105].ID = 8503698596623150256;
                CharacterNames[106].ID = 3765911788629379655;
                CharacterNames[107].ID = 4792732503669843717;
                CharacterNames[108].ID = 631406447979496582;
                CharacterNames[109].ID = 5116991676840501486;
                CharacterNames[110].ID = 7873194648791236200;
                CharacterNames[111].ID = 7747093859224853326;
                CharacterNames[112].ID = 7620993069658470154;
                // This literal is much shorter than its neighbours. It is still written as given,
                // and ID receives exactly this value. The code applies no check on size or
                // uniqueness to any literal, so two entries sharing a value would not be caught
                // here.
                CharacterNames[113].ID = 902500147579286;
                CharacterNames[114].ID = 6792330738222278310;
                CharacterNames[115].ID = 6089769196352472088;
                CharacterNames[116].ID = 8269511415999783342;
                CharacterNames[117].ID = 1225881598792318430;
                CharacterNames[118].ID = 2252702313832782624;
                CharacterNames[119].ID = 4432444533480093227;
                CharacterNames[120].ID = 4306343743913710402;
                CharacterNames[121].ID = 1874399945133633232;
                CharacterNames[122].ID = 6936445926298061804;
                CharacterNames[123].ID = 4504502127517985143;
                CharacterNames[124].ID = 4954862090255025922;
                CharacterNames[125].ID = 5405222052992066080;
                CharacterNames[126].ID = 90974492694871030;
                CharacterNames[127].ID = 2270716712342181657;
                CharacterNames[128].ID = 7909223445810033453;
                CharacterNames[129].ID = 8359583408547073719;
                CharacterNames[130].ID = 1315953591339608664;
                CharacterNames[131].ID = 5801538820200613833;
                CharacterNames[132].ID = 6828359535241078116;
                CharacterNames[133].ID = 6125797993371271557;
                CharacterNames[134].ID = 5999697203804888323;
                CharacterNames[135].ID = 5873596414238505589;
                CharacterNames[136].ID = 6323956376975546368;
                // From here on every write sets EditorObjectName to a string literal, and each
                // collection is filled from index 0 up to its last entry without skipping. Rooms
                // receives eleven names, indices 0 through 10, so Rooms needs at least 11
                // elements. The string is stored exactly as written, with no trimming or case
                // change.
                Rooms[0].EditorObjectName = "Workshop";
                Rooms[1].EditorObjectName = "AlchemicLab";
                Rooms[2].EditorObjectName = "ScribeCorner";
                Rooms[3].EditorObjectName = "CavernOfResurrection";
                Rooms[4].EditorObjectName = "AltarOfRestoration";
                Rooms[5].EditorObjectName = "Scriptorium";
                Rooms[6].EditorObjectName = "Orangerie";
                Rooms[7].EditorObjectName = "SlumberChamber";
                Rooms[8].EditorObjectName = "Beacon";
                Rooms[9].EditorObjectName = "Portal";
                Rooms[10].EditorObjectName = "LivingQuarters";
                // RoomActions gets five names, indices 0 through 4. No ID is assigned to any
                // RoomActions entry in this method; only the name string changes.
                RoomActions[0].EditorObjectName = "AddToDefault";
                RoomActions[1].EditorObjectName = "CallNew";
                RoomActions[2].EditorObjectName = "Revive";
                RoomActions[3].EditorObjectName = "CreateIngredient";
                RoomActions[4].EditorObjectName = "RemoveMagicSchool";
                // SpireConversations gets seven names, indices 0 through 6, written in a single
                // unbroken run.
                SpireConversations[0].EditorObjectName = "WhoAreYou";
                SpireConversations[1].EditorObjectName = "WhoIsEmperor";
                SpireConversations[2].EditorObjectName = "WhyTheWar";
                SpireConversations[3].EditorObjectName = "WhatIsInquisition";
                SpireConversations[4].EditorObjectName = "WhoCommandsInquisition";
                SpireConversations[5].EditorObjectName = "NonhumanOrigin";
                SpireConversations[6].EditorObjectName = "NonhumanTakeover";
                // QuestStages gets fifteen names, indices 0 through 14. The string KillWildlings
                // appears both here at QuestStages[5] and in QuestGoals[7]. A name therefore
                // identifies an entry only together with its collection, and a lookup that
                // searched several collections by name alone could match either one.
                QuestStages[0].EditorObjectName = "WeightlessStone";
                QuestStages[1].EditorObjectName = "SecondMonolith";
                QuestStages[2].EditorObjectName = "AlchemistTreasure";
                QuestStages[3].EditorObjectName = "CaptiveWind";
                QuestStages[4].EditorObjectName = "SpreadersThreat";
                QuestStages[5].EditorObjectName = "KillWildlings";
                QuestStages[6].EditorObjectName = "Curse";
                QuestStages[7].EditorObjectName = "CurseSide";
                QuestStages[8].EditorObjectName = "Broodmother";
                QuestStages[9].EditorObjectName = "AlchemistMazeburner_Quest";
                QuestStages[10].EditorObjectName = "WildLands";
                QuestStages[11].EditorObjectName = "MagicNode";
                QuestStages[12].EditorObjectName = "Contact";
                QuestStages[13].EditorObjectName = "DistilateOfClarity";
                QuestStages[14].EditorObjectName = "SummoningBroodmother";
                // QuestGoals gets twenty names, indices 0 through 19. Apart from the KillWildlings
                // name shared with QuestStages, these strings do not repeat within QuestGoals
                // itself.
                QuestGoals[0].EditorObjectName = "KillSwampBeast";
                QuestGoals[1].EditorObjectName = "DestroyMonolith";
                QuestGoals[2].EditorObjectName = "WinAlchemistTreasure";
                QuestGoals[3].EditorObjectName = "GiveAlchemistTreasure";
                QuestGoals[4].EditorObjectName = "TalkToWildling";
                QuestGoals[5].EditorObjectName = "TalkToSpreaders";
                QuestGoals[6].EditorObjectName = "KillSpreaderHive";
                QuestGoals[7].EditorObjectName = "KillWildlings";
                QuestGoals[8].EditorObjectName = "DealWithWeeper";
                QuestGoals[9].EditorObjectName = "GiveGems";
                QuestGoals[10].EditorObjectName = "StealArachnid";
                QuestGoals[11].EditorObjectName = "CompleteSourceGoal";
                QuestGoals[12].EditorObjectName = "CollectSupplies";
                QuestGoals[13].EditorObjectName = "CharmMushroomeater";
                QuestGoals[14].EditorObjectName = "CollectWeepersBlood";
                QuestGoals[15].EditorObjectName = "CollectEyeflower";
                QuestGoals[16].EditorObjectName = "MeetWeavers";
                QuestGoals[17].EditorObjectName = "DealWithQueen";
                QuestGoals[18].EditorObjectName = "AnomalyPrisoner";
                QuestGoals[19].EditorObjectName = "DangerousAnomalyPrisoner";
                // QuestOriginators gets twenty-one names, indices 0 through 20. Several strings
                // recur elsewhere at different positions. Oorl is QuestOriginators[19] but
                // EncounterEntities[32]. WildlingChief is QuestOriginators[13] but
                // EncounterEntities[28]. ScavengerArcher is QuestOriginators[12],
                // EncounterEntities[17] and Creatures[4]. Equal names across collections therefore
                // say nothing about equal indices.
                QuestOriginators[0].EditorObjectName = "Mage";
                QuestOriginators[1].EditorObjectName = "Necromancer";
                QuestOriginators[2].EditorObjectName = "Alchemist";
                QuestOriginators[3].EditorObjectName = "Spire";
                QuestOriginators[4].EditorObjectName = "WildGirl";
                QuestOriginators[5].EditorObjectName = "DistressedDweller";
                QuestOriginators[6].EditorObjectName = "Enlightener";
                QuestOriginators[7].EditorObjectName = "Scavenger";
                QuestOriginators[8].EditorObjectName = "DemonMaster";
                QuestOriginators[9].EditorObjectName = "WoundedScavenger";
                QuestOriginators[10].EditorObjectName = "AgitatedWeaver";
                QuestOriginators[11].EditorObjectName = "Weaverling";
                QuestOriginators[12].EditorObjectName = "ScavengerArcher";
                QuestOriginators[13].EditorObjectName = "WildlingChief";
                QuestOriginators[14].EditorObjectName = "DistressedFather";
                QuestOriginators[15].EditorObjectName = "WoundedWildling";
                QuestOriginators[16].EditorObjectName = "RunawaySon";
                QuestOriginators[17].EditorObjectName = "Hivemind";
                QuestOriginators[18].EditorObjectName = "AncientMage";
                QuestOriginators[19].EditorObjectName = "Oorl";
                QuestOriginators[20].EditorObjectName = "SwampCageMage";
                // QuestType gets two names, indices 0 and 1, so it needs at least two elements.
                QuestType[0].EditorObjectName = "Main";
                QuestType[1].EditorObjectName = "Side";
                // AbilityBases is one of the longer runs, 104 names from index 0 to 103. Because
                // the index and the string are both literals, removing or reordering an
                // AbilityBases element without changing these lines would attach every following
                // name to the wrong entry.
                AbilityBases[0].EditorObjectName = "ChangeMoodEveryday";
                AbilityBases[1].EditorObjectName = "SpellBoost";
                AbilityBases[2].EditorObjectName = "GetInspired";
                AbilityBases[3].EditorObjectName = "ChangeToken";
                AbilityBases[4].EditorObjectName = "ChangeTokenHidden";
                AbilityBases[5].EditorObjectName = "ChangeTokenEveryone";
                AbilityBases[6].EditorObjectName = "ChangeTokenRandomEveryone";
                AbilityBases[7].EditorObjectName = "ChangeTokenRandomEnemy";
                AbilityBases[8].EditorObjectName = "ChangeTokenRandomMage";
                AbilityBases[9].EditorObjectName = "ChangeTokenEveryEnemy";
                AbilityBases[10].EditorObjectName = "ChangeTokenEveryMage";
                AbilityBases[11].EditorObjectName = "ChangeTokenDivideEnemy";
                AbilityBases[12].EditorObjectName = "ChangeTokenDivideMage";
                AbilityBases[13].EditorObjectName = "DrainFatigue";
                AbilityBases[14].EditorObjectName = "RemoveTokens";
                AbilityBases[15].EditorObjectName = "NegateToken";
                AbilityBases[16].EditorObjectName = "DodgeToken";
                // The string AddEnviromentalEffect is written exactly as shown. Its spelling
                // matches the EnviromentalEffects collection name used further down, and anything
                // comparing against it must use the same characters.
                AbilityBases[17].EditorObjectName = "AddEnviromentalEffect";
                AbilityBases[18].EditorObjectName = "AddTrait";
                AbilityBases[19].EditorObjectName = "AddTraitEveryone";
                AbilityBases[20].EditorObjectName = "AddImmunity";
                AbilityBases[21].EditorObjectName = "AddEnemy";
                AbilityBases[22].EditorObjectName = "CompleteEntity";
                AbilityBases[23].EditorObjectName = "HexDeath";
                AbilityBases[24].EditorObjectName = "Retreat";
                AbilityBases[25].EditorObjectName = "RetreatAfter";
                AbilityBases[26].EditorObjectName = "MissAttack";
                AbilityBases[27].EditorObjectName = "CollectDeposit";
                AbilityBases[28].EditorObjectName = "GetLoot";
                AbilityBases[29].EditorObjectName = "AddCharacter";
                AbilityBases[30].EditorObjectName = "AddCreatures";
                AbilityBases[31].EditorObjectName = "Enrage";
                AbilityBases[32].EditorObjectName = "ChangeFace";
                AbilityBases[33].EditorObjectName = "CreateDeposit";
                AbilityBases[34].EditorObjectName = "UpdateDeposit";
                AbilityBases[35].EditorObjectName = "ChangeConcentrationCost";
                AbilityBases[36].EditorObjectName = "ChangeConcentrationCostPower";
                AbilityBases[37].EditorObjectName = "HealDisease";
                AbilityBases[38].EditorObjectName = "LearnSpell";
                AbilityBases[39].EditorObjectName = "LearnRareSpell";
                AbilityBases[40].EditorObjectName = "HealTokens";
                AbilityBases[41].EditorObjectName = "HealTemporalTokens";
                AbilityBases[42].EditorObjectName = "GetNextQuest";
                AbilityBases[43].EditorObjectName = "WinGame";
                AbilityBases[44].EditorObjectName = "GetElements";
                AbilityBases[45].EditorObjectName = "ChangeTraitDuration";
                AbilityBases[46].EditorObjectName = "HealInjury";
                AbilityBases[47].EditorObjectName = "ChangeStat";
                AbilityBases[48].EditorObjectName = "ChangeStatEveryone";
                AbilityBases[49].EditorObjectName = "WrongTarget";
                AbilityBases[50].EditorObjectName = "SwapElementsRandom";
                AbilityBases[51].EditorObjectName = "IncreaseECCount";
                AbilityBases[52].EditorObjectName = "PreviewElements";
                AbilityBases[53].EditorObjectName = "ChangeMoodFromTaste";
                AbilityBases[54].EditorObjectName = "BigGroupsReaction";
                AbilityBases[55].EditorObjectName = "BiggerGroupsReaction";
                AbilityBases[56].EditorObjectName = "BiggerGroupsTokenReaction";
                AbilityBases[57].EditorObjectName = "MoodRealm";
                AbilityBases[58].EditorObjectName = "FearRealm";
                AbilityBases[59].EditorObjectName = "StayInBiome";
                AbilityBases[60].EditorObjectName = "StayInDanger";
                AbilityBases[61].EditorObjectName = "DeathReaction";
                AbilityBases[62].EditorObjectName = "TriggerConditionOnHex";
                AbilityBases[63].EditorObjectName = "WinMap";
                AbilityBases[64].EditorObjectName = "ShowLocation";
                AbilityBases[65].EditorObjectName = "CreateExitSignpost";
                AbilityBases[66].EditorObjectName = "AddChildren";
                // TravelImmunity appears both here at AbilityBases[67] and in ModifierChecks[11].
                // This is another case where the same string names entries in two collections at
                // unrelated indices.
                AbilityBases[67].EditorObjectName = "TravelImmunity";
                AbilityBases[68].EditorObjectName = "ChangeEssences";
                AbilityBases[69].EditorObjectName = "ChangeMagicCore";
                AbilityBases[70].EditorObjectName = "DrivingForceInfluence";
                AbilityBases[71].EditorObjectName = "RandomDeath";
                AbilityBases[72].EditorObjectName = "CreateLocation";
                AbilityBases[73].EditorObjectName = "SpawnCreatures";
                AbilityBases[74].EditorObjectName = "RemoveItem";
                AbilityBases[75].EditorObjectName = "DestroyLocation";
                AbilityBases[76].EditorObjectName = "FullRest";
                AbilityBases[77].EditorObjectName = "ChangeHand";
                AbilityBases[78].EditorObjectName = "RemoveEnvironment";
                AbilityBases[79].EditorObjectName = "SafeRetreat";
                AbilityBases[80].EditorObjectName = "MoraleBoost";
                AbilityBases[81].EditorObjectName = "ChangeMoodExceptTarget";
                AbilityBases[82].EditorObjectName = "ChangeMap";
                AbilityBases[83].EditorObjectName = "StartStory";
                AbilityBases[84].EditorObjectName = "StartScript";
                AbilityBases[85].EditorObjectName = "StartCutscene";
                AbilityBases[86].EditorObjectName = "ChangeSustenance";
                AbilityBases[87].EditorObjectName = "AddStoryMarker";
                AbilityBases[88].EditorObjectName = "RemoveStoryMarker";
                AbilityBases[89].EditorObjectName = "StartEncounter";
                AbilityBases[90].EditorObjectName = "StartIEncounterNoInitiative";
                AbilityBases[91].EditorObjectName = "ExpelCharacter";
                // The run continues without breaks past index 90. The remaining names from here to
                // index 103 still depend on AbilityBases holding all 104 elements, since the last
                // write in the run uses index 103.
                AbilityBases[92].EditorObjectName = "KillLastCharacter";
                AbilityBases[93].EditorObjectName = "GainTutorialCharacters";
                AbilityBases[94].EditorObjectName = "GainWildMageCharacter";
                AbilityBases[95].EditorObjectName = "ChangeTokenExceptWildMage";
                AbilityBases[96].EditorObjectName = "GainWeeperCharacter";
                AbilityBases[97].EditorObjectName = "StopAgony";
                AbilityBases[98].EditorObjectName = "MonolithSwampDestroyed";
                AbilityBases[99].EditorObjectName = "GainOorlCharacter";
                AbilityBases[100].EditorObjectName = "HealConcentration";
                AbilityBases[101].EditorObjectName = "ChangeAudio";
                AbilityBases[102].EditorObjectName = "FinishQuest";
                AbilityBases[103].EditorObjectName = "RemoveTrigger";
                // ModifierChecks gets twenty-nine names, indices 0 through 28. One of them,
                // TravelImmunity at index 11, repeats a name already given to AbilityBases[67].
                ModifierChecks[0].EditorObjectName = "TastyFood";
                ModifierChecks[1].EditorObjectName = "AnyFood";
                ModifierChecks[2].EditorObjectName = "UntastyFood";
                ModifierChecks[3].EditorObjectName = "ChangePreparedItems";
                ModifierChecks[4].EditorObjectName = "CraftingFatigue";
                ModifierChecks[5].EditorObjectName = "PickingResource";
                ModifierChecks[6].EditorObjectName = "AddSustenanceCost";
                ModifierChecks[7].EditorObjectName = "MultiplySustenanceCost";
                ModifierChecks[8].EditorObjectName = "HungerCost";
                ModifierChecks[9].EditorObjectName = "HungerAndStarvationCost";
                ModifierChecks[10].EditorObjectName = "LightningStrike";
                ModifierChecks[11].EditorObjectName = "TravelImmunity";
                ModifierChecks[12].EditorObjectName = "EnduranceFilled";
                ModifierChecks[13].EditorObjectName = "EnduranceDamage";
                ModifierChecks[14].EditorObjectName = "ReadBook";
                ModifierChecks[15].EditorObjectName = "MultiplyRetreat";
                ModifierChecks[16].EditorObjectName = "DivideRetreat";
                ModifierChecks[17].EditorObjectName = "GainAilment";
                ModifierChecks[18].EditorObjectName = "CharacterDeath";
                ModifierChecks[19].EditorObjectName = "PoisonPropagation";
                ModifierChecks[20].EditorObjectName = "InfectionPropagation";
                ModifierChecks[21].EditorObjectName = "AcidPropagation";
                ModifierChecks[22].EditorObjectName = "EncounterUseItems";
                ModifierChecks[23].EditorObjectName = "NewCharacter";
                ModifierChecks[24].EditorObjectName = "CantConsumeToxicItems";
                ModifierChecks[25].EditorObjectName = "ElementsInHand";
                ModifierChecks[26].EditorObjectName = "NoMoraleBoost";
                ModifierChecks[27].EditorObjectName = "ChangeMovePoints";
                ModifierChecks[28].EditorObjectName = "LoseInitiative";
                // ConditionTokens gets twenty-nine names, indices 0 through 28. The names ending
                // in Protection form one contiguous block from index 8 to 17, with
                // DamageProtection at 9 and AcidProtection at 17. The plain Protection name sits
                // at 8, just before that block.
                ConditionTokens[0].EditorObjectName = "Fire";
                ConditionTokens[1].EditorObjectName = "Frost";
                ConditionTokens[2].EditorObjectName = "Damage";
                ConditionTokens[3].EditorObjectName = "Acid";
                ConditionTokens[4].EditorObjectName = "Flash";
                ConditionTokens[5].EditorObjectName = "Poison";
                ConditionTokens[6].EditorObjectName = "Infection";
                ConditionTokens[7].EditorObjectName = "Dispel";
                ConditionTokens[8].EditorObjectName = "Protection";
                ConditionTokens[9].EditorObjectName = "DamageProtection";
                ConditionTokens[10].EditorObjectName = "FireProtection";
                ConditionTokens[11].EditorObjectName = "FrostProtection";
                ConditionTokens[12].EditorObjectName = "FearProtection";
                ConditionTokens[13].EditorObjectName = "PoisonProtection";
                ConditionTokens[14].EditorObjectName = "InfectionProtection";
                ConditionTokens[15].EditorObjectName = "BlindnessProtection";
                ConditionTokens[16].EditorObjectName = "ConfusionProtection";
                ConditionTokens[17].EditorObjectName = "AcidProtection";
                ConditionTokens[18].EditorObjectName = "Reflection";
                ConditionTokens[19].EditorObjectName = "Fear";
                ConditionTokens[20].EditorObjectName = "Fatigue";
                ConditionTokens[21].EditorObjectName = "Confusion";
                ConditionTokens[22].EditorObjectName = "Blindness";
                ConditionTokens[23].EditorObjectName = "Paralysis";
                ConditionTokens[24].EditorObjectName = "Power";
                ConditionTokens[25].EditorObjectName = "Toxicity";
                ConditionTokens[26].EditorObjectName = "Taunt";
                ConditionTokens[27].EditorObjectName = "Web";
                ConditionTokens[28].EditorObjectName = "Charm";
                // Elements gets seven names, indices 0 through 6, so Elements needs at least seven
                // entries.
                Elements[0].EditorObjectName = "Convergence";
                Elements[1].EditorObjectName = "Dispersion";
                Elements[2].EditorObjectName = "Miasm";
                Elements[3].EditorObjectName = "Heat";
                Elements[4].EditorObjectName = "Acceleration";
                Elements[5].EditorObjectName = "Clarity";
                Elements[6].EditorObjectName = "Cold";
                // Cards also gets seven names but in a different order from Elements. Clarity1 is
                // Cards[0] while Clarity is Elements[5]. Miasm1 is Cards[6] while Miasm is
                // Elements[2]. So a shared index does not line up matching names between these two
                // collections.
                Cards[0].EditorObjectName = "Clarity1";
                Cards[1].EditorObjectName = "Convergence1";
                Cards[2].EditorObjectName = "Dispersion1";
                Cards[3].EditorObjectName = "Heat1";
                Cards[4].EditorObjectName = "Cold1";
                Cards[5].EditorObjectName = "Acceleration1";
                Cards[6].EditorObjectName = "Miasm1";
                // ElementSpells gets sixty names, indices 0 through 59, in blocks by name prefix:
                // Fire 0 to 6, Frost 7 to 13, Damage 14 to 19, Fear 20 to 26, Protection 27 to 33,
                // Dispel 34 to 40, Acid 41 to 47, Flash 48 to 53 and Poison 54 to 59. The Damage
                // block has six entries while the Fire and Frost blocks have seven.
                ElementSpells[0].EditorObjectName = "Fire1";
                ElementSpells[1].EditorObjectName = "Fire2";
                ElementSpells[2].EditorObjectName = "FireFrostCombo";
                ElementSpells[3].EditorObjectName = "Fire3Multiple";
                ElementSpells[4].EditorObjectName = "Fire3Single";
                ElementSpells[5].EditorObjectName = "Fire4Multiple";
                ElementSpells[6].EditorObjectName = "Fire4Single";
                ElementSpells[7].EditorObjectName = "Frost1";
                ElementSpells[8].EditorObjectName = "Frost2";
                ElementSpells[9].EditorObjectName = "FrostFireCombo";
                ElementSpells[10].EditorObjectName = "Frost3Multiple";
                ElementSpells[11].EditorObjectName = "Frost3Single";
                ElementSpells[12].EditorObjectName = "Frost4Multiple";
                ElementSpells[13].EditorObjectName = "Frost4Single";
                ElementSpells[14].EditorObjectName = "Damage1";
                ElementSpells[15].EditorObjectName = "Damage2";
                ElementSpells[16].EditorObjectName = "Damage3Multiple";
                ElementSpells[17].EditorObjectName = "Damage3Single";
                ElementSpells[18].EditorObjectName = "Damage4Multiple";
                ElementSpells[19].EditorObjectName = "Damage4Single";
                ElementSpells[20].EditorObjectName = "Fear1";
                ElementSpells[21].EditorObjectName = "Fear2";
                ElementSpells[22].EditorObjectName = "FearConfusion";
                ElementSpells[23].EditorObjectName = "Fear3Multiple";
                ElementSpells[24].EditorObjectName = "Fear3Single";
                ElementSpells[25].EditorObjectName = "Fear4Multiple";
                ElementSpells[26].EditorObjectName = "Fear4Single";
                ElementSpells[27].EditorObjectName = "Protection1";
                ElementSpells[28].EditorObjectName = "Protection2";
                ElementSpells[29].EditorObjectName = "ProtectionBreak";
                ElementSpells[30].EditorObjectName = "Protection3Multiple";
                ElementSpells[31].EditorObjectName = "Protection3Single";
                ElementSpells[32].EditorObjectName = "Protection4Multiple";
                ElementSpells[33].EditorObjectName = "Protection4Single";
                ElementSpells[34].EditorObjectName = "Dispel1";
                ElementSpells[35].EditorObjectName = "Dispel2";
                ElementSpells[36].EditorObjectName = "DispelBreak";
                ElementSpells[37].EditorObjectName = "Dispel3Multiple";
                ElementSpells[38].EditorObjectName = "Dispel3Single";
                ElementSpells[39].EditorObjectName = "Dispel4Multiple";
                ElementSpells[40].EditorObjectName = "Dispel4Single";
                ElementSpells[41].EditorObjectName = "Acid1";
                ElementSpells[42].EditorObjectName = "Acid2";
                ElementSpells[43].EditorObjectName = "AcidRemoval";
                ElementSpells[44].EditorObjectName = "Acid3Multiple";
                ElementSpells[45].EditorObjectName = "Acid3Single";
                ElementSpells[46].EditorObjectName = "Acid4Multiple";
                ElementSpells[47].EditorObjectName = "Acid4Single";
                // The Flash block and the Poison block after it each hold six names. Each has a
                // single level-one entry, then one differently named entry, BlindnessSpell and
                // WebSpell, followed by paired Multiple and Single entries.
                ElementSpells[48].EditorObjectName = "Flash1";
                ElementSpells[49].EditorObjectName = "BlindnessSpell";
                ElementSpells[50].EditorObjectName = "Flash2Multiple";
                ElementSpells[51].EditorObjectName = "Flash2Single";
                ElementSpells[52].EditorObjectName = "Flash3Multiple";
                ElementSpells[53].EditorObjectName = "Flash3Single";
                ElementSpells[54].EditorObjectName = "Poison1";
                ElementSpells[55].EditorObjectName = "WebSpell";
                ElementSpells[56].EditorObjectName = "Poison2Multiple";
                ElementSpells[57].EditorObjectName = "Poison2Single";
                ElementSpells[58].EditorObjectName = "Poison3Multiple";
                ElementSpells[59].EditorObjectName = "Poison3Single";
                // GeneratedDecks and RandomTokens each receive a single name at index 0, so each
                // must contain at least one element. GroupTokens then gets three, indices 0
                // through 2.
                GeneratedDecks[0].EditorObjectName = "Default";
                RandomTokens[0].EditorObjectName = "EnchantedProtectionToken";
                GroupTokens[0].EditorObjectName = "BreathOfChaosToken";
                GroupTokens[1].EditorObjectName = "TreecrawlerNeedleToken";
                GroupTokens[2].EditorObjectName = "PoisonWeb";
                // ComboSpells gets four names, indices 0 through 3. Blindness and Confusion here
                // repeat strings already given to ConditionTokens[22] and ConditionTokens[21],
                // again at unrelated positions.
                ComboSpells[0].EditorObjectName = "Water1";
                ComboSpells[1].EditorObjectName = "Reflection1";
                ComboSpells[2].EditorObjectName = "Blindness";
                ComboSpells[3].EditorObjectName = "Confusion";
                // TravelMagic receives one name at index 0.
                TravelMagic[0].EditorObjectName = "Teleport";
                // ChaosMagic gets seventeen names, indices 0 through 16. RandomInfection at index
                // 12 also appears as EnemySpells[31].
                ChaosMagic[0].EditorObjectName = "RandomMageFire";
                ChaosMagic[1].EditorObjectName = "RandomMageFrost";
                ChaosMagic[2].EditorObjectName = "RandomMageDamage";
                ChaosMagic[3].EditorObjectName = "RandomMageFear";
                ChaosMagic[4].EditorObjectName = "EveryMageFire";
                ChaosMagic[5].EditorObjectName = "EveryMageFrost";
                ChaosMagic[6].EditorObjectName = "EveryMageDamage";
                ChaosMagic[7].EditorObjectName = "RandomEnemyProtection";
                ChaosMagic[8].EditorObjectName = "RandomEnemyPower";
                ChaosMagic[9].EditorObjectName = "RandomMageBlindness";
                ChaosMagic[10].EditorObjectName = "RandomMageConfusion";
                ChaosMagic[11].EditorObjectName = "RandomMageParalysis";
                ChaosMagic[12].EditorObjectName = "RandomInfection";
                ChaosMagic[13].EditorObjectName = "RandomMageChaos";
                ChaosMagic[14].EditorObjectName = "RandomEnemyFire";
                ChaosMagic[15].EditorObjectName = "RandomEnemyFrost";
                ChaosMagic[16].EditorObjectName = "RandomEnemyDamage";
                // SpellClasses gets nine names, indices 0 through 8. Their prefixes run in the
                // same order as the ElementSpells blocks above: Fire, Frost, Damage, Fear,
                // Protection, Dispel, Acid, Flash, Poison.
                SpellClasses[0].EditorObjectName = "FireClass";
                SpellClasses[1].EditorObjectName = "FrostClass";
                SpellClasses[2].EditorObjectName = "DamageClass";
                SpellClasses[3].EditorObjectName = "FearClass";
                SpellClasses[4].EditorObjectName = "ProtectionClass";
                SpellClasses[5].EditorObjectName = "DispelClass";
                SpellClasses[6].EditorObjectName = "AcidClass";
                SpellClasses[7].EditorObjectName = "FlashClass";
                SpellClasses[8].EditorObjectName = "PoisonClass";
                // TokenRuleTypes gets six names, indices 0 through 5.
                TokenRuleTypes[0].EditorObjectName = "Absorb";
                TokenRuleTypes[1].EditorObjectName = "Produce";
                TokenRuleTypes[2].EditorObjectName = "Convert";
                TokenRuleTypes[3].EditorObjectName = "Remove";
                TokenRuleTypes[4].EditorObjectName = "Reflect";
                TokenRuleTypes[5].EditorObjectName = "Expire";
                // EnemySpells is a long run of ninety-seven names, indices 0 through 96, so it
                // must hold at least 97 elements. Names that share a creature prefix sit next to
                // each other, for example the Mushroomeater entries from 35 to 41 and the Blackpaw
                // entries from 42 to 45.
                EnemySpells[0].EditorObjectName = "CreeperAcid";
                EnemySpells[1].EditorObjectName = "SwampBeastCharm";
                EnemySpells[2].EditorObjectName = "SwampBeastWhip";
                EnemySpells[3].EditorObjectName = "SwampBeastScare";
                EnemySpells[4].EditorObjectName = "LakeForEveryone";
                EnemySpells[5].EditorObjectName = "LakeSnarerPoisonSting";
                EnemySpells[6].EditorObjectName = "EarthleechBite";
                EnemySpells[7].EditorObjectName = "OorlFoulBreath";
                EnemySpells[8].EditorObjectName = "OorlHug";
                EnemySpells[9].EditorObjectName = "DrownerMassiveAttack";
                EnemySpells[10].EditorObjectName = "DrownerStrongHit";
                EnemySpells[11].EditorObjectName = "WildlingAttack";
                EnemySpells[12].EditorObjectName = "WildlingAcidBomb";
                EnemySpells[13].EditorObjectName = "ChiefWideAttack";
                EnemySpells[14].EditorObjectName = "ChiefFire";
                EnemySpells[15].EditorObjectName = "ChiefDefence";
                EnemySpells[16].EditorObjectName = "LeafclawTaunt";
                EnemySpells[17].EditorObjectName = "LeafclawAttack";
                EnemySpells[18].EditorObjectName = "LeafclawHypnosis";
                EnemySpells[19].EditorObjectName = "ScavengerPoisonAttack";
                EnemySpells[20].EditorObjectName = "ScavengerDamageAttack";
                EnemySpells[21].EditorObjectName = "ScavengerFlash";
                EnemySpells[22].EditorObjectName = "ScavengerArrowRain";
                EnemySpells[23].EditorObjectName = "WildMageFire";
                EnemySpells[24].EditorObjectName = "WildMageFear";
                EnemySpells[25].EditorObjectName = "WildMageChaos";
                EnemySpells[26].EditorObjectName = "Protuberance";
                EnemySpells[27].EditorObjectName = "NodeProtection";
                EnemySpells[28].EditorObjectName = "NodeAttack";
                EnemySpells[29].EditorObjectName = "RandomDamage";
                EnemySpells[30].EditorObjectName = "RandomPoison";
                EnemySpells[31].EditorObjectName = "RandomInfection";
                EnemySpells[32].EditorObjectName = "RandomFear";
                EnemySpells[33].EditorObjectName = "WeeperFrostAttack";
                EnemySpells[34].EditorObjectName = "WeeperFatigueAttack";
                EnemySpells[35].EditorObjectName = "MushroomeaterL1Attack1";
                EnemySpells[36].EditorObjectName = "MushrromeaterL1Attack2";
                EnemySpells[37].EditorObjectName = "MushroomeaterL2Attack1";
                EnemySpells[38].EditorObjectName = "MushroomeaterL2Attack2";
                EnemySpells[39].EditorObjectName = "MushroomeaterLeaderAttack1";
                EnemySpells[40].EditorObjectName = "MushroomeaterLeaderAttack2";
                EnemySpells[41].EditorObjectName = "MushroomeaterLeaderAttack3";
                EnemySpells[42].EditorObjectName = "BlackpawL1Attack1";
                EnemySpells[43].EditorObjectName = "BlackpawL1Attack2";
                EnemySpells[44].EditorObjectName = "BlackpawL2Attack1";
                EnemySpells[45].EditorObjectName = "BlackpawL2Attack2";
                EnemySpells[46].EditorObjectName = "TreecrawlerAttack1";
                EnemySpells[47].EditorObjectName = "TreecrawlerAttack2";
                EnemySpells[48].EditorObjectName = "FlamingRoar";
                EnemySpells[49].EditorObjectName = "WrathySpittle";
                EnemySpells[50].EditorObjectName = "CausticRoar";
                EnemySpells[51].EditorObjectName = "CausticBurp";
                EnemySpells[52].EditorObjectName = "SpitterAttack";
                EnemySpells[53].EditorObjectName = "GuardianAttack1";
                EnemySpells[54].EditorObjectName = "GuardianAttack2";
                EnemySpells[55].EditorObjectName = "GuardianAttack3";
                EnemySpells[56].EditorObjectName = "ProtectorAttack1";
                EnemySpells[57].EditorObjectName = "ProtectorAttack2";
                EnemySpells[58].EditorObjectName = "QueenPoisonAttack";
                EnemySpells[59].EditorObjectName = "QueenWebAttack";
                EnemySpells[60].EditorObjectName = "QueenAttack3";
                EnemySpells[61].EditorObjectName = "QueenDamageAttack";
                EnemySpells[62].EditorObjectName = "WeaverlingAttack1";
                EnemySpells[63].EditorObjectName = "WeaverlingAttack2";
                EnemySpells[64].EditorObjectName = "WeaverlingAttack3";
                EnemySpells[65].EditorObjectName = "WeaverScoutAttack1";
                EnemySpells[66].EditorObjectName = "WeaverScoutAttack2";
                EnemySpells[67].EditorObjectName = "WeaverScoutAttack3";
                EnemySpells[68].EditorObjectName = "WeaverProtectorAttack1";
                EnemySpells[69].EditorObjectName = "WeaverProtectorAttack2";
                EnemySpells[70].EditorObjectName = "WeaverProtectorAttack3";
                EnemySpells[71].EditorObjectName = "Bite";
                EnemySpells[72].EditorObjectName = "PoisonousBite";
                EnemySpells[73].EditorObjectName = "SwordAttack";
                EnemySpells[74].EditorObjectName = "StrongSwordAttack";
                EnemySpells[75].EditorObjectName = "FireBomb";
                EnemySpells[76].EditorObjectName = "AxeAttack";
                EnemySpells[77].EditorObjectName = "WideAxeAttack";
                EnemySpells[78].EditorObjectName = "ShieldsUp";
                EnemySpells[79].EditorObjectName = "FrostBomb";
                EnemySpells[80].EditorObjectName = "LightOff";
                EnemySpells[81].EditorObjectName = "RustedSword";
                EnemySpells[82].EditorObjectName = "WaveOfFear";
                EnemySpells[83].EditorObjectName = "BreathOfFear";
                EnemySpells[84].EditorObjectName = "GripFromGrave";
                EnemySpells[85].EditorObjectName = "MentalDaze";
                EnemySpells[86].EditorObjectName = "GripFromGraveStrong";
                EnemySpells[87].EditorObjectName = "GripFromGraveMassive";
                // Numeric suffixes in names do not follow index order. Giggling2 sits at index 88
                // and Giggling at 92, and GigglerOffspringAttack1 at 91 comes before
                // GigglerAdultAttack1 at 95. Nothing here sorts by name.
                EnemySpells[88].EditorObjectName = "Giggling2";
                EnemySpells[89].EditorObjectName = "Shedding";
                EnemySpells[90].EditorObjectName = "GigglersRage";
                EnemySpells[91].EditorObjectName = "GigglerOffspringAttack1";
                EnemySpells[92].EditorObjectName = "Giggling";
                EnemySpells[93].EditorObjectName = "GigglerSplashAttack";
                EnemySpells[94].EditorObjectName = "ElderBigAttack";
                EnemySpells[95].EditorObjectName = "GigglerAdultAttack1";
                EnemySpells[96].EditorObjectName = "ChaosFlare";
                // EnviromentalEffects gets fourteen names, indices 0 through 13. Some strings echo
                // token names without being equal. BreathOfChaos here differs from
                // BreathOfChaosToken in GroupTokens[0], and EnchantedProtection from
                // EnchantedProtectionToken in RandomTokens[0], so an exact string match between
                // them fails.
                EnviromentalEffects[0].EditorObjectName = "Hail";
                EnviromentalEffects[1].EditorObjectName = "BurningGround";
                EnviromentalEffects[2].EditorObjectName = "SmellOfDeath";
                EnviromentalEffects[3].EditorObjectName = "Thunderstorm";
                EnviromentalEffects[4].EditorObjectName = "GreyFlame";
                EnviromentalEffects[5].EditorObjectName = "BreathOfChaos";
                EnviromentalEffects[6].EditorObjectName = "SurgeOfChaos";
                EnviromentalEffects[7].EditorObjectName = "ContagiousEnvironment";
                EnviromentalEffects[8].EditorObjectName = "PoisonousEnvironment";
                EnviromentalEffects[9].EditorObjectName = "FallingDebris";
                EnviromentalEffects[10].EditorObjectName = "CloudOfSmoke";
                EnviromentalEffects[11].EditorObjectName = "EnchantedProtection";
                EnviromentalEffects[12].EditorObjectName = "WebGround";
                EnviromentalEffects[13].EditorObjectName = "SummonWeaverlings";
                // EnvironmentConditions gets eight names, indices 0 through 7.
                EnvironmentConditions[0].EditorObjectName = "Ignition";
                EnvironmentConditions[1].EditorObjectName = "Debris";
                EnvironmentConditions[2].EditorObjectName = "DustyEnvironment";
                EnvironmentConditions[3].EditorObjectName = "EnclosedSpace";
                EnvironmentConditions[4].EditorObjectName = "Sickness";
                EnvironmentConditions[5].EditorObjectName = "Premonition";
                EnvironmentConditions[6].EditorObjectName = "Vapours";
                EnvironmentConditions[7].EditorObjectName = "WhiffsOfVenom";
                // EncounterEntities gets thirty-nine names, indices 0 through 38. Several match
                // Creatures names further down at shifted positions. WildMage is
                // EncounterEntities[4] but Creatures[5], and Weaverling is EncounterEntities[18]
                // but Creatures[16].
                EncounterEntities[0].EditorObjectName = "Anomaly";
                EncounterEntities[1].EditorObjectName = "InquisitorLiberator";
                EncounterEntities[2].EditorObjectName = "InquisitorGuide";
                EncounterEntities[3].EditorObjectName = "InquisitorEnlightener";
                EncounterEntities[4].EditorObjectName = "WildMage";
                EncounterEntities[5].EditorObjectName = "MagicNode";
                EncounterEntities[6].EditorObjectName = "WatchmanGuardian";
                EncounterEntities[7].EditorObjectName = "WatchmanProtector";
                EncounterEntities[8].EditorObjectName = "GigglerOffspring";
                EncounterEntities[9].EditorObjectName = "GigglerAdult";
                EncounterEntities[10].EditorObjectName = "GigglerElder";
                EncounterEntities[11].EditorObjectName = "SorrowShadows";
                EncounterEntities[12].EditorObjectName = "FearShadows";
                EncounterEntities[13].EditorObjectName = "RageShadows";
                EncounterEntities[14].EditorObjectName = "AcidSpitters";
                EncounterEntities[15].EditorObjectName = "FireSpitters";
                EncounterEntities[16].EditorObjectName = "ScavengerEasy";
                EncounterEntities[17].EditorObjectName = "ScavengerArcher";
                EncounterEntities[18].EditorObjectName = "Weaverling";
                EncounterEntities[19].EditorObjectName = "WeaverScout";
                EncounterEntities[20].EditorObjectName = "WeaverProtector";
                EncounterEntities[21].EditorObjectName = "WeaverQueen";
                EncounterEntities[22].EditorObjectName = "Splitjaw";
                EncounterEntities[23].EditorObjectName = "Blackpaw";
                EncounterEntities[24].EditorObjectName = "Leafclaw";
                EncounterEntities[25].EditorObjectName = "Spreader";
                EncounterEntities[26].EditorObjectName = "Hivemind_Entity";
                EncounterEntities[27].EditorObjectName = "WildlingWarrior";
                EncounterEntities[28].EditorObjectName = "WildlingChief";
                EncounterEntities[29].EditorObjectName = "Weeper";
                EncounterEntities[30].EditorObjectName = "Treecrawler";
                EncounterEntities[31].EditorObjectName = "Drowner";
                EncounterEntities[32].EditorObjectName = "Oorl";
                EncounterEntities[33].EditorObjectName = "EarthLeech";
                EncounterEntities[34].EditorObjectName = "LakeSnarer";
                EncounterEntities[35].EditorObjectName = "Creeper";
                EncounterEntities[36].EditorObjectName = "SwampBeastJr";
                EncounterEntities[37].EditorObjectName = "SwampBeast";
                EncounterEntities[38].EditorObjectName = "SwampBeastRoot";
                // DeathTypes gets eight names, indices 0 through 7. Destroyed at index 0 also
                // names LocationGroups[4].
                DeathTypes[0].EditorObjectName = "Destroyed";
                DeathTypes[1].EditorObjectName = "Burned";
                DeathTypes[2].EditorObjectName = "Unlocked";
                DeathTypes[3].EditorObjectName = "Activated";
                DeathTypes[4].EditorObjectName = "Restored";
                DeathTypes[5].EditorObjectName = "Ensorcelled";
                DeathTypes[6].EditorObjectName = "Charmed";
                DeathTypes[7].EditorObjectName = "Retreated";
                // LocationEntities gets twenty-six names, indices 0 through 25. Only some carry
                // the _LocationEntity suffix; the code writes each string exactly as given, so the
                // suffix cannot be relied on to tell these entries apart from LocationTypes names.
                LocationEntities[0].EditorObjectName = "OorlBog_LocationEntity";
                LocationEntities[1].EditorObjectName = "SwampMonolith_LocationEntity";
                LocationEntities[2].EditorObjectName = "SwampBeastEasy_LocationEntity";
                LocationEntities[3].EditorObjectName = "SwampBeast_LocationEntity";
                LocationEntities[4].EditorObjectName = "SwampCage_LocationEntity";
                LocationEntities[5].EditorObjectName = "BarrowsHard_LocationEntity";
                LocationEntities[6].EditorObjectName = "AbandonedPalaceHard_LocationEntity";
                LocationEntities[7].EditorObjectName = "GigglerHauntNormal";
                LocationEntities[8].EditorObjectName = "BlackpawBurrows_LocationEntity";
                LocationEntities[9].EditorObjectName = "LeafclawDen_LocationEntity";
                LocationEntities[10].EditorObjectName = "SpreaderOutpost_LocationEntity";
                LocationEntities[11].EditorObjectName = "LeafclawSiege_LocationEntity";
                LocationEntities[12].EditorObjectName = "Wildlings_LocationEntity";
                LocationEntities[13].EditorObjectName = "WeaverVillage";
                LocationEntities[14].EditorObjectName = "C2Barrows";
                LocationEntities[15].EditorObjectName = "C2BarrowsOff";
                LocationEntities[16].EditorObjectName = "AgitatedWeaverEncounter";
                LocationEntities[17].EditorObjectName = "ScavengerKidnappersEncounter";
                LocationEntities[18].EditorObjectName = "AliveCocoonEncounter";
                LocationEntities[19].EditorObjectName = "GigglerHauntEasy";
                LocationEntities[20].EditorObjectName = "BarrowsEasy";
                LocationEntities[21].EditorObjectName = "HauntedPalace";
                LocationEntities[22].EditorObjectName = "EnlightenerEncounter";
                LocationEntities[23].EditorObjectName = "ChestNormal";
                LocationEntities[24].EditorObjectName = "DeadBody";
                LocationEntities[25].EditorObjectName = "SimpleChest";
                // LocationTypes gets twenty-eight names, indices 0 through 27, so it must hold at
                // least 28 elements, more than the 24 implied by the ID write at the top. Shared
                // names sit at different positions across the two location collections.
                // HauntedPalace is LocationTypes[19] but LocationEntities[21], and DeadBody is
                // LocationTypes[20] but LocationEntities[24].
                LocationTypes[0].EditorObjectName = "OorlBog_EncounterLocation";
                LocationTypes[1].EditorObjectName = "Swamp_MonolithRoot_EncounterLocation";
                LocationTypes[2].EditorObjectName = "SwampBeast_EncounterLocation";
                LocationTypes[3].EditorObjectName = "SwampBeastEasy_EncounterLocation";
                LocationTypes[4].EditorObjectName = "Swamp_CaptiveMage_EncounterLocation";
                LocationTypes[5].EditorObjectName = "BarrowsHard_EncounterLocation";
                LocationTypes[6].EditorObjectName = "AbandonedPalaceHard_EncounterLocation";
                LocationTypes[7].EditorObjectName = "Weeper";
                LocationTypes[8].EditorObjectName = "Hivemind_StaticEnemy";
                LocationTypes[9].EditorObjectName = "BlackpawBurrows_EncounterLocation";
                LocationTypes[10].EditorObjectName = "SpreaderOutpost_EncounterLocation";
                LocationTypes[11].EditorObjectName = "LeafclawDen_EncounterLocation";
                LocationTypes[12].EditorObjectName = "LeafclawSiege_EncounterSpot";
                LocationTypes[13].EditorObjectName = "Wildlings_EncounterSpot";
                LocationTypes[14].EditorObjectName = "C2_Barrows";
                LocationTypes[15].EditorObjectName = "C2_BarrowsOff";
                LocationTypes[16].EditorObjectName = "C2_AgitatedWeaversSpot";
                LocationTypes[17].EditorObjectName = "C2_ScavengerKidnappersSpot";
                LocationTypes[18].EditorObjectName = "C2_Maze_AliveCocoon";
                LocationTypes[19].EditorObjectName = "HauntedPalace";
                LocationTypes[20].EditorObjectName = "DeadBody";
                LocationTypes[21].EditorObjectName = "MagicSource";
                LocationTypes[22].EditorObjectName = "EnlightenerEncounter";
                // This is the same element that received an ID in the first statement of the
                // method, so LocationTypes[23] ends up with both members set only if every write
                // in between succeeded.
                LocationTypes[23].EditorObjectName = "Deposit";
                LocationTypes[24].EditorObjectName = "SimpleChest";
                LocationTypes[25].EditorObjectName = "Chest";
                LocationTypes[26].EditorObjectName = "Anomaly";
                LocationTypes[27].EditorObjectName = "Treecrawler";
                // Dwellings gets twenty-one names, indices 0 through 20. GigglerHauntEasy,
                // GigglerHauntNormal and BarrowsEasy also name LocationEntities at indices 19, 7
                // and 20. Equal strings across these collections do not sit at equal indices.
                Dwellings[0].EditorObjectName = "GigglersSPC1";
                Dwellings[1].EditorObjectName = "ShadowsSPC1";
                Dwellings[2].EditorObjectName = "SpittersSPC1";
                Dwellings[3].EditorObjectName = "MixedSPC1";
                Dwellings[4].EditorObjectName = "GigglersSPC2";
                Dwellings[5].EditorObjectName = "SplitjawsSPC2";
                Dwellings[6].EditorObjectName = "WeaversSPC2Easy";
                Dwellings[7].EditorObjectName = "WeaversSPC2Normal";
                Dwellings[8].EditorObjectName = "MixedSPC2Wildlands";
                Dwellings[9].EditorObjectName = "MixedSPC2Forest";
                Dwellings[10].EditorObjectName = "GigglersSPC3";
                Dwellings[11].EditorObjectName = "ShadowsSPC3";
                Dwellings[12].EditorObjectName = "BlackpawsSPC3";
                Dwellings[13].EditorObjectName = "SpreadersSPC3";
                Dwellings[14].EditorObjectName = "MixedForestSPC3";
                Dwellings[15].EditorObjectName = "MixedElderwoodSPC3";
                Dwellings[16].EditorObjectName = "LeafclawsSPC3";
                Dwellings[17].EditorObjectName = "GigglerHauntEasy";
                Dwellings[18].EditorObjectName = "GigglerHauntNormal";
                Dwellings[19].EditorObjectName = "WeaverColony";
                Dwellings[20].EditorObjectName = "BarrowsEasy";
                // InterestPointTypes gets 108 names, indices 0 through 107, grouped by prefix in
                // descending order. C4 names run 0 to 5, C3 6 to 32, C2 33 to 53 and C1 54 to 82,
                // and names without a prefix fill 83 to 107.
                InterestPointTypes[0].EditorObjectName = "C4_Signpost_Swamp";
                InterestPointTypes[1].EditorObjectName = "C4_OorlCamp_Tree";
                InterestPointTypes[2].EditorObjectName = "C4_Signpost_OorlCamp";
                InterestPointTypes[3].EditorObjectName = "C4_SwampBeast_Skeletons";
                InterestPointTypes[4].EditorObjectName = "C4_Swamp_CaptiveMage";
                InterestPointTypes[5].EditorObjectName = "C4_Swamp_OorlPools";
                InterestPointTypes[6].EditorObjectName = "C3_AlchemistHut";
                InterestPointTypes[7].EditorObjectName = "C3_WildlingVillage_Leader";
                InterestPointTypes[8].EditorObjectName = "C3_ContestedArea_Wounded";
                InterestPointTypes[9].EditorObjectName = "C3_WildlingVillage_Leader_NoInteraction";
                InterestPointTypes[10].EditorObjectName = "C3_WildlingVillage_FamiliarFaces";
                InterestPointTypes[11].EditorObjectName = "C3_WildlingVillage_DistressedWildling";
                InterestPointTypes[12].EditorObjectName = "C3_Spreader_Hive";
                InterestPointTypes[13].EditorObjectName = "C3_Spreader_Hive_NoInteraction";
                InterestPointTypes[14].EditorObjectName = "C3_LeafclawDen_Child";
                InterestPointTypes[15].EditorObjectName = "C3_LeafclawDen_Cats";
                InterestPointTypes[16].EditorObjectName = "C3_SignpostWildlings";
                InterestPointTypes[17].EditorObjectName = "C3_SignpostInfection";
                InterestPointTypes[18].EditorObjectName = "C3_AlchemicSignpost";
                InterestPointTypes[19].EditorObjectName = "C3_BlackpawBurrows_SmallerBurrow";
                InterestPointTypes[20].EditorObjectName = "C3_BlackpawBurrows_Destroyed";
                InterestPointTypes[21].EditorObjectName = "C3_ContestedArea_BurningLogs";
                InterestPointTypes[22].EditorObjectName = "C3_ContestedArea_DeadWildlings";
                InterestPointTypes[23].EditorObjectName = "C3_ContestedArea_DeadSpreaders";
                InterestPointTypes[24].EditorObjectName = "C3_WildlingVillage_House";
                InterestPointTypes[25].EditorObjectName = "C3_WildlingVillage_Fence";
                InterestPointTypes[26].EditorObjectName = "C3_WildlingVillage_Tasljuk";
                InterestPointTypes[27].EditorObjectName = "C3_WildlingVillage_BlindBirds";
                InterestPointTypes[28].EditorObjectName = "C3_TasljukFarm_Hand";
                InterestPointTypes[29].EditorObjectName = "C3_LeafclawDen_Bones";
                InterestPointTypes[30].EditorObjectName = "C3_Signpost_DeadZone";
                InterestPointTypes[31].EditorObjectName = "C3_DeadZone_Fence";
                InterestPointTypes[32].EditorObjectName = "C3_DeadZone_DeadTrees";
                InterestPointTypes[33].EditorObjectName = "C2_ScavengerTrail_WoundedScavenger";
                InterestPointTypes[34].EditorObjectName = "C2_WeaverCamp_AgitatedWeaver";
                InterestPointTypes[35].EditorObjectName = "C2_Maze_Shrine";
                InterestPointTypes[36].EditorObjectName = "C2_AlchemistHut";
                InterestPointTypes[37].EditorObjectName = "C2_ScavengerCamp_Scavenger";
                InterestPointTypes[38].EditorObjectName = "C2_WeaverCamp_AgitatedWeaver_NoInteraction";
                InterestPointTypes[39].EditorObjectName = "C2_ScavengerCamp_Scavenger_NoInteraction";
                InterestPointTypes[40].EditorObjectName = "C2_AlchemicSignpost";
                InterestPointTypes[41].EditorObjectName = "C2_WeaverSignpost";
                InterestPointTypes[42].EditorObjectName = "C2_Maze_BroodmotherEntrance";
                InterestPointTypes[43].EditorObjectName = "C2_Maze_EmptyCocoon1";
                InterestPointTypes[44].EditorObjectName = "C2_Maze_EmptyCocoon3";
                InterestPointTypes[45].EditorObjectName = "C2_WeaverCamp_DeadWeaver1";
                InterestPointTypes[46].EditorObjectName = "C2_WeaverCamp_DeadWeaver2";
                InterestPointTypes[47].EditorObjectName = "C2_WeaverCamp_WebNet";
                InterestPointTypes[48].EditorObjectName = "C2_WeaverCamp_Structure";
                InterestPointTypes[49].EditorObjectName = "C2_ScavengerTrail_Torso";
                InterestPointTypes[50].EditorObjectName = "C2_ScavengerTrail_Limbs";
                InterestPointTypes[51].EditorObjectName = "C2_ScavengerTrail_Heads";
                InterestPointTypes[52].EditorObjectName = "C2_ScavengerCamp_Cages";
                InterestPointTypes[53].EditorObjectName = "C2_ScavengerCamp_Camp";
                InterestPointTypes[54].EditorObjectName = "C1_Demon_Scavenger";
                InterestPointTypes[55].EditorObjectName = "C1_Demon_Scavenger_Off";
                // The C1 block, indices 54 to 82, holds several pairs of names that differ only by
                // a _Disabled suffix. Examples are C1_Prison_Pillar at 63 and
                // C1_Prison_Pillar_Disabled at 64, and C1_Prison_Tower2 at 66 and its _Disabled
                // twin at 67. Each pair member is a separate entry with its own index.
                InterestPointTypes[56].EditorObjectName = "C1_Prison_Inquisitor";
                InterestPointTypes[57].EditorObjectName = "C1_BurnedVillage_Villager";
                InterestPointTypes[58].EditorObjectName = "C1_BurnedVillage_FeralMage";
                InterestPointTypes[59].EditorObjectName = "C1_Demon_ScavengerBack";
                InterestPointTypes[60].EditorObjectName = "C1_WildlandsSignpost";
                InterestPointTypes[61].EditorObjectName = "C1_Prison_Carriages2";
                InterestPointTypes[62].EditorObjectName = "C1_Prison_ChainedPrisoners2";
                InterestPointTypes[63].EditorObjectName = "C1_Prison_Pillar";
                InterestPointTypes[64].EditorObjectName = "C1_Prison_Pillar_Disabled";
                InterestPointTypes[65].EditorObjectName = "C1_Prison_Prisoners5";
                InterestPointTypes[66].EditorObjectName = "C1_Prison_Tower2";
                InterestPointTypes[67].EditorObjectName = "C1_Prison_Tower2_Disabled";
                InterestPointTypes[68].EditorObjectName = "C1_Prison_Remains4";
                InterestPointTypes[69].EditorObjectName = "C1_PrisonFence_Straight_Interactive";
                InterestPointTypes[70].EditorObjectName = "C1_PrisonFence_Straight_Disabled_Interactive";
                InterestPointTypes[71].EditorObjectName = "C1_Prison_ExploitedBarrows2";
                InterestPointTypes[72].EditorObjectName = "C1_Prison_ExploitedBarrows2_Disabled";
                InterestPointTypes[73].EditorObjectName = "C1_BurnedVillage_Object1_Interactive";
                InterestPointTypes[74].EditorObjectName = "C1_BurnedVillage_Object2_Interactive";
                InterestPointTypes[75].EditorObjectName = "C1_Demon_Camp2";
                InterestPointTypes[76].EditorObjectName = "C1_Demon_Camp2_Destroyed";
                InterestPointTypes[77].EditorObjectName = "C1_Demon_DeadScavenger";
                InterestPointTypes[78].EditorObjectName = "C1_Demon_MagicTrap1";
                InterestPointTypes[79].EditorObjectName = "C1_Chase_BrokenCage";
                InterestPointTypes[80].EditorObjectName = "C1_Bridge_Start_Interactive";
                InterestPointTypes[81].EditorObjectName = "C1_Bridge_Debris_Interactive";
                InterestPointTypes[82].EditorObjectName = "C1_CrucifiedLegioner";
                InterestPointTypes[83].EditorObjectName = "AlchemistHut_Completed";
                InterestPointTypes[84].EditorObjectName = "InterractiveCarriage";
                InterestPointTypes[85].EditorObjectName = "InteractiveTent";
                InterestPointTypes[86].EditorObjectName = "InteractiveTower1";
                InterestPointTypes[87].EditorObjectName = "InteractiveTower2";
                InterestPointTypes[88].EditorObjectName = "InteractiveCampItem2";
                InterestPointTypes[89].EditorObjectName = "InteractiveCampItem3";
                InterestPointTypes[90].EditorObjectName = "InteractiveHouse1";
                InterestPointTypes[91].EditorObjectName = "InteractiveCage";
                // Monolith and HotSpring each sit next to a second entry carrying a suffix, at 92
                // to 93 and 94 to 95. Both members of each pair are written, so the collection
                // must include both positions.
                InterestPointTypes[92].EditorObjectName = "Monolith";
                InterestPointTypes[93].EditorObjectName = "Monolith_Deactivated";
                InterestPointTypes[94].EditorObjectName = "HotSpring";
                InterestPointTypes[95].EditorObjectName = "HotSpring_Used";
                InterestPointTypes[96].EditorObjectName = "ExitCairn";
                // Indices 97 through 106 form a run whose names all begin with Destroyed, ending
                // just before SpireChest at 107, the highest InterestPointTypes index written.
                InterestPointTypes[97].EditorObjectName = "DestroyedAnomaly";
                InterestPointTypes[98].EditorObjectName = "DestroyedMagicSource";
                InterestPointTypes[99].EditorObjectName = "DestroyedBarrows";
                InterestPointTypes[100].EditorObjectName = "DestroyedHaunt";
                InterestPointTypes[101].EditorObjectName = "DestroyedPalace";
                InterestPointTypes[102].EditorObjectName = "DestroyedWeaverColony";
                InterestPointTypes[103].EditorObjectName = "DestroyedLeafclawDen";
                InterestPointTypes[104].EditorObjectName = "DestroyedMonolithRoot";
                InterestPointTypes[105].EditorObjectName = "DestroyedOorlBog";
                InterestPointTypes[106].EditorObjectName = "DestroyedSwampBeast";
                InterestPointTypes[107].EditorObjectName = "SpireChest";
                // DecorationLocations is the longest run, 131 names from index 0 to 130, so it
                // needs at least 131 elements. It uses the same descending prefix grouping as
                // InterestPointTypes: C4 0 to 15, C3 16 to 56, C2 57 to 73, C1 74 to 118, and
                // unprefixed names 119 to 130.
                DecorationLocations[0].EditorObjectName = "C4_OorlCamp_Decoration1";
                DecorationLocations[1].EditorObjectName = "C4_OorlCamp_Decoration2";
                DecorationLocations[2].EditorObjectName = "C4_OorlCamp_Decoration3";
                DecorationLocations[3].EditorObjectName = "C4_OorlCamp_Decoration4";
                DecorationLocations[4].EditorObjectName = "C4_OorlCamp_Decoration5";
                DecorationLocations[5].EditorObjectName = "C4_OorlCamp_Decoration6";
                DecorationLocations[6].EditorObjectName = "C4_SwampBeast_Decoration1";
                DecorationLocations[7].EditorObjectName = "C4_SwampBeast_Decoration2";
                DecorationLocations[8].EditorObjectName = "C4_SwampBeast_Decoration3";
                DecorationLocations[9].EditorObjectName = "C4_SwampBeast_Decoration4";
                DecorationLocations[10].EditorObjectName = "C4_SwampBeast_Decoration5";
                DecorationLocations[11].EditorObjectName = "C4_SwampBeast_Decoration6";
                DecorationLocations[12].EditorObjectName = "C4_MagicBarrier_Decoration1";
                DecorationLocations[13].EditorObjectName = "C4_MagicBarrier_Decoration2";
                DecorationLocations[14].EditorObjectName = "C4_MagicBarrier_Decoration3";
                DecorationLocations[15].EditorObjectName = "C4_MagicBarrier_Decoration4";
                DecorationLocations[16].EditorObjectName = "C3_BlackpawBurrows_Decoration1";
                DecorationLocations[17].EditorObjectName = "C3_BlackpawBurrows_Decoration3";
                DecorationLocations[18].EditorObjectName = "C3_BlackpawBurrows_Decoration4";
                DecorationLocations[19].EditorObjectName = "C3_BlackpawBurrows_Decoration5";
                DecorationLocations[20].EditorObjectName = "C3_ContestedArea_Decoration1";
                DecorationLocations[21].EditorObjectName = "C3_ContestedArea_Decoration2";
                DecorationLocations[22].EditorObjectName = "C3_ContestedArea_Decoration3";
                DecorationLocations[23].EditorObjectName = "C3_ContestedArea_Decoration4";
                DecorationLocations[24].EditorObjectName = "C3_ContestedArea_Decoration5";
                DecorationLocations[25].EditorObjectName = "C3_ContestedArea_Decoration6";
                DecorationLocations[26].EditorObjectName = "C3_SpreaderOutpost_Decoration1";
                DecorationLocations[27].EditorObjectName = "C3_SpreaderOutpost_Decoration2";
                DecorationLocations[28].EditorObjectName = "C3_SpreaderOutpost_Decoration3";
                DecorationLocations[29].EditorObjectName = "C3_SpreaderOutpost_Decoration4";
                DecorationLocations[30].EditorObjectName = "C3_Hive_Decoration1";
                DecorationLocations[31].EditorObjectName = "C3_Hive_Decoration2";
                DecorationLocations[32].EditorObjectName = "C3_Hive_Decoration3";
                DecorationLocations[33].EditorObjectName = "C3_Hive_Decoration4";
                DecorationLocations[34].EditorObjectName = "C3_Hive_Decoration5";
                DecorationLocations[35].EditorObjectName = "C3_WildlingVillage_Decoration2";
                DecorationLocations[36].EditorObjectName = "C3_WildlingVillage_Decoration3";
                DecorationLocations[37].EditorObjectName = "C3_WildlingVillage_Decoration4";
                DecorationLocations[38].EditorObjectName = "C3_WildlingVillage_Decoration5";
                DecorationLocations[39].EditorObjectName = "C3_WildlingVillage_Decoration7";
                DecorationLocations[40].EditorObjectName = "C3_WildlingVillage_Decoration8";
                DecorationLocations[41].EditorObjectName = "C3_TasljukFarm_Decoration2";
                DecorationLocations[42].EditorObjectName = "C3_TasljukFarm_Decoration3";
                DecorationLocations[43].EditorObjectName = "C3_TasljukFarm_Decoration4";
                DecorationLocations[44].EditorObjectName = "C3_TasljukFarm_Decoration5";
                DecorationLocations[45].EditorObjectName = "C3_TasljukFarm_Decoration6";
                DecorationLocations[46].EditorObjectName = "C3_TasljukFarm_Decoration7";
                DecorationLocations[47].EditorObjectName = "C3_LeafclawDen_Decoration1";
                DecorationLocations[48].EditorObjectName = "C3_LeafclawDen_Decoration2";
                DecorationLocations[49].EditorObjectName = "C3_WildlingVillage_Fence_Decoration1";
                DecorationLocations[50].EditorObjectName = "C3_WildlingVillage_Fence_Decoration2";
                DecorationLocations[51].EditorObjectName = "C3_WildlingVillage_Fence_Decoration3";
                DecorationLocations[52].EditorObjectName = "C3_WildlingVillage_Fence_Decoration4";
                DecorationLocations[53].EditorObjectName = "C3_DeadZone_Fence_Decoration1";
                DecorationLocations[54].EditorObjectName = "C3_DeadZone_Fence_Decoration2";
                DecorationLocations[55].EditorObjectName = "C3_DeadZone_Fence_Decoration3";
                DecorationLocations[56].EditorObjectName = "C3_DeadZone_Fence_Decoration4";
                // The C2 block opens with C2_Maze_EmptyCocoon2, whose neighbours
                // C2_Maze_EmptyCocoon1 and C2_Maze_EmptyCocoon3 were written to
                // InterestPointTypes[43] and InterestPointTypes[44]. Names with one stem are split
                // across two collections, so no single collection holds the full numbered set.
                DecorationLocations[57].EditorObjectName = "C2_Maze_EmptyCocoon2";
                DecorationLocations[58].EditorObjectName = "C2_WeaverCamp_Decoration1";
                DecorationLocations[59].EditorObjectName = "C2_WeaverCamp_Decoration2";
                DecorationLocations[60].EditorObjectName = "C2_WeaverCamp_Decoration3";
                DecorationLocations[61].EditorObjectName = "C2_WeaverCamp_Decoration4";
                DecorationLocations[62].EditorObjectName = "C2_WeaverCamp_Decoration5";
                DecorationLocations[63].EditorObjectName = "C2_ScavengerTrail_Decoration1";
                DecorationLocations[64].EditorObjectName = "C2_ScavengerTrail_Decoration2";
                DecorationLocations[65].EditorObjectName = "C2_AlchemistHut_Garden1";
                DecorationLocations[66].EditorObjectName = "C2_AlchemistHut_Garden2";
                DecorationLocations[67].EditorObjectName = "C2_AlchemistHut_WC";
                DecorationLocations[68].EditorObjectName = "C2_AlchemistHut_Well";
                DecorationLocations[69].EditorObjectName = "C2_AlchemistHut_Barn";
                DecorationLocations[70].EditorObjectName = "C2_ScavengerCamp_Decoration1";
                DecorationLocations[71].EditorObjectName = "C2_ScavengerCamp_Decoration2";
                DecorationLocations[72].EditorObjectName = "C2_Maze_WeaverQueenDen";
                DecorationLocations[73].EditorObjectName = "C2_WeaverCamp_DeadWeaver3";
                DecorationLocations[74].EditorObjectName = "C1_Bridge_Start";
                DecorationLocations[75].EditorObjectName = "C1_Bridge_Middle";
                DecorationLocations[76].EditorObjectName = "C1_Bridge_End";
                DecorationLocations[77].EditorObjectName = "C1_Bridge_Debris1";
                DecorationLocations[78].EditorObjectName = "C1_Bridge_Debris2";
                DecorationLocations[79].EditorObjectName = "C1_Bridge_Debris3";
                DecorationLocations[80].EditorObjectName = "C1_PrisonFence_Left";
                DecorationLocations[81].EditorObjectName = "C1_PrisonFence_LeftTower";
                DecorationLocations[82].EditorObjectName = "C1_PrisonFence_Right";
                DecorationLocations[83].EditorObjectName = "C1_PrisonFence_RightTower";
                DecorationLocations[84].EditorObjectName = "C1_PrisonFence_Straight";
                DecorationLocations[85].EditorObjectName = "C1_PrisonFence_Straight_Disabled";
                DecorationLocations[86].EditorObjectName = "C1_PrisonFence_StraightTowerLeft";
                DecorationLocations[87].EditorObjectName = "C1_PrisonFence_StraightTowerRight";
                DecorationLocations[88].EditorObjectName = "C1_PrisonFence_StraightTowerLeft_Disabled";
                DecorationLocations[89].EditorObjectName = "C1_PrisonFence_StraightTowerRight_Disabled";
                DecorationLocations[90].EditorObjectName = "C1_BurnedVillage_Object1";
                DecorationLocations[91].EditorObjectName = "C1_BurnedVillage_Object3";
                DecorationLocations[92].EditorObjectName = "C1_BurnedVillage_Object4";
                DecorationLocations[93].EditorObjectName = "C1_BurnedVillage_Object5";
                DecorationLocations[94].EditorObjectName = "C1_Prison_Carriages1";
                DecorationLocations[95].EditorObjectName = "C1_Prison_Carriages3";
                DecorationLocations[96].EditorObjectName = "C1_Prison_ChainedPrisoners1";
                DecorationLocations[97].EditorObjectName = "C1_Prison_ExploitedBarrows1";
                DecorationLocations[98].EditorObjectName = "C1_Prison_ExploitedBarrows1_Disabled";
                DecorationLocations[99].EditorObjectName = "C1_Prison_Prisoners1";
                DecorationLocations[100].EditorObjectName = "C1_Prison_Prisoners2";
                DecorationLocations[101].EditorObjectName = "C1_Prison_Prisoners3";
                DecorationLocations[102].EditorObjectName = "C1_Prison_Prisoners4";
                DecorationLocations[103].EditorObjectName = "C1_Prison_Remains1";
                DecorationLocations[104].EditorObjectName = "C1_Prison_Remains2";
                DecorationLocations[105].EditorObjectName = "C1_Prison_Remains3";
                DecorationLocations[106].EditorObjectName = "C1_Prison_Tower1";
                DecorationLocations[107].EditorObjectName = "C1_Demon_Camp1";
                DecorationLocations[108].EditorObjectName = "C1_Demon_Camp1_Destroyed";
                DecorationLocations[109].EditorObjectName = "C1_Demon_Camp3";
                DecorationLocations[110].EditorObjectName = "C1_Demon_Camp3_Destroyed";
                DecorationLocations[111].EditorObjectName = "C1_Demon_MagicTrap2";
                DecorationLocations[112].EditorObjectName = "C1_Prison_RocksPoles1";
                DecorationLocations[113].EditorObjectName = "C1_Prison_RocksPoles2";
                DecorationLocations[114].EditorObjectName = "C1_Prison_RocksPoles1_Disabled";
                DecorationLocations[115].EditorObjectName = "C1_Prison_RocksPoles2_Disabled";
                DecorationLocations[116].EditorObjectName = "C1_BurnedVillage_Splash";
                DecorationLocations[117].EditorObjectName = "C1_Prison_CrackedGround";
                DecorationLocations[118].EditorObjectName = "C1_Prison_CrackedGround_Disabled";
                // In the unprefixed tail, numbered names run backward against the index. CampItem3
                // is at 119 and CampItem1 at 121, CampTower4 at 122 down to CampTower1 at 125, and
                // Tent4 at 127 down to Tent1 at 130. Code that derives an index from a name suffix
                // would pick the wrong entry.
                DecorationLocations[119].EditorObjectName = "CampItem3";
                DecorationLocations[120].EditorObjectName = "CampItem2";
                DecorationLocations[121].EditorObjectName = "CampItem1";
                DecorationLocations[122].EditorObjectName = "CampTower4";
                DecorationLocations[123].EditorObjectName = "CampTower3";
                DecorationLocations[124].EditorObjectName = "CampTower2";
                DecorationLocations[125].EditorObjectName = "CampTower1";
                DecorationLocations[126].EditorObjectName = "Carriage1";
                DecorationLocations[127].EditorObjectName = "Tent4";
                DecorationLocations[128].EditorObjectName = "Tent3";
                DecorationLocations[129].EditorObjectName = "Tent2";
                DecorationLocations[130].EditorObjectName = "Tent1";
                // AdventureDistribution gets eight names, indices 0 through 7.
                AdventureDistribution[0].EditorObjectName = "AdventureC1Ruins";
                AdventureDistribution[1].EditorObjectName = "AdventureC1Wetlands";
                AdventureDistribution[2].EditorObjectName = "AdventureC2Weavers";
                AdventureDistribution[3].EditorObjectName = "AdventureC2North";
                AdventureDistribution[4].EditorObjectName = "AdventureC2South";
                AdventureDistribution[5].EditorObjectName = "AdventureC3North";
                AdventureDistribution[6].EditorObjectName = "AdventureC3Middle";
                AdventureDistribution[7].EditorObjectName = "AdventureC3South";
                // AdventureTypes gets thirteen names, indices 0 through 12. Names ending V1 and V2
                // sit on adjacent indices, for example NoReflectionLakeV1 at 0 and
                // NoReflectionLakeV2 at 1.
                AdventureTypes[0].EditorObjectName = "NoReflectionLakeV1";
                AdventureTypes[1].EditorObjectName = "NoReflectionLakeV2";
                AdventureTypes[2].EditorObjectName = "WoundedMan";
                AdventureTypes[3].EditorObjectName = "SkullsV1";
                AdventureTypes[4].EditorObjectName = "SkullsV2";
                AdventureTypes[5].EditorObjectName = "WeaversPrey";
                AdventureTypes[6].EditorObjectName = "TorturedMutant";
                AdventureTypes[7].EditorObjectName = "CuriousAnimalV1";
                AdventureTypes[8].EditorObjectName = "CuriousAnimalV2";
                AdventureTypes[9].EditorObjectName = "WildBerriesV1";
                AdventureTypes[10].EditorObjectName = "WildBerriesV2";
                AdventureTypes[11].EditorObjectName = "StrangeVoicesV1";
                AdventureTypes[12].EditorObjectName = "StrangeVoicesV2";
                // LocationGroups gets nine names, indices 0 through 8. Destroyed at index 4
                // repeats the name of DeathTypes[0].
                LocationGroups[0].EditorObjectName = "Dwelling";
                LocationGroups[1].EditorObjectName = "Type";
                LocationGroups[2].EditorObjectName = "Spire";
                LocationGroups[3].EditorObjectName = "Static";
                LocationGroups[4].EditorObjectName = "Destroyed";
                LocationGroups[5].EditorObjectName = "InterestPoint";
                LocationGroups[6].EditorObjectName = "Adventure";
                LocationGroups[7].EditorObjectName = "Story";
                LocationGroups[8].EditorObjectName = "Decoration";
                // Creatures gets nineteen names, indices 0 through 18, and most of them also
                // appear in EncounterEntities one or more places lower or higher.
                // InquisitorEnlightener is Creatures[2] but EncounterEntities[3]; ScavengerEasy is
                // Creatures[3] but EncounterEntities[16].
                Creatures[0].EditorObjectName = "InquisitorScout";
                Creatures[1].EditorObjectName = "InquisitorSoldier";
                Creatures[2].EditorObjectName = "InquisitorEnlightener";
                Creatures[3].EditorObjectName = "ScavengerEasy";
                Creatures[4].EditorObjectName = "ScavengerArcher";
                Creatures[5].EditorObjectName = "WildMage";
                Creatures[6].EditorObjectName = "WatchmanGuardian";
                Creatures[7].EditorObjectName = "WatchmanProtector";
                Creatures[8].EditorObjectName = "GigglerOffspring";
                Creatures[9].EditorObjectName = "GigglerAdult";
                Creatures[10].EditorObjectName = "GigglerElder";
                Creatures[11].EditorObjectName = "SorrowShadows";
                Creatures[12].EditorObjectName = "FearShadows";
                Creatures[13].EditorObjectName = "RageShadows";
                Creatures[14].EditorObjectName = "AcidSpitters";
                Creatures[15].EditorObjectName = "FireSpitters";
                Creatures[16].EditorObjectName = "Weaverling";
                Creatures[17].EditorObjectName = "WeaverScout";
                // This is the last statement inside the try. Reaching it means every earlier write
                // succeeded, so each listed index in every collection now holds the value given in
                // this method.
                Creatures[18].EditorObjectName = "WeaverProtector";
            }
            catch (System.Exception e)
            {
                // Catching System.Exception means any failing assignment, whether an index beyond
                // a collection's length or a null collection or element, ends up here. The
                // exception does not propagate, so the caller sees a normal return even though
                // later writes were skipped. Values assigned before the failure stay in place, and
                // the message and stack trace are folded into one string for Error.AddError.
                Error.AddError($"{e.Message} Source = {e.StackTrace}", "");
            }
        }
        #endregion
    }
}

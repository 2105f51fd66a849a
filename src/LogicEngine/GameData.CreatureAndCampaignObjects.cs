/*
 * Gives fixed names to entries of several shared GameData collections. Each static property here
 * reads the element at one hard-coded index when got, and writes that same element when set, so a
 * named property and plain indexing of the collection are two views of one slot. Nine nested
 * static classes each front one collection: creature types, spawn parties, spawn rule lists,
 * creature families, realms, campaign maps, lore entries, hex effect types and area types. None of
 * these classes holds state of its own; all of it stays in the GameData collections. Those
 * collections must be created and filled before any property is used, because every accessor
 * indexes them at call time.
 */
namespace LogicEngine
{
    public static partial class GameData
    {

        //CreatureTypes
        #region creatures
        public static partial class Creatures_Obj
        {
            /// <summary>
            /// Maps names onto GameData.Creatures slots 5 through 33, one property per slot with no
            /// gaps or repeats, which makes 29 properties. Nothing is cached, so a getter returns
            /// whatever sits in the slot at the moment of the call. If loading code replaces
            /// GameData.Creatures[9], GigglerAdult returns the new object at once. Assigning
            /// WildMage = t stores t in GameData.Creatures[5], and any code that indexes the
            /// collection directly then sees t too.
            /// </summary>
            public static CreatureType WildMage { get { return GameData.Creatures[5]; } set { GameData.Creatures[5] = value; } }
            /// <summary>
            /// In every property the getter and setter must use the same index. If they differed, a
            /// value written under one name would be read back from another slot, and the name
            /// would stop round-tripping.
            /// </summary>
            public static CreatureType WatchmanGuardian { get { return GameData.Creatures[6]; } set { GameData.Creatures[6] = value; } }
            public static CreatureType WatchmanProtector { get { return GameData.Creatures[7]; } set { GameData.Creatures[7] = value; } }

            /// <summary>
            /// These names are bound to positions, not to any identity stored in the objects. If a
            /// creature type is inserted into or removed from GameData.Creatures before slot 8,
            /// every index from here down must be renumbered by hand, or each name will silently
            /// return its neighbour.
            /// </summary>
            public static CreatureType GigglerOffspring { get { return GameData.Creatures[8]; } set { GameData.Creatures[8] = value; } }
            public static CreatureType GigglerAdult { get { return GameData.Creatures[9]; } set { GameData.Creatures[9] = value; } }
            public static CreatureType GigglerElder { get { return GameData.Creatures[10]; } set { GameData.Creatures[10] = value; } }

            /// <summary>
            /// Slots 11 to 13 follow on directly from 10. Together with the rest of the range, they
            /// require GameData.Creatures to hold at least 34 entries for every property in this
            /// class to have a slot behind it.
            /// </summary>
            public static CreatureType SorrowShadows { get { return GameData.Creatures[11]; } set { GameData.Creatures[11] = value; } }
            public static CreatureType FearShadows { get { return GameData.Creatures[12]; } set { GameData.Creatures[12] = value; } }
            public static CreatureType RageShadows { get { return GameData.Creatures[13]; } set { GameData.Creatures[13] = value; } }

            public static CreatureType AcidSpitters { get { return GameData.Creatures[14]; } set { GameData.Creatures[14] = value; } }
            public static CreatureType FireSpitters { get { return GameData.Creatures[15]; } set { GameData.Creatures[15] = value; } }

            /// <summary>
            /// Slots 16 to 19 are consecutive. Reading Weaverling, for example, yields
            /// GameData.Creatures[16], and WeaverQueen yields GameData.Creatures[19].
            /// </summary>
            public static CreatureType Weaverling { get { return GameData.Creatures[16]; } set { GameData.Creatures[16] = value; } }
            public static CreatureType WeaverScout { get { return GameData.Creatures[17]; } set { GameData.Creatures[17] = value; } }
            public static CreatureType WeaverProtector { get { return GameData.Creatures[18]; } set { GameData.Creatures[18] = value; } }
            /// <summary>
            /// The name WeaverQueen appears again in SpawnRuleLists_Obj as a SpawnRuleList at
            /// SpawnRuleLists[28]. The two properties are unrelated, and callers choose between
            /// them only through the enclosing class name.
            /// </summary>
            public static CreatureType WeaverQueen { get { return GameData.Creatures[19]; } set { GameData.Creatures[19] = value; } }

            /// <summary>
            /// The space after "GameData." in this setter and the ones below is ignored by the
            /// compiler. These setters write to GameData.Creatures exactly as the ones above do.
            /// </summary>
            public static CreatureType Splitjaw { get { return GameData.Creatures[20]; } set { GameData. Creatures[20] = value; } }

            public static CreatureType WildlingChief { get { return GameData.Creatures[21]; } set { GameData. Creatures[21] = value; } }
            public static CreatureType WildlingWarrior { get { return GameData.Creatures[22]; } set { GameData. Creatures[22] = value; } }

            public static CreatureType Blackpaw { get { return GameData.Creatures[23]; } set { GameData. Creatures[23] = value; } }
            public static CreatureType Leafclaw { get { return GameData.Creatures[24]; } set { GameData. Creatures[24] = value; } }

            public static CreatureType Spreader { get { return GameData.Creatures[25]; } set { GameData. Creatures[25] = value; } }
            public static CreatureType Drowner { get { return GameData.Creatures[26]; } set { GameData. Creatures[26] = value; } }

            public static CreatureType Oorl { get { return GameData.Creatures[27]; } set { GameData. Creatures[27] = value; } }
            /// <summary>
            /// Indexes 28 to 33 close the range. SwampBeast at slot 33 is the highest index any
            /// property in this class touches.
            /// </summary>
            public static CreatureType EarthLeech { get { return GameData.Creatures[28]; } set { GameData.Creatures[28] = value; } }
            public static CreatureType SwampBeastJr { get { return GameData.Creatures[29]; } set { GameData.Creatures[29] = value; } }
            public static CreatureType LakeSnarer { get { return GameData.Creatures[30]; } set { GameData.Creatures[30] = value; } }
            public static CreatureType SwampBeastRoot { get { return GameData.Creatures[31]; } set { GameData.Creatures[31] = value; } }
            public static CreatureType Creeper { get { return GameData.Creatures[32]; } set { GameData.Creatures[32] = value; } }
            public static CreatureType SwampBeast { get { return GameData.Creatures[33]; } set { GameData.Creatures[33] = value; } }
        }
        #endregion
        //creature party settings
        #region CreatureSpawnPartyMassive
        public static class CreatureSpawnParties_Obj
        {
            /// <summary>
            /// Names the 28 entries of GameData.CreatureSpawnParties, indexes 0 through 27 in
            /// order. Each entry is typed ComplexSpawnRuleList, whereas SpawnRuleLists_Obj below
            /// uses SpawnRuleList. A setter replaces the whole entry at its slot. For example,
            /// assigning SwampEndC4 writes slot 27, the highest here, and
            /// GameData.CreatureSpawnParties[27] then returns what was assigned. The collection
            /// must hold at least 28 entries for all of these names to resolve.
            /// </summary>
            public static ComplexSpawnRuleList GigglersC1 { get { return GameData.CreatureSpawnParties[0]; } set { GameData.CreatureSpawnParties[0] = value; } }
            public static ComplexSpawnRuleList RuinsC1 { get { return GameData.CreatureSpawnParties[1]; } set { GameData.CreatureSpawnParties[1] = value; } }
            public static ComplexSpawnRuleList HauntsC1 { get { return GameData.CreatureSpawnParties[2]; } set { GameData.CreatureSpawnParties[2] = value; } }
            public static ComplexSpawnRuleList BarrowsC1 { get { return GameData.CreatureSpawnParties[3]; } set { GameData.CreatureSpawnParties[3] = value; } }
            public static ComplexSpawnRuleList ShadowsC1 { get { return GameData.CreatureSpawnParties[4]; } set { GameData.CreatureSpawnParties[4] = value; } }
            public static ComplexSpawnRuleList SpittersC1 { get { return GameData.CreatureSpawnParties[5]; } set { GameData.CreatureSpawnParties[5] = value; } }
            public static ComplexSpawnRuleList MixedC1 { get { return GameData.CreatureSpawnParties[6]; } set { GameData.CreatureSpawnParties[6] = value; } }
            /// <summary>
            /// Indexing continues without a break from MixedC1 at 6 to GigglersC2 at 7. Each
            /// property's position in this list is its slot number, counting from 0 at GigglersC1.
            /// </summary>
            public static ComplexSpawnRuleList GigglersC2 { get { return GameData.CreatureSpawnParties[7]; } set { GameData.CreatureSpawnParties[7] = value; } }
            public static ComplexSpawnRuleList SplitjawsC2 { get { return GameData.CreatureSpawnParties[8]; } set { GameData.CreatureSpawnParties[8] = value; } }
            public static ComplexSpawnRuleList WeaversC2E { get { return GameData.CreatureSpawnParties[9]; } set { GameData.CreatureSpawnParties[9] = value; } }
            public static ComplexSpawnRuleList WeaversC2H { get { return GameData.CreatureSpawnParties[10]; } set { GameData.CreatureSpawnParties[10] = value; } }
            public static ComplexSpawnRuleList MixedC2Wildlands { get { return GameData.CreatureSpawnParties[11]; } set { GameData.CreatureSpawnParties[11] = value; } }
            public static ComplexSpawnRuleList MixedC2Forest { get { return GameData.CreatureSpawnParties[12]; } set { GameData.CreatureSpawnParties[12] = value; } }
            public static ComplexSpawnRuleList WeaverProtectionC2 { get { return GameData.CreatureSpawnParties[13]; } set { GameData.CreatureSpawnParties[13] = value; } }
            public static ComplexSpawnRuleList MixedForestC3 { get { return GameData.CreatureSpawnParties[14]; } set { GameData.CreatureSpawnParties[14] = value; } }
            public static ComplexSpawnRuleList MixedElderwoodC3 { get { return GameData.CreatureSpawnParties[15]; } set { GameData.CreatureSpawnParties[15] = value; } }
            public static ComplexSpawnRuleList MixedSpreadersC3 { get { return GameData.CreatureSpawnParties[16]; } set { GameData.CreatureSpawnParties[16] = value; } }
            public static ComplexSpawnRuleList HauntsC3 { get { return GameData.CreatureSpawnParties[17]; } set { GameData.CreatureSpawnParties[17] = value; } }
            public static ComplexSpawnRuleList GigglersC3 { get { return GameData.CreatureSpawnParties[18]; } set { GameData.CreatureSpawnParties[18] = value; } }
            public static ComplexSpawnRuleList BlackpawsC3 { get { return GameData.CreatureSpawnParties[19]; } set { GameData.CreatureSpawnParties[19] = value; } }
            public static ComplexSpawnRuleList LeafclawsC3 { get { return GameData.CreatureSpawnParties[20]; } set { GameData.CreatureSpawnParties[20] = value; } }
            public static ComplexSpawnRuleList SpittersC3 { get { return GameData.CreatureSpawnParties[21]; } set { GameData.CreatureSpawnParties[21] = value; } }
            public static ComplexSpawnRuleList WildlingsC3 { get { return GameData.CreatureSpawnParties[22]; } set { GameData.CreatureSpawnParties[22] = value; } }
            /// <summary>
            /// The last five properties use slots 23 to 27. Any entry appended to
            /// GameData.CreatureSpawnParties after slot 27 has no name in this class and is
            /// reachable only by direct indexing.
            /// </summary>
            public static ComplexSpawnRuleList WildlandsC4 { get { return GameData.CreatureSpawnParties[23]; } set { GameData.CreatureSpawnParties[23] = value; } }
            public static ComplexSpawnRuleList SwampStartC4 { get { return GameData.CreatureSpawnParties[24]; } set { GameData.CreatureSpawnParties[24] = value; } }
            public static ComplexSpawnRuleList WetlandsC4 { get { return GameData.CreatureSpawnParties[25]; } set { GameData.CreatureSpawnParties[25] = value; } }
            public static ComplexSpawnRuleList SwampMiddleC4 { get { return GameData.CreatureSpawnParties[26]; } set { GameData.CreatureSpawnParties[26] = value; } }
            public static ComplexSpawnRuleList SwampEndC4 { get { return GameData.CreatureSpawnParties[27]; } set { GameData.CreatureSpawnParties[27] = value; } }


        }
        #endregion

        #region SpawnRuleListMassive


        /// <summary>
        /// Names GameData.SpawnRuleLists slots 0 through 62, one per line in ascending order, which
        /// makes 63 properties. Because the order is strictly sequential, a property's slot can be
        /// read off its position. MixedWildlandsL1, the eleventh property, reads slot 10. The
        /// collection must hold at least 63 entries for every name here to resolve. As elsewhere in
        /// this file, a setter replaces the slot's content for all readers at once.
        /// </summary>
        public static class SpawnRuleLists_Obj
        {
            public static SpawnRuleList InquisitionChase { get { return GameData.SpawnRuleLists[0]; } set { GameData.SpawnRuleLists[0] = value; } }
            public static SpawnRuleList GuardiansGuard { get { return GameData.SpawnRuleLists[1]; } set { GameData.SpawnRuleLists[1] = value; } }
            public static SpawnRuleList HauntingPalace { get { return GameData.SpawnRuleLists[2]; } set { GameData.SpawnRuleLists[2] = value; } }
            public static SpawnRuleList EnlightenerFight { get { return GameData.SpawnRuleLists[3]; } set { GameData.SpawnRuleLists[3] = value; } }
            public static SpawnRuleList GigglersL1S { get { return GameData.SpawnRuleLists[4]; } set { GameData.SpawnRuleLists[4] = value; } }
            public static SpawnRuleList ShadowsL1S { get { return GameData.SpawnRuleLists[5]; } set { GameData.SpawnRuleLists[5] = value; } }
            public static SpawnRuleList HauntsL1 { get { return GameData.SpawnRuleLists[6]; } set { GameData.SpawnRuleLists[6] = value; } }
            public static SpawnRuleList SpittersL1S { get { return GameData.SpawnRuleLists[7]; } set { GameData.SpawnRuleLists[7] = value; } }
            public static SpawnRuleList BarrowsL1 { get { return GameData.SpawnRuleLists[8]; } set { GameData.SpawnRuleLists[8] = value; } }
            public static SpawnRuleList RuinsL1 { get { return GameData.SpawnRuleLists[9]; } set { GameData.SpawnRuleLists[9] = value; } }
            public static SpawnRuleList MixedWildlandsL1 { get { return GameData.SpawnRuleLists[10]; } set { GameData.SpawnRuleLists[10] = value; } }
            public static SpawnRuleList MixedSpittersL1 { get { return GameData.SpawnRuleLists[11]; } set { GameData.SpawnRuleLists[11] = value; } }
            public static SpawnRuleList ScavengersL1M { get { return GameData.SpawnRuleLists[12]; } set { GameData.SpawnRuleLists[12] = value; } }
            /// <summary>
            /// Slot 13 follows ScavengersL1M at 12. Swapping two of these lines without swapping
            /// their indexes changes nothing at run time, because only the number inside each
            /// accessor decides which entry is used.
            /// </summary>
            public static SpawnRuleList WeaversAgitated { get { return GameData.SpawnRuleLists[13]; } set { GameData.SpawnRuleLists[13] = value; } }
            public static SpawnRuleList ShadowsBarrows { get { return GameData.SpawnRuleLists[14]; } set { GameData.SpawnRuleLists[14] = value; } }
            public static SpawnRuleList ScavengersKidnappers { get { return GameData.SpawnRuleLists[15]; } set { GameData.SpawnRuleLists[15] = value; } }
            public static SpawnRuleList GigglersL2S { get { return GameData.SpawnRuleLists[16]; } set { GameData.SpawnRuleLists[16] = value; } }
            public static SpawnRuleList GigglersL2M { get { return GameData.SpawnRuleLists[17]; } set { GameData.SpawnRuleLists[17] = value; } }
            public static SpawnRuleList SplitjawL1S { get { return GameData.SpawnRuleLists[18]; } set { GameData.SpawnRuleLists[18] = value; } }
            public static SpawnRuleList WeaversL1S { get { return GameData.SpawnRuleLists[19]; } set { GameData.SpawnRuleLists[19] = value; } }
            public static SpawnRuleList WeaversL2S { get { return GameData.SpawnRuleLists[20]; } set { GameData.SpawnRuleLists[20] = value; } }
            public static SpawnRuleList WeaversL2M { get { return GameData.SpawnRuleLists[21]; } set { GameData.SpawnRuleLists[21] = value; } }
            public static SpawnRuleList WeaversL3S { get { return GameData.SpawnRuleLists[22]; } set { GameData.SpawnRuleLists[22] = value; } }
            public static SpawnRuleList WeaverColonyL1 { get { return GameData.SpawnRuleLists[23]; } set { GameData.SpawnRuleLists[23] = value; } }
            public static SpawnRuleList WeaversL2B { get { return GameData.SpawnRuleLists[24]; } set { GameData.SpawnRuleLists[24] = value; } }
            public static SpawnRuleList ShadowsL2S { get { return GameData.SpawnRuleLists[25]; } set { GameData.SpawnRuleLists[25] = value; } }
            public static SpawnRuleList MixedWildlandsL2 { get { return GameData.SpawnRuleLists[26]; } set { GameData.SpawnRuleLists[26] = value; } }
            public static SpawnRuleList MixedForestL2 { get { return GameData.SpawnRuleLists[27]; } set { GameData.SpawnRuleLists[27] = value; } }
            /// <summary>
            /// Slot 28. This is the SpawnRuleList property named WeaverQueen, not the CreatureType
            /// property of the same name in Creatures_Obj, which reads GameData.Creatures[19]. A
            /// reference to WeaverQueen resolves to one or the other only through its qualifying
            /// class.
            /// </summary>
            public static SpawnRuleList WeaverQueen { get { return GameData.SpawnRuleLists[28]; } set { GameData.SpawnRuleLists[28] = value; } }
            public static SpawnRuleList BarrowsL3 { get { return GameData.SpawnRuleLists[29]; } set { GameData.SpawnRuleLists[29] = value; } }
            public static SpawnRuleList HauntsL3 { get { return GameData.SpawnRuleLists[30]; } set { GameData.SpawnRuleLists[30] = value; } }
            public static SpawnRuleList GigglersL2B { get { return GameData.SpawnRuleLists[31]; } set { GameData.SpawnRuleLists[31] = value; } }
            public static SpawnRuleList ShadowsL2M { get { return GameData.SpawnRuleLists[32]; } set { GameData.SpawnRuleLists[32] = value; } }
            public static SpawnRuleList BlackpawsL1S { get { return GameData.SpawnRuleLists[33]; } set { GameData.SpawnRuleLists[33] = value; } }
            public static SpawnRuleList MixedForestL3 { get { return GameData.SpawnRuleLists[34]; } set { GameData.SpawnRuleLists[34] = value; } }
            public static SpawnRuleList MixedElderwoodL1 { get { return GameData.SpawnRuleLists[35]; } set { GameData.SpawnRuleLists[35] = value; } }
            public static SpawnRuleList MixedSpreadersL1 { get { return GameData.SpawnRuleLists[36]; } set { GameData.SpawnRuleLists[36] = value; } }
            public static SpawnRuleList LeafclawsL1S { get { return GameData.SpawnRuleLists[37]; } set { GameData.SpawnRuleLists[37] = value; } }
            public static SpawnRuleList SpittersL1B { get { return GameData.SpawnRuleLists[38]; } set { GameData.SpawnRuleLists[38] = value; } }
            public static SpawnRuleList SpreadersL1S { get { return GameData.SpawnRuleLists[39]; } set { GameData.SpawnRuleLists[39] = value; } }
            public static SpawnRuleList SpreadersL1M { get { return GameData.SpawnRuleLists[40]; } set { GameData.SpawnRuleLists[40] = value; } }
            public static SpawnRuleList WildlingsL1 { get { return GameData.SpawnRuleLists[41]; } set { GameData.SpawnRuleLists[41] = value; } }
            public static SpawnRuleList LeafclawDenL1M { get { return GameData.SpawnRuleLists[42]; } set { GameData.SpawnRuleLists[42] = value; } }
            public static SpawnRuleList SpreaderOutpostL1M { get { return GameData.SpawnRuleLists[43]; } set { GameData.SpawnRuleLists[43] = value; } }
            public static SpawnRuleList BlackpawBurrows { get { return GameData.SpawnRuleLists[44]; } set { GameData.SpawnRuleLists[44] = value; } }
            /// <summary>
            /// Slots 45 to 47 are three consecutive entries. Assigning SwampMonolith writes
            /// GameData.SpawnRuleLists[45] and leaves slots 46 and 47 untouched.
            /// </summary>
            public static SpawnRuleList SwampMonolith { get { return GameData.SpawnRuleLists[45]; } set { GameData.SpawnRuleLists[45] = value; } }
            public static SpawnRuleList RuinMonolith { get { return GameData.SpawnRuleLists[46]; } set { GameData.SpawnRuleLists[46] = value; } }
            public static SpawnRuleList WetlandMonolith { get { return GameData.SpawnRuleLists[47]; } set { GameData.SpawnRuleLists[47] = value; } }
            public static SpawnRuleList SwampCaptiveMage { get { return GameData.SpawnRuleLists[48]; } set { GameData.SpawnRuleLists[48] = value; } }
            public static SpawnRuleList OorlPool { get { return GameData.SpawnRuleLists[49]; } set { GameData.SpawnRuleLists[49] = value; } }
            public static SpawnRuleList SwampBeastRoots { get { return GameData.SpawnRuleLists[50]; } set { GameData.SpawnRuleLists[50] = value; } }
            /// <summary>
            /// Slots 51 and 52 are ordinary entries of the same collection. Nothing in these
            /// accessors treats them differently from their neighbours.
            /// </summary>
            public static SpawnRuleList BarrowsHardProtection { get { return GameData.SpawnRuleLists[51]; } set { GameData.SpawnRuleLists[51] = value; } }
            public static SpawnRuleList AbandonedPalaceHardProtection { get { return GameData.SpawnRuleLists[52]; } set { GameData.SpawnRuleLists[52] = value; } }
            public static SpawnRuleList WildlandsL3M { get { return GameData.SpawnRuleLists[53]; } set { GameData.SpawnRuleLists[53] = value; } }
            public static SpawnRuleList ScavengersL2B { get { return GameData.SpawnRuleLists[54]; } set { GameData.SpawnRuleLists[54] = value; } }
            public static SpawnRuleList LeechesL1S { get { return GameData.SpawnRuleLists[55]; } set { GameData.SpawnRuleLists[55] = value; } }
            public static SpawnRuleList OorlsL1S { get { return GameData.SpawnRuleLists[56]; } set { GameData.SpawnRuleLists[56] = value; } }
            public static SpawnRuleList CreepersL1S { get { return GameData.SpawnRuleLists[57]; } set { GameData.SpawnRuleLists[57] = value; } }
            public static SpawnRuleList WetlandsL4M { get { return GameData.SpawnRuleLists[58]; } set { GameData.SpawnRuleLists[58] = value; } }
            public static SpawnRuleList DrownerL1S { get { return GameData.SpawnRuleLists[59]; } set { GameData.SpawnRuleLists[59] = value; } }
            public static SpawnRuleList MixedSwampL1M { get { return GameData.SpawnRuleLists[60]; } set { GameData.SpawnRuleLists[60] = value; } }
            public static SpawnRuleList DrownerL1M { get { return GameData.SpawnRuleLists[61]; } set { GameData.SpawnRuleLists[61] = value; } }
            /// <summary>
            /// Slot 62 is the last index this class uses. Entries beyond it in
            /// GameData.SpawnRuleLists have no named accessor here.
            /// </summary>
            public static SpawnRuleList MixedSwampL1B { get { return GameData.SpawnRuleLists[62]; } set { GameData.SpawnRuleLists[62] = value; } }

        }

        #endregion



        #region FamilyMassive
        /// <summary>
        /// Names GameData.CreatureFamilies slots 0 through 7, eight properties in ascending order.
        /// This numbering is separate from the creature type slots. GigglersFamily is slot 0 here,
        /// while the giggler creature types occupy slots 8 to 10 of GameData.Creatures, so a
        /// family's index cannot be derived from its members' indexes.
        /// </summary>
        public static class CreatureFamilies_Obj
        {
            public static CreatureFamily GigglersFamily { get { return GameData.CreatureFamilies[0]; } set { GameData.CreatureFamilies[0] = value; } }
            public static CreatureFamily ShadowsFamily { get { return GameData.CreatureFamilies[1]; } set { GameData.CreatureFamilies[1] = value; } }
            public static CreatureFamily SpittersFamily { get { return GameData.CreatureFamilies[2]; } set { GameData.CreatureFamilies[2] = value; } }
            public static CreatureFamily InquisitionFamily { get { return GameData.CreatureFamilies[3]; } set { GameData.CreatureFamilies[3] = value; } }
            public static CreatureFamily WeaversFamily { get { return GameData.CreatureFamilies[4]; } set { GameData.CreatureFamilies[4] = value; } }
            public static CreatureFamily WatchmenFamily { get { return GameData.CreatureFamilies[5]; } set { GameData.CreatureFamilies[5] = value; } }
            public static CreatureFamily ScavengersFamily { get { return GameData.CreatureFamilies[6]; } set { GameData.CreatureFamilies[6] = value; } }
            /// <summary>
            /// Slot 7, the highest index in this class. The collection must hold at least eight
            /// entries for every family name to resolve.
            /// </summary>
            public static CreatureFamily MushroomeatersFamily { get { return GameData.CreatureFamilies[7]; } set { GameData.CreatureFamilies[7] = value; } }
        }
        #endregion

        /// <summary>
        /// Names the first three slots of GameData.CreatureRealms: Living is 0, Dead is 1 and Chaos
        /// is 2. Setting one of them replaces the realm object stored at that slot for every reader
        /// of the collection.
        /// </summary>
        public static class CreatureRealms_Obj
        {
            public static CreatureRealm Living { get { return GameData.CreatureRealms[0]; } set { GameData.CreatureRealms[0] = value; } }
            public static CreatureRealm Dead { get { return GameData.CreatureRealms[1]; } set { GameData.CreatureRealms[1] = value; } }
            public static CreatureRealm Chaos { get { return GameData.CreatureRealms[2]; } set { GameData.CreatureRealms[2] = value; } }
        }


        #region CampaignMapsMassive

        /// <summary>
        /// Names GameData.CampaignMaps slots 0 through 5. Each chapter number is one more than its
        /// slot, so ChapterN reads index N minus 1. Chapter1 reads slot 0 and Chapter4 reads slot
        /// 3. The collection needs at least six entries for Chapter6 to resolve.
        /// </summary>
        public static class CampaignMaps_Obj
        {
            public static CampaignMap Chapter1 { get { return GameData.CampaignMaps[0]; } set { GameData.CampaignMaps[0] = value; } }
            public static CampaignMap Chapter2 { get { return GameData.CampaignMaps[1]; } set { GameData.CampaignMaps[1] = value; } }
            public static CampaignMap Chapter3 { get { return GameData.CampaignMaps[2]; } set { GameData.CampaignMaps[2] = value; } }
            /// <summary>
            /// Slot 3 holds the map named Chapter4. Code that indexes GameData.CampaignMaps by
            /// chapter number must subtract one to reach the same entry this property returns.
            /// </summary>
            public static CampaignMap Chapter4 { get { return GameData.CampaignMaps[3]; } set { GameData.CampaignMaps[3] = value; } }
            public static CampaignMap Chapter5 { get { return GameData.CampaignMaps[4]; } set { GameData.CampaignMaps[4] = value; } }
            public static CampaignMap Chapter6 { get { return GameData.CampaignMaps[5]; } set { GameData.CampaignMaps[5] = value; } }
        }


        #endregion

        #region CampaignLoreMassive

        /// <summary>
        /// Names GameData.CampaignLoreObjects slots 0 through 18, 19 properties in ascending order.
        /// The first nine slots, 0 to 8, run from ProtectorOfLostCity to Empire. Slots 9 to 18 run
        /// from BigRiver to Spire. Assigning a property replaces the lore object at that slot. For
        /// example, Oorls = x stores x at index 2, and GameData.CampaignLoreObjects[2] then returns
        /// x.
        /// </summary>
        public static class CampaignLoreObjects_Obj
        {
            public static CampaignLore ProtectorOfLostCity { get { return GameData.CampaignLoreObjects[0]; } set { GameData.CampaignLoreObjects[0] = value; } }
            public static CampaignLore Inquisition { get { return GameData.CampaignLoreObjects[1]; } set { GameData.CampaignLoreObjects[1] = value; } }
            /// <summary>
            /// This lore entry at slot 2 of GameData.CampaignLoreObjects is a different object from
            /// the creature type Oorl at GameData.Creatures[27]. No code here links the two.
            /// </summary>
            public static CampaignLore Oorls { get { return GameData.CampaignLoreObjects[2]; } set { GameData.CampaignLoreObjects[2] = value; } }
            public static CampaignLore Weavers { get { return GameData.CampaignLoreObjects[3]; } set { GameData.CampaignLoreObjects[3] = value; } }
            public static CampaignLore Ashlings { get { return GameData.CampaignLoreObjects[4]; } set { GameData.CampaignLoreObjects[4] = value; } }
            public static CampaignLore Mushroomeaters { get { return GameData.CampaignLoreObjects[5]; } set { GameData.CampaignLoreObjects[5] = value; } }
            public static CampaignLore Oremasters { get { return GameData.CampaignLoreObjects[6]; } set { GameData.CampaignLoreObjects[6] = value; } }
            public static CampaignLore Legion { get { return GameData.CampaignLoreObjects[7]; } set { GameData.CampaignLoreObjects[7] = value; } }
            public static CampaignLore Empire { get { return GameData.CampaignLoreObjects[8]; } set { GameData.CampaignLoreObjects[8] = value; } }
            /// <summary>
            /// Slot 9 begins a run of ten consecutive entries ending with Spire at slot 18.
            /// </summary>
            public static CampaignLore BigRiver { get { return GameData.CampaignLoreObjects[9]; } set { GameData.CampaignLoreObjects[9] = value; } }
            public static CampaignLore BlueMountains { get { return GameData.CampaignLoreObjects[10]; } set { GameData.CampaignLoreObjects[10] = value; } }
            public static CampaignLore WildLands { get { return GameData.CampaignLoreObjects[11]; } set { GameData.CampaignLoreObjects[11] = value; } }
            public static CampaignLore DismalMarshes { get { return GameData.CampaignLoreObjects[12]; } set { GameData.CampaignLoreObjects[12] = value; } }
            public static CampaignLore ForgottenCity { get { return GameData.CampaignLoreObjects[13]; } set { GameData.CampaignLoreObjects[13] = value; } }
            public static CampaignLore Elderwood { get { return GameData.CampaignLoreObjects[14]; } set { GameData.CampaignLoreObjects[14] = value; } }
            public static CampaignLore OpenPlains { get { return GameData.CampaignLoreObjects[15]; } set { GameData.CampaignLoreObjects[15] = value; } }
            public static CampaignLore DistortedLands { get { return GameData.CampaignLoreObjects[16]; } set { GameData.CampaignLoreObjects[16] = value; } }
            public static CampaignLore RustedForest { get { return GameData.CampaignLoreObjects[17]; } set { GameData.CampaignLoreObjects[17] = value; } }
            /// <summary>
            /// Slot 18 is the highest index in this class. GameData.CampaignLoreObjects must hold
            /// at least 19 entries for Spire to resolve.
            /// </summary>
            public static CampaignLore Spire { get { return GameData.CampaignLoreObjects[18]; } set { GameData.CampaignLoreObjects[18] = value; } }
        }





        #endregion
        //effect types
        #region HexEffectTypes

        public static class HexEffects_Obj
        {
            /// <summary>
            /// Names GameData.HexEffects slots 0 through 7, eight properties in ascending order.
            /// Like the other accessor classes, these properties do no validation of their own.
            /// Assigning null, for example, simply stores null in the slot, and later reads return
            /// it. ContagiousLocation is slot 0, and PlaceToUnwind, slot 7, is the highest index
            /// used.
            /// </summary>
            public static HexEffectType ContagiousLocation { get { return GameData.HexEffects[0]; } set { GameData.HexEffects[0] = value; } }
            public static HexEffectType PunishingTerrain { get { return GameData.HexEffects[1]; } set { GameData.HexEffects[1] = value; } }
            public static HexEffectType UnhealthyVapours { get { return GameData.HexEffects[2]; } set { GameData.HexEffects[2] = value; } }
            public static HexEffectType TerrifyingSurroundings { get { return GameData.HexEffects[3]; } set { GameData.HexEffects[3] = value; } }
            public static HexEffectType LowVisibility { get { return GameData.HexEffects[4]; } set { GameData.HexEffects[4] = value; } }
            /// <summary>
            /// Slots 5 and 6 are separate entries of the same collection. Replacing NoRealmOfLife
            /// writes only index 5.
            /// </summary>
            public static HexEffectType NoRealmOfLife { get { return GameData.HexEffects[5]; } set { GameData.HexEffects[5] = value; } }
            public static HexEffectType NoRealmOfDeath { get { return GameData.HexEffects[6]; } set { GameData.HexEffects[6] = value; } }
            public static HexEffectType PlaceToUnwind { get { return GameData.HexEffects[7]; } set { GameData.HexEffects[7] = value; } }

            
        }



        #endregion

        public static partial class Areas_Obj
        {
            /// <summary>
            /// Names GameData.Areas slots 0 through 6, seven properties in ascending order. Rain
            /// reads slot 0 and TreecrawlerRanged reads slot 6. The getter and setter of each
            /// property share one index, so assigning CreeperWhiffs stores the value at
            /// GameData.Areas[2], and reading CreeperWhiffs afterwards returns it. The collection
            /// must hold at least seven entries for every name here to resolve.
            /// </summary>
            public static AreaType Rain { get { return GameData.Areas[0]; } set { GameData.Areas[0] = value; } }
            public static AreaType Hurricane { get { return GameData.Areas[1]; } set { GameData.Areas[1] = value; } }
            public static AreaType CreeperWhiffs { get { return GameData.Areas[2]; } set { GameData.Areas[2] = value; } }
            public static AreaType WeaverTraps { get { return GameData.Areas[3]; } set { GameData.Areas[3] = value; } }
            public static AreaType DeathCloud { get { return GameData.Areas[4]; } set { GameData.Areas[4] = value; } }
            public static AreaType IronIvy { get { return GameData.Areas[5]; } set { GameData.Areas[5] = value; } }
            /// <summary>
            /// Slot 6, the last one this class uses. An entry added to GameData.Areas after it is
            /// reachable only by direct indexing until a property with the next index is added.
            /// </summary>
            public static AreaType TreecrawlerRanged { get { return GameData.Areas[6]; } set { GameData.Areas[6] = value; } }

        }
    }
}

/*
 * Maps thirty-nine names onto indices 0 through 38 of the shared GameData.EncounterEntities
 * collection, one static property per slot with none skipped or repeated. The class keeps no
 * fields. A get returns the element currently stored at its hard-coded index, and a set replaces
 * that element in place. Code using a property and code indexing the collection directly therefore
 * always see the same value. Each name's meaning rests entirely on the collection's order, and
 * every getter requires an entry at its index when it is called.
 */
namespace LogicEngine {
    public static partial class GameData
    {
        /// <summary>
        /// Declarations follow index order, so a property's position in this class matches its
        /// slot. A property for an entry appended after SwampBeastRoot would take index 39.
        /// </summary>
        public static class EncounterEntities_Obj {
            /// <summary>
            /// Slot 0. After Anomaly = x, GameData.EncounterEntities[0] returns x, because the
            /// setter writes the shared collection rather than a copy.
            /// </summary>
            public static EncounterEntityType Anomaly {
                get {
                    return GameData.EncounterEntities[0];
                }
                set {
                    // No check is made on the value before the slot is overwritten. A null or
                    // repeated entity is stored just as it is given.
                    GameData.EncounterEntities[0] = value;
                }
            }

            /// <summary>
            /// The three Inquisitor entries are contiguous at 1, 2 and 3. Inserting an element
            /// before index 1 in the collection would shift all three names onto different
            /// entities.
            /// </summary>
            public static EncounterEntityType InquisitorLiberator {
                get {
                    return GameData.EncounterEntities[1];
                }
                set {
                    GameData.EncounterEntities[1] = value;
                }
            }

            public static EncounterEntityType InquisitorGuide {
                get {
                    return GameData.EncounterEntities[2];
                }
                set {
                    GameData.EncounterEntities[2] = value;
                }
            }

            public static EncounterEntityType InquisitorEnlightener {
                get {
                    return GameData.EncounterEntities[3];
                }
                set {
                    GameData.EncounterEntities[3] = value;
                }
            }

            /// <summary>
            /// WildMage and MagicNode take 4 and 5, between the Inquisitor run and the Watchman
            /// pair at 6 and 7.
            /// </summary>
            public static EncounterEntityType WildMage {
                get {
                    return GameData.EncounterEntities[4];
                }
                set {
                    GameData.EncounterEntities[4] = value;
                }
            }

            public static EncounterEntityType MagicNode {
                get {
                    return GameData.EncounterEntities[5];
                }
                set {
                    GameData.EncounterEntities[5] = value;
                }
            }

            public static EncounterEntityType WatchmanGuardian {
                get {
                    return GameData.EncounterEntities[6];
                }
                set {
                    GameData.EncounterEntities[6] = value;
                }
            }

            public static EncounterEntityType WatchmanProtector {
                get {
                    return GameData.EncounterEntities[7];
                }
                set {
                    GameData.EncounterEntities[7] = value;
                }
            }

            /// <summary>
            /// The Giggler entries run 8 to 10 in the order Offspring, Adult, Elder. Each is its
            /// own slot, and no property here derives one from another.
            /// </summary>
            public static EncounterEntityType GigglerOffspring {
                get {
                    return GameData.EncounterEntities[8];
                }
                set {
                    GameData.EncounterEntities[8] = value;
                }
            }

            public static EncounterEntityType GigglerAdult {
                get {
                    return GameData.EncounterEntities[9];
                }
                set {
                    GameData.EncounterEntities[9] = value;
                }
            }

            public static EncounterEntityType GigglerElder {
                get {
                    return GameData.EncounterEntities[10];
                }
                set {
                    GameData.EncounterEntities[10] = value;
                }
            }

            /// <summary>
            /// The Shadows entries occupy 11, 12 and 13, one per prefix.
            /// </summary>
            public static EncounterEntityType SorrowShadows {
                get {
                    return GameData.EncounterEntities[11];
                }
                set {
                    GameData.EncounterEntities[11] = value;
                }
            }

            public static EncounterEntityType FearShadows {
                get {
                    return GameData.EncounterEntities[12];
                }
                set {
                    GameData.EncounterEntities[12] = value;
                }
            }

            public static EncounterEntityType RageShadows {
                get {
                    return GameData.EncounterEntities[13];
                }
                set {
                    GameData.EncounterEntities[13] = value;
                }
            }

            /// <summary>
            /// AcidSpitters and FireSpitters are adjacent at 14 and 15.
            /// </summary>
            public static EncounterEntityType AcidSpitters {
                get {
                    return GameData.EncounterEntities[14];
                }
                set {
                    GameData.EncounterEntities[14] = value;
                }
            }

            public static EncounterEntityType FireSpitters {
                get {
                    return GameData.EncounterEntities[15];
                }
                set {
                    GameData.EncounterEntities[15] = value;
                }
            }

            /// <summary>
            /// The two Scavenger entries sit at 16 and 17.
            /// </summary>
            public static EncounterEntityType ScavengerEasy {
                get {
                    return GameData.EncounterEntities[16];
                }
                set {
                    GameData.EncounterEntities[16] = value;
                }
            }

            public static EncounterEntityType ScavengerArcher {
                get {
                    return GameData.EncounterEntities[17];
                }
                set {
                    GameData.EncounterEntities[17] = value;
                }
            }

            /// <summary>
            /// The four Weaver-prefixed entities fill 18 through 21, from Weaverling up to
            /// WeaverQueen.
            /// </summary>
            public static EncounterEntityType Weaverling {
                get {
                    return GameData.EncounterEntities[18];
                }
                set {
                    GameData.EncounterEntities[18] = value;
                }
            }

            public static EncounterEntityType WeaverScout {
                get {
                    return GameData.EncounterEntities[19];
                }
                set {
                    GameData.EncounterEntities[19] = value;
                }
            }

            public static EncounterEntityType WeaverProtector {
                get {
                    return GameData.EncounterEntities[20];
                }
                set {
                    GameData.EncounterEntities[20] = value;
                }
            }

            public static EncounterEntityType WeaverQueen {
                get {
                    return GameData.EncounterEntities[21];
                }
                set {
                    GameData.EncounterEntities[21] = value;
                }
            }

            /// <summary>
            /// Splitjaw, Blackpaw, Leafclaw and Spreader each take a single slot, 22 to 25 in turn.
            /// </summary>
            public static EncounterEntityType Splitjaw {
                get {
                    return GameData.EncounterEntities[22];
                }
                set {
                    GameData.EncounterEntities[22] = value;
                }
            }

            public static EncounterEntityType Blackpaw {
                get {
                    return GameData.EncounterEntities[23];
                }
                set {
                    GameData.EncounterEntities[23] = value;
                }
            }

            public static EncounterEntityType Leafclaw {
                get {
                    return GameData.EncounterEntities[24];
                }
                set {
                    GameData.EncounterEntities[24] = value;
                }
            }

            public static EncounterEntityType Spreader {
                get {
                    return GameData.EncounterEntities[25];
                }
                set {
                    GameData.EncounterEntities[25] = value;
                }
            }

            /// <summary>
            /// The _Entity suffix makes no difference to lookup: this property reads index 26 like
            /// any other here.
            /// </summary>
            public static EncounterEntityType Hivemind_Entity {
                get {
                    return GameData.EncounterEntities[26];
                }
                set {
                    GameData.EncounterEntities[26] = value;
                }
            }

            /// <summary>
            /// WildlingWarrior and WildlingChief are adjacent at 27 and 28.
            /// </summary>
            public static EncounterEntityType WildlingWarrior {
                get {
                    return GameData.EncounterEntities[27];
                }
                set {
                    GameData.EncounterEntities[27] = value;
                }
            }

            public static EncounterEntityType WildlingChief {
                get {
                    return GameData.EncounterEntities[28];
                }
                set {
                    GameData.EncounterEntities[28] = value;
                }
            }

            /// <summary>
            /// Weeper through Creeper, at 29 to 35, are seven single-slot entries with no shared
            /// prefix.
            /// </summary>
            public static EncounterEntityType Weeper {
                get {
                    return GameData.EncounterEntities[29];
                }
                set {
                    GameData.EncounterEntities[29] = value;
                }
            }

            public static EncounterEntityType Treecrawler {
                get {
                    return GameData.EncounterEntities[30];
                }
                set {
                    GameData.EncounterEntities[30] = value;
                }
            }

            public static EncounterEntityType Drowner {
                get {
                    return GameData.EncounterEntities[31];
                }
                set {
                    GameData.EncounterEntities[31] = value;
                }
            }

            public static EncounterEntityType Oorl {
                get {
                    return GameData.EncounterEntities[32];
                }
                set {
                    GameData.EncounterEntities[32] = value;
                }
            }

            /// <summary>
            /// EarthLeech reads GameData.EncounterEntities, so it shares no storage with the
            /// EarthleechBite spell, which lives in GameData.EnemySpells.
            /// </summary>
            public static EncounterEntityType EarthLeech {
                get {
                    return GameData.EncounterEntities[33];
                }
                set {
                    GameData.EncounterEntities[33] = value;
                }
            }

            public static EncounterEntityType LakeSnarer {
                get {
                    return GameData.EncounterEntities[34];
                }
                set {
                    GameData.EncounterEntities[34] = value;
                }
            }

            public static EncounterEntityType Creeper {
                get {
                    return GameData.EncounterEntities[35];
                }
                set {
                    GameData.EncounterEntities[35] = value;
                }
            }

            /// <summary>
            /// The SwampBeast-prefixed entities close the list at 36, 37 and 38.
            /// </summary>
            public static EncounterEntityType SwampBeastJr {
                get {
                    return GameData.EncounterEntities[36];
                }
                set {
                    GameData.EncounterEntities[36] = value;
                }
            }

            public static EncounterEntityType SwampBeast {
                get {
                    return GameData.EncounterEntities[37];
                }
                set {
                    GameData.EncounterEntities[37] = value;
                }
            }

            /// <summary>
            /// Index 38 is the highest slot used. GameData.EncounterEntities must contain that
            /// position for every getter in this class to return an entry.
            /// </summary>
            public static EncounterEntityType SwampBeastRoot {
                get {
                    return GameData.EncounterEntities[38];
                }
                set {
                    // Overwrites the last slot used here. Code that later reads
                    // GameData.EncounterEntities[38] directly receives this same value.
                    GameData.EncounterEntities[38] = value;
                }
            }
        }
    }
}

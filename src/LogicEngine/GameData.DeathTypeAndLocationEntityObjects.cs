/*
 * Gives named static getters and setters over fixed slots of two shared GameData collections:
 * indices 0 to 7 of GameData.DeathTypes and 0 to 14 of GameData.LocationEntities. Neither nested
 * class stores anything of its own. Each get reads the element at a hard-coded index and each set
 * overwrites that element in place, so a property and a direct access such as
 * GameData.DeathTypes[3] always refer to the same entry. A name keeps its meaning only while the
 * collection keeps its order, and every accessor depends on the collection already holding an
 * entry at its index.
 */
namespace LogicEngine {
    public static partial class GameData
    {
        /// <summary>
        /// One property per slot of GameData.DeathTypes, 0 through 7, declared in index order with
        /// no gaps. The name carries no identity of its own: if the entries in the collection are
        /// moved, each property returns whatever now sits at its index.
        /// </summary>
        public static class DeathTypes_Obj {
            /// <summary>
            /// After Destroyed = x, reading Destroyed or GameData.DeathTypes[0] yields x, because
            /// both reach the same slot 0 rather than a private copy.
            /// </summary>
            public static DeathType Destroyed {
                get {
                    return GameData.DeathTypes[0];
                }
                set {
                    // The setter makes no check before replacing the stored value, so whatever is
                    // assigned becomes the entry for every later reader of index 0.
                    GameData.DeathTypes[0] = value;
                }
            }

            public static DeathType Burned {
                get {
                    return GameData.DeathTypes[1];
                }
                set {
                    GameData.DeathTypes[1] = value;
                }
            }

            public static DeathType Unlocked {
                get {
                    return GameData.DeathTypes[2];
                }
                set {
                    GameData.DeathTypes[2] = value;
                }
            }

            /// <summary>
            /// Index 3. Nothing is cached in this class, so a value assigned here is seen at once
            /// by any code that indexes GameData.DeathTypes directly.
            /// </summary>
            public static DeathType Activated {
                get {
                    return GameData.DeathTypes[3];
                }
                set {
                    GameData.DeathTypes[3] = value;
                }
            }

            public static DeathType Restored {
                get {
                    return GameData.DeathTypes[4];
                }
                set {
                    GameData.DeathTypes[4] = value;
                }
            }

            public static DeathType Ensorcelled {
                get {
                    return GameData.DeathTypes[5];
                }
                set {
                    GameData.DeathTypes[5] = value;
                }
            }

            /// <summary>
            /// Index 6. As with every setter in this class, the assigned value is stored without
            /// any check on it.
            /// </summary>
            public static DeathType Charmed {
                get {
                    return GameData.DeathTypes[6];
                }
                set {
                    GameData.DeathTypes[6] = value;
                }
            }

            /// <summary>
            /// Index 7 is the highest DeathTypes slot named here, so the collection must contain
            /// position 7 for every property in this class to find an entry.
            /// </summary>
            public static DeathType Retreated {
                get {
                    return GameData.DeathTypes[7];
                }
                set {
                    GameData.DeathTypes[7] = value;
                }
            }
        }

        public static partial class LocationEntities_Obj {
            /// <summary>
            /// Covers GameData.LocationEntities indices 0 through 14 in declaration order. The
            /// Swamp-prefixed entries sit together at 1 to 4, and index 14 is the highest one used.
            /// </summary>
            public static LocationEntityType OorlBog_LocationEntity {
                get {
                    return GameData.LocationEntities[0];
                }
                set {
                    GameData.LocationEntities[0] = value;
                }
            }

            public static LocationEntityType SwampMonolith_LocationEntity {
                get {
                    return GameData.LocationEntities[1];
                }
                set {
                    GameData.LocationEntities[1] = value;
                }
            }

            public static LocationEntityType SwampBeastEasy_LocationEntity {
                get {
                    return GameData.LocationEntities[2];
                }
                set {
                    GameData.LocationEntities[2] = value;
                }
            }

            /// <summary>
            /// SwampBeast_LocationEntity reads GameData.LocationEntities, so it is a separate entry
            /// from the SwampBeast property of EncounterEntities_Obj, which reads
            /// GameData.EncounterEntities.
            /// </summary>
            public static LocationEntityType SwampBeast_LocationEntity {
                get {
                    return GameData.LocationEntities[3];
                }
                set {
                    GameData.LocationEntities[3] = value;
                }
            }

            public static LocationEntityType SwampCage_LocationEntity {
                get {
                    return GameData.LocationEntities[4];
                }
                set {
                    GameData.LocationEntities[4] = value;
                }
            }

            public static LocationEntityType BarrowsHard_LocationEntity {
                get {
                    return GameData.LocationEntities[5];
                }
                set {
                    GameData.LocationEntities[5] = value;
                }
            }

            public static LocationEntityType AbandonedPalaceHard_LocationEntity {
                get {
                    return GameData.LocationEntities[6];
                }
                set {
                    GameData.LocationEntities[6] = value;
                }
            }

            /// <summary>
            /// Names without the _LocationEntity suffix, here and at 13 and 14, resolve exactly
            /// like the rest: only the index decides which entry is returned.
            /// </summary>
            public static LocationEntityType GigglerHauntNormal {
                get {
                    return GameData.LocationEntities[7];
                }
                set {
                    GameData.LocationEntities[7] = value;
                }
            }

            public static LocationEntityType BlackpawBurrows_LocationEntity {
                get {
                    return GameData.LocationEntities[8];
                }
                set {
                    GameData.LocationEntities[8] = value;
                }
            }

            public static LocationEntityType LeafclawDen_LocationEntity {
                get {
                    return GameData.LocationEntities[9];
                }
                set {
                    GameData.LocationEntities[9] = value;
                }
            }

            public static LocationEntityType SpreaderOutpost_LocationEntity {
                get {
                    return GameData.LocationEntities[10];
                }
                set {
                    GameData.LocationEntities[10] = value;
                }
            }

            public static LocationEntityType LeafclawSiege_LocationEntity {
                get {
                    return GameData.LocationEntities[11];
                }
                set {
                    GameData.LocationEntities[11] = value;
                }
            }

            public static LocationEntityType Wildlings_LocationEntity {
                get {
                    return GameData.LocationEntities[12];
                }
                set {
                    GameData.LocationEntities[12] = value;
                }
            }

            public static LocationEntityType WeaverVillage {
                get {
                    return GameData.LocationEntities[13];
                }
                set {
                    GameData.LocationEntities[13] = value;
                }
            }

            /// <summary>
            /// Index 14. Assigning here also replaces the entry seen by code that reads
            /// GameData.LocationEntities[14] directly.
            /// </summary>
            public static LocationEntityType C2Barrows {
                get {
                    return GameData.LocationEntities[14];
                }
                set {
                    GameData.LocationEntities[14] = value;
                }
            }
        }
    }
}

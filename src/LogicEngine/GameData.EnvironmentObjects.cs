/*
 * Exposes named static accessors over two shared GameData collections: fourteen properties for
 * indices 0 to 13 of GameData.EnviromentalEffects and eight for indices 0 to 7 of
 * GameData.EnvironmentConditions. Each getter returns the element at its fixed index and each
 * setter overwrites it. The accessor classes hold no state and make no checks, so properties and
 * direct indexing always agree. Reordering either collection silently changes which entry each
 * name returns, and each property needs its slot present when it is used.
 */
namespace LogicEngine {
    public static partial class GameData
    {
        /// <summary>
        /// Declaration order matches index order, with no gaps from Hail at 0 to SummonWeaverlings
        /// at 13.
        /// </summary>
        public static class EnviromentalEffects_Obj {
            /// <summary>
            /// After Hail = x, GameData.EnviromentalEffects[0] holds x for every reader, because
            /// the setter writes the shared collection itself.
            /// </summary>
            public static EnviromentalEffectType Hail {
                get {
                    return GameData.EnviromentalEffects[0];
                }
                set {
                    GameData.EnviromentalEffects[0] = value;
                }
            }

            public static EnviromentalEffectType BurningGround {
                get {
                    return GameData.EnviromentalEffects[1];
                }
                set {
                    GameData.EnviromentalEffects[1] = value;
                }
            }

            public static EnviromentalEffectType SmellOfDeath {
                get {
                    return GameData.EnviromentalEffects[2];
                }
                set {
                    GameData.EnviromentalEffects[2] = value;
                }
            }

            public static EnviromentalEffectType Thunderstorm {
                get {
                    return GameData.EnviromentalEffects[3];
                }
                set {
                    GameData.EnviromentalEffects[3] = value;
                }
            }

            public static EnviromentalEffectType GreyFlame {
                get {
                    return GameData.EnviromentalEffects[4];
                }
                set {
                    GameData.EnviromentalEffects[4] = value;
                }
            }

            /// <summary>
            /// BreathOfChaos and SurgeOfChaos are adjacent at 5 and 6.
            /// </summary>
            public static EnviromentalEffectType BreathOfChaos {
                get {
                    return GameData.EnviromentalEffects[5];
                }
                set {
                    GameData.EnviromentalEffects[5] = value;
                }
            }

            public static EnviromentalEffectType SurgeOfChaos {
                get {
                    return GameData.EnviromentalEffects[6];
                }
                set {
                    GameData.EnviromentalEffects[6] = value;
                }
            }

            /// <summary>
            /// ContagiousEnvironment at 7 and PoisonousEnvironment at 8 are separate slots.
            /// </summary>
            public static EnviromentalEffectType ContagiousEnvironment {
                get {
                    return GameData.EnviromentalEffects[7];
                }
                set {
                    GameData.EnviromentalEffects[7] = value;
                }
            }

            public static EnviromentalEffectType PoisonousEnvironment {
                get {
                    return GameData.EnviromentalEffects[8];
                }
                set {
                    GameData.EnviromentalEffects[8] = value;
                }
            }

            /// <summary>
            /// FallingDebris is effect index 9. It is unrelated by storage to the Debris condition,
            /// which is index 1 of GameData.EnvironmentConditions.
            /// </summary>
            public static EnviromentalEffectType FallingDebris {
                get {
                    return GameData.EnviromentalEffects[9];
                }
                set {
                    GameData.EnviromentalEffects[9] = value;
                }
            }

            public static EnviromentalEffectType CloudOfSmoke {
                get {
                    return GameData.EnviromentalEffects[10];
                }
                set {
                    GameData.EnviromentalEffects[10] = value;
                }
            }

            public static EnviromentalEffectType EnchantedProtection {
                get {
                    return GameData.EnviromentalEffects[11];
                }
                set {
                    GameData.EnviromentalEffects[11] = value;
                }
            }

            public static EnviromentalEffectType WebGround {
                get {
                    return GameData.EnviromentalEffects[12];
                }
                set {
                    GameData.EnviromentalEffects[12] = value;
                }
            }

            /// <summary>
            /// Index 13 is the highest effect slot used. This entry lives in
            /// GameData.EnviromentalEffects and shares nothing with the Weaverling entry of
            /// GameData.EncounterEntities.
            /// </summary>
            public static EnviromentalEffectType SummonWeaverlings {
                get {
                    return GameData.EnviromentalEffects[13];
                }
                set {
                    GameData.EnviromentalEffects[13] = value;
                }
            }
        }

        /// <summary>
        /// This class indexes a separate collection from the effects above. Index 0 here (Ignition)
        /// and index 0 there (Hail) are different entries, and neither class reads the other's
        /// storage.
        /// </summary>
        public static class EnvironmentConditions_Obj {
            public static EnviromentalConditionType Ignition {
                get {
                    return GameData.EnvironmentConditions[0];
                }
                set {
                    // No check is made before the slot is overwritten. The new value is what any
                    // later read of index 0 returns.
                    GameData.EnvironmentConditions[0] = value;
                }
            }

            public static EnviromentalConditionType Debris {
                get {
                    return GameData.EnvironmentConditions[1];
                }
                set {
                    GameData.EnvironmentConditions[1] = value;
                }
            }

            public static EnviromentalConditionType DustyEnvironment {
                get {
                    return GameData.EnvironmentConditions[2];
                }
                set {
                    GameData.EnvironmentConditions[2] = value;
                }
            }

            public static EnviromentalConditionType EnclosedSpace {
                get {
                    return GameData.EnvironmentConditions[3];
                }
                set {
                    GameData.EnvironmentConditions[3] = value;
                }
            }

            /// <summary>
            /// Sickness sits at 4, between EnclosedSpace at 3 and Premonition at 5.
            /// </summary>
            public static EnviromentalConditionType Sickness {
                get {
                    return GameData.EnvironmentConditions[4];
                }
                set {
                    GameData.EnvironmentConditions[4] = value;
                }
            }

            public static EnviromentalConditionType Premonition {
                get {
                    return GameData.EnvironmentConditions[5];
                }
                set {
                    GameData.EnvironmentConditions[5] = value;
                }
            }

            public static EnviromentalConditionType Vapours {
                get {
                    return GameData.EnvironmentConditions[6];
                }
                set {
                    GameData.EnvironmentConditions[6] = value;
                }
            }

            /// <summary>
            /// Index 7 is the highest condition slot used, so GameData.EnvironmentConditions must
            /// contain that position for every property in this class to work.
            /// </summary>
            public static EnviromentalConditionType WhiffsOfVenom {
                get {
                    return GameData.EnvironmentConditions[7];
                }
                set {
                    GameData.EnvironmentConditions[7] = value;
                }
            }
        }
    }
}

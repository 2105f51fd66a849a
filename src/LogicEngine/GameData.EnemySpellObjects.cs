/*
 * Names slots 2 through 96 of the shared GameData.EnemySpells collection: ninety-five static
 * SpellType properties, one per index, in ascending declaration order. None of the properties here
 * reads index 0 or 1. Nothing is stored locally. Each getter returns whatever the collection holds
 * at its hard-coded position, and each setter overwrites that position, so a property and a direct
 * GameData.EnemySpells[i] access are interchangeable. A name keeps its meaning only while the
 * collection keeps its order. Reading any property assumes the collection already has an entry at
 * that index.
 */
namespace LogicEngine {
    public static partial class GameData
    {
        public static partial class EnemySpells_Obj {
            /// <summary>
            /// The lowest index used here is 2. Removing an earlier element from the collection
            /// would move every name in this class onto a different spell.
            /// </summary>
            public static SpellType SwampBeastWhip {
                get {
                    return GameData.EnemySpells[2];
                }
                set {
                    // Writes into the shared collection with no check, so the new value is what
                    // every later reader of index 2 receives.
                    GameData.EnemySpells[2] = value;
                }
            }

            public static SpellType SwampBeastScare {
                get {
                    return GameData.EnemySpells[3];
                }
                set {
                    GameData.EnemySpells[3] = value;
                }
            }

            /// <summary>
            /// LakeForEveryone and LakeSnarerPoisonSting take 4 and 5.
            /// </summary>
            public static SpellType LakeForEveryone {
                get {
                    return GameData.EnemySpells[4];
                }
                set {
                    GameData.EnemySpells[4] = value;
                }
            }

            public static SpellType LakeSnarerPoisonSting {
                get {
                    return GameData.EnemySpells[5];
                }
                set {
                    GameData.EnemySpells[5] = value;
                }
            }

            /// <summary>
            /// This property reads GameData.EnemySpells, so it has no storage link to the
            /// EarthLeech entity accessor, which reads GameData.EncounterEntities.
            /// </summary>
            public static SpellType EarthleechBite {
                get {
                    return GameData.EnemySpells[6];
                }
                set {
                    GameData.EnemySpells[6] = value;
                }
            }

            /// <summary>
            /// The two Oorl-prefixed spells are adjacent at 7 and 8.
            /// </summary>
            public static SpellType OorlFoulBreath {
                get {
                    return GameData.EnemySpells[7];
                }
                set {
                    GameData.EnemySpells[7] = value;
                }
            }

            public static SpellType OorlHug {
                get {
                    return GameData.EnemySpells[8];
                }
                set {
                    GameData.EnemySpells[8] = value;
                }
            }

            /// <summary>
            /// The Drowner pair sits at 9 and 10.
            /// </summary>
            public static SpellType DrownerMassiveAttack {
                get {
                    return GameData.EnemySpells[9];
                }
                set {
                    GameData.EnemySpells[9] = value;
                }
            }

            public static SpellType DrownerStrongHit {
                get {
                    return GameData.EnemySpells[10];
                }
                set {
                    GameData.EnemySpells[10] = value;
                }
            }

            /// <summary>
            /// WildlingAttack and WildlingAcidBomb occupy 11 and 12, directly before the three
            /// Chief spells.
            /// </summary>
            public static SpellType WildlingAttack {
                get {
                    return GameData.EnemySpells[11];
                }
                set {
                    GameData.EnemySpells[11] = value;
                }
            }

            public static SpellType WildlingAcidBomb {
                get {
                    return GameData.EnemySpells[12];
                }
                set {
                    GameData.EnemySpells[12] = value;
                }
            }

            /// <summary>
            /// The Chief-prefixed spells fill 13 to 15: WideAttack, Fire, then Defence.
            /// </summary>
            public static SpellType ChiefWideAttack {
                get {
                    return GameData.EnemySpells[13];
                }
                set {
                    GameData.EnemySpells[13] = value;
                }
            }

            public static SpellType ChiefFire {
                get {
                    return GameData.EnemySpells[14];
                }
                set {
                    GameData.EnemySpells[14] = value;
                }
            }

            public static SpellType ChiefDefence {
                get {
                    return GameData.EnemySpells[15];
                }
                set {
                    GameData.EnemySpells[15] = value;
                }
            }

            /// <summary>
            /// The three Leafclaw-prefixed spells occupy 16 through 18 in a row.
            /// </summary>
            public static SpellType LeafclawTaunt {
                get {
                    return GameData.EnemySpells[16];
                }
                set {
                    GameData.EnemySpells[16] = value;
                }
            }

            public static SpellType LeafclawAttack {
                get {
                    return GameData.EnemySpells[17];
                }
                set {
                    GameData.EnemySpells[17] = value;
                }
            }

            public static SpellType LeafclawHypnosis {
                get {
                    return GameData.EnemySpells[18];
                }
                set {
                    GameData.EnemySpells[18] = value;
                }
            }

            /// <summary>
            /// The four Scavenger-prefixed spells run from 19 to 22 without a gap.
            /// </summary>
            public static SpellType ScavengerPoisonAttack {
                get {
                    return GameData.EnemySpells[19];
                }
                set {
                    GameData.EnemySpells[19] = value;
                }
            }

            public static SpellType ScavengerDamageAttack {
                get {
                    return GameData.EnemySpells[20];
                }
                set {
                    GameData.EnemySpells[20] = value;
                }
            }

            public static SpellType ScavengerFlash {
                get {
                    return GameData.EnemySpells[21];
                }
                set {
                    GameData.EnemySpells[21] = value;
                }
            }

            public static SpellType ScavengerArrowRain {
                get {
                    return GameData.EnemySpells[22];
                }
                set {
                    GameData.EnemySpells[22] = value;
                }
            }

            /// <summary>
            /// WildMage spells take 23, 24 and 25.
            /// </summary>
            public static SpellType WildMageFire {
                get {
                    return GameData.EnemySpells[23];
                }
                set {
                    GameData.EnemySpells[23] = value;
                }
            }

            public static SpellType WildMageFear {
                get {
                    return GameData.EnemySpells[24];
                }
                set {
                    GameData.EnemySpells[24] = value;
                }
            }

            public static SpellType WildMageChaos {
                get {
                    return GameData.EnemySpells[25];
                }
                set {
                    GameData.EnemySpells[25] = value;
                }
            }

            /// <summary>
            /// Protuberance stands alone at 26, just before the Node pair at 27 and 28.
            /// </summary>
            public static SpellType Protuberance {
                get {
                    return GameData.EnemySpells[26];
                }
                set {
                    GameData.EnemySpells[26] = value;
                }
            }

            public static SpellType NodeProtection {
                get {
                    return GameData.EnemySpells[27];
                }
                set {
                    GameData.EnemySpells[27] = value;
                }
            }

            public static SpellType NodeAttack {
                get {
                    return GameData.EnemySpells[28];
                }
                set {
                    GameData.EnemySpells[28] = value;
                }
            }

            /// <summary>
            /// The Random-prefixed spells are contiguous at 29 to 32: Damage, Poison, Infection,
            /// Fear.
            /// </summary>
            public static SpellType RandomDamage {
                get {
                    return GameData.EnemySpells[29];
                }
                set {
                    GameData.EnemySpells[29] = value;
                }
            }

            public static SpellType RandomPoison {
                get {
                    return GameData.EnemySpells[30];
                }
                set {
                    GameData.EnemySpells[30] = value;
                }
            }

            public static SpellType RandomInfection {
                get {
                    return GameData.EnemySpells[31];
                }
                set {
                    GameData.EnemySpells[31] = value;
                }
            }

            public static SpellType RandomFear {
                get {
                    return GameData.EnemySpells[32];
                }
                set {
                    GameData.EnemySpells[32] = value;
                }
            }

            /// <summary>
            /// The Weeper pair sits at 33 and 34.
            /// </summary>
            public static SpellType WeeperFrostAttack {
                get {
                    return GameData.EnemySpells[33];
                }
                set {
                    GameData.EnemySpells[33] = value;
                }
            }

            public static SpellType WeeperFatigueAttack {
                get {
                    return GameData.EnemySpells[34];
                }
                set {
                    GameData.EnemySpells[34] = value;
                }
            }

            /// <summary>
            /// The Mushroomeater-related spells fill seven contiguous slots: two at L1 (35, 36),
            /// two at L2 (37, 38) and three for the leader (39 to 41).
            /// </summary>
            public static SpellType MushroomeaterL1Attack1 {
                get {
                    return GameData.EnemySpells[35];
                }
                set {
                    GameData.EnemySpells[35] = value;
                }
            }

            /// <summary>
            /// Slot 36 is reached only through this exact spelling. No other property here maps to
            /// 36.
            /// </summary>
            public static SpellType MushrromeaterL1Attack2 {
                get {
                    return GameData.EnemySpells[36];
                }
                set {
                    GameData.EnemySpells[36] = value;
                }
            }

            public static SpellType MushroomeaterL2Attack1 {
                get {
                    return GameData.EnemySpells[37];
                }
                set {
                    GameData.EnemySpells[37] = value;
                }
            }

            public static SpellType MushroomeaterL2Attack2 {
                get {
                    return GameData.EnemySpells[38];
                }
                set {
                    GameData.EnemySpells[38] = value;
                }
            }

            /// <summary>
            /// The leader's three attacks occupy 39, 40 and 41. The number in each name is one less
            /// than its offset from 38, so Attack3 is 38 + 3 = 41.
            /// </summary>
            public static SpellType MushroomeaterLeaderAttack1 {
                get {
                    return GameData.EnemySpells[39];
                }
                set {
                    GameData.EnemySpells[39] = value;
                }
            }

            public static SpellType MushroomeaterLeaderAttack2 {
                get {
                    return GameData.EnemySpells[40];
                }
                set {
                    GameData.EnemySpells[40] = value;
                }
            }

            public static SpellType MushroomeaterLeaderAttack3 {
                get {
                    return GameData.EnemySpells[41];
                }
                set {
                    GameData.EnemySpells[41] = value;
                }
            }

            /// <summary>
            /// The Blackpaw spells span 42 to 45: L1 at 42 and 43, L2 at 44 and 45.
            /// </summary>
            public static SpellType BlackpawL1Attack1 {
                get {
                    return GameData.EnemySpells[42];
                }
                set {
                    GameData.EnemySpells[42] = value;
                }
            }

            public static SpellType BlackpawL1Attack2 {
                get {
                    return GameData.EnemySpells[43];
                }
                set {
                    GameData.EnemySpells[43] = value;
                }
            }

            public static SpellType BlackpawL2Attack1 {
                get {
                    return GameData.EnemySpells[44];
                }
                set {
                    GameData.EnemySpells[44] = value;
                }
            }

            public static SpellType BlackpawL2Attack2 {
                get {
                    return GameData.EnemySpells[45];
                }
                set {
                    GameData.EnemySpells[45] = value;
                }
            }

            /// <summary>
            /// The Treecrawler pair takes 46 and 47.
            /// </summary>
            public static SpellType TreecrawlerAttack1 {
                get {
                    return GameData.EnemySpells[46];
                }
                set {
                    GameData.EnemySpells[46] = value;
                }
            }

            public static SpellType TreecrawlerAttack2 {
                get {
                    return GameData.EnemySpells[47];
                }
                set {
                    GameData.EnemySpells[47] = value;
                }
            }

            /// <summary>
            /// FlamingRoar, WrathySpittle, CausticRoar and CausticBurp are single entries at 48 to
            /// 51.
            /// </summary>
            public static SpellType FlamingRoar {
                get {
                    return GameData.EnemySpells[48];
                }
                set {
                    GameData.EnemySpells[48] = value;
                }
            }

            public static SpellType WrathySpittle {
                get {
                    return GameData.EnemySpells[49];
                }
                set {
                    GameData.EnemySpells[49] = value;
                }
            }

            public static SpellType CausticRoar {
                get {
                    return GameData.EnemySpells[50];
                }
                set {
                    GameData.EnemySpells[50] = value;
                }
            }

            public static SpellType CausticBurp {
                get {
                    return GameData.EnemySpells[51];
                }
                set {
                    GameData.EnemySpells[51] = value;
                }
            }

            /// <summary>
            /// Only one property here carries the Spitter prefix, at index 52.
            /// </summary>
            public static SpellType SpitterAttack {
                get {
                    return GameData.EnemySpells[52];
                }
                set {
                    GameData.EnemySpells[52] = value;
                }
            }

            /// <summary>
            /// Guardian attacks follow 52 + N, so GuardianAttack1 is 53 and GuardianAttack3 is 55.
            /// </summary>
            public static SpellType GuardianAttack1 {
                get {
                    return GameData.EnemySpells[53];
                }
                set {
                    GameData.EnemySpells[53] = value;
                }
            }

            public static SpellType GuardianAttack2 {
                get {
                    return GameData.EnemySpells[54];
                }
                set {
                    GameData.EnemySpells[54] = value;
                }
            }

            public static SpellType GuardianAttack3 {
                get {
                    return GameData.EnemySpells[55];
                }
                set {
                    GameData.EnemySpells[55] = value;
                }
            }

            /// <summary>
            /// Protector attacks follow 55 + N: Attack1 is 56 and Attack2 is 57.
            /// </summary>
            public static SpellType ProtectorAttack1 {
                get {
                    return GameData.EnemySpells[56];
                }
                set {
                    GameData.EnemySpells[56] = value;
                }
            }

            public static SpellType ProtectorAttack2 {
                get {
                    return GameData.EnemySpells[57];
                }
                set {
                    GameData.EnemySpells[57] = value;
                }
            }

            /// <summary>
            /// The Queen-prefixed spells fill 58 through 61.
            /// </summary>
            public static SpellType QueenPoisonAttack {
                get {
                    return GameData.EnemySpells[58];
                }
                set {
                    GameData.EnemySpells[58] = value;
                }
            }

            public static SpellType QueenWebAttack {
                get {
                    return GameData.EnemySpells[59];
                }
                set {
                    GameData.EnemySpells[59] = value;
                }
            }

            /// <summary>
            /// QueenAttack3 sits at 60, between QueenWebAttack at 59 and QueenDamageAttack at 61,
            /// so its number does not give its position within the run.
            /// </summary>
            public static SpellType QueenAttack3 {
                get {
                    return GameData.EnemySpells[60];
                }
                set {
                    GameData.EnemySpells[60] = value;
                }
            }

            public static SpellType QueenDamageAttack {
                get {
                    return GameData.EnemySpells[61];
                }
                set {
                    GameData.EnemySpells[61] = value;
                }
            }

            /// <summary>
            /// The Weaver-prefixed attack sets fill nine contiguous slots, 62 to 70, three per
            /// kind. Weaverling AttackN is at 61 + N, so Attack1 is 62.
            /// </summary>
            public static SpellType WeaverlingAttack1 {
                get {
                    return GameData.EnemySpells[62];
                }
                set {
                    GameData.EnemySpells[62] = value;
                }
            }

            public static SpellType WeaverlingAttack2 {
                get {
                    return GameData.EnemySpells[63];
                }
                set {
                    GameData.EnemySpells[63] = value;
                }
            }

            public static SpellType WeaverlingAttack3 {
                get {
                    return GameData.EnemySpells[64];
                }
                set {
                    GameData.EnemySpells[64] = value;
                }
            }

            /// <summary>
            /// WeaverScout AttackN is at 64 + N; for example, WeaverScoutAttack2 gives 64 + 2 = 66.
            /// </summary>
            public static SpellType WeaverScoutAttack1 {
                get {
                    return GameData.EnemySpells[65];
                }
                set {
                    GameData.EnemySpells[65] = value;
                }
            }

            public static SpellType WeaverScoutAttack2 {
                get {
                    return GameData.EnemySpells[66];
                }
                set {
                    GameData.EnemySpells[66] = value;
                }
            }

            public static SpellType WeaverScoutAttack3 {
                get {
                    return GameData.EnemySpells[67];
                }
                set {
                    GameData.EnemySpells[67] = value;
                }
            }

            /// <summary>
            /// WeaverProtector AttackN is at 67 + N, so WeaverProtectorAttack3 is 70, the end of
            /// the nine-slot run.
            /// </summary>
            public static SpellType WeaverProtectorAttack1 {
                get {
                    return GameData.EnemySpells[68];
                }
                set {
                    GameData.EnemySpells[68] = value;
                }
            }

            public static SpellType WeaverProtectorAttack2 {
                get {
                    return GameData.EnemySpells[69];
                }
                set {
                    GameData.EnemySpells[69] = value;
                }
            }

            public static SpellType WeaverProtectorAttack3 {
                get {
                    return GameData.EnemySpells[70];
                }
                set {
                    GameData.EnemySpells[70] = value;
                }
            }

            /// <summary>
            /// From here the names mostly lack a creature prefix. Bite starts a run of plain single
            /// entries at 71.
            /// </summary>
            public static SpellType Bite {
                get {
                    return GameData.EnemySpells[71];
                }
                set {
                    GameData.EnemySpells[71] = value;
                }
            }

            public static SpellType PoisonousBite {
                get {
                    return GameData.EnemySpells[72];
                }
                set {
                    GameData.EnemySpells[72] = value;
                }
            }

            /// <summary>
            /// SwordAttack and StrongSwordAttack are adjacent at 73 and 74.
            /// </summary>
            public static SpellType SwordAttack {
                get {
                    return GameData.EnemySpells[73];
                }
                set {
                    GameData.EnemySpells[73] = value;
                }
            }

            public static SpellType StrongSwordAttack {
                get {
                    return GameData.EnemySpells[74];
                }
                set {
                    GameData.EnemySpells[74] = value;
                }
            }

            public static SpellType FireBomb {
                get {
                    return GameData.EnemySpells[75];
                }
                set {
                    GameData.EnemySpells[75] = value;
                }
            }

            /// <summary>
            /// AxeAttack at 76 and WideAxeAttack at 77 are adjacent, followed by ShieldsUp at 78.
            /// </summary>
            public static SpellType AxeAttack {
                get {
                    return GameData.EnemySpells[76];
                }
                set {
                    GameData.EnemySpells[76] = value;
                }
            }

            public static SpellType WideAxeAttack {
                get {
                    return GameData.EnemySpells[77];
                }
                set {
                    GameData.EnemySpells[77] = value;
                }
            }

            public static SpellType ShieldsUp {
                get {
                    return GameData.EnemySpells[78];
                }
                set {
                    GameData.EnemySpells[78] = value;
                }
            }

            /// <summary>
            /// FrostBomb at 79 and FireBomb at 75 are separate slots despite the similar names.
            /// </summary>
            public static SpellType FrostBomb {
                get {
                    return GameData.EnemySpells[79];
                }
                set {
                    GameData.EnemySpells[79] = value;
                }
            }

            public static SpellType LightOff {
                get {
                    return GameData.EnemySpells[80];
                }
                set {
                    GameData.EnemySpells[80] = value;
                }
            }

            public static SpellType RustedSword {
                get {
                    return GameData.EnemySpells[81];
                }
                set {
                    GameData.EnemySpells[81] = value;
                }
            }

            /// <summary>
            /// WaveOfFear and BreathOfFear take 82 and 83.
            /// </summary>
            public static SpellType WaveOfFear {
                get {
                    return GameData.EnemySpells[82];
                }
                set {
                    GameData.EnemySpells[82] = value;
                }
            }

            public static SpellType BreathOfFear {
                get {
                    return GameData.EnemySpells[83];
                }
                set {
                    GameData.EnemySpells[83] = value;
                }
            }

            /// <summary>
            /// GripFromGrave is at 84, but its Strong and Massive variants are at 86 and 87, with
            /// MentalDaze at 85 between them. Name similarity does not imply adjacent indices.
            /// </summary>
            public static SpellType GripFromGrave {
                get {
                    return GameData.EnemySpells[84];
                }
                set {
                    GameData.EnemySpells[84] = value;
                }
            }

            public static SpellType MentalDaze {
                get {
                    return GameData.EnemySpells[85];
                }
                set {
                    GameData.EnemySpells[85] = value;
                }
            }

            /// <summary>
            /// Index 86, one slot before GripFromGraveMassive.
            /// </summary>
            public static SpellType GripFromGraveStrong {
                get {
                    return GameData.EnemySpells[86];
                }
                set {
                    GameData.EnemySpells[86] = value;
                }
            }

            public static SpellType GripFromGraveMassive {
                get {
                    return GameData.EnemySpells[87];
                }
                set {
                    GameData.EnemySpells[87] = value;
                }
            }

            /// <summary>
            /// Giggling2 at 88 precedes Giggling at 92. The numeral in a name says nothing about
            /// its index here.
            /// </summary>
            public static SpellType Giggling2 {
                get {
                    return GameData.EnemySpells[88];
                }
                set {
                    GameData.EnemySpells[88] = value;
                }
            }

            public static SpellType Shedding {
                get {
                    return GameData.EnemySpells[89];
                }
                set {
                    GameData.EnemySpells[89] = value;
                }
            }

            /// <summary>
            /// GigglersRage is at 90, between Shedding at 89 and GigglerOffspringAttack1 at 91.
            /// </summary>
            public static SpellType GigglersRage {
                get {
                    return GameData.EnemySpells[90];
                }
                set {
                    GameData.EnemySpells[90] = value;
                }
            }

            public static SpellType GigglerOffspringAttack1 {
                get {
                    return GameData.EnemySpells[91];
                }
                set {
                    GameData.EnemySpells[91] = value;
                }
            }

            public static SpellType Giggling {
                get {
                    return GameData.EnemySpells[92];
                }
                set {
                    GameData.EnemySpells[92] = value;
                }
            }

            /// <summary>
            /// GigglerSplashAttack is at 93, directly after Giggling.
            /// </summary>
            public static SpellType GigglerSplashAttack {
                get {
                    return GameData.EnemySpells[93];
                }
                set {
                    GameData.EnemySpells[93] = value;
                }
            }

            /// <summary>
            /// ElderBigAttack at 94 and GigglerAdultAttack1 at 95 are adjacent, and
            /// GigglerOffspringAttack1 sits apart at 91.
            /// </summary>
            public static SpellType ElderBigAttack {
                get {
                    return GameData.EnemySpells[94];
                }
                set {
                    GameData.EnemySpells[94] = value;
                }
            }

            public static SpellType GigglerAdultAttack1 {
                get {
                    return GameData.EnemySpells[95];
                }
                set {
                    GameData.EnemySpells[95] = value;
                }
            }

            /// <summary>
            /// Index 96 is the highest one used. Every property in this class works only if
            /// GameData.EnemySpells has an element at position 96.
            /// </summary>
            public static SpellType ChaosFlare {
                get {
                    return GameData.EnemySpells[96];
                }
                set {
                    // Replaces the last slot used here, with no check on the value assigned.
                    GameData.EnemySpells[96] = value;
                }
            }
        }
    }
}

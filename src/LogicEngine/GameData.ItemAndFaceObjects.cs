/*
 * Gives fixed names to slots of GameData's shared lookup collections, so code can write
 * Items_Obj.RawMeat instead of Items[4]. Each nested static class covers one collection: loot
 * tables, item types, item groups, food types, unique characters, face subgroups and face parts.
 * Every property's getter and setter use the same constant index. A setter therefore replaces that
 * entry for anyone who later reads it, by index or by name. Nothing is stored here. The
 * collections must already hold enough entries before a property is used, and reordering a
 * collection silently changes what each name returns.
 */
using UnityEngine;


using System.Xml.Serialization;

using Sirenix.OdinInspector;


namespace LogicEngine
{
    public static partial class GameData
    {
        
        public static partial class LootTables_Obj
        {
            /// <summary>
            /// LootTables_Obj names slots 63 through 74 of LootTables, one name per index with no
            /// gaps. The mapping is purely positional. If a table were inserted ahead of slot 63,
            /// every name here would shift by one, with no error raised. For example,
            /// DeadBodyDestroyed would then return the table that AshesL2 used to return.
            /// </summary>
            public static LootTable AshesL2    { get { return LootTables[63]; } set { LootTables[63] = value; } }
            public static LootTable DeadBodyDestroyed    { get { return LootTables[64]; } set { LootTables[64] = value; } }
            /// <summary>
            /// DeadBodyAshes at 65 and AshesL2 at 63 are separate slots. Assigning one leaves the
            /// other untouched, because each setter writes only its own index.
            /// </summary>
            public static LootTable DeadBodyAshes    { get { return LootTables[65]; } set { LootTables[65] = value; } }
            public static LootTable AlchemistLoot1    { get { return LootTables[66]; } set { LootTables[66] = value; } }
            public static LootTable ChestOpened    { get { return LootTables[67]; } set { LootTables[67] = value; } }
            public static LootTable SimpleChestOpened    { get { return LootTables[68]; } set { LootTables[68] = value; } }
            /// <summary>
            /// Supplies1Loot, Supplies2Loot and Supplies3Loot take consecutive slots 69, 70 and 71.
            /// Code that walks LootTables by index meets them in that order.
            /// </summary>
            public static LootTable Supplies1Loot    { get { return LootTables[69]; } set { LootTables[69] = value; } }
            public static LootTable Supplies2Loot    { get { return LootTables[70]; } set { LootTables[70] = value; } }
            public static LootTable Supplies3Loot    { get { return LootTables[71]; } set { LootTables[71] = value; } }
            public static LootTable CorpseLoot    { get { return LootTables[72]; } set { LootTables[72] = value; } }
            /// <summary>
            /// StartInventory (73) and PartyStartInventory (74) are adjacent but independent.
            /// Writing StartInventory = t stores t in LootTables[73] only, and LootTables[74] keeps
            /// its old table.
            /// </summary>
            public static LootTable StartInventory    { get { return LootTables[73]; } set { LootTables[73] = value; } }
            /// <summary>
            /// Slot 74 is the highest index named in this class. LootTables must therefore hold at
            /// least 75 entries before every property here can be read or written.
            /// </summary>
            public static LootTable PartyStartInventory    { get { return LootTables[74]; } set { LootTables[74] = value; } }
        }

        /// <summary>
        /// Item types are reached here by name instead of by number. Each property maps to one
        /// fixed slot of Items, from 0 to 102, with no gaps and no slot named twice. The getter
        /// does no search by id or name, so a name returns whatever sits at its slot. Items needs
        /// at least 103 entries for all names to resolve.
        /// </summary>
        public static class Items_Obj
        {
            /// <summary>
            /// Example: reading Items_Obj.Slugs returns Items[0]. Assigning Items_Obj.Slugs = x
            /// writes x into Items[0], so afterwards both the name and a plain Items[0] read give
            /// x.
            /// </summary>
            public static clItemType Slugs    { get { return Items[0]; } set { Items[0] = value; } }
            public static clItemType LocustBuds    { get { return Items[1]; } set { Items[1] = value; } }
            public static clItemType GiftsOfNature    { get { return Items[2]; } set { Items[2] = value; } }
            public static clItemType AnimalCarcass    { get { return Items[3]; } set { Items[3] = value; } }
            /// <summary>
            /// RawMeat is slot 4, right after AnimalCarcass at 3. The order of these lines follows
            /// slot order in Items, so inserting an entry in the middle of Items would shift every
            /// later name onto a different item type.
            /// </summary>
            public static clItemType RawMeat    { get { return Items[4]; } set { Items[4] = value; } }
            public static clItemType MoonFruit    { get { return Items[5]; } set { Items[5] = value; } }
            public static clItemType Stormium    { get { return Items[6]; } set { Items[6] = value; } }
            public static clItemType DemonMushroom    { get { return Items[7]; } set { Items[7] = value; } }
            public static clItemType Cheerblossom    { get { return Items[8]; } set { Items[8] = value; } }
            public static clItemType Bloodfroth    { get { return Items[9]; } set { Items[9] = value; } }
            public static clItemType Eyeflower    { get { return Items[10]; } set { Items[10] = value; } }
            public static clItemType Blindblossom    { get { return Items[11]; } set { Items[11] = value; } }
            public static clItemType Kinstone    { get { return Items[12]; } set { Items[12] = value; } }
            public static clItemType Screamweed    { get { return Items[13]; } set { Items[13] = value; } }
            public static clItemType Mossium    { get { return Items[14]; } set { Items[14] = value; } }
            public static clItemType Stinkcap    { get { return Items[15]; } set { Items[15] = value; } }
            public static clItemType GigglerEgg    { get { return Items[16]; } set { Items[16] = value; } }
            public static clItemType AshesDead    { get { return Items[17]; } set { Items[17] = value; } }
            public static clItemType BagOfBones    { get { return Items[18]; } set { Items[18] = value; } }
            public static clItemType Sulfur    { get { return Items[19]; } set { Items[19] = value; } }
            public static clItemType TearsOfDarkness    { get { return Items[20]; } set { Items[20] = value; } }
            public static clItemType WeaverMandibles    { get { return Items[21]; } set { Items[21] = value; } }
            public static clItemType BlackpawEye    { get { return Items[22]; } set { Items[22] = value; } }
            public static clItemType LeafclawLure    { get { return Items[23]; } set { Items[23] = value; } }
            public static clItemType MushroomFerment    { get { return Items[24]; } set { Items[24] = value; } }
            public static clItemType OorlSlime    { get { return Items[25]; } set { Items[25] = value; } }
            public static clItemType CreeperAcid    { get { return Items[26]; } set { Items[26] = value; } }
            public static clItemType DrownerEyes    { get { return Items[27]; } set { Items[27] = value; } }
            public static clItemType LakeSnarerTentacle    { get { return Items[28]; } set { Items[28] = value; } }
            public static clItemType EarthleechSaliva    { get { return Items[29]; } set { Items[29] = value; } }
            public static clItemType CrystalsOfPurification    { get { return Items[30]; } set { Items[30] = value; } }
            public static clItemType TwilightSerum    { get { return Items[31]; } set { Items[31] = value; } }
            public static clItemType DeadManDream    { get { return Items[32]; } set { Items[32] = value; } }
            public static clItemType CanOfWorms    { get { return Items[33]; } set { Items[33] = value; } }
            public static clItemType BlackHoney    { get { return Items[34]; } set { Items[34] = value; } }
            public static clItemType Bloodboiler    { get { return Items[35]; } set { Items[35] = value; } }
            public static clItemType LastWish    { get { return Items[36]; } set { Items[36] = value; } }
            public static clItemType Butterflies    { get { return Items[37]; } set { Items[37] = value; } }
            public static clItemType Bloodplaster    { get { return Items[38]; } set { Items[38] = value; } }
            public static clItemType RefreshingBrew    { get { return Items[39]; } set { Items[39] = value; } }
            public static clItemType FoulDrops    { get { return Items[40]; } set { Items[40] = value; } }
            public static clItemType ThroatBurner    { get { return Items[41]; } set { Items[41] = value; } }
            public static clItemType RatInGut    { get { return Items[42]; } set { Items[42] = value; } }
            public static clItemType Bloodsponge    { get { return Items[43]; } set { Items[43] = value; } }
            /// <summary>
            /// Fear2, Infection2 and Chaos2 take slots 44, 45 and 46. The trailing digit is only
            /// part of each name and is not used as an index or offset anywhere in this class.
            /// </summary>
            public static clItemType Fear2    { get { return Items[44]; } set { Items[44] = value; } }
            public static clItemType Infection2    { get { return Items[45]; } set { Items[45] = value; } }
            public static clItemType Chaos2    { get { return Items[46]; } set { Items[46] = value; } }
            public static clItemType SoldiersVomit    { get { return Items[47]; } set { Items[47] = value; } }
            public static clItemType StoneSkin    { get { return Items[48]; } set { Items[48] = value; } }
            public static clItemType BlacksmithSecret    { get { return Items[49]; } set { Items[49] = value; } }
            public static clItemType SweetPurilence    { get { return Items[50]; } set { Items[50] = value; } }
            public static clItemType ScavengersBestFriend    { get { return Items[51]; } set { Items[51] = value; } }
            public static clItemType DivinersMixture    { get { return Items[52]; } set { Items[52] = value; } }
            public static clItemType Eyepopper    { get { return Items[53]; } set { Items[53] = value; } }
            public static clItemType DistilateOfClarity    { get { return Items[54]; } set { Items[54] = value; } }
            /// <summary>
            /// Slots 55 to 59 hold the five consecutive names ending in Protection2. As with every
            /// property here, each one reads and writes only its own slot.
            /// </summary>
            public static clItemType InfectionProtection2    { get { return Items[55]; } set { Items[55] = value; } }
            public static clItemType AcidProtection2    { get { return Items[56]; } set { Items[56] = value; } }
            public static clItemType DamageProtection2    { get { return Items[57]; } set { Items[57] = value; } }
            public static clItemType PoisonProtection2    { get { return Items[58]; } set { Items[58] = value; } }
            public static clItemType FearProtection2    { get { return Items[59]; } set { Items[59] = value; } }
            public static clItemType TrappedShadow    { get { return Items[60]; } set { Items[60] = value; } }
            public static clItemType CaptiveHead    { get { return Items[61]; } set { Items[61] = value; } }
            public static clItemType FetidHisser    { get { return Items[62]; } set { Items[62] = value; } }
            public static clItemType DarkIce    { get { return Items[63]; } set { Items[63] = value; } }
            public static clItemType OremastersFolly    { get { return Items[64]; } set { Items[64] = value; } }
            public static clItemType BreathOfTheVoid    { get { return Items[65]; } set { Items[65] = value; } }
            public static clItemType OorlsPleasure    { get { return Items[66]; } set { Items[66] = value; } }
            public static clItemType Shocker    { get { return Items[67]; } set { Items[67] = value; } }
            public static clItemType ScavengersCandle    { get { return Items[68]; } set { Items[68] = value; } }
            public static clItemType DispelPotion    { get { return Items[69]; } set { Items[69] = value; } }
            public static clItemType WeaversDream    { get { return Items[70]; } set { Items[70] = value; } }
            public static clItemType Painbringer    { get { return Items[71]; } set { Items[71] = value; } }
            public static clItemType AcidBomb2    { get { return Items[72]; } set { Items[72] = value; } }
            public static clItemType PoisonBomb2    { get { return Items[73]; } set { Items[73] = value; } }
            public static clItemType BoneJam    { get { return Items[74]; } set { Items[74] = value; } }
            public static clItemType DeckOfCards    { get { return Items[75]; } set { Items[75] = value; } }
            public static clItemType Glasses    { get { return Items[76]; } set { Items[76] = value; } }
            public static clItemType AlchemistPantaloons    { get { return Items[77]; } set { Items[77] = value; } }
            public static clItemType GigglerSkull    { get { return Items[78]; } set { Items[78] = value; } }
            public static clItemType MotherstoneAmulet    { get { return Items[79]; } set { Items[79] = value; } }
            public static clItemType AmuletOfReflection    { get { return Items[80]; } set { Items[80] = value; } }
            public static clItemType SoldiersAmulet    { get { return Items[81]; } set { Items[81] = value; } }
            public static clItemType BlackpawPaw    { get { return Items[82]; } set { Items[82] = value; } }
            public static clItemType GigglerStomachMask    { get { return Items[83]; } set { Items[83] = value; } }
            public static clItemType BlazingSoulRing    { get { return Items[84]; } set { Items[84] = value; } }
            public static clItemType ProtectiveBoots    { get { return Items[85]; } set { Items[85] = value; } }
            public static clItemType BookOfComplaints    { get { return Items[86]; } set { Items[86] = value; } }
            public static clItemType LedgerOfExpenses    { get { return Items[87]; } set { Items[87] = value; } }
            /// <summary>
            /// HeartwarmingStory1 to HeartwarmingStory3 map to slots 88, 89 and 90. Here the
            /// trailing digit rises with the index, but that match comes only from the order of
            /// these lines, not from any calculation.
            /// </summary>
            public static clItemType HeartwarmingStory1    { get { return Items[88]; } set { Items[88] = value; } }
            public static clItemType HeartwarmingStory2    { get { return Items[89]; } set { Items[89] = value; } }
            public static clItemType HeartwarmingStory3    { get { return Items[90]; } set { Items[90] = value; } }
            public static clItemType WeepersBlood    { get { return Items[91]; } set { Items[91] = value; } }
            public static clItemType Gems    { get { return Items[92]; } set { Items[92] = value; } }
            public static clItemType MazeBurner    { get { return Items[93]; } set { Items[93] = value; } }
            public static clItemType ArachnidOfResurrection    { get { return Items[94]; } set { Items[94] = value; } }
            public static clItemType CaptiveWindArtefact    { get { return Items[95]; } set { Items[95] = value; } }
            public static clItemType Pearl    { get { return Items[96]; } set { Items[96] = value; } }
            public static clItemType WeightlessStone    { get { return Items[97]; } set { Items[97] = value; } }
            public static clItemType Hunter    { get { return Items[98]; } set { Items[98] = value; } }
            public static clItemType Merchant    { get { return Items[99]; } set { Items[99] = value; } }
            public static clItemType Traveler    { get { return Items[100]; } set { Items[100] = value; } }
            public static clItemType Inquisitor_Liberator    { get { return Items[101]; } set { Items[101] = value; } }
            /// <summary>
            /// DestructionMage at 102 is the last named slot. If Items held only 102 entries, this
            /// property alone would fall outside the collection while every earlier name still
            /// resolved.
            /// </summary>
            public static clItemType DestructionMage    { get { return Items[102]; } set { Items[102] = value; } }
        }

        /// <summary>
        /// Item groups follow the same positional pattern over ItemGroups, slots 0 through 18, so
        /// that collection needs at least 19 entries.
        /// </summary>
        public static class ItemGroups_Obj
        {
            /// <summary>
            /// This Food property wraps ItemGroups[0] and is unrelated to the Food collection used
            /// by Food_Obj. Inside ItemGroups_Obj, the simple name Food resolves to this property
            /// first. Code added to this class that means the outer collection must qualify it as
            /// GameData.Food.
            /// </summary>
            public static clItemGroup Food    { get { return ItemGroups[0]; } set { ItemGroups[0] = value; } }
            public static clItemGroup Alchemy    { get { return ItemGroups[1]; } set { ItemGroups[1] = value; } }
            public static clItemGroup StatsImproving    { get { return ItemGroups[2]; } set { ItemGroups[2] = value; } }
            public static clItemGroup Curative    { get { return ItemGroups[3]; } set { ItemGroups[3] = value; } }
            public static clItemGroup EncounterUse    { get { return ItemGroups[4]; } set { ItemGroups[4] = value; } }
            public static clItemGroup Bomb    { get { return ItemGroups[5]; } set { ItemGroups[5] = value; } }
            public static clItemGroup Protective    { get { return ItemGroups[6]; } set { ItemGroups[6] = value; } }
            public static clItemGroup Attacking    { get { return ItemGroups[7]; } set { ItemGroups[7] = value; } }
            public static clItemGroup AlchemyResources    { get { return ItemGroups[8]; } set { ItemGroups[8] = value; } }
            public static clItemGroup FoodResources    { get { return ItemGroups[9]; } set { ItemGroups[9] = value; } }
            public static clItemGroup NaturalResources    { get { return ItemGroups[10]; } set { ItemGroups[10] = value; } }
            public static clItemGroup CreatureResources    { get { return ItemGroups[11]; } set { ItemGroups[11] = value; } }
            public static clItemGroup Books    { get { return ItemGroups[12]; } set { ItemGroups[12] = value; } }
            public static clItemGroup Fiction    { get { return ItemGroups[13]; } set { ItemGroups[13] = value; } }
            public static clItemGroup Equipment    { get { return ItemGroups[14]; } set { ItemGroups[14] = value; } }
            public static clItemGroup Clothing    { get { return ItemGroups[15]; } set { ItemGroups[15] = value; } }
            public static clItemGroup Amulets    { get { return ItemGroups[16]; } set { ItemGroups[16] = value; } }
            public static clItemGroup Quest    { get { return ItemGroups[17]; } set { ItemGroups[17] = value; } }
            /// <summary>
            /// Supporters at 18 is the highest ItemGroups index named here.
            /// </summary>
            public static clItemGroup Supporters    { get { return ItemGroups[18]; } set { ItemGroups[18] = value; } }
        }

        /// <summary>
        /// Food types are named over the Food collection, slots 0 through 15, so it must hold at
        /// least 16 entries.
        /// </summary>
        public static class Food_Obj
        {
            /// <summary>
            /// Example: Food_Obj.CharredBones reads Food[0], while BitesOfHappiness at the end
            /// reads Food[15].
            /// </summary>
            public static FoodType CharredBones    { get { return Food[0]; } set { Food[0] = value; } }
            public static FoodType PulledCartilage    { get { return Food[1]; } set { Food[1] = value; } }
            public static FoodType GrilledRibs    { get { return Food[2]; } set { Food[2] = value; } }
            public static FoodType MarrowSoup    { get { return Food[3]; } set { Food[3] = value; } }
            public static FoodType PressedCake    { get { return Food[4]; } set { Food[4] = value; } }
            public static FoodType MushroomStew    { get { return Food[5]; } set { Food[5] = value; } }
            public static FoodType BerrySkewers    { get { return Food[6]; } set { Food[6] = value; } }
            public static FoodType BakedBuds    { get { return Food[7]; } set { Food[7] = value; } }
            public static FoodType LocustBalls    { get { return Food[8]; } set { Food[8] = value; } }
            /// <summary>
            /// SlugJelly is Food slot 9, and Items_Obj.Slugs is Items slot 0; they are separate
            /// slots in different collections. Nothing here links an item type to a food type.
            /// </summary>
            public static FoodType SlugJelly    { get { return Food[9]; } set { Food[9] = value; } }
            public static FoodType Hardtack    { get { return Food[10]; } set { Food[10] = value; } }
            public static FoodType SoldiersRation    { get { return Food[11]; } set { Food[11] = value; } }
            public static FoodType TravellerRation    { get { return Food[12]; } set { Food[12] = value; } }
            public static FoodType MeatStew    { get { return Food[13]; } set { Food[13] = value; } }
            public static FoodType NibblesOfHappiness    { get { return Food[14]; } set { Food[14] = value; } }
            public static FoodType BitesOfHappiness    { get { return Food[15]; } set { Food[15] = value; } }
        }

        /// <summary>
        /// Three CharacterID entries are named here, slots 0 to 2 of UniqueCharacters. Setting one,
        /// for example Weeper = id, writes id into UniqueCharacters[1] and leaves the other two
        /// unchanged.
        /// </summary>
        public static class UniqueCharacters_Obj
        {
            public static CharacterID WildMage    { get { return UniqueCharacters[0]; } set { UniqueCharacters[0] = value; } }
            public static CharacterID Weeper    { get { return UniqueCharacters[1]; } set { UniqueCharacters[1] = value; } }
            public static CharacterID OorlLike    { get { return UniqueCharacters[2]; } set { UniqueCharacters[2] = value; } }
        }

        /// <summary>
        /// Face subgroups are named over FaceSubgroups, slots 0 through 26, so at least 27 entries
        /// are needed. Each name is a feature plus a variant, laid out in feature blocks: Face 0 to
        /// 2, Eyes 3 to 5, Nose 6 to 8, Mouth 9 to 11, Ears 12 and 13, Hair 14 to 17, FacialHair 18
        /// to 20, FaceDetails 21 to 23 and FaceAccessories 24 and 25.
        /// </summary>
        public static class FaceSubgroups_Obj
        {
            public static clFaceSubgroup Face_Small    { get { return FaceSubgroups[0]; } set { FaceSubgroups[0] = value; } }
            public static clFaceSubgroup Face_Medium    { get { return FaceSubgroups[1]; } set { FaceSubgroups[1] = value; } }
            public static clFaceSubgroup Face_Fat    { get { return FaceSubgroups[2]; } set { FaceSubgroups[2] = value; } }
            public static clFaceSubgroup Eyes_Neutral    { get { return FaceSubgroups[3]; } set { FaceSubgroups[3] = value; } }
            public static clFaceSubgroup Eyes_Expressive    { get { return FaceSubgroups[4]; } set { FaceSubgroups[4] = value; } }
            public static clFaceSubgroup Eyes_Unusual    { get { return FaceSubgroups[5]; } set { FaceSubgroups[5] = value; } }
            public static clFaceSubgroup Nose_Small    { get { return FaceSubgroups[6]; } set { FaceSubgroups[6] = value; } }
            public static clFaceSubgroup Nose_Medium    { get { return FaceSubgroups[7]; } set { FaceSubgroups[7] = value; } }
            public static clFaceSubgroup Nose_Large    { get { return FaceSubgroups[8]; } set { FaceSubgroups[8] = value; } }
            public static clFaceSubgroup Mouth_Neutral    { get { return FaceSubgroups[9]; } set { FaceSubgroups[9] = value; } }
            public static clFaceSubgroup Mouth_Expressive    { get { return FaceSubgroups[10]; } set { FaceSubgroups[10] = value; } }
            public static clFaceSubgroup Mouth_Unusual    { get { return FaceSubgroups[11]; } set { FaceSubgroups[11] = value; } }
            /// <summary>
            /// Ears has only two subgroups, 12 and 13, so block sizes vary and an index cannot be
            /// worked out from a feature's position. For example, Hair_Short is 14, not 15.
            /// </summary>
            public static clFaceSubgroup Ears_Regular    { get { return FaceSubgroups[12]; } set { FaceSubgroups[12] = value; } }
            public static clFaceSubgroup Ears_Unusual    { get { return FaceSubgroups[13]; } set { FaceSubgroups[13] = value; } }
            public static clFaceSubgroup Hair_Short    { get { return FaceSubgroups[14]; } set { FaceSubgroups[14] = value; } }
            public static clFaceSubgroup Hair_Medium    { get { return FaceSubgroups[15]; } set { FaceSubgroups[15] = value; } }
            public static clFaceSubgroup Hair_Long    { get { return FaceSubgroups[16]; } set { FaceSubgroups[16] = value; } }
            public static clFaceSubgroup Hair_Unusual    { get { return FaceSubgroups[17]; } set { FaceSubgroups[17] = value; } }
            public static clFaceSubgroup FacialHair_Mustache    { get { return FaceSubgroups[18]; } set { FaceSubgroups[18] = value; } }
            public static clFaceSubgroup FacialHair_Beard    { get { return FaceSubgroups[19]; } set { FaceSubgroups[19] = value; } }
            public static clFaceSubgroup FacialHair_Unusual    { get { return FaceSubgroups[20]; } set { FaceSubgroups[20] = value; } }
            public static clFaceSubgroup FaceDetails_Scars    { get { return FaceSubgroups[21]; } set { FaceSubgroups[21] = value; } }
            public static clFaceSubgroup FaceDetails_Marks    { get { return FaceSubgroups[22]; } set { FaceSubgroups[22] = value; } }
            public static clFaceSubgroup FaceDetails_Unusual    { get { return FaceSubgroups[23]; } set { FaceSubgroups[23] = value; } }
            public static clFaceSubgroup FaceAccessories_Eyewear    { get { return FaceSubgroups[24]; } set { FaceSubgroups[24] = value; } }
            public static clFaceSubgroup FaceAccessories_Jewelry    { get { return FaceSubgroups[25]; } set { FaceSubgroups[25] = value; } }
            /// <summary>
            /// Face_Unique shares the Face prefix with slots 0 to 2 but sits at 26, after every
            /// other block. Code that treats a feature as one contiguous index range would miss it.
            /// </summary>
            public static clFaceSubgroup Face_Unique    { get { return FaceSubgroups[26]; } set { FaceSubgroups[26] = value; } }
        }

        public static partial class FaceParts_Obj
        {
            /// <summary>
            /// Face parts are named over FaceParts, slots 0 through 20. The number in each name is
            /// not its index: Nose_17 is slot 0, Nose_01 is slot 1 and Nose_07 is slot 3. A part
            /// therefore cannot be found by turning its suffix into an index.
            /// </summary>
            public static clFacePart Nose_17    { get { return FaceParts[0]; } set { FaceParts[0] = value; } }
            public static clFacePart Nose_01    { get { return FaceParts[1]; } set { FaceParts[1] = value; } }
            public static clFacePart Nose_02    { get { return FaceParts[2]; } set { FaceParts[2] = value; } }
            public static clFacePart Nose_07    { get { return FaceParts[3]; } set { FaceParts[3] = value; } }
            public static clFacePart Nose_09    { get { return FaceParts[4]; } set { FaceParts[4] = value; } }
            public static clFacePart Nose_11    { get { return FaceParts[5]; } set { FaceParts[5] = value; } }
            public static clFacePart Nose_23    { get { return FaceParts[6]; } set { FaceParts[6] = value; } }
            public static clFacePart Nose_04    { get { return FaceParts[7]; } set { FaceParts[7] = value; } }
            public static clFacePart Nose_06    { get { return FaceParts[8]; } set { FaceParts[8] = value; } }
            /// <summary>
            /// Nose suffixes skip values and run out of order; for example, slots 9 to 12 carry 16,
            /// 36, 40 and 42. Slot order and suffix order disagree throughout this block.
            /// </summary>
            public static clFacePart Nose_16    { get { return FaceParts[9]; } set { FaceParts[9] = value; } }
            public static clFacePart Nose_36    { get { return FaceParts[10]; } set { FaceParts[10] = value; } }
            public static clFacePart Nose_40    { get { return FaceParts[11]; } set { FaceParts[11] = value; } }
            public static clFacePart Nose_42    { get { return FaceParts[12]; } set { FaceParts[12] = value; } }
            public static clFacePart Nose_15    { get { return FaceParts[13]; } set { FaceParts[13] = value; } }
            public static clFacePart Nose_13    { get { return FaceParts[14]; } set { FaceParts[14] = value; } }
            public static clFacePart Nose_10    { get { return FaceParts[15]; } set { FaceParts[15] = value; } }
            public static clFacePart Nose_08    { get { return FaceParts[16]; } set { FaceParts[16] = value; } }
            public static clFacePart Nose_05    { get { return FaceParts[17]; } set { FaceParts[17] = value; } }
            /// <summary>
            /// Nose_03 at 18 is the last nose slot, so slots 0 to 18 are all noses, 19 entries in
            /// total.
            /// </summary>
            public static clFacePart Nose_03    { get { return FaceParts[18]; } set { FaceParts[18] = value; } }
            /// <summary>
            /// Background_01 and Neck_01 sit in the same FaceParts collection right after the
            /// noses, at 19 and 20. FaceParts must therefore hold at least 21 entries, and a walk
            /// over noses only must stop at slot 18.
            /// </summary>
            public static clFacePart Background_01    { get { return FaceParts[19]; } set { FaceParts[19] = value; } }
            public static clFacePart Neck_01    { get { return FaceParts[20]; } set { FaceParts[20] = value; } }
        }
    }
}

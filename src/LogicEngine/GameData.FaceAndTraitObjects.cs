/*
 * Gives named, typed access to fixed slots of the shared GameData collections, so game code can
 * write FaceChanges_Obj.Scar instead of GameData.FaceChanges[1]. Each nested static class targets
 * one collection, and each property forwards both its getter and its setter to one hard-coded
 * index, with no caching and no checks. Because reads and writes go straight to the collection, a
 * value assigned through a property is what any later reader of that slot sees, whether it reads
 * by name or by index. The collections must already hold an entry at every index used here, since
 * nothing in these classes fills or resizes them.
 */
using UnityEngine;
using UnityEngine.Video;
using LogicEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class FaceParts_Obj
        {
            /// <summary>
            /// The hair numbers in these names do not follow the slot order. Hair_03 reads slot 210
            /// and Hair_37 reads slot 211, so the order here follows the collection, not the
            /// numbers in the names. Lookup is by position only, so moving an entry within
            /// GameData.FaceParts means updating its index here as well.
            /// </summary>
            public static clFacePart Hair_03 { get => GameData.FaceParts[210]; set => GameData.FaceParts[210]=value; }
            public static clFacePart Hair_37 { get => GameData.FaceParts[211]; set => GameData.FaceParts[211]=value; }
            public static clFacePart Hair_36 { get => GameData.FaceParts[212]; set => GameData.FaceParts[212]=value; }
            public static clFacePart Hair_35 { get => GameData.FaceParts[213]; set => GameData.FaceParts[213]=value; }
            public static clFacePart Hair_30 { get => GameData.FaceParts[214]; set => GameData.FaceParts[214]=value; }
            public static clFacePart Hair_12 { get => GameData.FaceParts[215]; set => GameData.FaceParts[215]=value; }
            public static clFacePart Hair_10 { get => GameData.FaceParts[216]; set => GameData.FaceParts[216]=value; }
            public static clFacePart Hair_23 { get => GameData.FaceParts[217]; set => GameData.FaceParts[217]=value; }
            public static clFacePart Hair_38 { get => GameData.FaceParts[218]; set => GameData.FaceParts[218]=value; }
            public static clFacePart Hair_40 { get => GameData.FaceParts[219]; set => GameData.FaceParts[219]=value; }
            public static clFacePart Hair_41 { get => GameData.FaceParts[220]; set => GameData.FaceParts[220]=value; }
            /// <summary>
            /// Hair_42 uses slot 221, the highest FaceParts index used by these properties. Reading
            /// it therefore requires FaceParts to hold at least 222 entries, and each lower slot
            /// needs correspondingly fewer.
            /// </summary>
            public static clFacePart Hair_42 { get => GameData.FaceParts[221]; set => GameData.FaceParts[221]=value; }
        }
        /// <summary>
        /// Thirteen face groups occupy slots 0 to 12 with no gaps, so the property order mirrors
        /// the collection order one to one. Inserting a group in the middle of GameData.FaceGroups
        /// would shift every later property onto a different entry unless its index is changed too.
        /// </summary>
        public static class FaceGroups_Obj
        {
            /// <summary>
            /// The setter writes the given value into slot 0 of the shared collection with no null
            /// or type-specific check. Every later read of FaceShape or of FaceGroups[0] returns
            /// whatever was last stored there.
            /// </summary>
            public static clFaceGroup FaceShape { get => GameData.FaceGroups[0]; set => GameData.FaceGroups[0]=value; }
            public static clFaceGroup Eyes { get => GameData.FaceGroups[1]; set => GameData.FaceGroups[1]=value; }
            public static clFaceGroup Nose { get => GameData.FaceGroups[2]; set => GameData.FaceGroups[2]=value; }
            public static clFaceGroup Mouth { get => GameData.FaceGroups[3]; set => GameData.FaceGroups[3]=value; }
            public static clFaceGroup Ears { get => GameData.FaceGroups[4]; set => GameData.FaceGroups[4]=value; }
            public static clFaceGroup Hair { get => GameData.FaceGroups[5]; set => GameData.FaceGroups[5]=value; }
            public static clFaceGroup FacialHair { get => GameData.FaceGroups[6]; set => GameData.FaceGroups[6]=value; }
            public static clFaceGroup FacialDetails { get => GameData.FaceGroups[7]; set => GameData.FaceGroups[7]=value; }
            public static clFaceGroup FaceAccessories { get => GameData.FaceGroups[8]; set => GameData.FaceGroups[8]=value; }
            public static clFaceGroup Clothing { get => GameData.FaceGroups[9]; set => GameData.FaceGroups[9]=value; }
            public static clFaceGroup Background { get => GameData.FaceGroups[10]; set => GameData.FaceGroups[10]=value; }
            public static clFaceGroup Neck { get => GameData.FaceGroups[11]; set => GameData.FaceGroups[11]=value; }
            public static clFaceGroup Hats { get => GameData.FaceGroups[12]; set => GameData.FaceGroups[12]=value; }
        }
        /// <summary>
        /// FaceChanges uses 35 consecutive slots, 0 to 34, each reached only by position. A
        /// property's name is the only link between an index and its meaning. Renaming a property
        /// changes nothing at runtime, while changing its number points it at a different entry.
        /// </summary>
        public static class FaceChanges_Obj
        {
            public static FaceChange Tattoo { get => GameData.FaceChanges[0]; set => GameData.FaceChanges[0]=value; }
            public static FaceChange Scar { get => GameData.FaceChanges[1]; set => GameData.FaceChanges[1]=value; }
            public static FaceChange SmallSpots { get => GameData.FaceChanges[2]; set => GameData.FaceChanges[2]=value; }
            public static FaceChange Moustache { get => GameData.FaceChanges[3]; set => GameData.FaceChanges[3]=value; }
            public static FaceChange Glasses { get => GameData.FaceChanges[4]; set => GameData.FaceChanges[4]=value; }
            public static FaceChange EyePatch { get => GameData.FaceChanges[5]; set => GameData.FaceChanges[5]=value; }
            public static FaceChange BlindEyes { get => GameData.FaceChanges[6]; set => GameData.FaceChanges[6]=value; }
            public static FaceChange SurprisedEyes { get => GameData.FaceChanges[7]; set => GameData.FaceChanges[7]=value; }
            public static FaceChange SickEyes { get => GameData.FaceChanges[8]; set => GameData.FaceChanges[8]=value; }
            public static FaceChange SideGlance { get => GameData.FaceChanges[9]; set => GameData.FaceChanges[9]=value; }
            public static FaceChange OneEyed { get => GameData.FaceChanges[10]; set => GameData.FaceChanges[10]=value; }
            public static FaceChange ClearEyes { get => GameData.FaceChanges[11]; set => GameData.FaceChanges[11]=value; }
            public static FaceChange GigglerEyes { get => GameData.FaceChanges[12]; set => GameData.FaceChanges[12]=value; }
            public static FaceChange AshenSkin { get => GameData.FaceChanges[13]; set => GameData.FaceChanges[13]=value; }
            public static FaceChange PurpleSkin { get => GameData.FaceChanges[14]; set => GameData.FaceChanges[14]=value; }
            public static FaceChange ClearSkin { get => GameData.FaceChanges[15]; set => GameData.FaceChanges[15]=value; }
            public static FaceChange DarkerSkin { get => GameData.FaceChanges[16]; set => GameData.FaceChanges[16]=value; }
            public static FaceChange LighterSkin { get => GameData.FaceChanges[17]; set => GameData.FaceChanges[17]=value; }
            public static FaceChange ClearMouth { get => GameData.FaceChanges[18]; set => GameData.FaceChanges[18]=value; }
            public static FaceChange SadFrown { get => GameData.FaceChanges[19]; set => GameData.FaceChanges[19]=value; }
            public static FaceChange BrokenTeeth { get => GameData.FaceChanges[20]; set => GameData.FaceChanges[20]=value; }
            public static FaceChange CheerfulSmile { get => GameData.FaceChanges[21]; set => GameData.FaceChanges[21]=value; }
            public static FaceChange BlueLips { get => GameData.FaceChanges[22]; set => GameData.FaceChanges[22]=value; }
            public static FaceChange WhiteHair { get => GameData.FaceChanges[23]; set => GameData.FaceChanges[23]=value; }
            public static FaceChange BloodHair { get => GameData.FaceChanges[24]; set => GameData.FaceChanges[24]=value; }
            public static FaceChange BlueHair { get => GameData.FaceChanges[25]; set => GameData.FaceChanges[25]=value; }
            public static FaceChange GreenHair { get => GameData.FaceChanges[26]; set => GameData.FaceChanges[26]=value; }
            public static FaceChange OrangeHair { get => GameData.FaceChanges[27]; set => GameData.FaceChanges[27]=value; }
            public static FaceChange BlackHair { get => GameData.FaceChanges[28]; set => GameData.FaceChanges[28]=value; }
            public static FaceChange BlackSkin { get => GameData.FaceChanges[29]; set => GameData.FaceChanges[29]=value; }
            public static FaceChange StormyEyers { get => GameData.FaceChanges[30]; set => GameData.FaceChanges[30]=value; }
            public static FaceChange GigglerSpots { get => GameData.FaceChanges[31]; set => GameData.FaceChanges[31]=value; }
            public static FaceChange Shakes { get => GameData.FaceChanges[32]; set => GameData.FaceChanges[32]=value; }
            public static FaceChange MouthScar { get => GameData.FaceChanges[33]; set => GameData.FaceChanges[33]=value; }
            /// <summary>
            /// Unhappy at slot 34 is the highest FaceChanges index used here, so the collection
            /// needs at least 35 entries for this property to resolve.
            /// </summary>
            public static FaceChange Unhappy { get => GameData.FaceChanges[34]; set => GameData.FaceChanges[34]=value; }
        }
        /// <summary>
        /// Nine stat types sit at slots 0 to 8. Magic and MaxMagic are separate entries in adjacent
        /// slots 7 and 8. Each is read and assigned independently, and nothing here ties one value
        /// to the other.
        /// </summary>
        public static class Stats_Obj
        {
            public static StatType Health { get => GameData.Stats[0]; set => GameData.Stats[0]=value; }
            public static StatType Endurance { get => GameData.Stats[1]; set => GameData.Stats[1]=value; }
            public static StatType PoisonResistance { get => GameData.Stats[2]; set => GameData.Stats[2]=value; }
            public static StatType Courage { get => GameData.Stats[3]; set => GameData.Stats[3]=value; }
            public static StatType DigestiveSystem { get => GameData.Stats[4]; set => GameData.Stats[4]=value; }
            public static StatType ImmuneSystem { get => GameData.Stats[5]; set => GameData.Stats[5]=value; }
            public static StatType Mood { get => GameData.Stats[6]; set => GameData.Stats[6]=value; }
            public static StatType Magic { get => GameData.Stats[7]; set => GameData.Stats[7]=value; }
            public static StatType MaxMagic { get => GameData.Stats[8]; set => GameData.Stats[8]=value; }
        }
        /// <summary>
        /// Only slot 0 of GameData.NewCharacters has a name here; any other entries in that
        /// collection are reached by index alone.
        /// </summary>
        public static class NewCharacters_Obj
        {
            public static NewCharacter DefaultCharacter { get => GameData.NewCharacters[0]; set => GameData.NewCharacters[0]=value; }
        }
        /// <summary>
        /// Fifteen trait rolls occupy slots 0 to 14. EncounterItems at slot 11 lacks the Roll
        /// suffix its neighbours use. It still maps to a TraitRolls entry exactly as they do, so
        /// the naming difference has no effect on lookup.
        /// </summary>
        public static class TraitRolls_Obj
        {
            public static TraitRoll FoodRoll { get => GameData.TraitRolls[0]; set => GameData.TraitRolls[0]=value; }
            public static TraitRoll HungerRoll { get => GameData.TraitRolls[1]; set => GameData.TraitRolls[1]=value; }
            public static TraitRoll OpponentsRoll { get => GameData.TraitRolls[2]; set => GameData.TraitRolls[2]=value; }
            public static TraitRoll SustenanceRoll { get => GameData.TraitRolls[3]; set => GameData.TraitRolls[3]=value; }
            public static TraitRoll ItemsRoll { get => GameData.TraitRolls[4]; set => GameData.TraitRolls[4]=value; }
            public static TraitRoll RetreatRoll { get => GameData.TraitRolls[5]; set => GameData.TraitRolls[5]=value; }
            public static TraitRoll RealmRoll { get => GameData.TraitRolls[6]; set => GameData.TraitRolls[6]=value; }
            public static TraitRoll AilmentRoll { get => GameData.TraitRolls[7]; set => GameData.TraitRolls[7]=value; }
            public static TraitRoll CharacterDeathRoll { get => GameData.TraitRolls[8]; set => GameData.TraitRolls[8]=value; }
            public static TraitRoll HealTokensRoll { get => GameData.TraitRolls[9]; set => GameData.TraitRolls[9]=value; }
            public static TraitRoll PropagationRoll { get => GameData.TraitRolls[10]; set => GameData.TraitRolls[10]=value; }
            public static TraitRoll EncounterItems { get => GameData.TraitRolls[11]; set => GameData.TraitRolls[11]=value; }
            public static TraitRoll InjuryRoll { get => GameData.TraitRolls[12]; set => GameData.TraitRolls[12]=value; }
            public static TraitRoll DiseaseRoll { get => GameData.TraitRolls[13]; set => GameData.TraitRolls[13]=value; }
            public static TraitRoll PoisonRoll { get => GameData.TraitRolls[14]; set => GameData.TraitRolls[14]=value; }
        }
        /// <summary>
        /// Injury names do not match their slots. The numbers in the names run 3, 6, 7, 8, 9 while
        /// the slots run 0 to 4, so Injury3Permanent is slot 0 and Injury9Permanent is slot 4.
        /// Reaching an entry takes these properties or the raw indices, not the number in the name.
        /// </summary>
        public static class Injuries_Obj
        {
            public static InjuryTrait Injury3Permanent { get => GameData.Injuries[0]; set => GameData.Injuries[0]=value; }
            public static InjuryTrait Injury6Permanent { get => GameData.Injuries[1]; set => GameData.Injuries[1]=value; }
            public static InjuryTrait Injury7Permanent { get => GameData.Injuries[2]; set => GameData.Injuries[2]=value; }
            public static InjuryTrait Injury8Permanent { get => GameData.Injuries[3]; set => GameData.Injuries[3]=value; }
            public static InjuryTrait Injury9Permanent { get => GameData.Injuries[4]; set => GameData.Injuries[4]=value; }
        }
        /// <summary>
        /// Three disease traits fill slots 0 to 2 of GameData.DiseaseTraits, read and written by
        /// position like every other class here.
        /// </summary>
        public static class DiseaseTraits_Obj
        {
            public static DiseaseTrait Chills { get => GameData.DiseaseTraits[0]; set => GameData.DiseaseTraits[0]=value; }
            public static DiseaseTrait Hallucinations { get => GameData.DiseaseTraits[1]; set => GameData.DiseaseTraits[1]=value; }
            public static DiseaseTrait StoneLimbs { get => GameData.DiseaseTraits[2]; set => GameData.DiseaseTraits[2]=value; }
        }
        /// <summary>
        /// Progression group names do not equal their slots either. I1 is slot 0, and from I3
        /// onward the slot is the name's number minus two. For example, I3 resolves to 3 - 2 = 1
        /// and I9 to 9 - 2 = 7, the last slot used, so TraitProgression needs eight entries.
        /// </summary>
        public static class TraitProgression_Obj
        {
            public static ProgressionGroup I1 { get => GameData.TraitProgression[0]; set => GameData.TraitProgression[0]=value; }
            public static ProgressionGroup I3 { get => GameData.TraitProgression[1]; set => GameData.TraitProgression[1]=value; }
            public static ProgressionGroup I4 { get => GameData.TraitProgression[2]; set => GameData.TraitProgression[2]=value; }
            public static ProgressionGroup I5 { get => GameData.TraitProgression[3]; set => GameData.TraitProgression[3]=value; }
            public static ProgressionGroup I6 { get => GameData.TraitProgression[4]; set => GameData.TraitProgression[4]=value; }
            public static ProgressionGroup I7 { get => GameData.TraitProgression[5]; set => GameData.TraitProgression[5]=value; }
            public static ProgressionGroup I8 { get => GameData.TraitProgression[6]; set => GameData.TraitProgression[6]=value; }
            public static ProgressionGroup I9 { get => GameData.TraitProgression[7]; set => GameData.TraitProgression[7]=value; }
        }
        /// <summary>
        /// Conditions exposes a single named slot, 0, and it is typed as the general Trait rather
        /// than a narrower trait type like those used by the injury and disease classes.
        /// </summary>
        public static class Conditions_Obj
        {
            public static Trait MagicBurn { get => GameData.Conditions[0]; set => GameData.Conditions[0]=value; }
        }
        /// <summary>
        /// Twenty-five dreams fill slots 0 to 24. MeetWonderfulMan and MeetWonderfulWoman are
        /// distinct entries at 2 and 3. Assigning one leaves the other untouched, because each
        /// property targets its own slot.
        /// </summary>
        public static class Dreams_Obj
        {
            public static Dream SoakInBath { get => GameData.Dreams[0]; set => GameData.Dreams[0]=value; }
            public static Dream NonhumanFriend { get => GameData.Dreams[1]; set => GameData.Dreams[1]=value; }
            public static Dream MeetWonderfulMan { get => GameData.Dreams[2]; set => GameData.Dreams[2]=value; }
            public static Dream MeetWonderfulWoman { get => GameData.Dreams[3]; set => GameData.Dreams[3]=value; }
            public static Dream FightAlongsideGreatMage { get => GameData.Dreams[4]; set => GameData.Dreams[4]=value; }
            public static Dream CastPowerfulSpell { get => GameData.Dreams[5]; set => GameData.Dreams[5]=value; }
            public static Dream VictoryInBattle { get => GameData.Dreams[6]; set => GameData.Dreams[6]=value; }
            public static Dream GetDrunk { get => GameData.Dreams[7]; set => GameData.Dreams[7]=value; }
            public static Dream LookLikeArchmage { get => GameData.Dreams[8]; set => GameData.Dreams[8]=value; }
            public static Dream FindTreasure { get => GameData.Dreams[9]; set => GameData.Dreams[9]=value; }
            public static Dream MeetElderwoodMaster { get => GameData.Dreams[10]; set => GameData.Dreams[10]=value; }
            public static Dream TasteSlimeCake { get => GameData.Dreams[11]; set => GameData.Dreams[11]=value; }
            public static Dream BecomeGreatMage { get => GameData.Dreams[12]; set => GameData.Dreams[12]=value; }
            public static Dream ReceiveGoldenCrest { get => GameData.Dreams[13]; set => GameData.Dreams[13]=value; }
            public static Dream FallInLove { get => GameData.Dreams[14]; set => GameData.Dreams[14]=value; }
            public static Dream DeathlessDeath { get => GameData.Dreams[15]; set => GameData.Dreams[15]=value; }
            public static Dream TortureMutant { get => GameData.Dreams[16]; set => GameData.Dreams[16]=value; }
            public static Dream ForgetSanctuaryAbuse { get => GameData.Dreams[17]; set => GameData.Dreams[17]=value; }
            public static Dream KillHuman { get => GameData.Dreams[18]; set => GameData.Dreams[18]=value; }
            public static Dream BeLoved { get => GameData.Dreams[19]; set => GameData.Dreams[19]=value; }
            public static Dream TearStingtailWing { get => GameData.Dreams[20]; set => GameData.Dreams[20]=value; }
            public static Dream BurnImperialGarrison { get => GameData.Dreams[21]; set => GameData.Dreams[21]=value; }
            public static Dream VisitDistortedLands { get => GameData.Dreams[22]; set => GameData.Dreams[22]=value; }
            public static Dream RestorePeace { get => GameData.Dreams[23]; set => GameData.Dreams[23]=value; }
            public static Dream NonhumanBrothel { get => GameData.Dreams[24]; set => GameData.Dreams[24]=value; }
        }
        /// <summary>
        /// Happy and sad schemes live in two separate collections, HappyMoodSchemes and
        /// SadMoodSchemes, each indexed from 0. A slot number therefore only has meaning together
        /// with its collection: slot 0 is EasierConcentration here but LackOfEnergy in the sad
        /// list.
        /// </summary>
        public static class HappyMoodSchemes_Obj
        {
            public static MoodScheme EasierConcentration { get => GameData.HappyMoodSchemes[0]; set => GameData.HappyMoodSchemes[0]=value; }
            public static MoodScheme SpellBoost { get => GameData.HappyMoodSchemes[1]; set => GameData.HappyMoodSchemes[1]=value; }
            public static MoodScheme PersonalInspiration { get => GameData.HappyMoodSchemes[2]; set => GameData.HappyMoodSchemes[2]=value; }
        }
        /// <summary>
        /// Five sad schemes use slots 0 to 4 of GameData.SadMoodSchemes. Both scheme classes share
        /// the MoodScheme type, so any MoodScheme value can be assigned through any scheme
        /// property. Which collection it lands in is decided only by which property is used.
        /// </summary>
        public static class SadMoodSchemes_Obj
        {
            public static MoodScheme LackOfEnergy { get => GameData.SadMoodSchemes[0]; set => GameData.SadMoodSchemes[0]=value; }
            public static MoodScheme HarderToConcentrate { get => GameData.SadMoodSchemes[1]; set => GameData.SadMoodSchemes[1]=value; }
            public static MoodScheme Psychosomatic { get => GameData.SadMoodSchemes[2]; set => GameData.SadMoodSchemes[2]=value; }
            public static MoodScheme LackOfWill { get => GameData.SadMoodSchemes[3]; set => GameData.SadMoodSchemes[3]=value; }
            public static MoodScheme StressEater { get => GameData.SadMoodSchemes[4]; set => GameData.SadMoodSchemes[4]=value; }
        }
        /// <summary>
        /// Mood traits come in blocks of three with suffixes 0, 1 and 2, and each block starts at a
        /// multiple of three, so a trait's slot is 3 × block + suffix. For example, LackOfEnergy is
        /// block 5, so LackOfEnergy1 is 3 × 5 + 1 = 16. Reordering blocks or giving one block a
        /// fourth level shifts every later slot and requires rewriting the indices after it.
        /// </summary>
        public static class MoodTraits_Obj
        {
            public static MoodTrait StressEater0 { get => GameData.MoodTraits[0]; set => GameData.MoodTraits[0]=value; }
            public static MoodTrait StressEater1 { get => GameData.MoodTraits[1]; set => GameData.MoodTraits[1]=value; }
            public static MoodTrait StressEater2 { get => GameData.MoodTraits[2]; set => GameData.MoodTraits[2]=value; }
            public static MoodTrait LackOfWill0 { get => GameData.MoodTraits[3]; set => GameData.MoodTraits[3]=value; }
            public static MoodTrait LackOfWill1 { get => GameData.MoodTraits[4]; set => GameData.MoodTraits[4]=value; }
            public static MoodTrait LackOfWill2 { get => GameData.MoodTraits[5]; set => GameData.MoodTraits[5]=value; }
            public static MoodTrait Psychosomatic0 { get => GameData.MoodTraits[6]; set => GameData.MoodTraits[6]=value; }
            public static MoodTrait Psychosomatic1 { get => GameData.MoodTraits[7]; set => GameData.MoodTraits[7]=value; }
            public static MoodTrait Psychosomatic2 { get => GameData.MoodTraits[8]; set => GameData.MoodTraits[8]=value; }
            public static MoodTrait HarderToConcentrate0 { get => GameData.MoodTraits[9]; set => GameData.MoodTraits[9]=value; }
            public static MoodTrait HarderToConcentrate1 { get => GameData.MoodTraits[10]; set => GameData.MoodTraits[10]=value; }
            public static MoodTrait HarderToConcentrate2 { get => GameData.MoodTraits[11]; set => GameData.MoodTraits[11]=value; }
            /// <summary>
            /// MemoryLoss, block 4 at slots 12 to 14, has no same-named property in either scheme
            /// class above. Any tie between schemes and trait blocks exists in naming only; the
            /// code here does not connect them.
            /// </summary>
            public static MoodTrait MemoryLoss0 { get => GameData.MoodTraits[12]; set => GameData.MoodTraits[12]=value; }
            public static MoodTrait MemoryLoss1 { get => GameData.MoodTraits[13]; set => GameData.MoodTraits[13]=value; }
            public static MoodTrait MemoryLoss2 { get => GameData.MoodTraits[14]; set => GameData.MoodTraits[14]=value; }
            public static MoodTrait LackOfEnergy0 { get => GameData.MoodTraits[15]; set => GameData.MoodTraits[15]=value; }
            public static MoodTrait LackOfEnergy1 { get => GameData.MoodTraits[16]; set => GameData.MoodTraits[16]=value; }
            public static MoodTrait LackOfEnergy2 { get => GameData.MoodTraits[17]; set => GameData.MoodTraits[17]=value; }
            public static MoodTrait PersonalInspiration0 { get => GameData.MoodTraits[18]; set => GameData.MoodTraits[18]=value; }
            public static MoodTrait PersonalInspiration1 { get => GameData.MoodTraits[19]; set => GameData.MoodTraits[19]=value; }
            public static MoodTrait PersonalInspiration2 { get => GameData.MoodTraits[20]; set => GameData.MoodTraits[20]=value; }
            /// <summary>
            /// Prescience, block 7 at slots 21 to 23, likewise has no same-named scheme property.
            /// PersonalInspiration, SpellBoost and EasierConcentration, in blocks 6, 8 and 9, share
            /// names with the happy schemes.
            /// </summary>
            public static MoodTrait Prescience0 { get => GameData.MoodTraits[21]; set => GameData.MoodTraits[21]=value; }
            public static MoodTrait Prescience1 { get => GameData.MoodTraits[22]; set => GameData.MoodTraits[22]=value; }
            public static MoodTrait Prescience2 { get => GameData.MoodTraits[23]; set => GameData.MoodTraits[23]=value; }
            public static MoodTrait SpellBoost0 { get => GameData.MoodTraits[24]; set => GameData.MoodTraits[24]=value; }
            public static MoodTrait SpellBoost1 { get => GameData.MoodTraits[25]; set => GameData.MoodTraits[25]=value; }
            public static MoodTrait SpellBoost2 { get => GameData.MoodTraits[26]; set => GameData.MoodTraits[26]=value; }
            public static MoodTrait EasierConcentration0 { get => GameData.MoodTraits[27]; set => GameData.MoodTraits[27]=value; }
            public static MoodTrait EasierConcentration1 { get => GameData.MoodTraits[28]; set => GameData.MoodTraits[28]=value; }
            /// <summary>
            /// EasierConcentration2 at 3 × 9 + 2 = 29 is the highest slot, so MoodTraits needs 30
            /// entries for every property in this class to resolve.
            /// </summary>
            public static MoodTrait EasierConcentration2 { get => GameData.MoodTraits[29]; set => GameData.MoodTraits[29]=value; }
        }
        public static partial class PersonalTraits_Obj
        {
            /// <summary>
            /// Personal traits come in adjacent pairs at slots 2k and 2k + 1. In the first ten
            /// pairs, slots 0 to 19, the More or Good variant sits at the even slot and the Less or
            /// Bad variant at the odd one. In that range, the partner of slot n is n + 1 when n is
            /// even and n - 1 when n is odd; for example, HealsMorePoison at 8 pairs with
            /// HealsLessPoison at 9.
            /// </summary>
            public static Trait CanUseMoreItems { get => GameData.PersonalTraits[0]; set => GameData.PersonalTraits[0]=value; }
            public static Trait CanUseLessItems { get => GameData.PersonalTraits[1]; set => GameData.PersonalTraits[1]=value; }
            public static Trait PoisonPropagatedGood { get => GameData.PersonalTraits[2]; set => GameData.PersonalTraits[2]=value; }
            public static Trait PoisonPropagatedBad { get => GameData.PersonalTraits[3]; set => GameData.PersonalTraits[3]=value; }
            public static Trait InfectionPropagatedGood { get => GameData.PersonalTraits[4]; set => GameData.PersonalTraits[4]=value; }
            public static Trait InfectionPropagatedBad { get => GameData.PersonalTraits[5]; set => GameData.PersonalTraits[5]=value; }
            public static Trait HealsMoreDamage { get => GameData.PersonalTraits[6]; set => GameData.PersonalTraits[6]=value; }
            public static Trait HealsLessDamage { get => GameData.PersonalTraits[7]; set => GameData.PersonalTraits[7]=value; }
            public static Trait HealsMorePoison { get => GameData.PersonalTraits[8]; set => GameData.PersonalTraits[8]=value; }
            public static Trait HealsLessPoison { get => GameData.PersonalTraits[9]; set => GameData.PersonalTraits[9]=value; }
            public static Trait HealsMoreFear { get => GameData.PersonalTraits[10]; set => GameData.PersonalTraits[10]=value; }
            public static Trait HealsLessFear { get => GameData.PersonalTraits[11]; set => GameData.PersonalTraits[11]=value; }
            public static Trait HealsMoreInfection { get => GameData.PersonalTraits[12]; set => GameData.PersonalTraits[12]=value; }
            public static Trait HealsLessInfection { get => GameData.PersonalTraits[13]; set => GameData.PersonalTraits[13]=value; }
            /// <summary>
            /// NewCharacterGood and NewCharacterBad, slots 14 and 15, index PersonalTraits, not the
            /// NewCharacters collection behind NewCharacters_Obj, despite the similar name.
            /// </summary>
            public static Trait NewCharacterGood { get => GameData.PersonalTraits[14]; set => GameData.PersonalTraits[14]=value; }
            public static Trait NewCharacterBad { get => GameData.PersonalTraits[15]; set => GameData.PersonalTraits[15]=value; }
            public static Trait DeathGood { get => GameData.PersonalTraits[16]; set => GameData.PersonalTraits[16]=value; }
            public static Trait DeathBad { get => GameData.PersonalTraits[17]; set => GameData.PersonalTraits[17]=value; }
            public static Trait AilmentGood { get => GameData.PersonalTraits[18]; set => GameData.PersonalTraits[18]=value; }
            public static Trait AilmentBad { get => GameData.PersonalTraits[19]; set => GameData.PersonalTraits[19]=value; }
            /// <summary>
            /// The last pair, slots 20 and 21, does not follow the More/Good-at-even pattern of
            /// slots 0 to 19. Index arithmetic that assumes that pattern gives a different meaning
            /// for this pair, so it needs separate handling.
            /// </summary>
            public static Trait DoesntCareFood { get => GameData.PersonalTraits[20]; set => GameData.PersonalTraits[20]=value; }
            public static Trait AppreciatesGoodFood { get => GameData.PersonalTraits[21]; set => GameData.PersonalTraits[21]=value; }
        }
    }
}

/*
 * Gives named static access to fixed slots of shared static collections, so game logic can write
 * Cards_Obj.Heat1 instead of Cards[3]. Each nested class wraps one collection: ability bases,
 * modifier checks, condition tokens, elements, cards, element spells, generated decks, random
 * tokens, token groups, combo spells, travel magic, chaos magic, spell classes, token rule types
 * and enemy spells. Each property's getter reads one constant index, and its setter overwrites
 * that same index. These classes hold no state of their own, so a slot must be filled before its
 * property is read, and a write through the name or through the raw index is seen by the other.
 * Reordering entries in a collection silently changes what every name after the change returns.
 */
using UnityEngine;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static partial class AbilityBases_Obj
        {
            /// <summary>
            /// AbilityBases slots 96 to 103 are named here in one contiguous run. Both accessors
            /// use the literal index, so if AbilityBases is renumbered and these constants are not,
            /// GainWeeperCharacter returns whatever ability then sits at 96.
            /// </summary>
            public static AbilityBase GainWeeperCharacter
            {
                get { return AbilityBases[96]; }
                // Assigning replaces entry 96 in AbilityBases itself, so every later read through
                // this property or through AbilityBases[96] sees the new value. A local that read
                // the property earlier still holds the old one.
                set { AbilityBases[96] = value; }
            }

            public static AbilityBase StopAgony
            {
                get { return AbilityBases[97]; }
                set { AbilityBases[97] = value; }
            }

            /// <summary>
            /// Index 98 lies between StopAgony at 97 and GainOorlCharacter at 99. Adding an entry
            /// to AbilityBases anywhere before 103 would shift what each of the following names
            /// returns by one.
            /// </summary>
            public static AbilityBase MonolithSwampDestroyed
            {
                get { return AbilityBases[98]; }
                set { AbilityBases[98] = value; }
            }

            /// <summary>
            /// GainOorlCharacter reads slot 99, one past MonolithSwampDestroyed. The getter
            /// re-reads the collection on every call instead of caching, so a replacement made
            /// directly in AbilityBases[99] shows up on the next read.
            /// </summary>
            public static AbilityBase GainOorlCharacter
            {
                get { return AbilityBases[99]; }
                set { AbilityBases[99] = value; }
            }

            public static AbilityBase HealConcentration
            {
                get { return AbilityBases[100]; }
                set { AbilityBases[100] = value; }
            }

            public static AbilityBase ChangeAudio
            {
                get { return AbilityBases[101]; }
                set { AbilityBases[101] = value; }
            }

            /// <summary>
            /// FinishQuest is slot 102. Its setter replaces only that entry and leaves
            /// RemoveTrigger at 103 and the earlier slots untouched.
            /// </summary>
            public static AbilityBase FinishQuest
            {
                get { return AbilityBases[102]; }
                set { AbilityBases[102] = value; }
            }

            /// <summary>
            /// This is the highest slot the class reads. If AbilityBases holds 103 entries or
            /// fewer, both accessors fall outside the collection and the indexer's own range
            /// handling decides the outcome.
            /// </summary>
            public static AbilityBase RemoveTrigger
            {
                get { return AbilityBases[103]; }
                set { AbilityBases[103] = value; }
            }

        }
        /// <summary>
        /// Names 29 ModifierCheck slots, 0 through 28, with no gaps. The order of the collection,
        /// not these names, decides which check each property reaches, so the two must be changed
        /// together.
        /// </summary>
        public static class ModifierChecks_Obj
        {
            public static ModifierCheck TastyFood
            {
                // The getter reads slot 0 on every call without caching. A replacement made
                // through the setter or directly in ModifierChecks[0] is therefore returned on the
                // next read.
                get { return ModifierChecks[0]; }
                set { ModifierChecks[0] = value; }
            }

            /// <summary>
            /// AnyFood sits at 1, between TastyFood at 0 and UntastyFood at 2. The three food
            /// checks are separate entries, so replacing one through its setter leaves the other
            /// two unchanged.
            /// </summary>
            public static ModifierCheck AnyFood
            {
                get { return ModifierChecks[1]; }
                set { ModifierChecks[1] = value; }
            }

            public static ModifierCheck UntastyFood
            {
                get { return ModifierChecks[2]; }
                set { ModifierChecks[2] = value; }
            }

            public static ModifierCheck ChangePreparedItems
            {
                get { return ModifierChecks[3]; }
                set { ModifierChecks[3] = value; }
            }

            /// <summary>
            /// CraftingFatigue is slot 4, right after ChangePreparedItems at 3. Code that indexes
            /// ModifierChecks numerically must use the same constants to agree with these names.
            /// </summary>
            public static ModifierCheck CraftingFatigue
            {
                get { return ModifierChecks[4]; }
                set { ModifierChecks[4] = value; }
            }

            public static ModifierCheck PickingResource
            {
                get { return ModifierChecks[5]; }
                set { ModifierChecks[5] = value; }
            }

            /// <summary>
            /// AddSustenanceCost at 6 and MultiplySustenanceCost at 7 are distinct slots. Code that
            /// needs both an added and a multiplied cost must read both properties, because neither
            /// entry is derived from the other here.
            /// </summary>
            public static ModifierCheck AddSustenanceCost
            {
                get { return ModifierChecks[6]; }
                set { ModifierChecks[6] = value; }
            }

            public static ModifierCheck MultiplySustenanceCost
            {
                get { return ModifierChecks[7]; }
                set { ModifierChecks[7] = value; }
            }

            /// <summary>
            /// HungerCost at 8 and HungerAndStarvationCost at 9 are adjacent but independent
            /// entries. Assigning one does not update the other.
            /// </summary>
            public static ModifierCheck HungerCost
            {
                get { return ModifierChecks[8]; }
                set { ModifierChecks[8] = value; }
            }

            public static ModifierCheck HungerAndStarvationCost
            {
                get { return ModifierChecks[9]; }
                set { ModifierChecks[9] = value; }
            }

            public static ModifierCheck LightningStrike
            {
                get { return ModifierChecks[10]; }
                set { ModifierChecks[10] = value; }
            }

            public static ModifierCheck TravelImmunity
            {
                get { return ModifierChecks[11]; }
                set { ModifierChecks[11] = value; }
            }

            public static ModifierCheck EnduranceFilled
            {
                get { return ModifierChecks[12]; }
                set { ModifierChecks[12] = value; }
            }

            public static ModifierCheck EnduranceDamage
            {
                get { return ModifierChecks[13]; }
                set { ModifierChecks[13] = value; }
            }

            public static ModifierCheck ReadBook
            {
                get { return ModifierChecks[14]; }
                set { ModifierChecks[14] = value; }
            }

            /// <summary>
            /// MultiplyRetreat is 15 and DivideRetreat is 16. The pair occupies consecutive slots,
            /// so inserting a check between them would shift DivideRetreat and every later name.
            /// </summary>
            public static ModifierCheck MultiplyRetreat
            {
                get { return ModifierChecks[15]; }
                set { ModifierChecks[15] = value; }
            }

            public static ModifierCheck DivideRetreat
            {
                get { return ModifierChecks[16]; }
                set { ModifierChecks[16] = value; }
            }

            public static ModifierCheck GainAilment
            {
                get { return ModifierChecks[17]; }
                set { ModifierChecks[17] = value; }
            }

            public static ModifierCheck CharacterDeath
            {
                get { return ModifierChecks[18]; }
                set { ModifierChecks[18] = value; }
            }

            /// <summary>
            /// The propagation checks run 19 to 21, while the matching condition tokens have other
            /// numbers in their own collection: PoisonPropagation is 19 but
            /// ConditionTokens_Obj.Poison is 5. An index from one collection cannot stand for the
            /// other.
            /// </summary>
            public static ModifierCheck PoisonPropagation
            {
                get { return ModifierChecks[19]; }
                set { ModifierChecks[19] = value; }
            }

            public static ModifierCheck InfectionPropagation
            {
                get { return ModifierChecks[20]; }
                set { ModifierChecks[20] = value; }
            }

            /// <summary>
            /// AcidPropagation is slot 21, whereas ConditionTokens_Obj.Acid is 3 and
            /// ElementSpells_Obj.Acid1 is 41. Each collection keeps its own numbering.
            /// </summary>
            public static ModifierCheck AcidPropagation
            {
                get { return ModifierChecks[21]; }
                set { ModifierChecks[21] = value; }
            }

            public static ModifierCheck EncounterUseItems
            {
                get { return ModifierChecks[22]; }
                set { ModifierChecks[22] = value; }
            }

            public static ModifierCheck NewCharacter
            {
                get { return ModifierChecks[23]; }
                set { ModifierChecks[23] = value; }
            }

            public static ModifierCheck CantConsumeToxicItems
            {
                get { return ModifierChecks[24]; }
                set { ModifierChecks[24] = value; }
            }

            /// <summary>
            /// ElementsInHand is slot 25 of ModifierChecks. It is unrelated to any index in
            /// Elements, which has only seven slots.
            /// </summary>
            public static ModifierCheck ElementsInHand
            {
                get { return ModifierChecks[25]; }
                set { ModifierChecks[25] = value; }
            }

            public static ModifierCheck NoMoraleBoost
            {
                get { return ModifierChecks[26]; }
                set { ModifierChecks[26] = value; }
            }

            public static ModifierCheck ChangeMovePoints
            {
                get { return ModifierChecks[27]; }
                set { ModifierChecks[27] = value; }
            }

            /// <summary>
            /// LoseInitiative is the last named slot, 28. A ModifierChecks collection with fewer
            /// than 29 entries puts this access outside its range.
            /// </summary>
            public static ModifierCheck LoseInitiative
            {
                get { return ModifierChecks[28]; }
                set { ModifierChecks[28] = value; }
            }

        }
        /// <summary>
        /// Names 29 condition token types at slots 0 to 28. Fire through Dispel occupy 0–7,
        /// Protection through AcidProtection occupy 8–17, and Reflection through Charm occupy
        /// 18–28. Any loop over a numeric range of ConditionTokens picks entries by position, so it
        /// stays correct only while this layout is kept.
        /// </summary>
        public static class ConditionTokens_Obj
        {
            public static ConditionTokenType Fire
            {
                get { return ConditionTokens[0]; }
                set { ConditionTokens[0] = value; }
            }

            public static ConditionTokenType Frost
            {
                get { return ConditionTokens[1]; }
                set { ConditionTokens[1] = value; }
            }

            public static ConditionTokenType Damage
            {
                get { return ConditionTokens[2]; }
                set { ConditionTokens[2] = value; }
            }

            /// <summary>
            /// Acid is slot 3, between Damage at 2 and Flash at 4. Its protection counterpart is at
            /// 17, the last of the protection run.
            /// </summary>
            public static ConditionTokenType Acid
            {
                get { return ConditionTokens[3]; }
                set { ConditionTokens[3] = value; }
            }

            public static ConditionTokenType Flash
            {
                get { return ConditionTokens[4]; }
                set { ConditionTokens[4] = value; }
            }

            public static ConditionTokenType Poison
            {
                get { return ConditionTokens[5]; }
                set { ConditionTokens[5] = value; }
            }

            public static ConditionTokenType Infection
            {
                get { return ConditionTokens[6]; }
                set { ConditionTokens[6] = value; }
            }

            public static ConditionTokenType Dispel
            {
                get { return ConditionTokens[7]; }
                set { ConditionTokens[7] = value; }
            }

            /// <summary>
            /// Protection at 8 is a separate entry from DamageProtection at 9 and the other named
            /// protections up to 17. Reading one never yields another.
            /// </summary>
            public static ConditionTokenType Protection
            {
                get { return ConditionTokens[8]; }
                set { ConditionTokens[8] = value; }
            }

            public static ConditionTokenType DamageProtection
            {
                get { return ConditionTokens[9]; }
                set { ConditionTokens[9] = value; }
            }

            /// <summary>
            /// No fixed offset links a token to its protection. Fire is 0 with FireProtection at
            /// 10, and Frost is 1 with FrostProtection at 11. However, Poison is 5 with
            /// PoisonProtection at 13, and Acid is 3 with AcidProtection at 17.
            /// </summary>
            public static ConditionTokenType FireProtection
            {
                get { return ConditionTokens[10]; }
                set { ConditionTokens[10] = value; }
            }

            public static ConditionTokenType FrostProtection
            {
                get { return ConditionTokens[11]; }
                set { ConditionTokens[11] = value; }
            }

            /// <summary>
            /// FearProtection is 12 while Fear itself is 19. The protection sits earlier than the
            /// token it names.
            /// </summary>
            public static ConditionTokenType FearProtection
            {
                get { return ConditionTokens[12]; }
                set { ConditionTokens[12] = value; }
            }

            public static ConditionTokenType PoisonProtection
            {
                get { return ConditionTokens[13]; }
                set { ConditionTokens[13] = value; }
            }

            public static ConditionTokenType InfectionProtection
            {
                get { return ConditionTokens[14]; }
                set { ConditionTokens[14] = value; }
            }

            public static ConditionTokenType BlindnessProtection
            {
                get { return ConditionTokens[15]; }
                set { ConditionTokens[15] = value; }
            }

            public static ConditionTokenType ConfusionProtection
            {
                get { return ConditionTokens[16]; }
                set { ConditionTokens[16] = value; }
            }

            public static ConditionTokenType AcidProtection
            {
                get { return ConditionTokens[17]; }
                set { ConditionTokens[17] = value; }
            }

            /// <summary>
            /// Reflection is slot 18 of ConditionTokens. ComboSpells_Obj.Reflection1 is a separate
            /// ComboSpellType at slot 1 of ComboSpells, not this entry.
            /// </summary>
            public static ConditionTokenType Reflection
            {
                get { return ConditionTokens[18]; }
                set { ConditionTokens[18] = value; }
            }

            /// <summary>
            /// Fear sits at 19 here, its protection at 12, and FearClass is slot 3 of SpellClasses.
            /// Each collection is numbered independently.
            /// </summary>
            public static ConditionTokenType Fear
            {
                get { return ConditionTokens[19]; }
                set { ConditionTokens[19] = value; }
            }

            public static ConditionTokenType Fatigue
            {
                get { return ConditionTokens[20]; }
                set { ConditionTokens[20] = value; }
            }

            public static ConditionTokenType Confusion
            {
                get { return ConditionTokens[21]; }
                set { ConditionTokens[21] = value; }
            }

            /// <summary>
            /// ConditionTokens_Obj.Blindness at 22 and ComboSpells_Obj.Blindness at 2 share a
            /// member name but return different types from different collections. In code that uses
            /// both, the class prefix is what selects the slot.
            /// </summary>
            public static ConditionTokenType Blindness
            {
                get { return ConditionTokens[22]; }
                set { ConditionTokens[22] = value; }
            }

            public static ConditionTokenType Paralysis
            {
                get { return ConditionTokens[23]; }
                set { ConditionTokens[23] = value; }
            }

            public static ConditionTokenType Power
            {
                get { return ConditionTokens[24]; }
                set { ConditionTokens[24] = value; }
            }

            public static ConditionTokenType Toxicity
            {
                get { return ConditionTokens[25]; }
                set { ConditionTokens[25] = value; }
            }

            /// <summary>
            /// Taunt is slot 26 and Web is 27. The later names keep shifting by one if any entry is
            /// added earlier in ConditionTokens.
            /// </summary>
            public static ConditionTokenType Taunt
            {
                get { return ConditionTokens[26]; }
                set { ConditionTokens[26] = value; }
            }

            public static ConditionTokenType Web
            {
                get { return ConditionTokens[27]; }
                set { ConditionTokens[27] = value; }
            }

            /// <summary>
            /// Charm is the last condition token slot, 28, so ConditionTokens needs at least 29
            /// entries for this property to be readable.
            /// </summary>
            public static ConditionTokenType Charm
            {
                get { return ConditionTokens[28]; }
                set { ConditionTokens[28] = value; }
            }

        }
        /// <summary>
        /// Names the seven Element slots 0 to 6 in the order Convergence, Dispersion, Miasm, Heat,
        /// Acceleration, Clarity, Cold. This order differs from the card order in Cards_Obj.
        /// </summary>
        public static class Elements_Obj
        {
            public static Element Convergence
            {
                get { return Elements[0]; }
                set { Elements[0] = value; }
            }

            public static Element Dispersion
            {
                get { return Elements[1]; }
                set { Elements[1] = value; }
            }

            public static Element Miasm
            {
                get { return Elements[2]; }
                set { Elements[2] = value; }
            }

            public static Element Heat
            {
                get { return Elements[3]; }
                set { Elements[3] = value; }
            }

            public static Element Acceleration
            {
                get { return Elements[4]; }
                set { Elements[4] = value; }
            }

            /// <summary>
            /// Clarity is element 5, but its card Clarity1 is slot 0 of Cards. Using an element's
            /// index to fetch its card returns a different card.
            /// </summary>
            public static Element Clarity
            {
                get { return Elements[5]; }
                set { Elements[5] = value; }
            }

            /// <summary>
            /// Cold is the last element slot, 6, while Cold1 is card slot 4.
            /// </summary>
            public static Element Cold
            {
                get { return Elements[6]; }
                set { Elements[6] = value; }
            }

        }
        /// <summary>
        /// Seven CardType slots, one for each Elements_Obj name with a 1 suffix, ordered Clarity,
        /// Convergence, Dispersion, Heat, Cold, Acceleration, Miasm. Heat1 and Heat both sit at 3,
        /// but Cold1 is 4 against Cold at 6. A card must therefore be reached by its own name, not
        /// by an element's index.
        /// </summary>
        public static class Cards_Obj
        {
            public static CardType Clarity1
            {
                get { return Cards[0]; }
                set { Cards[0] = value; }
            }

            public static CardType Convergence1
            {
                get { return Cards[1]; }
                set { Cards[1] = value; }
            }

            public static CardType Dispersion1
            {
                get { return Cards[2]; }
                set { Cards[2] = value; }
            }

            public static CardType Heat1
            {
                get { return Cards[3]; }
                set { Cards[3] = value; }
            }

            public static CardType Cold1
            {
                get { return Cards[4]; }
                set { Cards[4] = value; }
            }

            public static CardType Acceleration1
            {
                get { return Cards[5]; }
                set { Cards[5] = value; }
            }

            /// <summary>
            /// Miasm1 is card slot 6, the last one, while Miasm is element slot 2.
            /// </summary>
            public static CardType Miasm1
            {
                get { return Cards[6]; }
                set { Cards[6] = value; }
            }

        }
        /// <summary>
        /// Sixty SpellType slots are laid out in family blocks in the same order as
        /// SpellClasses_Obj: Fire 0–6, Frost 7–13, Damage 14–19, Fear 20–26, Protection 27–33,
        /// Dispel 34–40, Acid 41–47, Flash 48–53, Poison 54–59. Seven-slot blocks hold levels 1 and
        /// 2, a third named spell, then Multiple and Single for levels 3 and 4. Damage lacks the
        /// third spell, and Flash and Poison split levels 2 and 3 instead.
        /// </summary>
        public static class ElementSpells_Obj
        {
            public static SpellType Fire1
            {
                get { return ElementSpells[0]; }
                set { ElementSpells[0] = value; }
            }

            public static SpellType Fire2
            {
                get { return ElementSpells[1]; }
                set { ElementSpells[1] = value; }
            }

            /// <summary>
            /// FireFrostCombo at 2 and FrostFireCombo at 9 are different entries, each placed third
            /// in its own block. The name order decides which slot is read.
            /// </summary>
            public static SpellType FireFrostCombo
            {
                get { return ElementSpells[2]; }
                set { ElementSpells[2] = value; }
            }

            /// <summary>
            /// Multiple comes before Single at each level, so Fire3Multiple is 3 and Fire3Single is
            /// 4. The same holds in every block; for example, Frost3Multiple is 10 and Frost3Single
            /// is 11.
            /// </summary>
            public static SpellType Fire3Multiple
            {
                get { return ElementSpells[3]; }
                set { ElementSpells[3] = value; }
            }

            public static SpellType Fire3Single
            {
                get { return ElementSpells[4]; }
                set { ElementSpells[4] = value; }
            }

            public static SpellType Fire4Multiple
            {
                get { return ElementSpells[5]; }
                set { ElementSpells[5] = value; }
            }

            public static SpellType Fire4Single
            {
                get { return ElementSpells[6]; }
                set { ElementSpells[6] = value; }
            }

            /// <summary>
            /// The Frost block starts at 7, right after Fire4Single at 6. Each Frost spell keeps
            /// Fire's offset, so Frost4Single is 7 + 6 = 13.
            /// </summary>
            public static SpellType Frost1
            {
                get { return ElementSpells[7]; }
                set { ElementSpells[7] = value; }
            }

            public static SpellType Frost2
            {
                get { return ElementSpells[8]; }
                set { ElementSpells[8] = value; }
            }

            public static SpellType FrostFireCombo
            {
                get { return ElementSpells[9]; }
                set { ElementSpells[9] = value; }
            }

            public static SpellType Frost3Multiple
            {
                get { return ElementSpells[10]; }
                set { ElementSpells[10] = value; }
            }

            public static SpellType Frost3Single
            {
                get { return ElementSpells[11]; }
                set { ElementSpells[11] = value; }
            }

            public static SpellType Frost4Multiple
            {
                get { return ElementSpells[12]; }
                set { ElementSpells[12] = value; }
            }

            public static SpellType Frost4Single
            {
                get { return ElementSpells[13]; }
                set { ElementSpells[13] = value; }
            }

            /// <summary>
            /// The Damage block runs 14 to 19 with no third named spell, so offsets here differ
            /// from Fire: Damage3Multiple is 14 + 2 = 16, not 14 + 3.
            /// </summary>
            public static SpellType Damage1
            {
                get { return ElementSpells[14]; }
                set { ElementSpells[14] = value; }
            }

            public static SpellType Damage2
            {
                get { return ElementSpells[15]; }
                set { ElementSpells[15] = value; }
            }

            public static SpellType Damage3Multiple
            {
                get { return ElementSpells[16]; }
                set { ElementSpells[16] = value; }
            }

            public static SpellType Damage3Single
            {
                get { return ElementSpells[17]; }
                set { ElementSpells[17] = value; }
            }

            public static SpellType Damage4Multiple
            {
                get { return ElementSpells[18]; }
                set { ElementSpells[18] = value; }
            }

            public static SpellType Damage4Single
            {
                get { return ElementSpells[19]; }
                set { ElementSpells[19] = value; }
            }

            /// <summary>
            /// The Fear block starts at 20 because the six-slot Damage block ends at 19.
            /// Fear4Single is therefore 20 + 6 = 26.
            /// </summary>
            public static SpellType Fear1
            {
                get { return ElementSpells[20]; }
                set { ElementSpells[20] = value; }
            }

            public static SpellType Fear2
            {
                get { return ElementSpells[21]; }
                set { ElementSpells[21] = value; }
            }

            /// <summary>
            /// FearConfusion is third in the Fear block, 20 + 2 = 22. It is a SpellType slot,
            /// separate from ConditionTokens_Obj.Confusion at 21.
            /// </summary>
            public static SpellType FearConfusion
            {
                get { return ElementSpells[22]; }
                set { ElementSpells[22] = value; }
            }

            public static SpellType Fear3Multiple
            {
                get { return ElementSpells[23]; }
                set { ElementSpells[23] = value; }
            }

            public static SpellType Fear3Single
            {
                get { return ElementSpells[24]; }
                set { ElementSpells[24] = value; }
            }

            public static SpellType Fear4Multiple
            {
                get { return ElementSpells[25]; }
                set { ElementSpells[25] = value; }
            }

            public static SpellType Fear4Single
            {
                get { return ElementSpells[26]; }
                set { ElementSpells[26] = value; }
            }

            public static SpellType Protection1
            {
                get { return ElementSpells[27]; }
                set { ElementSpells[27] = value; }
            }

            public static SpellType Protection2
            {
                get { return ElementSpells[28]; }
                set { ElementSpells[28] = value; }
            }

            /// <summary>
            /// ProtectionBreak is third in the Protection block, 27 + 2 = 29, with
            /// Protection3Multiple following at 30.
            /// </summary>
            public static SpellType ProtectionBreak
            {
                get { return ElementSpells[29]; }
                set { ElementSpells[29] = value; }
            }

            public static SpellType Protection3Multiple
            {
                get { return ElementSpells[30]; }
                set { ElementSpells[30] = value; }
            }

            public static SpellType Protection3Single
            {
                get { return ElementSpells[31]; }
                set { ElementSpells[31] = value; }
            }

            public static SpellType Protection4Multiple
            {
                get { return ElementSpells[32]; }
                set { ElementSpells[32] = value; }
            }

            public static SpellType Protection4Single
            {
                get { return ElementSpells[33]; }
                set { ElementSpells[33] = value; }
            }

            public static SpellType Dispel1
            {
                get { return ElementSpells[34]; }
                set { ElementSpells[34] = value; }
            }

            public static SpellType Dispel2
            {
                get { return ElementSpells[35]; }
                set { ElementSpells[35] = value; }
            }

            /// <summary>
            /// DispelBreak is third in the Dispel block, 34 + 2 = 36.
            /// </summary>
            public static SpellType DispelBreak
            {
                get { return ElementSpells[36]; }
                set { ElementSpells[36] = value; }
            }

            public static SpellType Dispel3Multiple
            {
                get { return ElementSpells[37]; }
                set { ElementSpells[37] = value; }
            }

            public static SpellType Dispel3Single
            {
                get { return ElementSpells[38]; }
                set { ElementSpells[38] = value; }
            }

            public static SpellType Dispel4Multiple
            {
                get { return ElementSpells[39]; }
                set { ElementSpells[39] = value; }
            }

            public static SpellType Dispel4Single
            {
                get { return ElementSpells[40]; }
                set { ElementSpells[40] = value; }
            }

            public static SpellType Acid1
            {
                get { return ElementSpells[41]; }
                set { ElementSpells[41] = value; }
            }

            public static SpellType Acid2
            {
                get { return ElementSpells[42]; }
                set { ElementSpells[42] = value; }
            }

            /// <summary>
            /// AcidRemoval is third in the Acid block, 41 + 2 = 43. Acid4Single closes the block at
            /// 47.
            /// </summary>
            public static SpellType AcidRemoval
            {
                get { return ElementSpells[43]; }
                set { ElementSpells[43] = value; }
            }

            public static SpellType Acid3Multiple
            {
                get { return ElementSpells[44]; }
                set { ElementSpells[44] = value; }
            }

            public static SpellType Acid3Single
            {
                get { return ElementSpells[45]; }
                set { ElementSpells[45] = value; }
            }

            public static SpellType Acid4Multiple
            {
                get { return ElementSpells[46]; }
                set { ElementSpells[46] = value; }
            }

            public static SpellType Acid4Single
            {
                get { return ElementSpells[47]; }
                set { ElementSpells[47] = value; }
            }

            public static SpellType Flash1
            {
                get { return ElementSpells[48]; }
                set { ElementSpells[48] = value; }
            }

            /// <summary>
            /// BlindnessSpell is second in the Flash block at 49, directly after Flash1 at 48. The
            /// block ends at Flash3Single at 53, so no Flash4 slot exists.
            /// </summary>
            public static SpellType BlindnessSpell
            {
                get { return ElementSpells[49]; }
                set { ElementSpells[49] = value; }
            }

            public static SpellType Flash2Multiple
            {
                get { return ElementSpells[50]; }
                set { ElementSpells[50] = value; }
            }

            public static SpellType Flash2Single
            {
                get { return ElementSpells[51]; }
                set { ElementSpells[51] = value; }
            }

            public static SpellType Flash3Multiple
            {
                get { return ElementSpells[52]; }
                set { ElementSpells[52] = value; }
            }

            public static SpellType Flash3Single
            {
                get { return ElementSpells[53]; }
                set { ElementSpells[53] = value; }
            }

            public static SpellType Poison1
            {
                get { return ElementSpells[54]; }
                set { ElementSpells[54] = value; }
            }

            /// <summary>
            /// WebSpell is slot 55, second in the Poison block. GroupTokens_Obj.PoisonWeb is a
            /// TokenGroup in another collection, not this entry.
            /// </summary>
            public static SpellType WebSpell
            {
                get { return ElementSpells[55]; }
                set { ElementSpells[55] = value; }
            }

            public static SpellType Poison2Multiple
            {
                get { return ElementSpells[56]; }
                set { ElementSpells[56] = value; }
            }

            public static SpellType Poison2Single
            {
                get { return ElementSpells[57]; }
                set { ElementSpells[57] = value; }
            }

            public static SpellType Poison3Multiple
            {
                get { return ElementSpells[58]; }
                set { ElementSpells[58] = value; }
            }

            /// <summary>
            /// Poison3Single is the last named slot, 59, so ElementSpells needs at least 60 entries
            /// for every name here to resolve.
            /// </summary>
            public static SpellType Poison3Single
            {
                get { return ElementSpells[59]; }
                set { ElementSpells[59] = value; }
            }

        }
        /// <summary>
        /// Only slot 0 is named. Replacing Default changes the deck that every later reader of this
        /// property or of GeneratedDecks[0] gets.
        /// </summary>
        public static class GeneratedDecks_Obj
        {
            public static GeneratedDeck Default
            {
                get { return GeneratedDecks[0]; }
                set { GeneratedDecks[0] = value; }
            }

        }
        /// <summary>
        /// Names a single RandomToken slot at 0. Any other entries in RandomTokens can only be
        /// reached by raw index.
        /// </summary>
        public static class RandomTokens_Obj
        {
            public static RandomToken EnchantedProtectionToken
            {
                get { return RandomTokens[0]; }
                set { RandomTokens[0] = value; }
            }

        }
        /// <summary>
        /// Three TokenGroup slots, 0 to 2. Each setter overwrites only its own slot.
        /// </summary>
        public static class GroupTokens_Obj
        {
            public static TokenGroup BreathOfChaosToken
            {
                get { return GroupTokens[0]; }
                set { GroupTokens[0] = value; }
            }

            public static TokenGroup TreecrawlerNeedleToken
            {
                get { return GroupTokens[1]; }
                set { GroupTokens[1] = value; }
            }

            public static TokenGroup PoisonWeb
            {
                get { return GroupTokens[2]; }
                set { GroupTokens[2] = value; }
            }

        }
        /// <summary>
        /// Four ComboSpellType slots, 0 to 3, numbered independently of ElementSpells even where
        /// names such as Blindness recur.
        /// </summary>
        public static class ComboSpells_Obj
        {
            public static ComboSpellType Water1
            {
                get { return ComboSpells[0]; }
                set { ComboSpells[0] = value; }
            }

            public static ComboSpellType Reflection1
            {
                get { return ComboSpells[1]; }
                set { ComboSpells[1] = value; }
            }

            public static ComboSpellType Blindness
            {
                get { return ComboSpells[2]; }
                set { ComboSpells[2] = value; }
            }

            public static ComboSpellType Confusion
            {
                get { return ComboSpells[3]; }
                set { ComboSpells[3] = value; }
            }

        }
        /// <summary>
        /// A single TravelMagicType slot at 0.
        /// </summary>
        public static class TravelMagic_Obj
        {
            public static TravelMagicType Teleport
            {
                get { return TravelMagic[0]; }
                set { TravelMagic[0] = value; }
            }

        }
        /// <summary>
        /// Names 17 slots, 0 to 16. RandomMage Fire, Frost, Damage and Fear occupy 0–3, and
        /// EveryMage Fire, Frost and Damage occupy 4–6. RandomEnemy Protection and Power sit at
        /// 7–8, RandomMage Blindness, Confusion and Paralysis at 9–11, RandomInfection at 12,
        /// RandomMageChaos at 13, and RandomEnemy Fire, Frost and Damage at 14–16. A range over 0–3
        /// misses the RandomMage entries at 9–11 and 13.
        /// </summary>
        public static class ChaosMagic_Obj
        {
            public static ChaosMagic RandomMageFire
            {
                get { return ChaosMagic[0]; }
                set { ChaosMagic[0] = value; }
            }

            public static ChaosMagic RandomMageFrost
            {
                get { return ChaosMagic[1]; }
                set { ChaosMagic[1] = value; }
            }

            public static ChaosMagic RandomMageDamage
            {
                get { return ChaosMagic[2]; }
                set { ChaosMagic[2] = value; }
            }

            public static ChaosMagic RandomMageFear
            {
                get { return ChaosMagic[3]; }
                set { ChaosMagic[3] = value; }
            }

            /// <summary>
            /// EveryMageFire is 4, four past RandomMageFire at 0, but RandomEnemyFire is 14. No
            /// single stride links the three Fire variants.
            /// </summary>
            public static ChaosMagic EveryMageFire
            {
                get { return ChaosMagic[4]; }
                set { ChaosMagic[4] = value; }
            }

            public static ChaosMagic EveryMageFrost
            {
                get { return ChaosMagic[5]; }
                set { ChaosMagic[5] = value; }
            }

            public static ChaosMagic EveryMageDamage
            {
                get { return ChaosMagic[6]; }
                set { ChaosMagic[6] = value; }
            }

            public static ChaosMagic RandomEnemyProtection
            {
                get { return ChaosMagic[7]; }
                set { ChaosMagic[7] = value; }
            }

            public static ChaosMagic RandomEnemyPower
            {
                get { return ChaosMagic[8]; }
                set { ChaosMagic[8] = value; }
            }

            public static ChaosMagic RandomMageBlindness
            {
                get { return ChaosMagic[9]; }
                set { ChaosMagic[9] = value; }
            }

            public static ChaosMagic RandomMageConfusion
            {
                get { return ChaosMagic[10]; }
                set { ChaosMagic[10] = value; }
            }

            public static ChaosMagic RandomMageParalysis
            {
                get { return ChaosMagic[11]; }
                set { ChaosMagic[11] = value; }
            }

            public static ChaosMagic RandomInfection
            {
                get { return ChaosMagic[12]; }
                set { ChaosMagic[12] = value; }
            }

            /// <summary>
            /// RandomMageChaos at 13 comes after RandomInfection at 12, away from the other
            /// RandomMage slots.
            /// </summary>
            public static ChaosMagic RandomMageChaos
            {
                get { return ChaosMagic[13]; }
                set { ChaosMagic[13] = value; }
            }

            /// <summary>
            /// The RandomEnemy damage entries start at 14, after the RandomMage run, and end with
            /// RandomEnemyDamage at 16, the last slot.
            /// </summary>
            public static ChaosMagic RandomEnemyFire
            {
                get { return ChaosMagic[14]; }
                set { ChaosMagic[14] = value; }
            }

            public static ChaosMagic RandomEnemyFrost
            {
                get { return ChaosMagic[15]; }
                set { ChaosMagic[15] = value; }
            }

            public static ChaosMagic RandomEnemyDamage
            {
                get { return ChaosMagic[16]; }
                set { ChaosMagic[16] = value; }
            }

        }
        /// <summary>
        /// Nine SpellClass slots follow the same family order as the ElementSpells blocks:
        /// FireClass 0 pairs with spells 0–6, FrostClass 1 with 7–13, on to PoisonClass 8 with
        /// 54–59. Block starts are not the class index times seven, because Damage, Flash and
        /// Poison blocks hold six; AcidClass 6 starts at 41, not 42.
        /// </summary>
        public static class SpellClasses_Obj
        {
            public static SpellClass FireClass
            {
                get { return SpellClasses[0]; }
                set { SpellClasses[0] = value; }
            }

            public static SpellClass FrostClass
            {
                get { return SpellClasses[1]; }
                set { SpellClasses[1] = value; }
            }

            public static SpellClass DamageClass
            {
                get { return SpellClasses[2]; }
                set { SpellClasses[2] = value; }
            }

            public static SpellClass FearClass
            {
                get { return SpellClasses[3]; }
                set { SpellClasses[3] = value; }
            }

            /// <summary>
            /// ProtectionClass is 4, matching the Protection block at 27–33 of ElementSpells.
            /// </summary>
            public static SpellClass ProtectionClass
            {
                get { return SpellClasses[4]; }
                set { SpellClasses[4] = value; }
            }

            public static SpellClass DispelClass
            {
                get { return SpellClasses[5]; }
                set { SpellClasses[5] = value; }
            }

            public static SpellClass AcidClass
            {
                get { return SpellClasses[6]; }
                set { SpellClasses[6] = value; }
            }

            public static SpellClass FlashClass
            {
                get { return SpellClasses[7]; }
                set { SpellClasses[7] = value; }
            }

            /// <summary>
            /// PoisonClass is the last class slot, 8, matching the final ElementSpells block at
            /// 54–59.
            /// </summary>
            public static SpellClass PoisonClass
            {
                get { return SpellClasses[8]; }
                set { SpellClasses[8] = value; }
            }

        }
        /// <summary>
        /// Six TokenRuleType slots, 0 to 5, in the order Absorb, Produce, Convert, Remove, Reflect,
        /// Expire.
        /// </summary>
        public static class TokenRuleTypes_Obj
        {
            public static TokenRuleType Absorb
            {
                get { return TokenRuleTypes[0]; }
                set { TokenRuleTypes[0] = value; }
            }

            public static TokenRuleType Produce
            {
                get { return TokenRuleTypes[1]; }
                set { TokenRuleTypes[1] = value; }
            }

            public static TokenRuleType Convert
            {
                get { return TokenRuleTypes[2]; }
                set { TokenRuleTypes[2] = value; }
            }

            public static TokenRuleType Remove
            {
                get { return TokenRuleTypes[3]; }
                set { TokenRuleTypes[3] = value; }
            }

            public static TokenRuleType Reflect
            {
                get { return TokenRuleTypes[4]; }
                set { TokenRuleTypes[4] = value; }
            }

            /// <summary>
            /// Expire is the last rule slot, 5, so TokenRuleTypes needs at least six entries.
            /// </summary>
            public static TokenRuleType Expire
            {
                get { return TokenRuleTypes[5]; }
                set { TokenRuleTypes[5] = value; }
            }

        }
        public static partial class EnemySpells_Obj
        {
            /// <summary>
            /// EnemySpells holds SpellType values like ElementSpells but is numbered from 0 in its
            /// own collection. CreeperAcid at 0 and ElementSpells_Obj.Fire1 at 0 are unrelated
            /// entries.
            /// </summary>
            public static SpellType CreeperAcid
            {
                get { return EnemySpells[0]; }
                set { EnemySpells[0] = value; }
            }

            /// <summary>
            /// SwampBeastCharm is slot 1. Its setter replaces only EnemySpells[1].
            /// </summary>
            public static SpellType SwampBeastCharm
            {
                get { return EnemySpells[1]; }
                set { EnemySpells[1] = value; }
            }

        }
    }
}

/*
 * Reads integer tuning constants from a FileStringLoader and stores them in static fields of
 * CONST. Load takes items one at a time, matches each item's FieldID against fixed hex keys, and
 * writes item.AsInt() into the matching field when FieldType is "Int". An item of any other type
 * is treated as the start of a block: the code reads and discards items until an 'E' item with the
 * same FieldID, and that field keeps its old value. Reading stops at the first 'E' item met at top
 * level or when sr.EndFile turns true. Unknown IDs are passed over, and constants missing from the
 * data are left unchanged.
 */
namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// Load reads from whatever item sr yields next and returns nothing. Its only effects are
        /// assignments to CONST statics and advancing sr. When it returns, either sr.EndFile is
        /// true or the 'E' item that stopped it has already been read. A constant is set only if
        /// its ID appears before that stopping point.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            // EndFile is tested before each Read, so an input that is already at its end changes
            // no field. The outer loop also resumes here after a skipped block, so a skip loop
            // that ran to the end of the data ends Load on this test.
            while (!sr.EndFile)
            {
                // Exactly one item is taken per outer pass. The case bodies below may reassign
                // item while skipping a block, but every such path ends in a break back to this
                // loop.
                FSItem item = sr.Read();
                // Any item with Mode 'E' ends Load here, whatever its FieldID. The closing items
                // of blocks skipped by the case bodies are consumed inside their own skip loops
                // and never reach this test. The 'E' item that closes a block whose opening ID
                // matched no case does reach it, and so it stops Load.
                if (item.Mode == 'E') break;
                // Because of the test above, every item that reaches the switch has a Mode other
                // than 'E'.
                string check = item.FieldID;
                // A C# string switch compares ordinally and is case-sensitive. A FieldID that
                // equals no label matches nothing, because there is no default branch. Such an
                // item is dropped and the outer loop reads the next one.
                switch (check)
                {
                    // An Int item sets FIELD_OF_VIEW. Any other FieldType means a block follows,
                    // which is discarded up to its own closing 'E' item. Every case below repeats
                    // this shape with its own ID and field.
                    case "65E043519B019B51": //FIELD_OF_VIEW
                        // The type test is an exact string comparison. "int" or "Int32" both fail
                        // it and send the item down the skip path rather than the assignment.
                        if (item.FieldType != "Int")
                        {
                            // Items with Mode 'E' left Load at the top of the loop, so this
                            // condition holds for every item that gets here, and the skip loop is
                            // entered for each mismatched type.
                            if (!(item.Mode == 'E' && item.FieldID == "65E043519B019B51"))
                            {
                                // Trace: items [FOV, type Float], [X], [E, FOV], [MAX_PARTIES, Int
                                // 4]. This loop reads X and drops it, reads the FOV end marker and
                                // breaks. The outer loop then reads the MAX_PARTIES item and
                                // applies 4.
                                while (true)
                                {
                                    // The loop reads before it makes any test. At least one
                                    // further item is therefore consumed even when the mismatched
                                    // item was the last one before the end of the data.
                                    item = sr.Read();
                                    // The matching end marker is consumed here. It never reaches
                                    // the top-level 'E' test, so Load carries on with the item
                                    // after the block. An 'E' item for a different ID does not end
                                    // this loop; it is dropped with the rest of the block content.
                                    if (item.Mode == 'E' && item.FieldID == "65E043519B019B51") break; //Out of the while switch
                                    // If no matching end marker exists, this exit fires once the
                                    // loader reports its end. Every remaining item is consumed,
                                    // and the outer while then returns on its own EndFile test.
                                    if (sr.EndFile) break;
                                }
                            }
                            // FIELD_OF_VIEW is not written on this path, so it keeps whatever
                            // value it held before Load.
                            break;
                        }
                        // The guard is true here because Mode is not 'E'. The value is stored
                        // exactly as AsInt returns it, with no clamping. If AsInt yields 90,
                        // FIELD_OF_VIEW becomes 90. A later top-level item with this ID overwrites
                        // it.
                        if (!(item.Mode == 'E' && item.FieldID == "65E043519B019B51")) FIELD_OF_VIEW = item.AsInt();
                        break;
                    // An Int item sets SUMMON_CHILDREN_RADIUS. A different FieldType sends Load
                    // through the skip loop, which ends only on an 'E' item with this same ID or
                    // at the end of the data. In that case the radius is left as it was.
                    case "3DE962318903B711": //SUMMON_CHILDREN_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3DE962318903B711"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3DE962318903B711") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        // There is no range check. If AsInt yields 0 or a negative number,
                        // SUMMON_CHILDREN_RADIUS receives that value unchanged.
                        if (!(item.Mode == 'E' && item.FieldID == "3DE962318903B711")) SUMMON_CHILDREN_RADIUS = item.AsInt();
                        break;
                    // If this ID occurs twice at top level, both Int items are applied in stream
                    // order, so DAY_HUNGER ends with the later one. For example, 3 followed by 5
                    // leaves 5.
                    case "05DE74F23802C7DE": //DAY_HUNGER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "05DE74F23802C7DE"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "05DE74F23802C7DE") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "05DE74F23802C7DE")) DAY_HUNGER = item.AsInt();
                        break;
                    // Position in the stream does not matter. The switch maps this ID to
                    // MAX_PARTIES wherever it appears before the stopping 'E' item. If the ID
                    // never appears, MAX_PARTIES is not touched.
                    case "7D05BA12EC027EE6": //MAX_PARTIES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7D05BA12EC027EE6"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7D05BA12EC027EE6") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7D05BA12EC027EE6")) MAX_PARTIES = item.AsInt();
                        break;
                    // With a non-Int type, the items after this one form its block and the loop
                    // below discards them. An item for another constant nested inside that block
                    // therefore never updates that constant.
                    case "2EFA62FABC0186E6": //INSPIRE_TRIGGER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2EFA62FABC0186E6"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2EFA62FABC0186E6") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2EFA62FABC0186E6")) INSPIRE_TRIGGER = item.AsInt();
                        break;
                    // The ID is matched ordinally. A FieldID that differs from this key only in
                    // letter case matches no case, so the item is ignored and INSPIRE_ROUND keeps
                    // its value.
                    case "17FA631D2E01955D": //INSPIRE_ROUND
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "17FA631D2E01955D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "17FA631D2E01955D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "17FA631D2E01955D")) INSPIRE_ROUND = item.AsInt();
                        break;
                    // If a non-Int BIGGER_OPPONENT_GROUP item has no closing marker, the loop
                    // below reads until sr.EndFile is true. Every later item is consumed there, so
                    // no constant whose item follows it is set by this call.
                    case "0FE7F8875F02CA59": //BIGGER_OPPONENT_GROUP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0FE7F8875F02CA59"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0FE7F8875F02CA59") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        // Worked case: for an Int item where AsInt returns 2,
                        // BIGGER_OPPONENT_GROUP becomes 2. The break then hands control back to
                        // the outer while, which checks EndFile before reading again.
                        if (!(item.Mode == 'E' && item.FieldID == "0FE7F8875F02CA59")) BIGGER_OPPONENT_GROUP = item.AsInt();
                        break;
                    // Only the 'E' item carrying this exact ID ends the skip loop below. An 'E'
                    // item that closes a nested block of another ID is read and thrown away like
                    // any other block content.
                    case "666BA6DD2A048D19": //RETREAT_MOVE_POINTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "666BA6DD2A048D19"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "666BA6DD2A048D19") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "666BA6DD2A048D19")) RETREAT_MOVE_POINTS = item.AsInt();
                        break;
                    // The Int path consumes exactly the one item read at the top of the outer
                    // loop. The other path consumes that item plus its block, which keeps sr
                    // aligned on whole items for the next outer pass.
                    case "6788BB667202ACD2": //MAX_ACTIONS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6788BB667202ACD2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6788BB667202ACD2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        // Since Mode cannot be 'E' here, an Int entry for this ID updates
                        // MAX_ACTIONS every time it appears.
                        if (!(item.Mode == 'E' && item.FieldID == "6788BB667202ACD2")) MAX_ACTIONS = item.AsInt();
                        break;
                    // If RETREAT_FATIGUE comes with a non-Int type, the field is not written. Its
                    // block, including any values for other constants inside it, is discarded up
                    // to the closing 'E' item with this ID.
                    case "4F23FDD3BD02D226": //RETREAT_FATIGUE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4F23FDD3BD02D226"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4F23FDD3BD02D226") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4F23FDD3BD02D226")) RETREAT_FATIGUE = item.AsInt();
                        break;
                    // MAX_CARDS is written only from an Int item. With no default branch and no
                    // reset step, data that omits this ID leaves MAX_CARDS at its prior value.
                    case "27F5F5EE47098207": //MAX_CARDS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "27F5F5EE47098207"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "27F5F5EE47098207") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "27F5F5EE47098207")) MAX_CARDS = item.AsInt();
                        break;
                    // COMMON_SCROLL_POINTS, UNCOMMON_SCROLL_POINTS and RARE_SCROLL_POINTS are read
                    // independently. Load never compares them, so any ordering among the three
                    // depends entirely on the data.
                    case "4790E5C7E50710C9": //COMMON_SCROLL_POINTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4790E5C7E50710C9"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4790E5C7E50710C9") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4790E5C7E50710C9")) COMMON_SCROLL_POINTS = item.AsInt();
                        break;
                    // A non-Int UNCOMMON_SCROLL_POINTS item costs its whole block. If the two
                    // sibling scroll entries sit inside that block, they are discarded without
                    // being applied.
                    case "7C90E5CEBF0710CB": //UNCOMMON_SCROLL_POINTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7C90E5CEBF0710CB"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7C90E5CEBF0710CB") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7C90E5CEBF0710CB")) UNCOMMON_SCROLL_POINTS = item.AsInt();
                        break;
                    // If AsInt returns 40, RARE_SCROLL_POINTS becomes 40. A second top-level entry
                    // with this ID replaces it, because assignments follow stream order.
                    case "5F90E5D5220710CD": //RARE_SCROLL_POINTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5F90E5D5220710CD"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5F90E5D5220710CD") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5F90E5D5220710CD")) RARE_SCROLL_POINTS = item.AsInt();
                        break;
                    // An Int item sets COMMON_BOOK_BONUS. The three book bonus fields that follow
                    // are set separately, and no sum or ordering among them is checked here.
                    case "5E90E594010710BF": //COMMON_BOOK_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5E90E594010710BF"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5E90E594010710BF") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5E90E594010710BF")) COMMON_BOOK_BONUS = item.AsInt();
                        break;
                    // For a non-Int type, the loop below keeps calling sr.Read until it meets an
                    // 'E' item whose FieldID is this ID. The current item variable is overwritten
                    // on each pass, so the mismatched item's contents are not used.
                    case "0F90E5A1DE0710C1": //UNCOMMON_BOOK_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0F90E5A1DE0710C1"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0F90E5A1DE0710C1") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0F90E5A1DE0710C1")) UNCOMMON_BOOK_BONUS = item.AsInt();
                        break;
                    // Matching uses the item's FieldID alone. FieldType decides only between
                    // storing and skipping, so an Int item with this ID always reaches
                    // RARE_BOOK_BONUS.
                    case "7E90E5AA980710C3": //RARE_BOOK_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7E90E5AA980710C3"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7E90E5AA980710C3") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7E90E5AA980710C3")) RARE_BOOK_BONUS = item.AsInt();
                        break;
                    // Zero is stored like any other value. An Int item whose AsInt yields 0 sets
                    // ALL_BOOKS_BONUS to 0, which differs from leaving the ID out, where the field
                    // keeps its earlier value.
                    case "2790E5BB230710C5": //ALL_BOOKS_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2790E5BB230710C5"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2790E5BB230710C5") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2790E5BB230710C5")) ALL_BOOKS_BONUS = item.AsInt();
                        break;
                    // START_ENERGY and SPIRE_MAX_ENERGY are assigned separately. Load does not
                    // check that one is within the other.
                    case "1C37772A990B3100": //START_ENERGY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1C37772A990B3100"))
                            {
                                while (true)
                                {
                                    // Each pass reads a new item before testing it. Two different
                                    // exits are possible: the matching end marker, or the loader
                                    // reporting its end.
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1C37772A990B3100") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1C37772A990B3100")) START_ENERGY = item.AsInt();
                        break;
                    // A SPIRE_MAX_ENERGY item typed other than "Int" leaves the field unchanged.
                    // Loading still continues after the block's closing marker, so later constants
                    // are read normally.
                    case "55377BE6D90C0F21": //SPIRE_MAX_ENERGY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "55377BE6D90C0F21"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "55377BE6D90C0F21") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "55377BE6D90C0F21")) SPIRE_MAX_ENERGY = item.AsInt();
                        break;
                    // ENERGY_INCOME takes the AsInt result as is. For example, an item yielding 7
                    // stores 7, and an item yielding -7 stores -7.
                    case "6F37935FD511E6E3": //ENERGY_INCOME
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6F37935FD511E6E3"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6F37935FD511E6E3") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6F37935FD511E6E3")) ENERGY_INCOME = item.AsInt();
                        break;
                    // For SEASON_DURATION, the order of the two exit tests matters. A matching
                    // marker that is also the final item ends the loop on the marker test, and the
                    // outer loop then stops on EndFile.
                    case "7F31A9A4AA012DFA": //SEASON_DURATION
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7F31A9A4AA012DFA"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7F31A9A4AA012DFA") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7F31A9A4AA012DFA")) SEASON_DURATION = item.AsInt();
                        break;
                    // SKILL_EXP and SPELL_EXP have separate keys. Each item updates only its own
                    // field, even when the two appear next to each other.
                    case "0BB4C6F7A80571F0": //SKILL_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0BB4C6F7A80571F0"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0BB4C6F7A80571F0") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0BB4C6F7A80571F0")) SKILL_EXP = item.AsInt();
                        break;
                    // If a SPELL_EXP item is followed by a nested block, the whole block is
                    // skipped only when this item's type is not "Int". An Int SPELL_EXP item
                    // consumes nothing beyond itself, and the following items are handled by the
                    // outer loop.
                    case "77B4C6FF820571F2": //SPELL_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "77B4C6FF820571F2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "77B4C6FF820571F2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "77B4C6FF820571F2")) SPELL_EXP = item.AsInt();
                        break;
                    // An Int item sets CARD_LEVEL_DIFF. A non-Int item and its block are skipped,
                    // and CARD_LEVEL_DIFF stays as it was before Load.
                    case "35D59D7A9905D4B0": //CARD_LEVEL_DIFF
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "35D59D7A9905D4B0"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "35D59D7A9905D4B0") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "35D59D7A9905D4B0")) CARD_LEVEL_DIFF = item.AsInt();
                        break;
                    // Repeated MAX_CREATURES items are all applied in order, so only the last one
                    // before the stopping 'E' item is left in the field. For example, 10, then 12,
                    // then 8 leaves 8.
                    case "7E345CEB75018D53": //MAX_CREATURES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7E345CEB75018D53"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7E345CEB75018D53") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7E345CEB75018D53")) MAX_CREATURES = item.AsInt();
                        break;
                    // DEATH_MOOD_PENALTY, AILMENT_MOOD_PENALTY and INJURY_MOOD_PENALTY are
                    // separate keys. Load places no sign or range rule on them, so negative or
                    // positive values pass through unchanged.
                    case "67F328F71B06729F": //DEATH_MOOD_PENALTY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "67F328F71B06729F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "67F328F71B06729F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "67F328F71B06729F")) DEATH_MOOD_PENALTY = item.AsInt();
                        break;
                    // Apart from the assignment being split over two lines, AILMENT_MOOD_PENALTY
                    // is loaded the same way as the single-line cases: an Int item writes the
                    // value and anything else skips its block.
                    case "57C5544FA701C05C": //AILMENT_MOOD_PENALTY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "57C5544FA701C05C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "57C5544FA701C05C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "57C5544FA701C05C"))
                            AILMENT_MOOD_PENALTY = item.AsInt();
                        break;
                    // WIN_ENCOUNTER_MOOD is read from an Int item. A non-Int item is consumed
                    // together with all items up to its closing 'E' item with this ID.
                    case "37F7254B4002F9F4": //WIN_ENCOUNTER_MOOD
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "37F7254B4002F9F4"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "37F7254B4002F9F4") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "37F7254B4002F9F4")) WIN_ENCOUNTER_MOOD = item.AsInt();
                        break;
                    // If INJURY_MOOD_PENALTY arrives as a non-Int block with no end marker, the
                    // skip loop runs to the end of the data. Every constant whose item follows it
                    // then keeps its earlier value.
                    case "2FFC49F1A6029D58": //INJURY_MOOD_PENALTY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2FFC49F1A6029D58"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2FFC49F1A6029D58") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2FFC49F1A6029D58"))
                            INJURY_MOOD_PENALTY = item.AsInt();
                        break;
                    // EXP_FOR_LEVEL is stored without any check against other experience constants
                    // such as START_EXP or EXP_ADD_PER_LEVEL. Each is set only by its own ID.
                    case "6682B0AD47EEAE9F": //EXP_FOR_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6682B0AD47EEAE9F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6682B0AD47EEAE9F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6682B0AD47EEAE9F")) EXP_FOR_LEVEL = item.AsInt();
                        break;
                    // An Int item sets MAX_SKILL. START_SKILL and SPECIALIZATION_SKILL_BOOST are
                    // not checked against it during Load.
                    case "0DC27E83B586AB34": //MAX_SKILL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0DC27E83B586AB34"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0DC27E83B586AB34") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0DC27E83B586AB34")) MAX_SKILL = item.AsInt();
                        break;
                    // The value written to SPECIALIZATION_SKILL_BOOST is the AsInt result with
                    // nothing added or clamped. For example, 15 in the data becomes 15 in the
                    // field.
                    case "5FB562DD1A06C06B": //SPECIALIZATION_SKILL_BOOST
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5FB562DD1A06C06B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5FB562DD1A06C06B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5FB562DD1A06C06B"))
                            SPECIALIZATION_SKILL_BOOST = item.AsInt();
                        break;
                    // START_EXP is only written when its item is typed "Int". On the other path,
                    // the items inside the block are discarded, even those whose IDs appear as
                    // cases in this switch.
                    case "0FE58ADF1706AD52": //START_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0FE58ADF1706AD52"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0FE58ADF1706AD52") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0FE58ADF1706AD52")) START_EXP = item.AsInt();
                        break;
                    // The switch matches the key exactly. This ID sets START_SKILL and nothing
                    // else, and an item with any other ID leaves START_SKILL unchanged.
                    case "7C05BD77F6071291": //START_SKILL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7C05BD77F6071291"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7C05BD77F6071291") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7C05BD77F6071291")) START_SKILL = item.AsInt();
                        break;
                    // START_STAT_UPGRADES receives the integer from AsInt. Two top-level items for
                    // this ID leave the later value in place.
                    case "5F05BD82C4071295": //START_STAT_UPGRADES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5F05BD82C4071295"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5F05BD82C4071295") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5F05BD82C4071295")) START_STAT_UPGRADES = item.AsInt();
                        break;
                    // An Int item sets DOMINANT_BONUS. If the type is not "Int", the item's block
                    // is dropped and the field keeps its earlier value.
                    case "2EDD8B1FD509BA5C": //DOMINANT_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2EDD8B1FD509BA5C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2EDD8B1FD509BA5C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2EDD8B1FD509BA5C")) DOMINANT_BONUS = item.AsInt();
                        break;
                    // If a non-Int POISON_GRADE block is properly closed by an 'E' item with this
                    // ID, Load carries on. A block closed by an 'E' item with a different ID is
                    // not enough, and the skip continues past it.
                    case "04095BBA890D5B96": //POISON_GRADE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "04095BBA890D5B96"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "04095BBA890D5B96") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "04095BBA890D5B96")) POISON_GRADE = item.AsInt();
                        break;
                    // MOOD_STATES is stored as an integer count or code straight from AsInt. Load
                    // does not relate it to MIN_MOOD or MAX_MOOD.
                    case "27D54A8D8403852B": //MOOD_STATES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "27D54A8D8403852B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "27D54A8D8403852B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "27D54A8D8403852B")) MOOD_STATES = item.AsInt();
                        break;
                    // Both exits from the skip loop lead to the same break. Afterwards,
                    // CRAFT_FATIGUE_COST is unchanged whether the block closed normally or the
                    // data ended.
                    case "47E6870E97026ABB": //CRAFT_FATIGUE_COST
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "47E6870E97026ABB"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "47E6870E97026ABB") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "47E6870E97026ABB"))
                            CRAFT_FATIGUE_COST = item.AsInt();
                        break;
                    // INFECTION_PROPAGATE and INJURY_PROPAGATE have separate keys and separate
                    // assignments. An item for one never changes the other.
                    case "272D73549102C93B": //INFECTION_PROPAGATE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "272D73549102C93B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "272D73549102C93B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "272D73549102C93B")) INFECTION_PROPAGATE = item.AsInt();
                        break;
                    // An Int item sets INJURY_PROPAGATE. For another FieldType, every item up to
                    // the matching end marker is consumed within this case before the outer loop
                    // resumes.
                    case "0FFC49C6B4027FBB": //INJURY_PROPAGATE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0FFC49C6B4027FBB"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0FFC49C6B4027FBB") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0FFC49C6B4027FBB")) INJURY_PROPAGATE = item.AsInt();
                        break;
                    // DRIVING_FORCE_MOOD receives the AsInt value for an Int item. For example, -2
                    // is stored as -2, because Load applies no sign rule.
                    case "5E664F849F02BFA4": //DRIVING_FORCE_MOOD
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5E664F849F02BFA4"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5E664F849F02BFA4") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5E664F849F02BFA4")) DRIVING_FORCE_MOOD = item.AsInt();
                        break;
                    // If MAX_AILMENTS appears twice, the later Int item wins. An intervening
                    // non-Int MAX_AILMENTS item does not reset the field; it only skips its block.
                    case "1F5CBE160A0A21F4": //MAX_AILMENTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1F5CBE160A0A21F4"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1F5CBE160A0A21F4") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1F5CBE160A0A21F4")) MAX_AILMENTS = item.AsInt();
                        break;
                    // STAT_SCORE and STAT_DELTA are independent keys. Load never checks one value
                    // against the other.
                    case "07F45F23AD082B51": //STAT_SCORE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "07F45F23AD082B51"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "07F45F23AD082B51") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "07F45F23AD082B51")) STAT_SCORE = item.AsInt();
                        break;
                    // For STAT_DELTA, the skip loop inside this case tests the loader's end only
                    // after comparing the freshly read item. A trailing end marker is therefore
                    // still recognised as the close of the block.
                    case "5805BAE35F02A3A0": //STAT_DELTA
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5805BAE35F02A3A0"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5805BAE35F02A3A0") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5805BAE35F02A3A0")) STAT_DELTA = item.AsInt();
                        break;
                    // An Int item sets TEACH_BASE_EXP. Mismatched types leave it at its prior
                    // value while their block is consumed.
                    case "778BEBA73C06E371": //TEACH_BASE_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "778BEBA73C06E371"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "778BEBA73C06E371") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "778BEBA73C06E371")) TEACH_BASE_EXP = item.AsInt();
                        break;
                    // TEACH_LEVEL_DIFF_MULTIPLIER is stored as an integer. No scaling is applied
                    // here, so if AsInt yields 3, the field holds 3.
                    case "668BEBB0CA06E373": //TEACH_LEVEL_DIFF_MULTIPLIER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "668BEBB0CA06E373"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "668BEBB0CA06E373") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "668BEBB0CA06E373"))
                            TEACH_LEVEL_DIFF_MULTIPLIER = item.AsInt();
                        break;
                    // DAMAGE_RANDOMNESS and CRITICAL_HIT take their values directly from AsInt.
                    // Load imposes no range on either.
                    case "43FC36B0FF07759A": //DAMAGE_RANDOMNESS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "43FC36B0FF07759A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "43FC36B0FF07759A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "43FC36B0FF07759A")) DAMAGE_RANDOMNESS = item.AsInt();
                        break;
                    // If CRITICAL_HIT comes with a non-Int type, the items inside its block are
                    // discarded. That includes any item whose ID would otherwise set
                    // DAMAGE_RANDOMNESS or another constant.
                    case "1FFC308E5D0634FD": //CRITICAL_HIT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1FFC308E5D0634FD"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1FFC308E5D0634FD") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1FFC308E5D0634FD")) CRITICAL_HIT = item.AsInt();
                        break;
                    // An Int item sets TREATMENT_INTERVAL. A value of 0 is stored like any other;
                    // Load does not treat 0 as missing.
                    case "03C4DA8FE106105E": //TREATMENT_INTERVAL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "03C4DA8FE106105E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "03C4DA8FE106105E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "03C4DA8FE106105E")) TREATMENT_INTERVAL = item.AsInt();
                        break;
                    // SKILL_HEAL is written once for each Int item with this ID that appears at
                    // top level, so the last such item decides the final value.
                    case "1FEC4B379A07AD93": //SKILL_HEAL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1FEC4B379A07AD93"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1FEC4B379A07AD93") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1FEC4B379A07AD93")) SKILL_HEAL = item.AsInt();
                        break;
                    // BOOK_LITERACY_EXP, BOOK_LITERACY_DIVIDER, BOOK_EXP and
                    // BOOK_LITERACY_MULTIPLIER are loaded independently of one another. Their
                    // relation is left to the data.
                    case "09C7C6B3F503B29D": //BOOK_LITERACY_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "09C7C6B3F503B29D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "09C7C6B3F503B29D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "09C7C6B3F503B29D")) BOOK_LITERACY_EXP = item.AsInt();
                        break;
                    // Load accepts 0 for BOOK_LITERACY_DIVIDER without complaint and stores it
                    // like any other Int result.
                    case "4DC7C5F6CC023384": //BOOK_LITERACY_DIVIDER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4DC7C5F6CC023384"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4DC7C5F6CC023384") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4DC7C5F6CC023384")) BOOK_LITERACY_DIVIDER = item.AsInt();
                        break;
                    // BOOK_EXP changes only on an Int item. A non-Int item starts a skip that
                    // consumes items until the 'E' item with this ID or until the loader reports
                    // its end.
                    case "1B98022D2105B60F": //BOOK_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1B98022D2105B60F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1B98022D2105B60F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1B98022D2105B60F")) BOOK_EXP = item.AsInt();
                        break;
                    // BOOK_LITERACY_MULTIPLIER receives the AsInt result for an Int item. If the
                    // item has another type, the field keeps the value it held before Load.
                    case "4B98027A5E05B611": //BOOK_LITERACY_MULTIPLIER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4B98027A5E05B611"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4B98027A5E05B611") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4B98027A5E05B611"))
                            BOOK_LITERACY_MULTIPLIER = item.AsInt();
                        break;
                    // RESEARCH_WORK, RESEARCH_WORK_PER_LEVEL and RESEARCH_EXPERIMENT_WORK are
                    // separate keys. The switch routes each to its own field with no shared state
                    // between them.
                    case "4F4768254404F776": //RESEARCH_WORK
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4F4768254404F776"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4F4768254404F776") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4F4768254404F776")) RESEARCH_WORK = item.AsInt();
                        break;
                    // An Int item sets RESEARCH_WORK_PER_LEVEL. For example, AsInt returning 25
                    // stores 25; a repeated entry later in the stream replaces it.
                    case "3B4768346004F7A2": //RESEARCH_WORK_PER_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3B4768346004F7A2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3B4768346004F7A2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3B4768346004F7A2")) RESEARCH_WORK_PER_LEVEL = item.AsInt();
                        break;
                    // If a RESEARCH_EXPERIMENT_WORK item is typed otherwise, the loop below reads
                    // on. The first 'E' item that carries this ID closes the block and is consumed
                    // with it.
                    case "4F476757FA04F70D": //RESEARCH_EXPERIMENT_WORK
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4F476757FA04F70D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4F476757FA04F70D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4F476757FA04F70D"))
                            RESEARCH_EXPERIMENT_WORK = item.AsInt();
                        break;
                    // RESEARCH_ENERGY_PER_LEVEL and RESEARCH_ENERGY_COST are stored separately.
                    // Load does not combine them.
                    case "6AC3A6042204844D": //RESEARCH_ENERGY_PER_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6AC3A6042204844D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6AC3A6042204844D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6AC3A6042204844D"))
                            RESEARCH_ENERGY_PER_LEVEL = item.AsInt();
                        break;
                    // An Int item sets RESEARCH_ENERGY_COST. If this ID is missing from the data,
                    // the field keeps its earlier value, because Load has no fallback assignment.
                    case "3FC3A5F282048449": //RESEARCH_ENERGY_COST
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3FC3A5F282048449"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3FC3A5F282048449") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3FC3A5F282048449")) RESEARCH_ENERGY_COST = item.AsInt();
                        break;
                    // RESEARCH_BASE_EXP takes the AsInt result from an Int item. Other FieldTypes
                    // cost the whole block and leave the field unchanged.
                    case "0C8BF89374075C1E": //RESEARCH_BASE_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0C8BF89374075C1E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0C8BF89374075C1E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0C8BF89374075C1E")) RESEARCH_BASE_EXP = item.AsInt();
                        break;
                    // RESEARCH_LEVEL_MULTIPLIER is applied in stream order like every other key.
                    // With two entries, 2 then 4, the field ends at 4.
                    case "3E8BF89CFD075C22": //RESEARCH_LEVEL_MULTIPLIER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3E8BF89CFD075C22"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3E8BF89CFD075C22") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3E8BF89CFD075C22")) RESEARCH_LEVEL_MULTIPLIER = item.AsInt();
                        break;
                    // EXPERIMENTING_BASE_EXP, EXPERIMENTING_LEVEL_MULTIPLIER and
                    // EXPERIMENTING_OPEN_KNOWLEDGE are separate entries. Each updates only its own
                    // field.
                    case "1E8BFACA3307D4CF": //EXPERIMENTING_BASE_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1E8BFACA3307D4CF"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1E8BFACA3307D4CF") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1E8BFACA3307D4CF")) EXPERIMENTING_BASE_EXP = item.AsInt();
                        break;
                    // An Int item sets EXPERIMENTING_LEVEL_MULTIPLIER. A non-Int item is closed
                    // only by an 'E' item with this same ID; 'E' items for other IDs inside the
                    // block are discarded.
                    case "558BFAD25907D4D3": //EXPERIMENTING_LEVEL_MULTIPLIER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "558BFAD25907D4D3"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "558BFAD25907D4D3") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "558BFAD25907D4D3"))
                            EXPERIMENTING_LEVEL_MULTIPLIER = item.AsInt();
                        break;
                    // If EXPERIMENTING_OPEN_KNOWLEDGE arrives as a non-Int block that never
                    // closes, every item until the end of the data is consumed in this case. No
                    // later constants are set.
                    case "168BFB8CD7084D80": //EXPERIMENTING_OPEN_KNOWLEDGE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "168BFB8CD7084D80"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "168BFB8CD7084D80") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "168BFB8CD7084D80"))
                            EXPERIMENTING_OPEN_KNOWLEDGE = item.AsInt();
                        break;
                    // LEADER_RELATIONSHIP_COEFF is stored as an integer from AsInt. For example,
                    // an item yielding 5 stores 5, with no scaling or clamping.
                    case "3F0D96D47404F35B": //LEADER_RELATIONSHIP_COEFF
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3F0D96D47404F35B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3F0D96D47404F35B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }

                            // Leaving here skips the assignment below, so
                            // LEADER_RELATIONSHIP_COEFF stays at its prior value.
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3F0D96D47404F35B"))
                            LEADER_RELATIONSHIP_COEFF = item.AsInt();
                        break;
                    // DECISION_CHARISMA_COEFF and DECISION_WILLPOWER_COEFF are independent keys.
                    // The switch never reads one while setting the other.
                    case "070304F79D0E1C17": //DECISION_CHARISMA_COEFF
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "070304F79D0E1C17"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "070304F79D0E1C17") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "070304F79D0E1C17"))
                            DECISION_CHARISMA_COEFF = item.AsInt();
                        break;
                    // An Int item sets DEFAULT_RISK_CHANCE. Values outside any percent range, such
                    // as 150 or -10, are stored as given, because Load has no bounds check.
                    case "4705937860057A3E": //DEFAULT_RISK_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4705937860057A3E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4705937860057A3E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4705937860057A3E")) DEFAULT_RISK_CHANCE = item.AsInt();
                        break;
                    // DECISION_WILLPOWER_COEFF changes only on an Int item with exactly this ID.
                    // Any other item leaves it untouched.
                    case "634B2DA7FE06F287": //DECISION_WILLPOWER_COEFF
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "634B2DA7FE06F287"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "634B2DA7FE06F287") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "634B2DA7FE06F287"))
                            DECISION_WILLPOWER_COEFF = item.AsInt();
                        break;
                    // RISKINESS_MULTIPLIER receives the AsInt value. A later top-level entry with
                    // this ID overwrites it.
                    case "03E8677BF406D97D": //RISKINESS_MULTIPLIER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "03E8677BF406D97D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "03E8677BF406D97D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "03E8677BF406D97D")) RISKINESS_MULTIPLIER = item.AsInt();
                        break;
                    // CRAFT_MAX_UNSKILL_CHANCE, CRAFT_SKILL_BONUS and CRAFT_MIN_CHANCE are loaded
                    // independently. Load does not keep the minimum below the maximum.
                    case "00C30F1DA38B0CA8": //CRAFT_MAX_UNSKILL_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "00C30F1DA38B0CA8"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "00C30F1DA38B0CA8") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "00C30F1DA38B0CA8"))
                            CRAFT_MAX_UNSKILL_CHANCE = item.AsInt();
                        break;
                    // An Int item sets CRAFT_SKILL_BONUS. A non-Int item makes this case swallow
                    // its block, including any craft entries nested inside it.
                    case "1DC30F1D505725CA": //CRAFT_SKILL_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1DC30F1D505725CA"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1DC30F1D505725CA") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1DC30F1D505725CA")) CRAFT_SKILL_BONUS = item.AsInt();
                        break;
                    // For CRAFT_MIN_CHANCE, an item where AsInt returns 10 stores 10. The item is
                    // applied only if it appears before the top-level 'E' item that ends Load.
                    case "03830F1D47319A4F": //CRAFT_MIN_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "03830F1D47319A4F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "03830F1D47319A4F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "03830F1D47319A4F")) CRAFT_MIN_CHANCE = item.AsInt();
                        break;
                    // An Int item sets TRAVEL_SPEED. With a different FieldType, the skip loop
                    // below keeps reading until the 'E' item with this ID, and the field is
                    // unchanged.
                    case "2E832378A5725FAE": //TRAVEL_SPEED
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2E832378A5725FAE"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2E832378A5725FAE") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2E832378A5725FAE")) TRAVEL_SPEED = item.AsInt();
                        break;
                    // BASIC_EXAM_SUCCESS is taken from AsInt with no range rule. A value of 0 is
                    // stored as 0.
                    case "0E0346008178C8C7": //BASIC_EXAM_SUCCESS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0E0346008178C8C7"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0E0346008178C8C7") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0E0346008178C8C7")) BASIC_EXAM_SUCCESS = item.AsInt();
                        break;
                    // MIN_SKILL_TO_TEACH is not checked against MAX_SKILL or START_SKILL here.
                    // Each is set solely from its own item.
                    case "5702EDF275BFA97C": //MIN_SKILL_TO_TEACH
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5702EDF275BFA97C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5702EDF275BFA97C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5702EDF275BFA97C")) MIN_SKILL_TO_TEACH = item.AsInt();
                        break;
                    // An Int item sets MAX_BOOK_SKILL_OVER. Duplicates are applied in order, so
                    // the final top-level item with this ID decides the value.
                    case "63C7C59E7F02334E": //MAX_BOOK_SKILL_OVER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "63C7C59E7F02334E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "63C7C59E7F02334E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "63C7C59E7F02334E")) MAX_BOOK_SKILL_OVER = item.AsInt();
                        break;
                    // EVENT_SKIP_CHANCE and ESCAPE_CHANCE are separate keys. Load stores whatever
                    // integer each item yields, whether or not it lies within a percent range.
                    case "5AFC1B5C45086C68": //EVENT_SKIP_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5AFC1B5C45086C68"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5AFC1B5C45086C68") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5AFC1B5C45086C68")) EVENT_SKIP_CHANCE = item.AsInt();
                        break;
                    // If ESCAPE_CHANCE arrives with a non-Int type, the field keeps its prior
                    // value. Loading resumes after the matching end marker.
                    case "130EF1725505B71A": //ESCAPE_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "130EF1725505B71A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "130EF1725505B71A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "130EF1725505B71A")) ESCAPE_CHANCE = item.AsInt();
                        break;
                    // An Int item sets GATHER_RADIUS. Load does not relate it to the other radius
                    // constants set further down.
                    case "0748C087AA04E347": //GATHER_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0748C087AA04E347"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0748C087AA04E347") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0748C087AA04E347")) GATHER_RADIUS = item.AsInt();
                        break;
                    // MAX_BOOK_KNOWLEDGE_DELTA and MAX_BOOK_KNOWLEDGE are independent entries. For
                    // example, 3 and 20 are stored as 3 and 20, with no check that one fits within
                    // the other.
                    case "03D38A076B0113D8": //MAX_BOOK_KNOWLEDGE_DELTA
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "03D38A076B0113D8"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "03D38A076B0113D8") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "03D38A076B0113D8"))
                            MAX_BOOK_KNOWLEDGE_DELTA = item.AsInt();
                        break;
                    // A non-Int MAX_BOOK_KNOWLEDGE item causes a skip that reads at least one more
                    // item before testing for the end of the data.
                    case "27B117AE280779DA": //MAX_BOOK_KNOWLEDGE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "27B117AE280779DA"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "27B117AE280779DA") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "27B117AE280779DA")) MAX_BOOK_KNOWLEDGE = item.AsInt();
                        break;
                    // SPIRE_SCOUTING_BONUS_PER_FLOOR is written from an Int item. For another
                    // type, its block is consumed up to the closing 'E' item with this ID.
                    case "6EC33199A26DD04B": //SPIRE_SCOUTING_BONUS_PER_FLOOR
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6EC33199A26DD04B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6EC33199A26DD04B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6EC33199A26DD04B"))
                            SPIRE_SCOUTING_BONUS_PER_FLOOR = item.AsInt();
                        break;
                    // SPIRE_SCOUTING_RADIUS, EXPLORE_RADIUS and SCOUTING_RADIUS are three separate
                    // keys. Setting one never changes the others.
                    case "3D4331997A840B0F": //SPIRE_SCOUTING_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3D4331997A840B0F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3D4331997A840B0F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3D4331997A840B0F")) SPIRE_SCOUTING_RADIUS = item.AsInt();
                        break;
                    // An Int item sets EXPLORE_RADIUS. If the data gives this ID twice, for
                    // example 4 and then 6, the field ends at 6.
                    case "62C33199607C894E": //EXPLORE_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "62C33199607C894E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "62C33199607C894E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "62C33199607C894E")) EXPLORE_RADIUS = item.AsInt();
                        break;
                    // SCOUTING_RADIUS keeps its value through a skipped block. Only an Int item
                    // with this exact ID replaces it.
                    case "5A4331995ACF6E19": //SCOUTING_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5A4331995ACF6E19"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5A4331995ACF6E19") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5A4331995ACF6E19")) SCOUTING_RADIUS = item.AsInt();
                        break;
                    // EXPLORATION_BASE, EXPLORATION_PER_HUMAN, EXPLORATION_NEED and
                    // EXPLORATION_LOCATION_BONUS are each loaded on their own. Load computes
                    // nothing from them.
                    case "07033970B1779FED": //EXPLORATION_BASE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "07033970B1779FED"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "07033970B1779FED") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "07033970B1779FED")) EXPLORATION_BASE = item.AsInt();
                        break;
                    // An Int item sets EXPLORATION_PER_HUMAN. A non-Int item's block is dropped,
                    // including any other exploration entries it contains.
                    case "27833970B5977498": //EXPLORATION_PER_HUMAN
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "27833970B5977498"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "27833970B5977498") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "27833970B5977498"))
                            EXPLORATION_PER_HUMAN = item.AsInt();
                        break;
                    // EXPLORATION_NEED receives the AsInt value directly. A value of 0 is accepted
                    // and stored.
                    case "68033970B88CA4F8": //EXPLORATION_NEED
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "68033970B88CA4F8"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "68033970B88CA4F8") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "68033970B88CA4F8")) EXPLORATION_NEED = item.AsInt();
                        break;
                    // If the end marker for a non-Int EXPLORATION_LOCATION_BONUS item is missing,
                    // the skip ends only when the loader reports its end, and Load then finishes.
                    case "17033970F309502A": //EXPLORATION_LOCATION_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "17033970F309502A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "17033970F309502A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "17033970F309502A"))
                            EXPLORATION_LOCATION_BONUS = item.AsInt();
                        break;
                    // An Int item sets MAX_LOCATION_EVENTS. Negative results from AsInt are stored
                    // as they are.
                    case "0692D9FBA006797E": //MAX_LOCATION_EVENTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0692D9FBA006797E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0692D9FBA006797E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0692D9FBA006797E")) MAX_LOCATION_EVENTS = item.AsInt();
                        break;
                    // SPIRE_START_ENERGY is separate from START_ENERGY and SPIRE_MAX_ENERGY. Load
                    // does not require it to be at or below the maximum.
                    case "6D2FF22CAC010716": //SPIRE_START_ENERGY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6D2FF22CAC010716"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6D2FF22CAC010716") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6D2FF22CAC010716")) SPIRE_START_ENERGY = item.AsInt();
                        break;
                    // BUILD_COST_PER_LEVEL and BUILD_COST_PER_ROOM are stored independently. Load
                    // does not combine them into any total.
                    case "2265C602DD048215": //BUILD_COST_PER_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2265C602DD048215"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2265C602DD048215") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2265C602DD048215")) BUILD_COST_PER_LEVEL = item.AsInt();
                        break;
                    // An Int item sets BUILD_COST_PER_ROOM. If AsInt returns 50, the field holds
                    // 50 until a later entry for this ID replaces it.
                    case "2365C647C204827E": //BUILD_COST_PER_ROOM
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2365C647C204827E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2365C647C204827E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2365C647C204827E")) BUILD_COST_PER_ROOM = item.AsInt();
                        break;
                    // ROOMS_UPKEEP_INCREMENT is written only from an Int item. A non-Int item and
                    // its nested items are discarded.
                    case "4365C682670482DE": //ROOMS_UPKEEP_INCREMENT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4365C682670482DE"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4365C682670482DE") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4365C682670482DE")) ROOMS_UPKEEP_INCREMENT = item.AsInt();
                        break;
                    // The CALL_ entries that follow are each loaded by their own case. No
                    // cross-check among them happens during Load.
                    case "3FB1F617BF0650B1": //CALL_MIN_ENERGY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3FB1F617BF0650B1"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3FB1F617BF0650B1") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3FB1F617BF0650B1")) CALL_MIN_ENERGY = item.AsInt();
                        break;
                    // An Int item sets CALL_PER_APPRENTICE. For another type, the skip loop
                    // consumes items until the 'E' item with this ID closes the block.
                    case "4BB1F627740650B5": //CALL_PER_APPRENTICE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4BB1F627740650B5"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4BB1F627740650B5") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4BB1F627740650B5")) CALL_PER_APPRENTICE = item.AsInt();
                        break;
                    // CALL_REJECT_PENALTY receives the AsInt result without any sign rule, so
                    // negative and positive values are both stored as given.
                    case "53B1F63F070650B9": //CALL_REJECT_PENALTY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "53B1F63F070650B9"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "53B1F63F070650B9") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "53B1F63F070650B9")) CALL_REJECT_PENALTY = item.AsInt();
                        break;
                    // CALL_MAX_CHANCE is stored as read. A value above 100 is not capped here.
                    case "57B1F64E140650BD": //CALL_MAX_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "57B1F64E140650BD"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "57B1F64E140650BD") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "57B1F64E140650BD")) CALL_MAX_CHANCE = item.AsInt();
                        break;
                    // An Int item sets CALL_PERCENT_ENERGY. If the item has another type, the
                    // field keeps its earlier value and its block is consumed.
                    case "5FB1F66C1A0650C1": //CALL_PERCENT_ENERGY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5FB1F66C1A0650C1"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5FB1F66C1A0650C1") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5FB1F66C1A0650C1")) CALL_PERCENT_ENERGY = item.AsInt();
                        break;
                    // CALL_TODAY_PERCENT, like every key here, can appear anywhere before the
                    // stopping 'E' item and still be applied.
                    case "17B1F7C46907086C": //CALL_TODAY_PERCENT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "17B1F7C46907086C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "17B1F7C46907086C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "17B1F7C46907086C")) CALL_TODAY_PERCENT = item.AsInt();
                        break;
                    // An Int item sets MAX_LOG_ENTRIES. A value of 0 or below is stored unchanged,
                    // because Load applies no minimum.
                    case "2C49FFE247056CBD": //MAX_LOG_ENTRIES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2C49FFE247056CBD"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2C49FFE247056CBD") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2C49FFE247056CBD")) MAX_LOG_ENTRIES = item.AsInt();
                        break;
                    // START_BOOKS and MAX_BOOKS_IN_SKILL are independent keys. Load does not keep
                    // one within the other.
                    case "449769BD7E0575A4": //START_BOOKS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "449769BD7E0575A4"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "449769BD7E0575A4") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "449769BD7E0575A4")) START_BOOKS = item.AsInt();
                        break;
                    // If a non-Int MAX_BOOKS_IN_SKILL item has no closing marker, every remaining
                    // item is consumed within this case. Constants whose items follow it are not
                    // set.
                    case "5D97753991057B57": //MAX_BOOKS_IN_SKILL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5D97753991057B57"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5D97753991057B57") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5D97753991057B57")) MAX_BOOKS_IN_SKILL = item.AsInt();
                        break;
                    // An Int item sets SPIRE_RADIUS. A second top-level entry replaces the first.
                    case "374CC9F93A077411": //SPIRE_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "374CC9F93A077411"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "374CC9F93A077411") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "374CC9F93A077411")) SPIRE_RADIUS = item.AsInt();
                        break;
                    // FUNDAMENTAL_BASE_EXP is taken from AsInt without change. For example, 12 in
                    // the data gives 12 in the field.
                    case "7E8BFD9AA7093F6C": //FUNDAMENTAL_BASE_EXP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7E8BFD9AA7093F6C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7E8BFD9AA7093F6C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7E8BFD9AA7093F6C")) FUNDAMENTAL_BASE_EXP = item.AsInt();
                        break;
                    // Load stores 0 for FUNDAMENTAL_LEVEL_DIVIDER like any other Int value, with
                    // no special handling.
                    case "2F8BFDA37E093F6E": //FUNDAMENTAL_LEVEL_DIVIDER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2F8BFDA37E093F6E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2F8BFDA37E093F6E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2F8BFDA37E093F6E")) FUNDAMENTAL_LEVEL_DIVIDER = item.AsInt();
                        break;
                    // An Int item sets MAX_STAT. The stat range constants that follow are not
                    // checked against it.
                    case "23827E83A961A89F": //MAX_STAT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "23827E83A961A89F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "23827E83A961A89F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "23827E83A961A89F")) MAX_STAT = item.AsInt();
                        break;
                    // STAT_SUCCESS_CHANCE_BASIC and STAT_SUCCESS_CHANCE_PER_LEVEL are separate
                    // keys, each written only by its own Int item.
                    case "6FC15C038E04726D": //STAT_SUCCESS_CHANCE_BASIC
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6FC15C038E04726D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6FC15C038E04726D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6FC15C038E04726D")) STAT_SUCCESS_CHANCE_BASIC = item.AsInt();
                        break;
                    // If a STAT_SUCCESS_CHANCE_PER_LEVEL item carries a type other than "Int", the
                    // field is not written, and all items up to its 'E' item with this ID are
                    // dropped.
                    case "71C15C53F6047333": //STAT_SUCCESS_CHANCE_PER_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "71C15C53F6047333"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "71C15C53F6047333") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "71C15C53F6047333"))
                            STAT_SUCCESS_CHANCE_PER_LEVEL = item.AsInt();
                        break;
                    // MIN_STAT_SUM and MAX_STAT_SUM are assigned independently. Data giving 30 and
                    // 20 would leave the minimum above the maximum, and Load does not detect this.
                    case "4BAE73A8110583A1": //MIN_STAT_SUM
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4BAE73A8110583A1"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4BAE73A8110583A1") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4BAE73A8110583A1")) MIN_STAT_SUM = item.AsInt();
                        break;
                    // An Int item sets MAX_STAT_SUM. Repeated entries are applied in the order
                    // they are read.
                    case "3BAE73BC8F0583A5": //MAX_STAT_SUM
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3BAE73BC8F0583A5"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3BAE73BC8F0583A5") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3BAE73BC8F0583A5")) MAX_STAT_SUM = item.AsInt();
                        break;
                    // ENERGY_LIMIT receives the AsInt value. START_ENERGY and the other energy
                    // constants are not compared with it.
                    case "4643281C97058B0C": //ENERGY_LIMIT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4643281C97058B0C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4643281C97058B0C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4643281C97058B0C")) ENERGY_LIMIT = item.AsInt();
                        break;
                    // An Int item sets RANDOM_MAX_ENERGY. A non-Int item causes a skip that stops
                    // only at the matching end marker or at the end of the data.
                    case "317CA5C40503A38A": //RANDOM_MAX_ENERGY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "317CA5C40503A38A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "317CA5C40503A38A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "317CA5C40503A38A")) RANDOM_MAX_ENERGY = item.AsInt();
                        break;
                    // MAX_ENERGY_PER_WILLPOWER is stored as an integer. For example, 2 in the data
                    // gives 2; there is no fractional form here.
                    case "1F7CA5D2B003A38C": //MAX_ENERGY_PER_WILLPOWER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1F7CA5D2B003A38C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1F7CA5D2B003A38C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1F7CA5D2B003A38C")) MAX_ENERGY_PER_WILLPOWER = item.AsInt();
                        break;
                    // ENERGY_FOR_SLEEP and ENERGY_FOR_SLEEP_HOUR_BONUS are separate keys. Each Int
                    // item updates only the field named by its own case.
                    case "7530314177010F28": //ENERGY_FOR_SLEEP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7530314177010F28"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7530314177010F28") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7530314177010F28")) ENERGY_FOR_SLEEP = item.AsInt();
                        break;
                    // If an ENERGY_FOR_SLEEP_HOUR_BONUS item has another type, its block is
                    // discarded. Any ENERGY_FOR_SLEEP item nested inside it is not applied.
                    case "0930316974010F2A": //ENERGY_FOR_SLEEP_HOUR_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0930316974010F2A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0930316974010F2A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0930316974010F2A"))
                            ENERGY_FOR_SLEEP_HOUR_BONUS = item.AsInt();
                        break;
                    // An Int item sets ENERGY_LACK_DAMAGE. A missing ID leaves the field at its
                    // value from before Load.
                    case "13F1F8362C091557": //ENERGY_LACK_DAMAGE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "13F1F8362C091557"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "13F1F8362C091557") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "13F1F8362C091557")) ENERGY_LACK_DAMAGE = item.AsInt();
                        break;
                    // ENERGY_FOR_PRACTICE takes the AsInt result without a range check. For
                    // example, -1 is stored as -1.
                    case "0E3879D9A2066841": //ENERGY_FOR_PRACTICE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0E3879D9A2066841"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0E3879D9A2066841") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0E3879D9A2066841")) ENERGY_FOR_PRACTICE = item.AsInt();
                        break;
                    // MIN_MOOD and MAX_MOOD are loaded independently. Load does not enforce
                    // MIN_MOOD <= MAX_MOOD.
                    case "118324FEB3469FCA": //MIN_MOOD
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "118324FEB3469FCA"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "118324FEB3469FCA") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "118324FEB3469FCA")) MIN_MOOD = item.AsInt();
                        break;
                    // An Int item sets MAX_MOOD. A later top-level MAX_MOOD item overwrites it,
                    // and a non-Int one leaves it as it was.
                    case "31C324FEB1008E21": //MAX_MOOD
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "31C324FEB1008E21"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "31C324FEB1008E21") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "31C324FEB1008E21")) MAX_MOOD = item.AsInt();
                        break;
                    // MOOD_CHAT_INTERVAL_DROP is written only from an Int item. Skipping a
                    // mismatched item consumes its whole block.
                    case "23749536B4C0A218": //MOOD_CHAT_INTERVAL_DROP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "23749536B4C0A218"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "23749536B4C0A218") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "23749536B4C0A218"))
                            MOOD_CHAT_INTERVAL_DROP = item.AsInt();
                        break;
                    // DEEP_SLEEP_WISH and SLEEPY_CONDITION are separate keys. Neither assignment
                    // reads the other.
                    case "2B709E2F9A31A20B": //DEEP_SLEEP_WISH
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2B709E2F9A31A20B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2B709E2F9A31A20B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2B709E2F9A31A20B")) DEEP_SLEEP_WISH = item.AsInt();
                        break;
                    // An Int item sets SLEEPY_CONDITION. The skip path ends on the first 'E' item
                    // carrying this ID, even if other end markers come before it.
                    case "1B709D4B1C79A209": //SLEEPY_CONDITION
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1B709D4B1C79A209"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1B709D4B1C79A209") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1B709D4B1C79A209")) SLEEPY_CONDITION = item.AsInt();
                        break;
                    // HUNGER_FOR_WORK, HUNGER_FOR_HOUR and HUNGER_FOR_DAY are each stored from
                    // their own items. Load derives none of them from another.
                    case "064305720D3CF656": //HUNGER_FOR_WORK
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "064305720D3CF656"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "064305720D3CF656") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "064305720D3CF656")) HUNGER_FOR_WORK = item.AsInt();
                        break;
                    // An Int item sets HUNGER_FOR_HOUR. If AsInt returns 1, the field becomes 1;
                    // the same ID appearing later would replace it.
                    case "0943057207E8C0F2": //HUNGER_FOR_HOUR
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0943057207E8C0F2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0943057207E8C0F2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0943057207E8C0F2")) HUNGER_FOR_HOUR = item.AsInt();
                        break;
                    // MAX_FOOD and MAX_STARVING are stored as read. Load makes no check between
                    // them or against WILL_EAT, STARVING or HUNGRY.
                    case "4E8304C9AD32AEBF": //MAX_FOOD
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4E8304C9AD32AEBF"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4E8304C9AD32AEBF") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4E8304C9AD32AEBF")) MAX_FOOD = item.AsInt();
                        break;
                    // A non-Int MAX_STARVING item leaves the field unchanged. Its block items are
                    // read and discarded up to the end marker with this ID.
                    case "620304C95CE31F19": //MAX_STARVING
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "620304C95CE31F19"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "620304C95CE31F19") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "620304C95CE31F19")) MAX_STARVING = item.AsInt();
                        break;
                    // An Int item sets WILL_EAT. Ordering against MAX_FOOD is not enforced here.
                    case "3D8304C9A8197789": //WILL_EAT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3D8304C9A8197789"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3D8304C9A8197789") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3D8304C9A8197789")) WILL_EAT = item.AsInt();
                        break;
                    // STARVING and HUNGRY are separate keys. For example, data giving 10 and 30
                    // stores exactly those numbers, with no comparison made.
                    case "3B0304C95C31C97A": //STARVING
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3B0304C95C31C97A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3B0304C95C31C97A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3B0304C95C31C97A")) STARVING = item.AsInt();
                        break;
                    // An Int item sets HUNGRY. A block opened by a non-Int HUNGRY item must end
                    // with an 'E' item carrying this ID; otherwise the skip runs to the end of the
                    // data.
                    case "340304C95B2A45DF": //HUNGRY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "340304C95B2A45DF"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "340304C95B2A45DF") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "340304C95B2A45DF")) HUNGRY = item.AsInt();
                        break;
                    // HUNGER_FOR_DAY takes the AsInt result. Load does not relate it to the
                    // DAY_HUNGER key set earlier.
                    case "534387740A06736E": //HUNGER_FOR_DAY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "534387740A06736E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "534387740A06736E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "534387740A06736E")) HUNGER_FOR_DAY = item.AsInt();
                        break;
                    // An Int item sets EXP_FOR_EXAM. Other types skip the block and keep the prior
                    // value.
                    case "28434602941E7962": //EXP_FOR_EXAM
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "28434602941E7962"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "28434602941E7962") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "28434602941E7962")) EXP_FOR_EXAM = item.AsInt();
                        break;
                    // EXP_ADD_PER_LEVEL is stored directly. For example, 100 in the data gives
                    // 100, applied only if the item lies before the stopping 'E' item.
                    case "0BB6771460FDF2FC": //EXP_ADD_PER_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0BB6771460FDF2FC"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0BB6771460FDF2FC") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0BB6771460FDF2FC")) EXP_ADD_PER_LEVEL = item.AsInt();
                        break;
                    // EXP_GAIN_MULT_PR, EXP_GAIN_MULT_TH, EXP_GAIN_LIMIT_PR and EXP_GAIN_LIMIT_TH
                    // are four separate keys. The switch keeps each pair member independent.
                    case "6142AA760BCDC245": //EXP_GAIN_MULT_PR
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6142AA760BCDC245"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6142AA760BCDC245") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6142AA760BCDC245")) EXP_GAIN_MULT_PR = item.AsInt();
                        break;
                    // An Int item sets EXP_GAIN_MULT_TH. A non-Int item's nested entries,
                    // including any EXP_GAIN_ keys, are discarded unapplied.
                    case "7482AA75FE6FD90D": //EXP_GAIN_MULT_TH
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7482AA75FE6FD90D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7482AA75FE6FD90D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7482AA75FE6FD90D")) EXP_GAIN_MULT_TH = item.AsInt();
                        break;
                    // EXP_GAIN_LIMIT_PR takes the integer from AsInt. No check against
                    // EXP_GAIN_MULT_PR is made.
                    case "4002AA75CAE7F3B0": //EXP_GAIN_LIMIT_PR
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4002AA75CAE7F3B0"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4002AA75CAE7F3B0") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4002AA75CAE7F3B0")) EXP_GAIN_LIMIT_PR = item.AsInt();
                        break;
                    // An Int item sets EXP_GAIN_LIMIT_TH. Repeated entries leave the last one
                    // read.
                    case "1202AA6629C8CE4E": //EXP_GAIN_LIMIT_TH
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1202AA6629C8CE4E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1202AA6629C8CE4E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1202AA6629C8CE4E")) EXP_GAIN_LIMIT_TH = item.AsInt();
                        break;
                    // SKILL_SUCCESS_CHANCE_BASIC and the SKILL_SUCCES_ keys that follow are
                    // distinct strings in the switch. Each item reaches only the case whose key it
                    // equals exactly.
                    case "3BB6824EC523F56E": //SKILL_SUCCESS_CHANCE_BASIC
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3BB6824EC523F56E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3BB6824EC523F56E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3BB6824EC523F56E")) SKILL_SUCCESS_CHANCE_BASIC = item.AsInt();
                        break;
                    // An Int item sets SKILL_SUCCES_CHANCE_MIN. Load does not keep it below
                    // SKILL_SUCCESS_CHANCE_BASIC.
                    case "1FB682C80E53F5FE": //SKILL_SUCCES_CHANCE_MIN
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1FB682C80E53F5FE"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1FB682C80E53F5FE") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1FB682C80E53F5FE")) SKILL_SUCCES_CHANCE_MIN = item.AsInt();
                        break;
                    // SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL and SKILL_SUCCES_CHANCE_PER_THEORY_LVL
                    // are stored separately. For example, 2 and 3 stay 2 and 3.
                    case "73B68273873FF58A": //SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "73B68273873FF58A"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "73B68273873FF58A") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "73B68273873FF58A"))
                            SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = item.AsInt();
                        break;
                    // If a SKILL_SUCCES_CHANCE_PER_THEORY_LVL item has another type, the skip loop
                    // reads until the 'E' item with this ID, and the field keeps its value.
                    case "5BB682950B5EF5A6": //SKILL_SUCCES_CHANCE_PER_THEORY_LVL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5BB682950B5EF5A6"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5BB682950B5EF5A6") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5BB682950B5EF5A6"))
                            SKILL_SUCCES_CHANCE_PER_THEORY_LVL = item.AsInt();
                        break;
                    // An Int item sets SKILL_SUCCES_CHANCE_CRAFT_PENALTY. Negative values pass
                    // through without change.
                    case "07B682ACD78EF5D2": //SKILL_SUCCES_CHANCE_CRAFT_PENALTY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "07B682ACD78EF5D2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "07B682ACD78EF5D2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "07B682ACD78EF5D2"))
                            SKILL_SUCCES_CHANCE_CRAFT_PENALTY = item.AsInt();
                        break;
                    // INTEREST_PROGRESS_LIMIT is written only from an Int item. Without this ID in
                    // the data, the field is left as it was.
                    case "3749D5488605576C": //INTEREST_PROGRESS_LIMIT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3749D5488605576C"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3749D5488605576C") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3749D5488605576C")) INTEREST_PROGRESS_LIMIT = item.AsInt();
                        break;
                    // An Int item sets THEORY_LEVEL_CAP. Load does not check it against MAX_SKILL.
                    case "7F405D23F707D179": //THEORY_LEVEL_CAP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7F405D23F707D179"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7F405D23F707D179") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7F405D23F707D179")) THEORY_LEVEL_CAP = item.AsInt();
                        break;
                    // SKILL_CHECK_EXP_BASE and SKILL_CHECK_LEVEL_MULTIPLIER are separate keys.
                    // Load does not combine them.
                    case "5E8BFBEDF3084D84": //SKILL_CHECK_EXP_BASE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5E8BFBEDF3084D84"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5E8BFBEDF3084D84") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5E8BFBEDF3084D84")) SKILL_CHECK_EXP_BASE = item.AsInt();
                        break;
                    // A non-Int SKILL_CHECK_LEVEL_MULTIPLIER item consumes its whole block. The
                    // outer loop then continues from the item after the matching end marker.
                    case "648BFC011A084D88": //SKILL_CHECK_LEVEL_MULTIPLIER
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "648BFC011A084D88"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "648BFC011A084D88") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "648BFC011A084D88"))
                            SKILL_CHECK_LEVEL_MULTIPLIER = item.AsInt();
                        break;
                    // An Int item sets SKILL_FAIL_PENALTY. For example, if AsInt yields 5, the
                    // field holds 5 until a later entry for this ID replaces it.
                    case "7E8BFC843E08C6BD": //SKILL_FAIL_PENALTY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "7E8BFC843E08C6BD"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7E8BFC843E08C6BD") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "7E8BFC843E08C6BD")) SKILL_FAIL_PENALTY = item.AsInt();
                        break;
                    // STAMINA_LIMIT and BASIC_STAMINA are stored independently, so a basic value
                    // above the limit is accepted as given.
                    case "0543284F0C058B0E": //STAMINA_LIMIT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0543284F0C058B0E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0543284F0C058B0E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0543284F0C058B0E")) STAMINA_LIMIT = item.AsInt();
                        break;
                    // An Int item sets BASIC_STAMINA. A mismatched type leaves the field unchanged
                    // and drops its block.
                    case "4E02B27D1CF765FB": //BASIC_STAMINA
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "4E02B27D1CF765FB"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "4E02B27D1CF765FB") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "4E02B27D1CF765FB")) BASIC_STAMINA = item.AsInt();
                        break;
                    // STAMINA_HEALTH_BONUS and STAMINA_WILLPOWER_BONUS are each applied only from
                    // their own Int items.
                    case "3CC2B27D28D9A99B": //STAMINA_HEALTH_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3CC2B27D28D9A99B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3CC2B27D28D9A99B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3CC2B27D28D9A99B")) STAMINA_HEALTH_BONUS = item.AsInt();
                        break;
                    // If a STAMINA_WILLPOWER_BONUS block is never closed, the rest of the data is
                    // consumed inside this case and Load then ends on EndFile.
                    case "2AC2B30C7148D88F": //STAMINA_WILLPOWER_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2AC2B30C7148D88F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2AC2B30C7148D88F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2AC2B30C7148D88F")) STAMINA_WILLPOWER_BONUS = item.AsInt();
                        break;
                    // TIRED_STAMINA_PERCENT and EXHAUSTED_STAMINA_PERCENT are loaded separately.
                    // Load does not keep them in any order or within 0 to 100.
                    case "29736765FC03A81B": //TIRED_STAMINA_PERCENT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "29736765FC03A81B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "29736765FC03A81B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "29736765FC03A81B")) TIRED_STAMINA_PERCENT = item.AsInt();
                        break;
                    // An Int item sets STAMINA_FOR_SLEEP_HOUR_BONUS. Nested entries inside a
                    // non-Int item's block are discarded, including any STAMINA_FOR_SLEEP item
                    // among them.
                    case "516B4CF5DA28A0B6": //STAMINA_FOR_SLEEP_HOUR_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "516B4CF5DA28A0B6"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "516B4CF5DA28A0B6") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "516B4CF5DA28A0B6"))
                            STAMINA_FOR_SLEEP_HOUR_BONUS = item.AsInt();
                        break;
                    // STAMINA_FOR_SLEEP takes the value straight from AsInt. A repeated entry
                    // replaces it.
                    case "056B4CD8B0C0A0B4": //STAMINA_FOR_SLEEP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "056B4CD8B0C0A0B4"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "056B4CD8B0C0A0B4") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "056B4CD8B0C0A0B4")) STAMINA_FOR_SLEEP = item.AsInt();
                        break;
                    // An Int item sets STAMINA_FOR_REST. The rest, sleep and work stamina
                    // constants are independent keys.
                    case "3F6B4CBFA1BAA0B2": //STAMINA_FOR_REST
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3F6B4CBFA1BAA0B2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3F6B4CBFA1BAA0B2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3F6B4CBFA1BAA0B2")) STAMINA_FOR_REST = item.AsInt();
                        break;
                    // STAMINA_FOR_WORK is stored as read. For example, a value of -4 is kept as
                    // -4, because there is no sign check.
                    case "0D6B4CA2BC58A0B0": //STAMINA_FOR_WORK
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0D6B4CA2BC58A0B0"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0D6B4CA2BC58A0B0") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0D6B4CA2BC58A0B0")) STAMINA_FOR_WORK = item.AsInt();
                        break;
                    // An Int item sets EXHAUSTED_STAMINA_PERCENT. For another FieldType, the field
                    // keeps its previous value.
                    case "5F5481AEBE06AB48": //EXHAUSTED_STAMINA_PERCENT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5F5481AEBE06AB48"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5F5481AEBE06AB48") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5F5481AEBE06AB48"))
                            EXHAUSTED_STAMINA_PERCENT = item.AsInt();
                        break;
                    // CURSE_MULT is an integer from AsInt. For example, 3 stays 3, and no scaling
                    // to a fraction happens here.
                    case "64475BD3FC08E9DD": //CURSE_MULT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "64475BD3FC08E9DD"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "64475BD3FC08E9DD") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "64475BD3FC08E9DD")) CURSE_MULT = item.AsInt();
                        break;
                    // An Int item sets RANDOM_PERKS. A non-Int item's block is read through to its
                    // end marker with this ID and dropped.
                    case "24026DFE79223E48": //RANDOM_PERKS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "24026DFE79223E48"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "24026DFE79223E48") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "24026DFE79223E48")) RANDOM_PERKS = item.AsInt();
                        break;
                    // HEALTH_CAP receives the AsInt value with no lower or upper bound applied.
                    case "44428C8F75E34C9D": //HEALTH_CAP
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "44428C8F75E34C9D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "44428C8F75E34C9D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "44428C8F75E34C9D")) HEALTH_CAP = item.AsInt();
                        break;
                    // An Int item sets ORIGIN_BIOME_RADIUS. The ID must match exactly; a different
                    // letter case falls through the switch and is ignored.
                    case "700305A9A79659C3": //ORIGIN_BIOME_RADIUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "700305A9A79659C3"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "700305A9A79659C3") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "700305A9A79659C3")) ORIGIN_BIOME_RADIUS = item.AsInt();
                        break;
                    // NORMAL_PAIN_TASTE and NORMAL_STOMACH_SENSITIVITY are separate keys, each
                    // written only by its own item.
                    case "53433BBB66D54A33": //NORMAL_PAIN_TASTE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "53433BBB66D54A33"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "53433BBB66D54A33") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "53433BBB66D54A33")) NORMAL_PAIN_TASTE = item.AsInt();
                        break;
                    // If NORMAL_STOMACH_SENSITIVITY arrives with a non-Int type, the field is not
                    // changed and its whole block is consumed before the outer loop resumes.
                    case "06C33EE1ACFC9833": //NORMAL_STOMACH_SENSITIVITY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "06C33EE1ACFC9833"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "06C33EE1ACFC9833") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "06C33EE1ACFC9833"))
                            NORMAL_STOMACH_SENSITIVITY = item.AsInt();
                        break;
                    // An Int item sets MIN_EFFICIENCY. A value of 0 is stored, not treated as
                    // missing.
                    case "6B68889C5D0307E1": //MIN_EFFICIENCY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6B68889C5D0307E1"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6B68889C5D0307E1") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6B68889C5D0307E1")) MIN_EFFICIENCY = item.AsInt();
                        break;
                    // MAX_SLEEP_TIME_BONUS is applied in stream order; with two entries, the
                    // second is the one kept.
                    case "156B4D10C9FFA0B8": //MAX_SLEEP_TIME_BONUS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "156B4D10C9FFA0B8"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "156B4D10C9FFA0B8") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "156B4D10C9FFA0B8"))
                            MAX_SLEEP_TIME_BONUS = item.AsInt();
                        break;
                    // CARRY_CAPACITY and CARRY_PER_HEALTH are stored separately. Load does not
                    // compute a total capacity.
                    case "096A374B0705CA49": //CARRY_CAPACITY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "096A374B0705CA49"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "096A374B0705CA49") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "096A374B0705CA49")) CARRY_CAPACITY = item.AsInt();
                        break;
                    // An Int item sets CARRY_PER_HEALTH. A mismatched type causes a skip up to the
                    // 'E' item with this ID.
                    case "3676E2174104501F": //CARRY_PER_HEALTH
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3676E2174104501F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3676E2174104501F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3676E2174104501F")) CARRY_PER_HEALTH = item.AsInt();
                        break;
                    // IDLE_PRIORITY takes the AsInt result. For example, 0 is stored as 0, and
                    // negative values are stored as well.
                    case "0E0C4A03660BB46D": //IDLE_PRIORITY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0E0C4A03660BB46D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0E0C4A03660BB46D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0E0C4A03660BB46D")) IDLE_PRIORITY = item.AsInt();
                        break;
                    // An Int item sets PERK_UNCOVER_CHANCE. A value above 100 is accepted, because
                    // Load has no cap.
                    case "5BF1DECBAA0605A3": //PERK_UNCOVER_CHANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "5BF1DECBAA0605A3"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5BF1DECBAA0605A3") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "5BF1DECBAA0605A3"))
                            PERK_UNCOVER_CHANCE = item.AsInt();
                        break;
                    // DANGER_COEFF and DEFAULT_DANGER_LEVEL are independent keys. Setting one
                    // never touches the other.
                    case "6B62F144760A8181": //DANGER_COEFF
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6B62F144760A8181"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6B62F144760A8181") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6B62F144760A8181")) DANGER_COEFF = item.AsInt();
                        break;
                    // MIN_PERSONALITY_TRAITS and MAX_PERSONALITY_TRAITS are set separately. Data
                    // giving 4 and 2 would be stored as given, without any swap or error.
                    case "1FEAD1A58305901F": //MIN_PERSONALITY_TRAITS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "1FEAD1A58305901F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1FEAD1A58305901F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "1FEAD1A58305901F"))
                            MIN_PERSONALITY_TRAITS = item.AsInt();
                        break;
                    // An Int item sets MAX_PERSONALITY_TRAITS. A non-Int item's block is
                    // discarded, including any MIN_PERSONALITY_TRAITS item nested inside it.
                    case "2F9CB94714056156": //MAX_PERSONALITY_TRAITS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2F9CB94714056156"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2F9CB94714056156") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "2F9CB94714056156"))
                            MAX_PERSONALITY_TRAITS = item.AsInt();
                        break;
                    // HP_MULT is stored as an integer from AsInt. For example, 2 in the data gives
                    // 2.
                    case "0607CCCE760753D2": //HP_MULT
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "0607CCCE760753D2"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0607CCCE760753D2") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "0607CCCE760753D2")) HP_MULT = item.AsInt();
                        break;
                    // An Int item sets DEFAULT_DANGER_LEVEL. If this ID never appears before the
                    // stopping 'E' item, the field keeps its earlier value.
                    case "3D54671B5806337D": //DEFAULT_DANGER_LEVEL
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "3D54671B5806337D"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3D54671B5806337D") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "3D54671B5806337D"))
                            DEFAULT_DANGER_LEVEL = item.AsInt();
                        break;
                    // DAYS_IN_YEAR and HOURS_IN_DAY are each loaded on their own. Load does not
                    // check them against START_HOUR.
                    case "52428A4A6D3E7C81": //DAYS_IN_YEAR
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "52428A4A6D3E7C81"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "52428A4A6D3E7C81") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "52428A4A6D3E7C81")) DAYS_IN_YEAR = item.AsInt();
                        break;
                    // An Int item sets HOURS_IN_DAY. A value of 0 is accepted here without any
                    // check.
                    case "6FC28A4A68468517": //HOURS_IN_DAY
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "6FC28A4A68468517"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6FC28A4A68468517") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "6FC28A4A68468517")) HOURS_IN_DAY = item.AsInt();
                        break;
                    // START_HOUR is stored as read, so a value of HOURS_IN_DAY or more is not
                    // wrapped or rejected by Load.
                    case "07378886C206FB5B": //START_HOUR
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "07378886C206FB5B"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "07378886C206FB5B") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "07378886C206FB5B")) START_HOUR = item.AsInt();
                        break;
                    // An Int item sets KNOWLEDGE_BONUS_PROGRESS. For another type, the field keeps
                    // its value while the block is consumed.
                    case "03C4E192AF06714E": //KNOWLEDGE_BONUS_PROGRESS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "03C4E192AF06714E"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "03C4E192AF06714E") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "03C4E192AF06714E"))
                            KNOWLEDGE_BONUS_PROGRESS = item.AsInt();
                        break;
                    // STARTING_APPRENTICES and MULLIGAN_APPRENTICES are separate keys. Load does
                    // not relate the two counts.
                    case "297C9D495D38AB06": //STARTING_APPRENTICES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "297C9D495D38AB06"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "297C9D495D38AB06") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "297C9D495D38AB06")) STARTING_APPRENTICES = item.AsInt();
                        break;
                    // An Int item sets PARTY_MOVE_POINTS. RETREAT_MOVE_POINTS, set earlier, is not
                    // compared with it.
                    case "37DD4E7E5B0595EE": //PARTY_MOVE_POINTS
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "37DD4E7E5B0595EE"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "37DD4E7E5B0595EE") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "37DD4E7E5B0595EE")) PARTY_MOVE_POINTS = item.AsInt();
                        break;
                    // MULLIGAN_APPRENTICES takes the AsInt value. A repeated top-level entry
                    // replaces it, and a non-Int entry leaves it as it was.
                    case "777FA6680001F729": //MULLIGAN_APPRENTICES
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "777FA6680001F729"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "777FA6680001F729") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        if (!(item.Mode == 'E' && item.FieldID == "777FA6680001F729"))
                            MULLIGAN_APPRENTICES = item.AsInt();
                        break;
                    // This is the last key handled. After its break, control returns to the
                    // EndFile test at the top of the outer loop, and any following item is read
                    // and dispatched the same way.
                    case "2E32D36755026C4F": //STARTING_SUSTENANCE
                        if (item.FieldType != "Int")
                        {
                            if (!(item.Mode == 'E' && item.FieldID == "2E32D36755026C4F"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2E32D36755026C4F") break; //Out of the while switch
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        }
                        // An Int item stores the AsInt result in STARTING_SUSTENANCE. For example,
                        // AsInt yielding 20 sets the field to 20 before the next outer pass.
                        if (!(item.Mode == 'E' && item.FieldID == "2E32D36755026C4F"))
                            STARTING_SUSTENANCE = item.AsInt();
                        break;
                }
            }
        }
    }
}

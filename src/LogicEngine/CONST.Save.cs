 /*
  * Writes the current values of CONST's static settings into a FileStringSaver as one flat record:
  * an opening 'O' item, a run of 'P' items and a closing 'E' item. Save reads each static value
  * once and skips it when it equals zero. Otherwise it writes the value's name, a fixed FieldID
  * literal, the type label "Int" and the value's ToString() text. The opening and closing items
  * both carry the caller's objName and objID, so this call's 'P' items sit between a matching
  * pair. Nothing is kept between calls, so calling Save twice writes two full records built from
  * whatever the statics hold at each moment.
  */
 using UniRx;

 namespace LogicEngine
 {
  public static partial class CONST
  {
   /// <summary>
   /// fs receives every item through Write and is used on the first line, so a null fs throws
   /// NullReferenceException before any item is written. objName and objID are placed on both the
   /// opening and the closing item. key defaults to the empty string and goes only into the opening
   /// item's KeyValue, never into a 'P' or 'E' item.
   /// </summary>
   public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
   {
    // The labels ListType "None", FieldType "Static" and the ClassID literal are the same on every
    // call; only Name, FieldID and KeyValue vary with the arguments. This write has to come first
    // because the 'P' items below carry no objName or objID of their own. They are tied to this
    // object only by their place between this item and the closing one.
    fs.Write(new FSItem('O') {Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "3B026DFE758E2DD8", KeyValue = key});

    // Each line from here down has the same shape: a != 0 test on one static value, then a 'P'
    // item with Name set to the identifier as a string, FieldType "Int", a literal FieldID and
    // Value from ToString(). Worked example: FIELD_OF_VIEW = 7 writes one item with Value "7".
    // FIELD_OF_VIEW = 0 writes nothing, so a zero shows in the output only as a missing item.
    if(FIELD_OF_VIEW != 0)    fs.Write(new FSItem('P') {Name = "FIELD_OF_VIEW", FieldType = "Int", FieldID = "65E043519B019B51", Value = FIELD_OF_VIEW.ToString()});
    // The Name strings are plain literals, so renaming a field with a refactoring tool leaves its
    // Name text unchanged. The string and the identifier have to be edited together to keep them
    // matching.
    if(SUMMON_CHILDREN_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "SUMMON_CHILDREN_RADIUS", FieldType = "Int", FieldID = "3DE962318903B711", Value = SUMMON_CHILDREN_RADIUS.ToString()});
    if(DAY_HUNGER != 0)    fs.Write(new FSItem('P') {Name = "DAY_HUNGER", FieldType = "Int", FieldID = "05DE74F23802C7DE", Value = DAY_HUNGER.ToString()});
    if(MAX_PARTIES != 0)    fs.Write(new FSItem('P') {Name = "MAX_PARTIES", FieldType = "Int", FieldID = "7D05BA12EC027EE6", Value = MAX_PARTIES.ToString()});
    if(INSPIRE_TRIGGER != 0)    fs.Write(new FSItem('P') {Name = "INSPIRE_TRIGGER", FieldType = "Int", FieldID = "2EFA62FABC0186E6", Value = INSPIRE_TRIGGER.ToString()});
    if(INSPIRE_ROUND != 0)    fs.Write(new FSItem('P') {Name = "INSPIRE_ROUND", FieldType = "Int", FieldID = "17FA631D2E01955D", Value = INSPIRE_ROUND.ToString()});
    // The test is != 0, not > 0, so negative values are written too: BIGGER_OPPONENT_GROUP = -2
    // produces Value "-2". For an int, the parameterless ToString() takes its negative sign from
    // the current culture's NumberFormatInfo, so the sign character follows the culture the
    // program runs under.
    if(BIGGER_OPPONENT_GROUP != 0)    fs.Write(new FSItem('P') {Name = "BIGGER_OPPONENT_GROUP", FieldType = "Int", FieldID = "0FE7F8875F02CA59", Value = BIGGER_OPPONENT_GROUP.ToString()});
    if(RETREAT_MOVE_POINTS != 0)    fs.Write(new FSItem('P') {Name = "RETREAT_MOVE_POINTS", FieldType = "Int", FieldID = "666BA6DD2A048D19", Value = RETREAT_MOVE_POINTS.ToString()});
    if(MAX_ACTIONS != 0)    fs.Write(new FSItem('P') {Name = "MAX_ACTIONS", FieldType = "Int", FieldID = "6788BB667202ACD2", Value = MAX_ACTIONS.ToString()});
    if(RETREAT_FATIGUE != 0)    fs.Write(new FSItem('P') {Name = "RETREAT_FATIGUE", FieldType = "Int", FieldID = "4F23FDD3BD02D226", Value = RETREAT_FATIGUE.ToString()});
    // The Write calls run strictly in the order of these lines, so items reach fs in this
    // listing's order. Moving a line changes where its item lands among the others, while the set
    // of items written for given values stays the same.
    if(MAX_CARDS != 0)    fs.Write(new FSItem('P') {Name = "MAX_CARDS", FieldType = "Int", FieldID = "27F5F5EE47098207", Value = MAX_CARDS.ToString()});
    if(COMMON_SCROLL_POINTS != 0)    fs.Write(new FSItem('P') {Name = "COMMON_SCROLL_POINTS", FieldType = "Int", FieldID = "4790E5C7E50710C9", Value = COMMON_SCROLL_POINTS.ToString()});
    if(UNCOMMON_SCROLL_POINTS != 0)    fs.Write(new FSItem('P') {Name = "UNCOMMON_SCROLL_POINTS", FieldType = "Int", FieldID = "7C90E5CEBF0710CB", Value = UNCOMMON_SCROLL_POINTS.ToString()});
    if(RARE_SCROLL_POINTS != 0)    fs.Write(new FSItem('P') {Name = "RARE_SCROLL_POINTS", FieldType = "Int", FieldID = "5F90E5D5220710CD", Value = RARE_SCROLL_POINTS.ToString()});
    if(COMMON_BOOK_BONUS != 0)    fs.Write(new FSItem('P') {Name = "COMMON_BOOK_BONUS", FieldType = "Int", FieldID = "5E90E594010710BF", Value = COMMON_BOOK_BONUS.ToString()});
    if(UNCOMMON_BOOK_BONUS != 0)    fs.Write(new FSItem('P') {Name = "UNCOMMON_BOOK_BONUS", FieldType = "Int", FieldID = "0F90E5A1DE0710C1", Value = UNCOMMON_BOOK_BONUS.ToString()});
    if(RARE_BOOK_BONUS != 0)    fs.Write(new FSItem('P') {Name = "RARE_BOOK_BONUS", FieldType = "Int", FieldID = "7E90E5AA980710C3", Value = RARE_BOOK_BONUS.ToString()});
    if(ALL_BOOKS_BONUS != 0)    fs.Write(new FSItem('P') {Name = "ALL_BOOKS_BONUS", FieldType = "Int", FieldID = "2790E5BB230710C5", Value = ALL_BOOKS_BONUS.ToString()});
    // Each guard looks only at its own value, so related values are not written as a group. With
    // START_ENERGY = 50 and SPIRE_MAX_ENERGY = 0, only the START_ENERGY item appears, and
    // ENERGY_INCOME is decided on its own value again.
    if(START_ENERGY != 0)    fs.Write(new FSItem('P') {Name = "START_ENERGY", FieldType = "Int", FieldID = "1C37772A990B3100", Value = START_ENERGY.ToString()});
    if(SPIRE_MAX_ENERGY != 0)    fs.Write(new FSItem('P') {Name = "SPIRE_MAX_ENERGY", FieldType = "Int", FieldID = "55377BE6D90C0F21", Value = SPIRE_MAX_ENERGY.ToString()});
    if(ENERGY_INCOME != 0)    fs.Write(new FSItem('P') {Name = "ENERGY_INCOME", FieldType = "Int", FieldID = "6F37935FD511E6E3", Value = ENERGY_INCOME.ToString()});
    // Every FieldID here is a literal typed into the line itself, and nothing in Save computes it.
    // A new entry therefore needs its own FieldID literal written alongside its Name and its
    // guard.
    if(SEASON_DURATION != 0)    fs.Write(new FSItem('P') {Name = "SEASON_DURATION", FieldType = "Int", FieldID = "7F31A9A4AA012DFA", Value = SEASON_DURATION.ToString()});
    if(SKILL_EXP != 0)    fs.Write(new FSItem('P') {Name = "SKILL_EXP", FieldType = "Int", FieldID = "0BB4C6F7A80571F0", Value = SKILL_EXP.ToString()});
    if(SPELL_EXP != 0)    fs.Write(new FSItem('P') {Name = "SPELL_EXP", FieldType = "Int", FieldID = "77B4C6FF820571F2", Value = SPELL_EXP.ToString()});
    if(CARD_LEVEL_DIFF != 0)    fs.Write(new FSItem('P') {Name = "CARD_LEVEL_DIFF", FieldType = "Int", FieldID = "35D59D7A9905D4B0", Value = CARD_LEVEL_DIFF.ToString()});
    if(MAX_CREATURES != 0)    fs.Write(new FSItem('P') {Name = "MAX_CREATURES", FieldType = "Int", FieldID = "7E345CEB75018D53", Value = MAX_CREATURES.ToString()});
    if(DEATH_MOOD_PENALTY != 0)    fs.Write(new FSItem('P') {Name = "DEATH_MOOD_PENALTY", FieldType = "Int", FieldID = "67F328F71B06729F", Value = DEATH_MOOD_PENALTY.ToString()});
    if(AILMENT_MOOD_PENALTY != 0)    fs.Write(new FSItem('P') {Name = "AILMENT_MOOD_PENALTY", FieldType = "Int", FieldID = "57C5544FA701C05C", Value = AILMENT_MOOD_PENALTY.ToString()});
    if(WIN_ENCOUNTER_MOOD != 0)    fs.Write(new FSItem('P') {Name = "WIN_ENCOUNTER_MOOD", FieldType = "Int", FieldID = "37F7254B4002F9F4", Value = WIN_ENCOUNTER_MOOD.ToString()});
    if(INJURY_MOOD_PENALTY != 0)    fs.Write(new FSItem('P') {Name = "INJURY_MOOD_PENALTY", FieldType = "Int", FieldID = "2FFC49F1A6029D58", Value = INJURY_MOOD_PENALTY.ToString()});
    // Values are read at the moment Save runs. If the program changes a static value between two
    // Save calls, the two records differ for that entry. A value changed to 0 disappears from the
    // later record instead of being written as "0".
    if(EXP_FOR_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "EXP_FOR_LEVEL", FieldType = "Int", FieldID = "6682B0AD47EEAE9F", Value = EXP_FOR_LEVEL.ToString()});
    if(MAX_SKILL != 0)    fs.Write(new FSItem('P') {Name = "MAX_SKILL", FieldType = "Int", FieldID = "0DC27E83B586AB34", Value = MAX_SKILL.ToString()});
    if(SPECIALIZATION_SKILL_BOOST != 0)    fs.Write(new FSItem('P') {Name = "SPECIALIZATION_SKILL_BOOST", FieldType = "Int", FieldID = "5FB562DD1A06C06B", Value = SPECIALIZATION_SKILL_BOOST.ToString()});
    if(START_EXP != 0)    fs.Write(new FSItem('P') {Name = "START_EXP", FieldType = "Int", FieldID = "0FE58ADF1706AD52", Value = START_EXP.ToString()});
    if(START_SKILL != 0)    fs.Write(new FSItem('P') {Name = "START_SKILL", FieldType = "Int", FieldID = "7C05BD77F6071291", Value = START_SKILL.ToString()});
    if(START_STAT_UPGRADES != 0)    fs.Write(new FSItem('P') {Name = "START_STAT_UPGRADES", FieldType = "Int", FieldID = "5F05BD82C4071295", Value = START_STAT_UPGRADES.ToString()});
    if(DOMINANT_BONUS != 0)    fs.Write(new FSItem('P') {Name = "DOMINANT_BONUS", FieldType = "Int", FieldID = "2EDD8B1FD509BA5C", Value = DOMINANT_BONUS.ToString()});
    // Adding another static value to the record takes a new line of this shape anywhere between
    // the opening write and the closing write. A line placed after the 'E' write would put its 'P'
    // item outside the bracketing pair.
    if(POISON_GRADE != 0)    fs.Write(new FSItem('P') {Name = "POISON_GRADE", FieldType = "Int", FieldID = "04095BBA890D5B96", Value = POISON_GRADE.ToString()});
    if(MOOD_STATES != 0)    fs.Write(new FSItem('P') {Name = "MOOD_STATES", FieldType = "Int", FieldID = "27D54A8D8403852B", Value = MOOD_STATES.ToString()});
    if(CRAFT_FATIGUE_COST != 0)    fs.Write(new FSItem('P') {Name = "CRAFT_FATIGUE_COST", FieldType = "Int", FieldID = "47E6870E97026ABB", Value = CRAFT_FATIGUE_COST.ToString()});
    if(INFECTION_PROPAGATE != 0)    fs.Write(new FSItem('P') {Name = "INFECTION_PROPAGATE", FieldType = "Int", FieldID = "272D73549102C93B", Value = INFECTION_PROPAGATE.ToString()});
    if(INJURY_PROPAGATE != 0)    fs.Write(new FSItem('P') {Name = "INJURY_PROPAGATE", FieldType = "Int", FieldID = "0FFC49C6B4027FBB", Value = INJURY_PROPAGATE.ToString()});
    if(DRIVING_FORCE_MOOD != 0)    fs.Write(new FSItem('P') {Name = "DRIVING_FORCE_MOOD", FieldType = "Int", FieldID = "5E664F849F02BFA4", Value = DRIVING_FORCE_MOOD.ToString()});
    if(MAX_AILMENTS != 0)    fs.Write(new FSItem('P') {Name = "MAX_AILMENTS", FieldType = "Int", FieldID = "1F5CBE160A0A21F4", Value = MAX_AILMENTS.ToString()});
    if(STAT_SCORE != 0)    fs.Write(new FSItem('P') {Name = "STAT_SCORE", FieldType = "Int", FieldID = "07F45F23AD082B51", Value = STAT_SCORE.ToString()});
    if(STAT_DELTA != 0)    fs.Write(new FSItem('P') {Name = "STAT_DELTA", FieldType = "Int", FieldID = "5805BAE35F02A3A0", Value = STAT_DELTA.ToString()});
    if(TEACH_BASE_EXP != 0)    fs.Write(new FSItem('P') {Name = "TEACH_BASE_EXP", FieldType = "Int", FieldID = "778BEBA73C06E371", Value = TEACH_BASE_EXP.ToString()});
    if(TEACH_LEVEL_DIFF_MULTIPLIER != 0)    fs.Write(new FSItem('P') {Name = "TEACH_LEVEL_DIFF_MULTIPLIER", FieldType = "Int", FieldID = "668BEBB0CA06E373", Value = TEACH_LEVEL_DIFF_MULTIPLIER.ToString()});
    // No range is checked: whatever the field holds, positive, negative or as large as its type
    // allows, is turned into text as it stands. If the field is an int holding int.MaxValue, for
    // instance, Value becomes "2147483647".
    if(DAMAGE_RANDOMNESS != 0)    fs.Write(new FSItem('P') {Name = "DAMAGE_RANDOMNESS", FieldType = "Int", FieldID = "43FC36B0FF07759A", Value = DAMAGE_RANDOMNESS.ToString()});
    if(CRITICAL_HIT != 0)    fs.Write(new FSItem('P') {Name = "CRITICAL_HIT", FieldType = "Int", FieldID = "1FFC308E5D0634FD", Value = CRITICAL_HIT.ToString()});
    if(TREATMENT_INTERVAL != 0)    fs.Write(new FSItem('P') {Name = "TREATMENT_INTERVAL", FieldType = "Int", FieldID = "03C4DA8FE106105E", Value = TREATMENT_INTERVAL.ToString()});
    if(SKILL_HEAL != 0)    fs.Write(new FSItem('P') {Name = "SKILL_HEAL", FieldType = "Int", FieldID = "1FEC4B379A07AD93", Value = SKILL_HEAL.ToString()});
    if(BOOK_LITERACY_EXP != 0)    fs.Write(new FSItem('P') {Name = "BOOK_LITERACY_EXP", FieldType = "Int", FieldID = "09C7C6B3F503B29D", Value = BOOK_LITERACY_EXP.ToString()});
    if(BOOK_LITERACY_DIVIDER != 0)    fs.Write(new FSItem('P') {Name = "BOOK_LITERACY_DIVIDER", FieldType = "Int", FieldID = "4DC7C5F6CC023384", Value = BOOK_LITERACY_DIVIDER.ToString()});
    if(BOOK_EXP != 0)    fs.Write(new FSItem('P') {Name = "BOOK_EXP", FieldType = "Int", FieldID = "1B98022D2105B60F", Value = BOOK_EXP.ToString()});
    if(BOOK_LITERACY_MULTIPLIER != 0)    fs.Write(new FSItem('P') {Name = "BOOK_LITERACY_MULTIPLIER", FieldType = "Int", FieldID = "4B98027A5E05B611", Value = BOOK_LITERACY_MULTIPLIER.ToString()});
    // Save stores the raw value of each field and does no arithmetic. A quantity derived from
    // several of these values, such as RESEARCH_WORK combined with RESEARCH_WORK_PER_LEVEL, never
    // appears in the record; only its inputs do, each under its own guard.
    if(RESEARCH_WORK != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_WORK", FieldType = "Int", FieldID = "4F4768254404F776", Value = RESEARCH_WORK.ToString()});
    if(RESEARCH_WORK_PER_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_WORK_PER_LEVEL", FieldType = "Int", FieldID = "3B4768346004F7A2", Value = RESEARCH_WORK_PER_LEVEL.ToString()});
    if(RESEARCH_EXPERIMENT_WORK != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_EXPERIMENT_WORK", FieldType = "Int", FieldID = "4F476757FA04F70D", Value = RESEARCH_EXPERIMENT_WORK.ToString()});
    if(RESEARCH_ENERGY_PER_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_ENERGY_PER_LEVEL", FieldType = "Int", FieldID = "6AC3A6042204844D", Value = RESEARCH_ENERGY_PER_LEVEL.ToString()});
    if(RESEARCH_ENERGY_COST != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_ENERGY_COST", FieldType = "Int", FieldID = "3FC3A5F282048449", Value = RESEARCH_ENERGY_COST.ToString()});
    if(RESEARCH_BASE_EXP != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_BASE_EXP", FieldType = "Int", FieldID = "0C8BF89374075C1E", Value = RESEARCH_BASE_EXP.ToString()});
    if(RESEARCH_LEVEL_MULTIPLIER != 0)    fs.Write(new FSItem('P') {Name = "RESEARCH_LEVEL_MULTIPLIER", FieldType = "Int", FieldID = "3E8BF89CFD075C22", Value = RESEARCH_LEVEL_MULTIPLIER.ToString()});
    if(EXPERIMENTING_BASE_EXP != 0)    fs.Write(new FSItem('P') {Name = "EXPERIMENTING_BASE_EXP", FieldType = "Int", FieldID = "1E8BFACA3307D4CF", Value = EXPERIMENTING_BASE_EXP.ToString()});
    if(EXPERIMENTING_LEVEL_MULTIPLIER != 0)    fs.Write(new FSItem('P') {Name = "EXPERIMENTING_LEVEL_MULTIPLIER", FieldType = "Int", FieldID = "558BFAD25907D4D3", Value = EXPERIMENTING_LEVEL_MULTIPLIER.ToString()});
    if(EXPERIMENTING_OPEN_KNOWLEDGE != 0)    fs.Write(new FSItem('P') {Name = "EXPERIMENTING_OPEN_KNOWLEDGE", FieldType = "Int", FieldID = "168BFB8CD7084D80", Value = EXPERIMENTING_OPEN_KNOWLEDGE.ToString()});
    if(LEADER_RELATIONSHIP_COEFF != 0)    fs.Write(new FSItem('P') {Name = "LEADER_RELATIONSHIP_COEFF", FieldType = "Int", FieldID = "3F0D96D47404F35B", Value = LEADER_RELATIONSHIP_COEFF.ToString()});
    if(DECISION_CHARISMA_COEFF != 0)    fs.Write(new FSItem('P') {Name = "DECISION_CHARISMA_COEFF", FieldType = "Int", FieldID = "070304F79D0E1C17", Value = DECISION_CHARISMA_COEFF.ToString()});
    // A chance-style value of 0 is skipped like any other: DEFAULT_RISK_CHANCE = 0 leaves no item,
    // while DEFAULT_RISK_CHANCE = 25 gives Value "25". No percent sign or scaling is added to the
    // text.
    if(DEFAULT_RISK_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "DEFAULT_RISK_CHANCE", FieldType = "Int", FieldID = "4705937860057A3E", Value = DEFAULT_RISK_CHANCE.ToString()});
    if(DECISION_WILLPOWER_COEFF != 0)    fs.Write(new FSItem('P') {Name = "DECISION_WILLPOWER_COEFF", FieldType = "Int", FieldID = "634B2DA7FE06F287", Value = DECISION_WILLPOWER_COEFF.ToString()});
    if(RISKINESS_MULTIPLIER != 0)    fs.Write(new FSItem('P') {Name = "RISKINESS_MULTIPLIER", FieldType = "Int", FieldID = "03E8677BF406D97D", Value = RISKINESS_MULTIPLIER.ToString()});
    if(CRAFT_MAX_UNSKILL_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "CRAFT_MAX_UNSKILL_CHANCE", FieldType = "Int", FieldID = "00C30F1DA38B0CA8", Value = CRAFT_MAX_UNSKILL_CHANCE.ToString()});
    if(CRAFT_SKILL_BONUS != 0)    fs.Write(new FSItem('P') {Name = "CRAFT_SKILL_BONUS", FieldType = "Int", FieldID = "1DC30F1D505725CA", Value = CRAFT_SKILL_BONUS.ToString()});
    if(CRAFT_MIN_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "CRAFT_MIN_CHANCE", FieldType = "Int", FieldID = "03830F1D47319A4F", Value = CRAFT_MIN_CHANCE.ToString()});
    // If any Write call throws, the remaining lines, including the closing 'E' write, never run.
    // An exception part way through therefore ends the call after an opening item with no matching
    // close, and Save takes back none of the items it handed over before the throw.
    if(TRAVEL_SPEED != 0)    fs.Write(new FSItem('P') {Name = "TRAVEL_SPEED", FieldType = "Int", FieldID = "2E832378A5725FAE", Value = TRAVEL_SPEED.ToString()});
    if(BASIC_EXAM_SUCCESS != 0)    fs.Write(new FSItem('P') {Name = "BASIC_EXAM_SUCCESS", FieldType = "Int", FieldID = "0E0346008178C8C7", Value = BASIC_EXAM_SUCCESS.ToString()});
    if(MIN_SKILL_TO_TEACH != 0)    fs.Write(new FSItem('P') {Name = "MIN_SKILL_TO_TEACH", FieldType = "Int", FieldID = "5702EDF275BFA97C", Value = MIN_SKILL_TO_TEACH.ToString()});
    if(MAX_BOOK_SKILL_OVER != 0)    fs.Write(new FSItem('P') {Name = "MAX_BOOK_SKILL_OVER", FieldType = "Int", FieldID = "63C7C59E7F02334E", Value = MAX_BOOK_SKILL_OVER.ToString()});
    if(EVENT_SKIP_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "EVENT_SKIP_CHANCE", FieldType = "Int", FieldID = "5AFC1B5C45086C68", Value = EVENT_SKIP_CHANCE.ToString()});
    if(ESCAPE_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "ESCAPE_CHANCE", FieldType = "Int", FieldID = "130EF1725505B71A", Value = ESCAPE_CHANCE.ToString()});
    if(GATHER_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "GATHER_RADIUS", FieldType = "Int", FieldID = "0748C087AA04E347", Value = GATHER_RADIUS.ToString()});
    if(MAX_BOOK_KNOWLEDGE_DELTA != 0)    fs.Write(new FSItem('P') {Name = "MAX_BOOK_KNOWLEDGE_DELTA", FieldType = "Int", FieldID = "03D38A076B0113D8", Value = MAX_BOOK_KNOWLEDGE_DELTA.ToString()});
    if(MAX_BOOK_KNOWLEDGE != 0)    fs.Write(new FSItem('P') {Name = "MAX_BOOK_KNOWLEDGE", FieldType = "Int", FieldID = "27B117AE280779DA", Value = MAX_BOOK_KNOWLEDGE.ToString()});
    if(SPIRE_SCOUTING_BONUS_PER_FLOOR != 0)    fs.Write(new FSItem('P') {Name = "SPIRE_SCOUTING_BONUS_PER_FLOOR", FieldType = "Int", FieldID = "6EC33199A26DD04B", Value = SPIRE_SCOUTING_BONUS_PER_FLOOR.ToString()});
    if(SPIRE_SCOUTING_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "SPIRE_SCOUTING_RADIUS", FieldType = "Int", FieldID = "3D4331997A840B0F", Value = SPIRE_SCOUTING_RADIUS.ToString()});
    if(EXPLORE_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "EXPLORE_RADIUS", FieldType = "Int", FieldID = "62C33199607C894E", Value = EXPLORE_RADIUS.ToString()});
    if(SCOUTING_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "SCOUTING_RADIUS", FieldType = "Int", FieldID = "5A4331995ACF6E19", Value = SCOUTING_RADIUS.ToString()});
    // Every item is a fresh FSItem built with an object initializer, so no item instance is shared
    // between lines. Properties not set in a line's initializer keep whatever FSItem's
    // construction gives them; a 'P' item never sets ListType, ClassID or KeyValue.
    if(EXPLORATION_BASE != 0)    fs.Write(new FSItem('P') {Name = "EXPLORATION_BASE", FieldType = "Int", FieldID = "07033970B1779FED", Value = EXPLORATION_BASE.ToString()});
    if(EXPLORATION_PER_HUMAN != 0)    fs.Write(new FSItem('P') {Name = "EXPLORATION_PER_HUMAN", FieldType = "Int", FieldID = "27833970B5977498", Value = EXPLORATION_PER_HUMAN.ToString()});
    if(EXPLORATION_NEED != 0)    fs.Write(new FSItem('P') {Name = "EXPLORATION_NEED", FieldType = "Int", FieldID = "68033970B88CA4F8", Value = EXPLORATION_NEED.ToString()});
    if(EXPLORATION_LOCATION_BONUS != 0)    fs.Write(new FSItem('P') {Name = "EXPLORATION_LOCATION_BONUS", FieldType = "Int", FieldID = "17033970F309502A", Value = EXPLORATION_LOCATION_BONUS.ToString()});
    if(MAX_LOCATION_EVENTS != 0)    fs.Write(new FSItem('P') {Name = "MAX_LOCATION_EVENTS", FieldType = "Int", FieldID = "0692D9FBA006797E", Value = MAX_LOCATION_EVENTS.ToString()});
    // Items for related names need not be adjacent. SPIRE_START_ENERGY is written here, far from
    // SPIRE_MAX_ENERGY above, because placement follows the listing and nothing groups entries by
    // name.
    if(SPIRE_START_ENERGY != 0)    fs.Write(new FSItem('P') {Name = "SPIRE_START_ENERGY", FieldType = "Int", FieldID = "6D2FF22CAC010716", Value = SPIRE_START_ENERGY.ToString()});
    if(BUILD_COST_PER_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "BUILD_COST_PER_LEVEL", FieldType = "Int", FieldID = "2265C602DD048215", Value = BUILD_COST_PER_LEVEL.ToString()});
    if(BUILD_COST_PER_ROOM != 0)    fs.Write(new FSItem('P') {Name = "BUILD_COST_PER_ROOM", FieldType = "Int", FieldID = "2365C647C204827E", Value = BUILD_COST_PER_ROOM.ToString()});
    if(ROOMS_UPKEEP_INCREMENT != 0)    fs.Write(new FSItem('P') {Name = "ROOMS_UPKEEP_INCREMENT", FieldType = "Int", FieldID = "4365C682670482DE", Value = ROOMS_UPKEEP_INCREMENT.ToString()});
    if(CALL_MIN_ENERGY != 0)    fs.Write(new FSItem('P') {Name = "CALL_MIN_ENERGY", FieldType = "Int", FieldID = "3FB1F617BF0650B1", Value = CALL_MIN_ENERGY.ToString()});
    if(CALL_PER_APPRENTICE != 0)    fs.Write(new FSItem('P') {Name = "CALL_PER_APPRENTICE", FieldType = "Int", FieldID = "4BB1F627740650B5", Value = CALL_PER_APPRENTICE.ToString()});
    if(CALL_REJECT_PENALTY != 0)    fs.Write(new FSItem('P') {Name = "CALL_REJECT_PENALTY", FieldType = "Int", FieldID = "53B1F63F070650B9", Value = CALL_REJECT_PENALTY.ToString()});
    if(CALL_MAX_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "CALL_MAX_CHANCE", FieldType = "Int", FieldID = "57B1F64E140650BD", Value = CALL_MAX_CHANCE.ToString()});
    if(CALL_PERCENT_ENERGY != 0)    fs.Write(new FSItem('P') {Name = "CALL_PERCENT_ENERGY", FieldType = "Int", FieldID = "5FB1F66C1A0650C1", Value = CALL_PERCENT_ENERGY.ToString()});
    if(CALL_TODAY_PERCENT != 0)    fs.Write(new FSItem('P') {Name = "CALL_TODAY_PERCENT", FieldType = "Int", FieldID = "17B1F7C46907086C", Value = CALL_TODAY_PERCENT.ToString()});
    // Every value line passes 'P' to the FSItem constructor. Only the first write uses 'O' and
    // only the last uses 'E', so a line copied from here keeps the right item kind as long as it
    // stays between them.
    if(MAX_LOG_ENTRIES != 0)    fs.Write(new FSItem('P') {Name = "MAX_LOG_ENTRIES", FieldType = "Int", FieldID = "2C49FFE247056CBD", Value = MAX_LOG_ENTRIES.ToString()});
    if(START_BOOKS != 0)    fs.Write(new FSItem('P') {Name = "START_BOOKS", FieldType = "Int", FieldID = "449769BD7E0575A4", Value = START_BOOKS.ToString()});
    if(MAX_BOOKS_IN_SKILL != 0)    fs.Write(new FSItem('P') {Name = "MAX_BOOKS_IN_SKILL", FieldType = "Int", FieldID = "5D97753991057B57", Value = MAX_BOOKS_IN_SKILL.ToString()});
    if(SPIRE_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "SPIRE_RADIUS", FieldType = "Int", FieldID = "374CC9F93A077411", Value = SPIRE_RADIUS.ToString()});
    if(FUNDAMENTAL_BASE_EXP != 0)    fs.Write(new FSItem('P') {Name = "FUNDAMENTAL_BASE_EXP", FieldType = "Int", FieldID = "7E8BFD9AA7093F6C", Value = FUNDAMENTAL_BASE_EXP.ToString()});
    if(FUNDAMENTAL_LEVEL_DIVIDER != 0)    fs.Write(new FSItem('P') {Name = "FUNDAMENTAL_LEVEL_DIVIDER", FieldType = "Int", FieldID = "2F8BFDA37E093F6E", Value = FUNDAMENTAL_LEVEL_DIVIDER.ToString()});
    // Each identifier is mentioned three times on its line: in the test, in Name and in Value.
    // They are kept in step only by hand, so a line whose Name names one field but reads another
    // would write the other field's value under that name, with nothing in Save to notice.
    if(MAX_STAT != 0)    fs.Write(new FSItem('P') {Name = "MAX_STAT", FieldType = "Int", FieldID = "23827E83A961A89F", Value = MAX_STAT.ToString()});
    if(STAT_SUCCESS_CHANCE_BASIC != 0)    fs.Write(new FSItem('P') {Name = "STAT_SUCCESS_CHANCE_BASIC", FieldType = "Int", FieldID = "6FC15C038E04726D", Value = STAT_SUCCESS_CHANCE_BASIC.ToString()});
    if(STAT_SUCCESS_CHANCE_PER_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "STAT_SUCCESS_CHANCE_PER_LEVEL", FieldType = "Int", FieldID = "71C15C53F6047333", Value = STAT_SUCCESS_CHANCE_PER_LEVEL.ToString()});
    // Save does not compare pairs of values. MIN_STAT_SUM greater than MAX_STAT_SUM is written as
    // found, and if MIN_STAT_SUM = 0 while MAX_STAT_SUM = 40, only the MAX_STAT_SUM item appears,
    // with Value "40".
    if(MIN_STAT_SUM != 0)    fs.Write(new FSItem('P') {Name = "MIN_STAT_SUM", FieldType = "Int", FieldID = "4BAE73A8110583A1", Value = MIN_STAT_SUM.ToString()});
    if(MAX_STAT_SUM != 0)    fs.Write(new FSItem('P') {Name = "MAX_STAT_SUM", FieldType = "Int", FieldID = "3BAE73BC8F0583A5", Value = MAX_STAT_SUM.ToString()});
    if(ENERGY_LIMIT != 0)    fs.Write(new FSItem('P') {Name = "ENERGY_LIMIT", FieldType = "Int", FieldID = "4643281C97058B0C", Value = ENERGY_LIMIT.ToString()});
    if(RANDOM_MAX_ENERGY != 0)    fs.Write(new FSItem('P') {Name = "RANDOM_MAX_ENERGY", FieldType = "Int", FieldID = "317CA5C40503A38A", Value = RANDOM_MAX_ENERGY.ToString()});
    if(MAX_ENERGY_PER_WILLPOWER != 0)    fs.Write(new FSItem('P') {Name = "MAX_ENERGY_PER_WILLPOWER", FieldType = "Int", FieldID = "1F7CA5D2B003A38C", Value = MAX_ENERGY_PER_WILLPOWER.ToString()});
    if(ENERGY_FOR_SLEEP != 0)    fs.Write(new FSItem('P') {Name = "ENERGY_FOR_SLEEP", FieldType = "Int", FieldID = "7530314177010F28", Value = ENERGY_FOR_SLEEP.ToString()});
    if(ENERGY_FOR_SLEEP_HOUR_BONUS != 0)    fs.Write(new FSItem('P') {Name = "ENERGY_FOR_SLEEP_HOUR_BONUS", FieldType = "Int", FieldID = "0930316974010F2A", Value = ENERGY_FOR_SLEEP_HOUR_BONUS.ToString()});
    if(ENERGY_LACK_DAMAGE != 0)    fs.Write(new FSItem('P') {Name = "ENERGY_LACK_DAMAGE", FieldType = "Int", FieldID = "13F1F8362C091557", Value = ENERGY_LACK_DAMAGE.ToString()});
    if(ENERGY_FOR_PRACTICE != 0)    fs.Write(new FSItem('P') {Name = "ENERGY_FOR_PRACTICE", FieldType = "Int", FieldID = "0E3879D9A2066841", Value = ENERGY_FOR_PRACTICE.ToString()});
    // MIN_MOOD and MAX_MOOD follow the same zero rule as the rest, so a range whose lower end is 0
    // is recorded by the upper-end item alone. With MIN_MOOD = -100 and MAX_MOOD = 100, both items
    // are written, as "-100" and "100".
    if(MIN_MOOD != 0)    fs.Write(new FSItem('P') {Name = "MIN_MOOD", FieldType = "Int", FieldID = "118324FEB3469FCA", Value = MIN_MOOD.ToString()});
    if(MAX_MOOD != 0)    fs.Write(new FSItem('P') {Name = "MAX_MOOD", FieldType = "Int", FieldID = "31C324FEB1008E21", Value = MAX_MOOD.ToString()});
    if(MOOD_CHAT_INTERVAL_DROP != 0)    fs.Write(new FSItem('P') {Name = "MOOD_CHAT_INTERVAL_DROP", FieldType = "Int", FieldID = "23749536B4C0A218", Value = MOOD_CHAT_INTERVAL_DROP.ToString()});
    if(DEEP_SLEEP_WISH != 0)    fs.Write(new FSItem('P') {Name = "DEEP_SLEEP_WISH", FieldType = "Int", FieldID = "2B709E2F9A31A20B", Value = DEEP_SLEEP_WISH.ToString()});
    if(SLEEPY_CONDITION != 0)    fs.Write(new FSItem('P') {Name = "SLEEPY_CONDITION", FieldType = "Int", FieldID = "1B709D4B1C79A209", Value = SLEEPY_CONDITION.ToString()});
    // A line writes at most one item per call, and Save never looks for an earlier item with the
    // same Name. Listing a field on two lines would therefore write it twice.
    if(HUNGER_FOR_WORK != 0)    fs.Write(new FSItem('P') {Name = "HUNGER_FOR_WORK", FieldType = "Int", FieldID = "064305720D3CF656", Value = HUNGER_FOR_WORK.ToString()});
    if(HUNGER_FOR_HOUR != 0)    fs.Write(new FSItem('P') {Name = "HUNGER_FOR_HOUR", FieldType = "Int", FieldID = "0943057207E8C0F2", Value = HUNGER_FOR_HOUR.ToString()});
    if(MAX_FOOD != 0)    fs.Write(new FSItem('P') {Name = "MAX_FOOD", FieldType = "Int", FieldID = "4E8304C9AD32AEBF", Value = MAX_FOOD.ToString()});
    if(MAX_STARVING != 0)    fs.Write(new FSItem('P') {Name = "MAX_STARVING", FieldType = "Int", FieldID = "620304C95CE31F19", Value = MAX_STARVING.ToString()});
    if(WILL_EAT != 0)    fs.Write(new FSItem('P') {Name = "WILL_EAT", FieldType = "Int", FieldID = "3D8304C9A8197789", Value = WILL_EAT.ToString()});
    if(STARVING != 0)    fs.Write(new FSItem('P') {Name = "STARVING", FieldType = "Int", FieldID = "3B0304C95C31C97A", Value = STARVING.ToString()});
    if(HUNGRY != 0)    fs.Write(new FSItem('P') {Name = "HUNGRY", FieldType = "Int", FieldID = "340304C95B2A45DF", Value = HUNGRY.ToString()});
    if(HUNGER_FOR_DAY != 0)    fs.Write(new FSItem('P') {Name = "HUNGER_FOR_DAY", FieldType = "Int", FieldID = "534387740A06736E", Value = HUNGER_FOR_DAY.ToString()});
    if(EXP_FOR_EXAM != 0)    fs.Write(new FSItem('P') {Name = "EXP_FOR_EXAM", FieldType = "Int", FieldID = "28434602941E7962", Value = EXP_FOR_EXAM.ToString()});
    if(EXP_ADD_PER_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "EXP_ADD_PER_LEVEL", FieldType = "Int", FieldID = "0BB6771460FDF2FC", Value = EXP_ADD_PER_LEVEL.ToString()});
    // Suffixes such as _PR and _TH are part of the identifiers and of the Name text. Save treats
    // the entries as unrelated, each with its own FieldID and its own guard.
    if(EXP_GAIN_MULT_PR != 0)    fs.Write(new FSItem('P') {Name = "EXP_GAIN_MULT_PR", FieldType = "Int", FieldID = "6142AA760BCDC245", Value = EXP_GAIN_MULT_PR.ToString()});
    if(EXP_GAIN_MULT_TH != 0)    fs.Write(new FSItem('P') {Name = "EXP_GAIN_MULT_TH", FieldType = "Int", FieldID = "7482AA75FE6FD90D", Value = EXP_GAIN_MULT_TH.ToString()});
    if(EXP_GAIN_LIMIT_PR != 0)    fs.Write(new FSItem('P') {Name = "EXP_GAIN_LIMIT_PR", FieldType = "Int", FieldID = "4002AA75CAE7F3B0", Value = EXP_GAIN_LIMIT_PR.ToString()});
    if(EXP_GAIN_LIMIT_TH != 0)    fs.Write(new FSItem('P') {Name = "EXP_GAIN_LIMIT_TH", FieldType = "Int", FieldID = "1202AA6629C8CE4E", Value = EXP_GAIN_LIMIT_TH.ToString()});
    if(SKILL_SUCCESS_CHANCE_BASIC != 0)    fs.Write(new FSItem('P') {Name = "SKILL_SUCCESS_CHANCE_BASIC", FieldType = "Int", FieldID = "3BB6824EC523F56E", Value = SKILL_SUCCESS_CHANCE_BASIC.ToString()});
    // The Name literal repeats the identifier's exact spelling, including SKILL_SUCCES. Changing
    // the spelling of the field but not of the string, or the reverse, leaves Name and field out
    // of step.
    if(SKILL_SUCCES_CHANCE_MIN != 0)    fs.Write(new FSItem('P') {Name = "SKILL_SUCCES_CHANCE_MIN", FieldType = "Int", FieldID = "1FB682C80E53F5FE", Value = SKILL_SUCCES_CHANCE_MIN.ToString()});
    if(SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL != 0)    fs.Write(new FSItem('P') {Name = "SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL", FieldType = "Int", FieldID = "73B68273873FF58A", Value = SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL.ToString()});
    if(SKILL_SUCCES_CHANCE_PER_THEORY_LVL != 0)    fs.Write(new FSItem('P') {Name = "SKILL_SUCCES_CHANCE_PER_THEORY_LVL", FieldType = "Int", FieldID = "5BB682950B5EF5A6", Value = SKILL_SUCCES_CHANCE_PER_THEORY_LVL.ToString()});
    if(SKILL_SUCCES_CHANCE_CRAFT_PENALTY != 0)    fs.Write(new FSItem('P') {Name = "SKILL_SUCCES_CHANCE_CRAFT_PENALTY", FieldType = "Int", FieldID = "07B682ACD78EF5D2", Value = SKILL_SUCCES_CHANCE_CRAFT_PENALTY.ToString()});
    if(INTEREST_PROGRESS_LIMIT != 0)    fs.Write(new FSItem('P') {Name = "INTEREST_PROGRESS_LIMIT", FieldType = "Int", FieldID = "3749D5488605576C", Value = INTEREST_PROGRESS_LIMIT.ToString()});
    if(THEORY_LEVEL_CAP != 0)    fs.Write(new FSItem('P') {Name = "THEORY_LEVEL_CAP", FieldType = "Int", FieldID = "7F405D23F707D179", Value = THEORY_LEVEL_CAP.ToString()});
    if(SKILL_CHECK_EXP_BASE != 0)    fs.Write(new FSItem('P') {Name = "SKILL_CHECK_EXP_BASE", FieldType = "Int", FieldID = "5E8BFBEDF3084D84", Value = SKILL_CHECK_EXP_BASE.ToString()});
    if(SKILL_CHECK_LEVEL_MULTIPLIER != 0)    fs.Write(new FSItem('P') {Name = "SKILL_CHECK_LEVEL_MULTIPLIER", FieldType = "Int", FieldID = "648BFC011A084D88", Value = SKILL_CHECK_LEVEL_MULTIPLIER.ToString()});
    if(SKILL_FAIL_PENALTY != 0)    fs.Write(new FSItem('P') {Name = "SKILL_FAIL_PENALTY", FieldType = "Int", FieldID = "7E8BFC843E08C6BD", Value = SKILL_FAIL_PENALTY.ToString()});
    // The record's size depends on how many values are nonzero when Save is called. There are 184
    // guarded 'P' lines, so one call writes between 2 items, when every value is 0 and only 'O'
    // and 'E' go out, and 186 items, when every value is nonzero.
    if(STAMINA_LIMIT != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_LIMIT", FieldType = "Int", FieldID = "0543284F0C058B0E", Value = STAMINA_LIMIT.ToString()});
    if(BASIC_STAMINA != 0)    fs.Write(new FSItem('P') {Name = "BASIC_STAMINA", FieldType = "Int", FieldID = "4E02B27D1CF765FB", Value = BASIC_STAMINA.ToString()});
    if(STAMINA_HEALTH_BONUS != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_HEALTH_BONUS", FieldType = "Int", FieldID = "3CC2B27D28D9A99B", Value = STAMINA_HEALTH_BONUS.ToString()});
    if(STAMINA_WILLPOWER_BONUS != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_WILLPOWER_BONUS", FieldType = "Int", FieldID = "2AC2B30C7148D88F", Value = STAMINA_WILLPOWER_BONUS.ToString()});
    if(TIRED_STAMINA_PERCENT != 0)    fs.Write(new FSItem('P') {Name = "TIRED_STAMINA_PERCENT", FieldType = "Int", FieldID = "29736765FC03A81B", Value = TIRED_STAMINA_PERCENT.ToString()});
    if(STAMINA_FOR_SLEEP_HOUR_BONUS != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_FOR_SLEEP_HOUR_BONUS", FieldType = "Int", FieldID = "516B4CF5DA28A0B6", Value = STAMINA_FOR_SLEEP_HOUR_BONUS.ToString()});
    if(STAMINA_FOR_SLEEP != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_FOR_SLEEP", FieldType = "Int", FieldID = "056B4CD8B0C0A0B4", Value = STAMINA_FOR_SLEEP.ToString()});
    if(STAMINA_FOR_REST != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_FOR_REST", FieldType = "Int", FieldID = "3F6B4CBFA1BAA0B2", Value = STAMINA_FOR_REST.ToString()});
    if(STAMINA_FOR_WORK != 0)    fs.Write(new FSItem('P') {Name = "STAMINA_FOR_WORK", FieldType = "Int", FieldID = "0D6B4CA2BC58A0B0", Value = STAMINA_FOR_WORK.ToString()});
    if(EXHAUSTED_STAMINA_PERCENT != 0)    fs.Write(new FSItem('P') {Name = "EXHAUSTED_STAMINA_PERCENT", FieldType = "Int", FieldID = "5F5481AEBE06AB48", Value = EXHAUSTED_STAMINA_PERCENT.ToString()});
    // Values with _MULT or _COEFF in their names are stored the same way as counts. No scale
    // factor is applied, so a field holding 150 is written as "150".
    if(CURSE_MULT != 0)    fs.Write(new FSItem('P') {Name = "CURSE_MULT", FieldType = "Int", FieldID = "64475BD3FC08E9DD", Value = CURSE_MULT.ToString()});
    if(RANDOM_PERKS != 0)    fs.Write(new FSItem('P') {Name = "RANDOM_PERKS", FieldType = "Int", FieldID = "24026DFE79223E48", Value = RANDOM_PERKS.ToString()});
    if(HEALTH_CAP != 0)    fs.Write(new FSItem('P') {Name = "HEALTH_CAP", FieldType = "Int", FieldID = "44428C8F75E34C9D", Value = HEALTH_CAP.ToString()});
    if(ORIGIN_BIOME_RADIUS != 0)    fs.Write(new FSItem('P') {Name = "ORIGIN_BIOME_RADIUS", FieldType = "Int", FieldID = "700305A9A79659C3", Value = ORIGIN_BIOME_RADIUS.ToString()});
    if(NORMAL_PAIN_TASTE != 0)    fs.Write(new FSItem('P') {Name = "NORMAL_PAIN_TASTE", FieldType = "Int", FieldID = "53433BBB66D54A33", Value = NORMAL_PAIN_TASTE.ToString()});
    if(NORMAL_STOMACH_SENSITIVITY != 0)    fs.Write(new FSItem('P') {Name = "NORMAL_STOMACH_SENSITIVITY", FieldType = "Int", FieldID = "06C33EE1ACFC9833", Value = NORMAL_STOMACH_SENSITIVITY.ToString()});
    if(MIN_EFFICIENCY != 0)    fs.Write(new FSItem('P') {Name = "MIN_EFFICIENCY", FieldType = "Int", FieldID = "6B68889C5D0307E1", Value = MIN_EFFICIENCY.ToString()});
    if(MAX_SLEEP_TIME_BONUS != 0)    fs.Write(new FSItem('P') {Name = "MAX_SLEEP_TIME_BONUS", FieldType = "Int", FieldID = "156B4D10C9FFA0B8", Value = MAX_SLEEP_TIME_BONUS.ToString()});
    if(CARRY_CAPACITY != 0)    fs.Write(new FSItem('P') {Name = "CARRY_CAPACITY", FieldType = "Int", FieldID = "096A374B0705CA49", Value = CARRY_CAPACITY.ToString()});
    if(CARRY_PER_HEALTH != 0)    fs.Write(new FSItem('P') {Name = "CARRY_PER_HEALTH", FieldType = "Int", FieldID = "3676E2174104501F", Value = CARRY_PER_HEALTH.ToString()});
    if(IDLE_PRIORITY != 0)    fs.Write(new FSItem('P') {Name = "IDLE_PRIORITY", FieldType = "Int", FieldID = "0E0C4A03660BB46D", Value = IDLE_PRIORITY.ToString()});
    if(PERK_UNCOVER_CHANCE != 0)    fs.Write(new FSItem('P') {Name = "PERK_UNCOVER_CHANCE", FieldType = "Int", FieldID = "5BF1DECBAA0605A3", Value = PERK_UNCOVER_CHANCE.ToString()});
    if(DANGER_COEFF != 0)    fs.Write(new FSItem('P') {Name = "DANGER_COEFF", FieldType = "Int", FieldID = "6B62F144760A8181", Value = DANGER_COEFF.ToString()});
    if(MIN_PERSONALITY_TRAITS != 0)    fs.Write(new FSItem('P') {Name = "MIN_PERSONALITY_TRAITS", FieldType = "Int", FieldID = "1FEAD1A58305901F", Value = MIN_PERSONALITY_TRAITS.ToString()});
    if(MAX_PERSONALITY_TRAITS != 0)    fs.Write(new FSItem('P') {Name = "MAX_PERSONALITY_TRAITS", FieldType = "Int", FieldID = "2F9CB94714056156", Value = MAX_PERSONALITY_TRAITS.ToString()});
    if(HP_MULT != 0)    fs.Write(new FSItem('P') {Name = "HP_MULT", FieldType = "Int", FieldID = "0607CCCE760753D2", Value = HP_MULT.ToString()});
    if(DEFAULT_DANGER_LEVEL != 0)    fs.Write(new FSItem('P') {Name = "DEFAULT_DANGER_LEVEL", FieldType = "Int", FieldID = "3D54671B5806337D", Value = DEFAULT_DANGER_LEVEL.ToString()});
    // Calendar-style values get the same treatment: with HOURS_IN_DAY = 24 the item's Value is
    // "24". Save never divides by these values, so a 0 here causes no error in Save; it only
    // leaves the item out.
    if(DAYS_IN_YEAR != 0)    fs.Write(new FSItem('P') {Name = "DAYS_IN_YEAR", FieldType = "Int", FieldID = "52428A4A6D3E7C81", Value = DAYS_IN_YEAR.ToString()});
    if(HOURS_IN_DAY != 0)    fs.Write(new FSItem('P') {Name = "HOURS_IN_DAY", FieldType = "Int", FieldID = "6FC28A4A68468517", Value = HOURS_IN_DAY.ToString()});
    // START_HOUR = 0 is skipped like any other zero. A record written with it at 0 differs from
    // one written with START_HOUR = 6 only by this item being absent instead of carrying Value
    // "6".
    if(START_HOUR != 0)    fs.Write(new FSItem('P') {Name = "START_HOUR", FieldType = "Int", FieldID = "07378886C206FB5B", Value = START_HOUR.ToString()});
    if(KNOWLEDGE_BONUS_PROGRESS != 0)    fs.Write(new FSItem('P') {Name = "KNOWLEDGE_BONUS_PROGRESS", FieldType = "Int", FieldID = "03C4E192AF06714E", Value = KNOWLEDGE_BONUS_PROGRESS.ToString()});
    if(STARTING_APPRENTICES != 0)    fs.Write(new FSItem('P') {Name = "STARTING_APPRENTICES", FieldType = "Int", FieldID = "297C9D495D38AB06", Value = STARTING_APPRENTICES.ToString()});
    if(PARTY_MOVE_POINTS != 0)    fs.Write(new FSItem('P') {Name = "PARTY_MOVE_POINTS", FieldType = "Int", FieldID = "37DD4E7E5B0595EE", Value = PARTY_MOVE_POINTS.ToString()});
    if(MULLIGAN_APPRENTICES != 0)    fs.Write(new FSItem('P') {Name = "MULLIGAN_APPRENTICES", FieldType = "Int", FieldID = "777FA6680001F729", Value = MULLIGAN_APPRENTICES.ToString()});
    if(STARTING_SUSTENANCE != 0)    fs.Write(new FSItem('P') {Name = "STARTING_SUSTENANCE", FieldType = "Int", FieldID = "2E32D36755026C4F", Value = STARTING_SUSTENANCE.ToString()});

    // The closing 'E' item repeats objName and objID from the opening item and sets no other
    // property, so the pair brackets this call's 'P' items. It is reached only when every earlier
    // Write returned normally. Both values come from the same parameters as the opening item,
    // which keeps the two ends matched.
    fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
   }
  }
 }

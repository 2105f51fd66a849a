/*
 * Loads and saves the game's tuning values in CONST, which are a long list of static integers,
 * from and to binary data. DeserializeBin reads every field in one fixed order from a
 * GBufferReader. The version-safe path instead reads a count and then per-field records that are
 * matched through the ReadField lookup, so unknown fields can be skipped. Both paths raise the
 * OnBeforeDeserialize and OnAfterDeserialize hooks around their reads. Save and SaveStr first size
 * a ProgressCalc with CalcMaxSize when one is given, then write the class through a
 * FileStringSaver under the fixed name "CONST".
 */
using System.IO;
using System.Collections.Generic;
using System;
using LogicEngine;
namespace LogicEngine              
{
    public static partial class CONST
    {
    /// <summary>
    /// Reads the whole file into memory and parses it with the fixed-order layout. If the file is
    /// absent, nothing happens: every field keeps its current value, no hook is raised and no error
    /// is reported.
    /// </summary>
    public static void DeserializeFromBinFile(string fileName)
    {
      if(File.Exists(fileName))
          DeserializeBin(File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Wraps a raw byte array in a reader that starts at offset 0, so the array must begin exactly
    /// at the first field.
    /// </summary>
    public static void DeserializeBin(byte[] data)
    {
        // The using block disposes the reader once parsing returns, even if a read throws partway
        // through.
        using(var br = new GBufferReader(data, 0))
        {
          DeserializeBin(br);
        }
    }

    /// <summary>
    /// Assigns every field from consecutive Int32 reads, with no names, tags or count in the
    /// stream. The stream is valid only if it was written with exactly this field order. Inserting,
    /// removing or reordering a field here without changing the writer shifts every later value
    /// into the wrong field.
    /// </summary>
    public static void DeserializeBin(GBufferReader br)
    {
    // The before-hook fires once, ahead of the first read, so subscribers see the old values still
    // in place.
    if(OnBeforeDeserialize != null)
      OnBeforeDeserialize();
    // From here 184 integers are read back to back, from FIELD_OF_VIEW through
    // STARTING_SUSTENANCE. If a read throws midway, the fields already assigned keep their new
    // values, the rest keep their old ones, and the after-hook below is never reached.
    FIELD_OF_VIEW = br.ReadInt32();
    SUMMON_CHILDREN_RADIUS = br.ReadInt32();
    DAY_HUNGER = br.ReadInt32();
    MAX_PARTIES = br.ReadInt32();
    INSPIRE_TRIGGER = br.ReadInt32();
    INSPIRE_ROUND = br.ReadInt32();
    BIGGER_OPPONENT_GROUP = br.ReadInt32();
    RETREAT_MOVE_POINTS = br.ReadInt32();
    MAX_ACTIONS = br.ReadInt32();
    RETREAT_FATIGUE = br.ReadInt32();
    MAX_CARDS = br.ReadInt32();
    COMMON_SCROLL_POINTS = br.ReadInt32();
    UNCOMMON_SCROLL_POINTS = br.ReadInt32();
    RARE_SCROLL_POINTS = br.ReadInt32();
    COMMON_BOOK_BONUS = br.ReadInt32();
    UNCOMMON_BOOK_BONUS = br.ReadInt32();
    RARE_BOOK_BONUS = br.ReadInt32();
    ALL_BOOKS_BONUS = br.ReadInt32();
    START_ENERGY = br.ReadInt32();
    SPIRE_MAX_ENERGY = br.ReadInt32();
    ENERGY_INCOME = br.ReadInt32();
    SEASON_DURATION = br.ReadInt32();
    SKILL_EXP = br.ReadInt32();
    SPELL_EXP = br.ReadInt32();
    CARD_LEVEL_DIFF = br.ReadInt32();
    MAX_CREATURES = br.ReadInt32();
    DEATH_MOOD_PENALTY = br.ReadInt32();
    AILMENT_MOOD_PENALTY = br.ReadInt32();
    WIN_ENCOUNTER_MOOD = br.ReadInt32();
    INJURY_MOOD_PENALTY = br.ReadInt32();
    EXP_FOR_LEVEL = br.ReadInt32();
    MAX_SKILL = br.ReadInt32();
    SPECIALIZATION_SKILL_BOOST = br.ReadInt32();
    START_EXP = br.ReadInt32();
    START_SKILL = br.ReadInt32();
    START_STAT_UPGRADES = br.ReadInt32();
    DOMINANT_BONUS = br.ReadInt32();
    POISON_GRADE = br.ReadInt32();
    MOOD_STATES = br.ReadInt32();
    CRAFT_FATIGUE_COST = br.ReadInt32();
    INFECTION_PROPAGATE = br.ReadInt32();
    INJURY_PROPAGATE = br.ReadInt32();
    DRIVING_FORCE_MOOD = br.ReadInt32();
    MAX_AILMENTS = br.ReadInt32();
    STAT_SCORE = br.ReadInt32();
    STAT_DELTA = br.ReadInt32();
    TEACH_BASE_EXP = br.ReadInt32();
    TEACH_LEVEL_DIFF_MULTIPLIER = br.ReadInt32();
    DAMAGE_RANDOMNESS = br.ReadInt32();
    CRITICAL_HIT = br.ReadInt32();
    TREATMENT_INTERVAL = br.ReadInt32();
    SKILL_HEAL = br.ReadInt32();
    BOOK_LITERACY_EXP = br.ReadInt32();
    BOOK_LITERACY_DIVIDER = br.ReadInt32();
    BOOK_EXP = br.ReadInt32();
    BOOK_LITERACY_MULTIPLIER = br.ReadInt32();
    RESEARCH_WORK = br.ReadInt32();
    RESEARCH_WORK_PER_LEVEL = br.ReadInt32();
    RESEARCH_EXPERIMENT_WORK = br.ReadInt32();
    RESEARCH_ENERGY_PER_LEVEL = br.ReadInt32();
    RESEARCH_ENERGY_COST = br.ReadInt32();
    RESEARCH_BASE_EXP = br.ReadInt32();
    RESEARCH_LEVEL_MULTIPLIER = br.ReadInt32();
    EXPERIMENTING_BASE_EXP = br.ReadInt32();
    EXPERIMENTING_LEVEL_MULTIPLIER = br.ReadInt32();
    EXPERIMENTING_OPEN_KNOWLEDGE = br.ReadInt32();
    LEADER_RELATIONSHIP_COEFF = br.ReadInt32();
    DECISION_CHARISMA_COEFF = br.ReadInt32();
    DEFAULT_RISK_CHANCE = br.ReadInt32();
    DECISION_WILLPOWER_COEFF = br.ReadInt32();
    RISKINESS_MULTIPLIER = br.ReadInt32();
    CRAFT_MAX_UNSKILL_CHANCE = br.ReadInt32();
    CRAFT_SKILL_BONUS = br.ReadInt32();
    CRAFT_MIN_CHANCE = br.ReadInt32();
    TRAVEL_SPEED = br.ReadInt32();
    BASIC_EXAM_SUCCESS = br.ReadInt32();
    MIN_SKILL_TO_TEACH = br.ReadInt32();
    MAX_BOOK_SKILL_OVER = br.ReadInt32();
    EVENT_SKIP_CHANCE = br.ReadInt32();
    ESCAPE_CHANCE = br.ReadInt32();
    GATHER_RADIUS = br.ReadInt32();
    MAX_BOOK_KNOWLEDGE_DELTA = br.ReadInt32();
    MAX_BOOK_KNOWLEDGE = br.ReadInt32();
    SPIRE_SCOUTING_BONUS_PER_FLOOR = br.ReadInt32();
    SPIRE_SCOUTING_RADIUS = br.ReadInt32();
    EXPLORE_RADIUS = br.ReadInt32();
    SCOUTING_RADIUS = br.ReadInt32();
    EXPLORATION_BASE = br.ReadInt32();
    EXPLORATION_PER_HUMAN = br.ReadInt32();
    EXPLORATION_NEED = br.ReadInt32();
    EXPLORATION_LOCATION_BONUS = br.ReadInt32();
    MAX_LOCATION_EVENTS = br.ReadInt32();
    SPIRE_START_ENERGY = br.ReadInt32();
    BUILD_COST_PER_LEVEL = br.ReadInt32();
    BUILD_COST_PER_ROOM = br.ReadInt32();
    ROOMS_UPKEEP_INCREMENT = br.ReadInt32();
    CALL_MIN_ENERGY = br.ReadInt32();
    CALL_PER_APPRENTICE = br.ReadInt32();
    CALL_REJECT_PENALTY = br.ReadInt32();
    CALL_MAX_CHANCE = br.ReadInt32();
    CALL_PERCENT_ENERGY = br.ReadInt32();
    CALL_TODAY_PERCENT = br.ReadInt32();
    MAX_LOG_ENTRIES = br.ReadInt32();
    START_BOOKS = br.ReadInt32();
    MAX_BOOKS_IN_SKILL = br.ReadInt32();
    SPIRE_RADIUS = br.ReadInt32();
    FUNDAMENTAL_BASE_EXP = br.ReadInt32();
    FUNDAMENTAL_LEVEL_DIVIDER = br.ReadInt32();
    MAX_STAT = br.ReadInt32();
    STAT_SUCCESS_CHANCE_BASIC = br.ReadInt32();
    STAT_SUCCESS_CHANCE_PER_LEVEL = br.ReadInt32();
    MIN_STAT_SUM = br.ReadInt32();
    MAX_STAT_SUM = br.ReadInt32();
    ENERGY_LIMIT = br.ReadInt32();
    RANDOM_MAX_ENERGY = br.ReadInt32();
    MAX_ENERGY_PER_WILLPOWER = br.ReadInt32();
    ENERGY_FOR_SLEEP = br.ReadInt32();
    ENERGY_FOR_SLEEP_HOUR_BONUS = br.ReadInt32();
    ENERGY_LACK_DAMAGE = br.ReadInt32();
    ENERGY_FOR_PRACTICE = br.ReadInt32();
    MIN_MOOD = br.ReadInt32();
    MAX_MOOD = br.ReadInt32();
    MOOD_CHAT_INTERVAL_DROP = br.ReadInt32();
    DEEP_SLEEP_WISH = br.ReadInt32();
    SLEEPY_CONDITION = br.ReadInt32();
    HUNGER_FOR_WORK = br.ReadInt32();
    HUNGER_FOR_HOUR = br.ReadInt32();
    MAX_FOOD = br.ReadInt32();
    MAX_STARVING = br.ReadInt32();
    WILL_EAT = br.ReadInt32();
    STARVING = br.ReadInt32();
    HUNGRY = br.ReadInt32();
    HUNGER_FOR_DAY = br.ReadInt32();
    EXP_FOR_EXAM = br.ReadInt32();
    EXP_ADD_PER_LEVEL = br.ReadInt32();
    EXP_GAIN_MULT_PR = br.ReadInt32();
    EXP_GAIN_MULT_TH = br.ReadInt32();
    EXP_GAIN_LIMIT_PR = br.ReadInt32();
    EXP_GAIN_LIMIT_TH = br.ReadInt32();
    SKILL_SUCCESS_CHANCE_BASIC = br.ReadInt32();
    SKILL_SUCCES_CHANCE_MIN = br.ReadInt32();
    SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = br.ReadInt32();
    SKILL_SUCCES_CHANCE_PER_THEORY_LVL = br.ReadInt32();
    SKILL_SUCCES_CHANCE_CRAFT_PENALTY = br.ReadInt32();
    INTEREST_PROGRESS_LIMIT = br.ReadInt32();
    THEORY_LEVEL_CAP = br.ReadInt32();
    SKILL_CHECK_EXP_BASE = br.ReadInt32();
    SKILL_CHECK_LEVEL_MULTIPLIER = br.ReadInt32();
    SKILL_FAIL_PENALTY = br.ReadInt32();
    STAMINA_LIMIT = br.ReadInt32();
    BASIC_STAMINA = br.ReadInt32();
    STAMINA_HEALTH_BONUS = br.ReadInt32();
    STAMINA_WILLPOWER_BONUS = br.ReadInt32();
    TIRED_STAMINA_PERCENT = br.ReadInt32();
    STAMINA_FOR_SLEEP_HOUR_BONUS = br.ReadInt32();
    STAMINA_FOR_SLEEP = br.ReadInt32();
    STAMINA_FOR_REST = br.ReadInt32();
    STAMINA_FOR_WORK = br.ReadInt32();
    EXHAUSTED_STAMINA_PERCENT = br.ReadInt32();
    CURSE_MULT = br.ReadInt32();
    RANDOM_PERKS = br.ReadInt32();
    HEALTH_CAP = br.ReadInt32();
    ORIGIN_BIOME_RADIUS = br.ReadInt32();
    NORMAL_PAIN_TASTE = br.ReadInt32();
    NORMAL_STOMACH_SENSITIVITY = br.ReadInt32();
    MIN_EFFICIENCY = br.ReadInt32();
    MAX_SLEEP_TIME_BONUS = br.ReadInt32();
    CARRY_CAPACITY = br.ReadInt32();
    CARRY_PER_HEALTH = br.ReadInt32();
    IDLE_PRIORITY = br.ReadInt32();
    PERK_UNCOVER_CHANCE = br.ReadInt32();
    DANGER_COEFF = br.ReadInt32();
    MIN_PERSONALITY_TRAITS = br.ReadInt32();
    MAX_PERSONALITY_TRAITS = br.ReadInt32();
    HP_MULT = br.ReadInt32();
    DEFAULT_DANGER_LEVEL = br.ReadInt32();
    DAYS_IN_YEAR = br.ReadInt32();
    HOURS_IN_DAY = br.ReadInt32();
    START_HOUR = br.ReadInt32();
    KNOWLEDGE_BONUS_PROGRESS = br.ReadInt32();
    STARTING_APPRENTICES = br.ReadInt32();
    PARTY_MOVE_POINTS = br.ReadInt32();
    MULLIGAN_APPRENTICES = br.ReadInt32();
    // This is the last value in the fixed layout. Any data after it in the buffer is left unread.
    STARTING_SUSTENANCE = br.ReadInt32();
    // The after-hook runs only when all 184 reads have succeeded, so subscribers can rely on a
    // fully replaced set of values.
    if(OnAfterDeserialize != null)
      OnAfterDeserialize();
    }

    /// <summary>
    /// The stream begins with a record count, followed by that many self-describing field records.
    /// Each record is handled independently, so a record the current code does not know is skipped
    /// rather than breaking the reads that follow.
    /// </summary>
    public static void DeserializeBinVersionSafe(GBufferReader br)
    {
      // Because this count drives the loop, a count of 0 or a negative value reads no records and
      // leaves every field unchanged. For example, a count of 3 consumes exactly three records.
      int structSize = br.ReadInt32();
      for(int i = 0; i < structSize; i++)
      {
        DeserializeFieldVersionSafe(br);
      }
    }

    /// <summary>
    /// Handles one record laid out as hashID string, hashName string, an Int32 end offset, then the
    /// field's payload. The payload is read by the delegate that ReadField holds for the key.
    /// </summary>
    static void DeserializeFieldVersionSafe(GBufferReader br)
    {
    // These hooks sit inside the per-record routine, so a stream with N records raises
    // OnBeforeDeserialize and OnAfterDeserialize N times each, not once per load.
    if(OnBeforeDeserialize != null)
      OnBeforeDeserialize();

      // The ID is tried first and the name second. This lets a field be found by name even if its
      // ID no longer matches a key in ReadField.
      string hashID = br.ReadString();
      string hashName = br.ReadString();
      // endOffset is the reader position just past this record's payload. It is applied only when
      // the record is skipped. When a handler is found, that handler must consume exactly the
      // payload, or the next record will start at the wrong position.
      int endOffset = br.ReadInt32();


      // The ContainsKey checks keep an unknown key from reaching the indexer, which would
      // otherwise fail on a missing key.
      if(ReadField.ContainsKey(hashID))
      {
          ReadField[hashID].Invoke(br);
      }
      else
      {
        // Reaching this branch is logged as an error but does not stop the load. Execution falls
        // through to a lookup by name.
        Error.AddError($"DeserializeBinVersionSafe: HashID CONST.{hashName} not found. Try load by hashName...", "");

        // The name lookup uses the same ReadField table as the ID lookup, so an entry keyed by the
        // field's name can still read a record whose ID is unknown.
        if(ReadField.ContainsKey(hashName))
          ReadField[hashName].Invoke(br);
        else
        {
            Error.AddError($"DeserializeBinVersionSafe: HashName CONST.{hashName} not found. Goto next field.", "");
            // Jumping to endOffset skips the payload without interpreting it, so the loop in
            // DeserializeBinVersionSafe resumes at the next record's header.
            br.Position = endOffset;
        }
      }
    if(OnAfterDeserialize != null)
      OnAfterDeserialize();
    }

    /// <summary>
    /// Like DeserializeFromBinFile, a missing file does nothing, silently. An existing file is read
    /// whole and parsed with the record-based format.
    /// </summary>
    public static void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if(File.Exists(fileName))
          DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Starts the reader at offset 0. The first four bytes read are therefore taken as the record
    /// count.
    /// </summary>
    public static void DeserializeBinVersionSafe(byte[] data)
    {
        using(var br = new GBufferReader(data, 0))
        {
          DeserializeBinVersionSafe(br);
        }
    }

    /// <summary>
    /// Adds to the progress total instead of resetting it, so a ProgressCalc that is reused keeps
    /// its earlier MaxValue and grows on top of it. Only non-zero fields count. The fields are
    /// checked in the same order as DeserializeBin reads them, and the shown branches cover that
    /// same set of 184.
    /// </summary>
    static void CalcMaxSize(ProgressCalc pc)
    {
        // There is one fixed step before the per-field steps and one after them. For example, with
        // only FIELD_OF_VIEW and MAX_CARDS non-zero, MaxValue rises by 2 directly and IncMax(1) is
        // called twice.
        pc.MaxValue++;
      // A field equal to 0 adds nothing. Changing a value to or from 0 therefore changes the
      // computed total even though the set of fields stays the same.
      if(FIELD_OF_VIEW != 0)
        pc.IncMax(1);
      if(SUMMON_CHILDREN_RADIUS != 0)
        pc.IncMax(1);
      if(DAY_HUNGER != 0)
        pc.IncMax(1);
      if(MAX_PARTIES != 0)
        pc.IncMax(1);
      if(INSPIRE_TRIGGER != 0)
        pc.IncMax(1);
      if(INSPIRE_ROUND != 0)
        pc.IncMax(1);
      if(BIGGER_OPPONENT_GROUP != 0)
        pc.IncMax(1);
      if(RETREAT_MOVE_POINTS != 0)
        pc.IncMax(1);
      if(MAX_ACTIONS != 0)
        pc.IncMax(1);
      if(RETREAT_FATIGUE != 0)
        pc.IncMax(1);
      if(MAX_CARDS != 0)
        pc.IncMax(1);
      if(COMMON_SCROLL_POINTS != 0)
        pc.IncMax(1);
      if(UNCOMMON_SCROLL_POINTS != 0)
        pc.IncMax(1);
      if(RARE_SCROLL_POINTS != 0)
        pc.IncMax(1);
      if(COMMON_BOOK_BONUS != 0)
        pc.IncMax(1);
      if(UNCOMMON_BOOK_BONUS != 0)
        pc.IncMax(1);
      if(RARE_BOOK_BONUS != 0)
        pc.IncMax(1);
      if(ALL_BOOKS_BONUS != 0)
        pc.IncMax(1);
      if(START_ENERGY != 0)
        pc.IncMax(1);
      if(SPIRE_MAX_ENERGY != 0)
        pc.IncMax(1);
      if(ENERGY_INCOME != 0)
        pc.IncMax(1);
      if(SEASON_DURATION != 0)
        pc.IncMax(1);
      if(SKILL_EXP != 0)
        pc.IncMax(1);
      if(SPELL_EXP != 0)
        pc.IncMax(1);
      if(CARD_LEVEL_DIFF != 0)
        pc.IncMax(1);
      if(MAX_CREATURES != 0)
        pc.IncMax(1);
      if(DEATH_MOOD_PENALTY != 0)
        pc.IncMax(1);
      if(AILMENT_MOOD_PENALTY != 0)
        pc.IncMax(1);
      if(WIN_ENCOUNTER_MOOD != 0)
        pc.IncMax(1);
      if(INJURY_MOOD_PENALTY != 0)
        pc.IncMax(1);
      if(EXP_FOR_LEVEL != 0)
        pc.IncMax(1);
      if(MAX_SKILL != 0)
        pc.IncMax(1);
      if(SPECIALIZATION_SKILL_BOOST != 0)
        pc.IncMax(1);
      if(START_EXP != 0)
        pc.IncMax(1);
      if(START_SKILL != 0)
        pc.IncMax(1);
      if(START_STAT_UPGRADES != 0)
        pc.IncMax(1);
      if(DOMINANT_BONUS != 0)
        pc.IncMax(1);
      if(POISON_GRADE != 0)
        pc.IncMax(1);
      if(MOOD_STATES != 0)
        pc.IncMax(1);
      if(CRAFT_FATIGUE_COST != 0)
        pc.IncMax(1);
      if(INFECTION_PROPAGATE != 0)
        pc.IncMax(1);
      if(INJURY_PROPAGATE != 0)
        pc.IncMax(1);
      if(DRIVING_FORCE_MOOD != 0)
        pc.IncMax(1);
      if(MAX_AILMENTS != 0)
        pc.IncMax(1);
      if(STAT_SCORE != 0)
        pc.IncMax(1);
      if(STAT_DELTA != 0)
        pc.IncMax(1);
      if(TEACH_BASE_EXP != 0)
        pc.IncMax(1);
      if(TEACH_LEVEL_DIFF_MULTIPLIER != 0)
        pc.IncMax(1);
      if(DAMAGE_RANDOMNESS != 0)
        pc.IncMax(1);
      if(CRITICAL_HIT != 0)
        pc.IncMax(1);
      if(TREATMENT_INTERVAL != 0)
        pc.IncMax(1);
      if(SKILL_HEAL != 0)
        pc.IncMax(1);
      if(BOOK_LITERACY_EXP != 0)
        pc.IncMax(1);
      if(BOOK_LITERACY_DIVIDER != 0)
        pc.IncMax(1);
      if(BOOK_EXP != 0)
        pc.IncMax(1);
      if(BOOK_LITERACY_MULTIPLIER != 0)
        pc.IncMax(1);
      if(RESEARCH_WORK != 0)
        pc.IncMax(1);
      if(RESEARCH_WORK_PER_LEVEL != 0)
        pc.IncMax(1);
      if(RESEARCH_EXPERIMENT_WORK != 0)
        pc.IncMax(1);
      if(RESEARCH_ENERGY_PER_LEVEL != 0)
        pc.IncMax(1);
      if(RESEARCH_ENERGY_COST != 0)
        pc.IncMax(1);
      if(RESEARCH_BASE_EXP != 0)
        pc.IncMax(1);
      if(RESEARCH_LEVEL_MULTIPLIER != 0)
        pc.IncMax(1);
      if(EXPERIMENTING_BASE_EXP != 0)
        pc.IncMax(1);
      if(EXPERIMENTING_LEVEL_MULTIPLIER != 0)
        pc.IncMax(1);
      if(EXPERIMENTING_OPEN_KNOWLEDGE != 0)
        pc.IncMax(1);
      if(LEADER_RELATIONSHIP_COEFF != 0)
        pc.IncMax(1);
      if(DECISION_CHARISMA_COEFF != 0)
        pc.IncMax(1);
      if(DEFAULT_RISK_CHANCE != 0)
        pc.IncMax(1);
      if(DECISION_WILLPOWER_COEFF != 0)
        pc.IncMax(1);
      if(RISKINESS_MULTIPLIER != 0)
        pc.IncMax(1);
      if(CRAFT_MAX_UNSKILL_CHANCE != 0)
        pc.IncMax(1);
      if(CRAFT_SKILL_BONUS != 0)
        pc.IncMax(1);
      if(CRAFT_MIN_CHANCE != 0)
        pc.IncMax(1);
      if(TRAVEL_SPEED != 0)
        pc.IncMax(1);
      if(BASIC_EXAM_SUCCESS != 0)
        pc.IncMax(1);
      if(MIN_SKILL_TO_TEACH != 0)
        pc.IncMax(1);
      if(MAX_BOOK_SKILL_OVER != 0)
        pc.IncMax(1);
      if(EVENT_SKIP_CHANCE != 0)
        pc.IncMax(1);
      if(ESCAPE_CHANCE != 0)
        pc.IncMax(1);
      if(GATHER_RADIUS != 0)
        pc.IncMax(1);
      if(MAX_BOOK_KNOWLEDGE_DELTA != 0)
        pc.IncMax(1);
      if(MAX_BOOK_KNOWLEDGE != 0)
        pc.IncMax(1);
      if(SPIRE_SCOUTING_BONUS_PER_FLOOR != 0)
        pc.IncMax(1);
      if(SPIRE_SCOUTING_RADIUS != 0)
        pc.IncMax(1);
      if(EXPLORE_RADIUS != 0)
        pc.IncMax(1);
      if(SCOUTING_RADIUS != 0)
        pc.IncMax(1);
      if(EXPLORATION_BASE != 0)
        pc.IncMax(1);
      if(EXPLORATION_PER_HUMAN != 0)
        pc.IncMax(1);
      if(EXPLORATION_NEED != 0)
        pc.IncMax(1);
      if(EXPLORATION_LOCATION_BONUS != 0)
        pc.IncMax(1);
      if(MAX_LOCATION_EVENTS != 0)
        pc.IncMax(1);
      if(SPIRE_START_ENERGY != 0)
        pc.IncMax(1);
      if(BUILD_COST_PER_LEVEL != 0)
        pc.IncMax(1);
      if(BUILD_COST_PER_ROOM != 0)
        pc.IncMax(1);
      if(ROOMS_UPKEEP_INCREMENT != 0)
        pc.IncMax(1);
      if(CALL_MIN_ENERGY != 0)
        pc.IncMax(1);
      if(CALL_PER_APPRENTICE != 0)
        pc.IncMax(1);
      if(CALL_REJECT_PENALTY != 0)
        pc.IncMax(1);
      if(CALL_MAX_CHANCE != 0)
        pc.IncMax(1);
      if(CALL_PERCENT_ENERGY != 0)
        pc.IncMax(1);
      if(CALL_TODAY_PERCENT != 0)
        pc.IncMax(1);
      if(MAX_LOG_ENTRIES != 0)
        pc.IncMax(1);
      if(START_BOOKS != 0)
        pc.IncMax(1);
      if(MAX_BOOKS_IN_SKILL != 0)
        pc.IncMax(1);
      if(SPIRE_RADIUS != 0)
        pc.IncMax(1);
      if(FUNDAMENTAL_BASE_EXP != 0)
        pc.IncMax(1);
      if(FUNDAMENTAL_LEVEL_DIVIDER != 0)
        pc.IncMax(1);
      if(MAX_STAT != 0)
        pc.IncMax(1);
      if(STAT_SUCCESS_CHANCE_BASIC != 0)
        pc.IncMax(1);
      if(STAT_SUCCESS_CHANCE_PER_LEVEL != 0)
        pc.IncMax(1);
      if(MIN_STAT_SUM != 0)
        pc.IncMax(1);
      if(MAX_STAT_SUM != 0)
        pc.IncMax(1);
      if(ENERGY_LIMIT != 0)
        pc.IncMax(1);
      if(RANDOM_MAX_ENERGY != 0)
        pc.IncMax(1);
      if(MAX_ENERGY_PER_WILLPOWER != 0)
        pc.IncMax(1);
      if(ENERGY_FOR_SLEEP != 0)
        pc.IncMax(1);
      if(ENERGY_FOR_SLEEP_HOUR_BONUS != 0)
        pc.IncMax(1);
      if(ENERGY_LACK_DAMAGE != 0)
        pc.IncMax(1);
      if(ENERGY_FOR_PRACTICE != 0)
        pc.IncMax(1);
      if(MIN_MOOD != 0)
        pc.IncMax(1);
      if(MAX_MOOD != 0)
        pc.IncMax(1);
      if(MOOD_CHAT_INTERVAL_DROP != 0)
        pc.IncMax(1);
      if(DEEP_SLEEP_WISH != 0)
        pc.IncMax(1);
      if(SLEEPY_CONDITION != 0)
        pc.IncMax(1);
      if(HUNGER_FOR_WORK != 0)
        pc.IncMax(1);
      if(HUNGER_FOR_HOUR != 0)
        pc.IncMax(1);
      if(MAX_FOOD != 0)
        pc.IncMax(1);
      if(MAX_STARVING != 0)
        pc.IncMax(1);
      if(WILL_EAT != 0)
        pc.IncMax(1);
      if(STARVING != 0)
        pc.IncMax(1);
      if(HUNGRY != 0)
        pc.IncMax(1);
      if(HUNGER_FOR_DAY != 0)
        pc.IncMax(1);
      if(EXP_FOR_EXAM != 0)
        pc.IncMax(1);
      if(EXP_ADD_PER_LEVEL != 0)
        pc.IncMax(1);
      if(EXP_GAIN_MULT_PR != 0)
        pc.IncMax(1);
      if(EXP_GAIN_MULT_TH != 0)
        pc.IncMax(1);
      if(EXP_GAIN_LIMIT_PR != 0)
        pc.IncMax(1);
      if(EXP_GAIN_LIMIT_TH != 0)
        pc.IncMax(1);
      if(SKILL_SUCCESS_CHANCE_BASIC != 0)
        pc.IncMax(1);
      if(SKILL_SUCCES_CHANCE_MIN != 0)
        pc.IncMax(1);
      if(SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL != 0)
        pc.IncMax(1);
      if(SKILL_SUCCES_CHANCE_PER_THEORY_LVL != 0)
        pc.IncMax(1);
      if(SKILL_SUCCES_CHANCE_CRAFT_PENALTY != 0)
        pc.IncMax(1);
      if(INTEREST_PROGRESS_LIMIT != 0)
        pc.IncMax(1);
      if(THEORY_LEVEL_CAP != 0)
        pc.IncMax(1);
      if(SKILL_CHECK_EXP_BASE != 0)
        pc.IncMax(1);
      if(SKILL_CHECK_LEVEL_MULTIPLIER != 0)
        pc.IncMax(1);
      if(SKILL_FAIL_PENALTY != 0)
        pc.IncMax(1);
      if(STAMINA_LIMIT != 0)
        pc.IncMax(1);
      if(BASIC_STAMINA != 0)
        pc.IncMax(1);
      if(STAMINA_HEALTH_BONUS != 0)
        pc.IncMax(1);
      if(STAMINA_WILLPOWER_BONUS != 0)
        pc.IncMax(1);
      if(TIRED_STAMINA_PERCENT != 0)
        pc.IncMax(1);
      if(STAMINA_FOR_SLEEP_HOUR_BONUS != 0)
        pc.IncMax(1);
      if(STAMINA_FOR_SLEEP != 0)
        pc.IncMax(1);
      if(STAMINA_FOR_REST != 0)
        pc.IncMax(1);
      if(STAMINA_FOR_WORK != 0)
        pc.IncMax(1);
      if(EXHAUSTED_STAMINA_PERCENT != 0)
        pc.IncMax(1);
      if(CURSE_MULT != 0)
        pc.IncMax(1);
      if(RANDOM_PERKS != 0)
        pc.IncMax(1);
      if(HEALTH_CAP != 0)
        pc.IncMax(1);
      if(ORIGIN_BIOME_RADIUS != 0)
        pc.IncMax(1);
      if(NORMAL_PAIN_TASTE != 0)
        pc.IncMax(1);
      if(NORMAL_STOMACH_SENSITIVITY != 0)
        pc.IncMax(1);
      if(MIN_EFFICIENCY != 0)
        pc.IncMax(1);
      if(MAX_SLEEP_TIME_BONUS != 0)
        pc.IncMax(1);
      if(CARRY_CAPACITY != 0)
        pc.IncMax(1);
      if(CARRY_PER_HEALTH != 0)
        pc.IncMax(1);
      if(IDLE_PRIORITY != 0)
        pc.IncMax(1);
      if(PERK_UNCOVER_CHANCE != 0)
        pc.IncMax(1);
      if(DANGER_COEFF != 0)
        pc.IncMax(1);
      if(MIN_PERSONALITY_TRAITS != 0)
        pc.IncMax(1);
      if(MAX_PERSONALITY_TRAITS != 0)
        pc.IncMax(1);
      if(HP_MULT != 0)
        pc.IncMax(1);
      if(DEFAULT_DANGER_LEVEL != 0)
        pc.IncMax(1);
      if(DAYS_IN_YEAR != 0)
        pc.IncMax(1);
      if(HOURS_IN_DAY != 0)
        pc.IncMax(1);
      if(START_HOUR != 0)
        pc.IncMax(1);
      if(KNOWLEDGE_BONUS_PROGRESS != 0)
        pc.IncMax(1);
      if(STARTING_APPRENTICES != 0)
        pc.IncMax(1);
      if(PARTY_MOVE_POINTS != 0)
        pc.IncMax(1);
      if(MULLIGAN_APPRENTICES != 0)
        pc.IncMax(1);
      // This is the last per-field check, matching the last value read in DeserializeBin. A newly
      // added field needs its own check here to keep the total in step with the writer.
      if(STARTING_SUSTENANCE != 0)
        pc.IncMax(1);
      // This closing increment pairs with the opening one at the top of the method, so two steps
      // are always added regardless of field values.
      pc.MaxValue++;
    }

    /// <summary>
    /// Builds the output in memory and then writes it to disk in one call. As a result, a failure
    /// while serializing leaves any existing file at fileName untouched.
    /// </summary>
    public static void Save(string fileName, ProgressCalc prg = null)
    {
        // The total must be set before writing begins so that the saver, which receives the same
        // ProgressCalc, reports progress against a known maximum. With prg null, no sizing happens
        // and the saver is given null.
        if(prg != null)
          CalcMaxSize(prg);

        byte[] data = null;
        // This overload of FileStringSaver takes no file name, and its contents are collected with
        // ToArray below.
        using(var stream = new FileStringSaver(prg))
        {
          // The class is written under the name "CONST" together with a fixed identifier string.
          // The same arguments appear in SaveStr, so both save methods tag the output identically.
          Save(stream, "CONST", "3B026DFE758E2DD8", "");

          // ToArray is called inside the using block, before the saver is disposed, so the bytes
          // are captured while the saver is still open.
          data = stream.ToArray();
       }

       // WriteAllBytes creates or overwrites fileName with the collected bytes.
       File.WriteAllBytes(fileName, data);
    }

    /// <summary>
    /// Shares the sizing step and the Save arguments with Save. The difference is that the file
    /// name goes to the FileStringSaver constructor, so no byte array is collected here.
    /// </summary>
    public static void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if(prg != null)
          CalcMaxSize(prg);

      // Disposing at the end of the using block is the only step after Save in this method. There
      // is no separate WriteAllBytes call.
      using(var stream = new FileStringSaver(fileName, prg))
      {
        Save(stream, "CONST", "3B026DFE758E2DD8", "");
      }
    }

    }
}

/*
 * Loads the CONST tuning integers and applies mod files to them. Deserialize raises
 * OnBeforeDeserialize, copies each integer out of a ReadItem by a string key, then raises
 * OnAfterDeserialize. LoadMod(string) parses a mod file, passes its "CONST" section to
 * LoadMod(ReadItem) and frees the parsed tree. It then calls TagValues.LoadMod and InitMod with
 * the same file name. InitMod(string) opens and parses that file a second time and hands the same
 * section to InitMod(ReadItem), so within LoadMod the order is: CONST section, then tag values,
 * then the init pass.
 */
using System;
namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// Fills every static setting from sr. The before-hook fires even when sr is null, but the
        /// after-hook fires only once all reads have returned. A null reader therefore yields a
        /// before-notification with no matching after-notification, and leaves every field at its
        /// previous value.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = true)
        {
            // The null check reads the event once and invokes it only when at least one handler is
            // attached, so a missing subscriber is not an error.
            if (OnBeforeDeserialize != null)
            {
                OnBeforeDeserialize();
            }
            // An absent reader is treated as "nothing to load" and returns quietly instead of
            // throwing. It is checked after the before-hook so that subscribers are still
            // notified.
            if (sr == null)
            {
                return;
            }
            // Each field takes the integer stored under a key string spelled exactly like the
            // field name. When renaming a field, the key literal must stay as it is, or saved data
            // written under the old key will no longer line up. What ReadInt32 returns for a
            // missing key is decided by ReadItem, not here.
            FIELD_OF_VIEW = sr.ReadInt32("FIELD_OF_VIEW");
            SUMMON_CHILDREN_RADIUS = sr.ReadInt32("SUMMON_CHILDREN_RADIUS");
            DAY_HUNGER = sr.ReadInt32("DAY_HUNGER");
            MAX_PARTIES = sr.ReadInt32("MAX_PARTIES");
            INSPIRE_TRIGGER = sr.ReadInt32("INSPIRE_TRIGGER");
            INSPIRE_ROUND = sr.ReadInt32("INSPIRE_ROUND");
            BIGGER_OPPONENT_GROUP = sr.ReadInt32("BIGGER_OPPONENT_GROUP");
            RETREAT_MOVE_POINTS = sr.ReadInt32("RETREAT_MOVE_POINTS");
            MAX_ACTIONS = sr.ReadInt32("MAX_ACTIONS");
            RETREAT_FATIGUE = sr.ReadInt32("RETREAT_FATIGUE");
            MAX_CARDS = sr.ReadInt32("MAX_CARDS");
            COMMON_SCROLL_POINTS = sr.ReadInt32("COMMON_SCROLL_POINTS");
            UNCOMMON_SCROLL_POINTS = sr.ReadInt32("UNCOMMON_SCROLL_POINTS");
            RARE_SCROLL_POINTS = sr.ReadInt32("RARE_SCROLL_POINTS");
            COMMON_BOOK_BONUS = sr.ReadInt32("COMMON_BOOK_BONUS");
            UNCOMMON_BOOK_BONUS = sr.ReadInt32("UNCOMMON_BOOK_BONUS");
            RARE_BOOK_BONUS = sr.ReadInt32("RARE_BOOK_BONUS");
            ALL_BOOKS_BONUS = sr.ReadInt32("ALL_BOOKS_BONUS");
            START_ENERGY = sr.ReadInt32("START_ENERGY");
            SPIRE_MAX_ENERGY = sr.ReadInt32("SPIRE_MAX_ENERGY");
            ENERGY_INCOME = sr.ReadInt32("ENERGY_INCOME");
            SEASON_DURATION = sr.ReadInt32("SEASON_DURATION");
            SKILL_EXP = sr.ReadInt32("SKILL_EXP");
            SPELL_EXP = sr.ReadInt32("SPELL_EXP");
            CARD_LEVEL_DIFF = sr.ReadInt32("CARD_LEVEL_DIFF");
            MAX_CREATURES = sr.ReadInt32("MAX_CREATURES");
            DEATH_MOOD_PENALTY = sr.ReadInt32("DEATH_MOOD_PENALTY");
            AILMENT_MOOD_PENALTY = sr.ReadInt32("AILMENT_MOOD_PENALTY");
            WIN_ENCOUNTER_MOOD = sr.ReadInt32("WIN_ENCOUNTER_MOOD");
            INJURY_MOOD_PENALTY = sr.ReadInt32("INJURY_MOOD_PENALTY");
            EXP_FOR_LEVEL = sr.ReadInt32("EXP_FOR_LEVEL");
            MAX_SKILL = sr.ReadInt32("MAX_SKILL");
            SPECIALIZATION_SKILL_BOOST = sr.ReadInt32("SPECIALIZATION_SKILL_BOOST");
            START_EXP = sr.ReadInt32("START_EXP");
            START_SKILL = sr.ReadInt32("START_SKILL");
            START_STAT_UPGRADES = sr.ReadInt32("START_STAT_UPGRADES");
            DOMINANT_BONUS = sr.ReadInt32("DOMINANT_BONUS");
            POISON_GRADE = sr.ReadInt32("POISON_GRADE");
            MOOD_STATES = sr.ReadInt32("MOOD_STATES");
            CRAFT_FATIGUE_COST = sr.ReadInt32("CRAFT_FATIGUE_COST");
            INFECTION_PROPAGATE = sr.ReadInt32("INFECTION_PROPAGATE");
            INJURY_PROPAGATE = sr.ReadInt32("INJURY_PROPAGATE");
            DRIVING_FORCE_MOOD = sr.ReadInt32("DRIVING_FORCE_MOOD");
            MAX_AILMENTS = sr.ReadInt32("MAX_AILMENTS");
            STAT_SCORE = sr.ReadInt32("STAT_SCORE");
            STAT_DELTA = sr.ReadInt32("STAT_DELTA");
            TEACH_BASE_EXP = sr.ReadInt32("TEACH_BASE_EXP");
            TEACH_LEVEL_DIFF_MULTIPLIER = sr.ReadInt32("TEACH_LEVEL_DIFF_MULTIPLIER");
            DAMAGE_RANDOMNESS = sr.ReadInt32("DAMAGE_RANDOMNESS");
            CRITICAL_HIT = sr.ReadInt32("CRITICAL_HIT");
            TREATMENT_INTERVAL = sr.ReadInt32("TREATMENT_INTERVAL");
            SKILL_HEAL = sr.ReadInt32("SKILL_HEAL");
            BOOK_LITERACY_EXP = sr.ReadInt32("BOOK_LITERACY_EXP");
            BOOK_LITERACY_DIVIDER = sr.ReadInt32("BOOK_LITERACY_DIVIDER");
            BOOK_EXP = sr.ReadInt32("BOOK_EXP");
            BOOK_LITERACY_MULTIPLIER = sr.ReadInt32("BOOK_LITERACY_MULTIPLIER");
            RESEARCH_WORK = sr.ReadInt32("RESEARCH_WORK");
            RESEARCH_WORK_PER_LEVEL = sr.ReadInt32("RESEARCH_WORK_PER_LEVEL");
            RESEARCH_EXPERIMENT_WORK = sr.ReadInt32("RESEARCH_EXPERIMENT_WORK");
            RESEARCH_ENERGY_PER_LEVEL = sr.ReadInt32("RESEARCH_ENERGY_PER_LEVEL");
            RESEARCH_ENERGY_COST = sr.ReadInt32("RESEARCH_ENERGY_COST");
            RESEARCH_BASE_EXP = sr.ReadInt32("RESEARCH_BASE_EXP");
            RESEARCH_LEVEL_MULTIPLIER = sr.ReadInt32("RESEARCH_LEVEL_MULTIPLIER");
            EXPERIMENTING_BASE_EXP = sr.ReadInt32("EXPERIMENTING_BASE_EXP");
            EXPERIMENTING_LEVEL_MULTIPLIER = sr.ReadInt32("EXPERIMENTING_LEVEL_MULTIPLIER");
            EXPERIMENTING_OPEN_KNOWLEDGE = sr.ReadInt32("EXPERIMENTING_OPEN_KNOWLEDGE");
            LEADER_RELATIONSHIP_COEFF = sr.ReadInt32("LEADER_RELATIONSHIP_COEFF");
            DECISION_CHARISMA_COEFF = sr.ReadInt32("DECISION_CHARISMA_COEFF");
            DEFAULT_RISK_CHANCE = sr.ReadInt32("DEFAULT_RISK_CHANCE");
            DECISION_WILLPOWER_COEFF = sr.ReadInt32("DECISION_WILLPOWER_COEFF");
            RISKINESS_MULTIPLIER = sr.ReadInt32("RISKINESS_MULTIPLIER");
            CRAFT_MAX_UNSKILL_CHANCE = sr.ReadInt32("CRAFT_MAX_UNSKILL_CHANCE");
            CRAFT_SKILL_BONUS = sr.ReadInt32("CRAFT_SKILL_BONUS");
            CRAFT_MIN_CHANCE = sr.ReadInt32("CRAFT_MIN_CHANCE");
            TRAVEL_SPEED = sr.ReadInt32("TRAVEL_SPEED");
            BASIC_EXAM_SUCCESS = sr.ReadInt32("BASIC_EXAM_SUCCESS");
            MIN_SKILL_TO_TEACH = sr.ReadInt32("MIN_SKILL_TO_TEACH");
            MAX_BOOK_SKILL_OVER = sr.ReadInt32("MAX_BOOK_SKILL_OVER");
            EVENT_SKIP_CHANCE = sr.ReadInt32("EVENT_SKIP_CHANCE");
            ESCAPE_CHANCE = sr.ReadInt32("ESCAPE_CHANCE");
            GATHER_RADIUS = sr.ReadInt32("GATHER_RADIUS");
            MAX_BOOK_KNOWLEDGE_DELTA = sr.ReadInt32("MAX_BOOK_KNOWLEDGE_DELTA");
            MAX_BOOK_KNOWLEDGE = sr.ReadInt32("MAX_BOOK_KNOWLEDGE");
            SPIRE_SCOUTING_BONUS_PER_FLOOR = sr.ReadInt32("SPIRE_SCOUTING_BONUS_PER_FLOOR");
            SPIRE_SCOUTING_RADIUS = sr.ReadInt32("SPIRE_SCOUTING_RADIUS");
            EXPLORE_RADIUS = sr.ReadInt32("EXPLORE_RADIUS");
            SCOUTING_RADIUS = sr.ReadInt32("SCOUTING_RADIUS");
            EXPLORATION_BASE = sr.ReadInt32("EXPLORATION_BASE");
            EXPLORATION_PER_HUMAN = sr.ReadInt32("EXPLORATION_PER_HUMAN");
            EXPLORATION_NEED = sr.ReadInt32("EXPLORATION_NEED");
            EXPLORATION_LOCATION_BONUS = sr.ReadInt32("EXPLORATION_LOCATION_BONUS");
            MAX_LOCATION_EVENTS = sr.ReadInt32("MAX_LOCATION_EVENTS");
            SPIRE_START_ENERGY = sr.ReadInt32("SPIRE_START_ENERGY");
            BUILD_COST_PER_LEVEL = sr.ReadInt32("BUILD_COST_PER_LEVEL");
            BUILD_COST_PER_ROOM = sr.ReadInt32("BUILD_COST_PER_ROOM");
            ROOMS_UPKEEP_INCREMENT = sr.ReadInt32("ROOMS_UPKEEP_INCREMENT");
            CALL_MIN_ENERGY = sr.ReadInt32("CALL_MIN_ENERGY");
            CALL_PER_APPRENTICE = sr.ReadInt32("CALL_PER_APPRENTICE");
            CALL_REJECT_PENALTY = sr.ReadInt32("CALL_REJECT_PENALTY");
            CALL_MAX_CHANCE = sr.ReadInt32("CALL_MAX_CHANCE");
            CALL_PERCENT_ENERGY = sr.ReadInt32("CALL_PERCENT_ENERGY");
            CALL_TODAY_PERCENT = sr.ReadInt32("CALL_TODAY_PERCENT");
            MAX_LOG_ENTRIES = sr.ReadInt32("MAX_LOG_ENTRIES");
            START_BOOKS = sr.ReadInt32("START_BOOKS");
            MAX_BOOKS_IN_SKILL = sr.ReadInt32("MAX_BOOKS_IN_SKILL");
            SPIRE_RADIUS = sr.ReadInt32("SPIRE_RADIUS");
            FUNDAMENTAL_BASE_EXP = sr.ReadInt32("FUNDAMENTAL_BASE_EXP");
            FUNDAMENTAL_LEVEL_DIVIDER = sr.ReadInt32("FUNDAMENTAL_LEVEL_DIVIDER");
            MAX_STAT = sr.ReadInt32("MAX_STAT");
            STAT_SUCCESS_CHANCE_BASIC = sr.ReadInt32("STAT_SUCCESS_CHANCE_BASIC");
            STAT_SUCCESS_CHANCE_PER_LEVEL = sr.ReadInt32("STAT_SUCCESS_CHANCE_PER_LEVEL");
            MIN_STAT_SUM = sr.ReadInt32("MIN_STAT_SUM");
            MAX_STAT_SUM = sr.ReadInt32("MAX_STAT_SUM");
            ENERGY_LIMIT = sr.ReadInt32("ENERGY_LIMIT");
            RANDOM_MAX_ENERGY = sr.ReadInt32("RANDOM_MAX_ENERGY");
            MAX_ENERGY_PER_WILLPOWER = sr.ReadInt32("MAX_ENERGY_PER_WILLPOWER");
            ENERGY_FOR_SLEEP = sr.ReadInt32("ENERGY_FOR_SLEEP");
            ENERGY_FOR_SLEEP_HOUR_BONUS = sr.ReadInt32("ENERGY_FOR_SLEEP_HOUR_BONUS");
            ENERGY_LACK_DAMAGE = sr.ReadInt32("ENERGY_LACK_DAMAGE");
            ENERGY_FOR_PRACTICE = sr.ReadInt32("ENERGY_FOR_PRACTICE");
            MIN_MOOD = sr.ReadInt32("MIN_MOOD");
            MAX_MOOD = sr.ReadInt32("MAX_MOOD");
            MOOD_CHAT_INTERVAL_DROP = sr.ReadInt32("MOOD_CHAT_INTERVAL_DROP");
            DEEP_SLEEP_WISH = sr.ReadInt32("DEEP_SLEEP_WISH");
            SLEEPY_CONDITION = sr.ReadInt32("SLEEPY_CONDITION");
            HUNGER_FOR_WORK = sr.ReadInt32("HUNGER_FOR_WORK");
            HUNGER_FOR_HOUR = sr.ReadInt32("HUNGER_FOR_HOUR");
            MAX_FOOD = sr.ReadInt32("MAX_FOOD");
            MAX_STARVING = sr.ReadInt32("MAX_STARVING");
            WILL_EAT = sr.ReadInt32("WILL_EAT");
            STARVING = sr.ReadInt32("STARVING");
            HUNGRY = sr.ReadInt32("HUNGRY");
            HUNGER_FOR_DAY = sr.ReadInt32("HUNGER_FOR_DAY");
            EXP_FOR_EXAM = sr.ReadInt32("EXP_FOR_EXAM");
            EXP_ADD_PER_LEVEL = sr.ReadInt32("EXP_ADD_PER_LEVEL");
            EXP_GAIN_MULT_PR = sr.ReadInt32("EXP_GAIN_MULT_PR");
            EXP_GAIN_MULT_TH = sr.ReadInt32("EXP_GAIN_MULT_TH");
            EXP_GAIN_LIMIT_PR = sr.ReadInt32("EXP_GAIN_LIMIT_PR");
            EXP_GAIN_LIMIT_TH = sr.ReadInt32("EXP_GAIN_LIMIT_TH");
            // The keys on the next four lines are spelled "SUCCES" rather than "SUCCESS", and data
            // must use that exact spelling to be matched. Their field names carry the same
            // spelling, so the pairing stays consistent.
            SKILL_SUCCESS_CHANCE_BASIC = sr.ReadInt32("SKILL_SUCCESS_CHANCE_BASIC");
            SKILL_SUCCES_CHANCE_MIN = sr.ReadInt32("SKILL_SUCCES_CHANCE_MIN");
            SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = sr.ReadInt32("SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL");
            SKILL_SUCCES_CHANCE_PER_THEORY_LVL = sr.ReadInt32("SKILL_SUCCES_CHANCE_PER_THEORY_LVL");
            SKILL_SUCCES_CHANCE_CRAFT_PENALTY = sr.ReadInt32("SKILL_SUCCES_CHANCE_CRAFT_PENALTY");
            INTEREST_PROGRESS_LIMIT = sr.ReadInt32("INTEREST_PROGRESS_LIMIT");
            THEORY_LEVEL_CAP = sr.ReadInt32("THEORY_LEVEL_CAP");
            SKILL_CHECK_EXP_BASE = sr.ReadInt32("SKILL_CHECK_EXP_BASE");
            SKILL_CHECK_LEVEL_MULTIPLIER = sr.ReadInt32("SKILL_CHECK_LEVEL_MULTIPLIER");
            SKILL_FAIL_PENALTY = sr.ReadInt32("SKILL_FAIL_PENALTY");
            STAMINA_LIMIT = sr.ReadInt32("STAMINA_LIMIT");
            BASIC_STAMINA = sr.ReadInt32("BASIC_STAMINA");
            STAMINA_HEALTH_BONUS = sr.ReadInt32("STAMINA_HEALTH_BONUS");
            STAMINA_WILLPOWER_BONUS = sr.ReadInt32("STAMINA_WILLPOWER_BONUS");
            TIRED_STAMINA_PERCENT = sr.ReadInt32("TIRED_STAMINA_PERCENT");
            STAMINA_FOR_SLEEP_HOUR_BONUS = sr.ReadInt32("STAMINA_FOR_SLEEP_HOUR_BONUS");
            STAMINA_FOR_SLEEP = sr.ReadInt32("STAMINA_FOR_SLEEP");
            STAMINA_FOR_REST = sr.ReadInt32("STAMINA_FOR_REST");
            STAMINA_FOR_WORK = sr.ReadInt32("STAMINA_FOR_WORK");
            EXHAUSTED_STAMINA_PERCENT = sr.ReadInt32("EXHAUSTED_STAMINA_PERCENT");
            CURSE_MULT = sr.ReadInt32("CURSE_MULT");
            RANDOM_PERKS = sr.ReadInt32("RANDOM_PERKS");
            HEALTH_CAP = sr.ReadInt32("HEALTH_CAP");
            ORIGIN_BIOME_RADIUS = sr.ReadInt32("ORIGIN_BIOME_RADIUS");
            NORMAL_PAIN_TASTE = sr.ReadInt32("NORMAL_PAIN_TASTE");
            NORMAL_STOMACH_SENSITIVITY = sr.ReadInt32("NORMAL_STOMACH_SENSITIVITY");
            MIN_EFFICIENCY = sr.ReadInt32("MIN_EFFICIENCY");
            MAX_SLEEP_TIME_BONUS = sr.ReadInt32("MAX_SLEEP_TIME_BONUS");
            CARRY_CAPACITY = sr.ReadInt32("CARRY_CAPACITY");
            CARRY_PER_HEALTH = sr.ReadInt32("CARRY_PER_HEALTH");
            IDLE_PRIORITY = sr.ReadInt32("IDLE_PRIORITY");
            PERK_UNCOVER_CHANCE = sr.ReadInt32("PERK_UNCOVER_CHANCE");
            DANGER_COEFF = sr.ReadInt32("DANGER_COEFF");
            MIN_PERSONALITY_TRAITS = sr.ReadInt32("MIN_PERSONALITY_TRAITS");
            MAX_PERSONALITY_TRAITS = sr.ReadInt32("MAX_PERSONALITY_TRAITS");
            HP_MULT = sr.ReadInt32("HP_MULT");
            DEFAULT_DANGER_LEVEL = sr.ReadInt32("DEFAULT_DANGER_LEVEL");
            // The calendar values DAYS_IN_YEAR, HOURS_IN_DAY and START_HOUR are loaded as plain
            // integers, with no check here that START_HOUR is below HOURS_IN_DAY. Any such range
            // rule must hold in the data itself.
            DAYS_IN_YEAR = sr.ReadInt32("DAYS_IN_YEAR");
            HOURS_IN_DAY = sr.ReadInt32("HOURS_IN_DAY");
            START_HOUR = sr.ReadInt32("START_HOUR");
            KNOWLEDGE_BONUS_PROGRESS = sr.ReadInt32("KNOWLEDGE_BONUS_PROGRESS");
            STARTING_APPRENTICES = sr.ReadInt32("STARTING_APPRENTICES");
            PARTY_MOVE_POINTS = sr.ReadInt32("PARTY_MOVE_POINTS");
            MULLIGAN_APPRENTICES = sr.ReadInt32("MULLIGAN_APPRENTICES");
            STARTING_SUSTENANCE = sr.ReadInt32("STARTING_SUSTENANCE");
            // This is reached only if none of the preceding ReadInt32 calls threw. Handlers can
            // therefore rely on every field having been assigned from this reader before they run.
            if (OnAfterDeserialize != null)
            {
                OnAfterDeserialize();
            }
        }

        /// <summary>
        /// Delegate shape for a routine that reads from a GBufferReader and returns nothing.
        /// </summary>
        private delegate void DReadCONSTField(GBufferReader br);

        /// <summary>
        /// Returns without doing anything when the file does not exist. In that case neither
        /// TagValues.LoadMod nor InitMod is reached, so a missing mod file leaves all three stages
        /// untouched.
        /// </summary>
        public static void LoadMod(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                return;
            }

            // The whole file is read into one string and parsed in memory. The using block
            // disposes the parser once the CONST section has been handled, before the tag and init
            // stages run.
            using (GStringReader sr = new GStringReader(System.IO.File.ReadAllText(fileName)))
            {
                // A file whose text yields no root object skips the CONST stage. Execution still
                // falls through to TagValues.LoadMod and InitMod below.
                if (sr.RootObject != null)
                {
                    // Only the child object named "CONST" is taken from the root, and any other
                    // top-level objects are ignored at this stage.
                    ReadItem r = sr.RootObject.ReadObject("CONST");
                    try
                    {
                        // A section that is missing, has no field collection, or has zero fields
                        // is skipped. This guarantees that LoadMod(ReadItem) only ever receives a
                        // section with at least one field.
                        if (r != null && r.Fields != null && r.Fields.Count > 0)
                        {
                            LoadMod(r);
                        }
                    }
                    catch (Exception e)
                    {
                        // Whatever the nested load throws is passed on to the caller. Because it
                        // leaves this method, the tag and init stages do not run after a failure.
                        throw e;
                    }
                    finally
                    {
                        // The parsed root is freed on both the normal and the exception path, once
                        // the nested call has finished using the section taken from it.
                        sr.RootObject.Free();
                    }
                }
            }
            // These calls sit outside the root check. They run for any existing file, even one
            // with no CONST section, and each opens the file by name on its own.
            TagValues.LoadMod(fileName);
            InitMod(fileName);
        }

        /// <summary>
        /// Target of the CONST pass in LoadMod(string). It is called only with a non-null section
        /// holding at least one field, and the root it came from is freed as soon as it returns.
        /// </summary>
        public static void LoadMod(ReadItem sr)
        {
        }

        /// <summary>
        /// Mirrors the loading path: this checks existence, reads, parses and guards the same way.
        /// When called from LoadMod(string), it runs after TagValues.LoadMod, with a fresh parse of
        /// the same file.
        /// </summary>
        public static void InitMod(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                return;
            }

            // A second independent parse of the file. The ReadItem passed to InitMod(ReadItem)
            // comes from this tree, not from the one used by LoadMod, which has already been
            // freed.
            using (GStringReader sr = new GStringReader(System.IO.File.ReadAllText(fileName)))
            {
                if (sr.RootObject != null)
                {
                    ReadItem r = sr.RootObject.ReadObject("CONST");
                    try
                    {
                        // The same guard as in LoadMod applies: an absent or empty CONST section
                        // skips the init pass entirely.
                        if (r != null && r.Fields != null && r.Fields.Count > 0)
                        {
                            InitMod(r);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // This frees the second parse tree whether InitMod(ReadItem) returns or
                        // throws, so the section handed to it must not be kept past that call.
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Target of the init pass. It receives the CONST section from a fresh parse, and is called
        /// only when that section has at least one field.
        /// </summary>
        public static void InitMod(ReadItem sr)
        {
        }
    }
}

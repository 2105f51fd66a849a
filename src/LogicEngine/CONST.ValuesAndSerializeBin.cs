/*
 * Holds the engine's tuning numbers as static integer properties and turns them into a flat binary
 * blob or a file. Each property has a private setter, so only code inside the CONST partial class
 * can assign it, and until that happens every property reads as zero. Serialization works in
 * layers. The file methods call the byte-array methods, which create and own a GBufferWriter and
 * pass it to the writer overloads that do the writing. The plain writer overload first raises
 * OnBeforeSerialize and then writes every property in declaration order, with no names and no
 * count, so position alone identifies each value. SourcePath separately reports the folder of the
 * running executable.
 */
using System.IO;
using System.Diagnostics;
using System;

namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// The body is empty, so calling it assigns none of the properties below. They keep
        /// whatever value they already hold, which is zero for any property not yet set by other
        /// CONST code.
        /// </summary>
        public static void InitValues()
        {
        }

        /// <summary>
        /// Every property from here to STARTING_SUSTENANCE is written by
        /// SerializeBin(GBufferWriter) in exactly this order, one write per property. Adding,
        /// removing or reordering a property here changes the binary layout. Its write call must
        /// sit at the same relative position, or every later value shifts and is read into the
        /// wrong property.
        /// </summary>
        public static int FIELD_OF_VIEW { get; private set; }
        public static int SUMMON_CHILDREN_RADIUS { get; private set; }
        public static int DAY_HUNGER { get; private set; }
        public static int MAX_PARTIES { get; private set; }
        public static int INSPIRE_TRIGGER { get; private set; }
        public static int INSPIRE_ROUND { get; private set; }
        public static int BIGGER_OPPONENT_GROUP { get; private set; }
        public static int RETREAT_MOVE_POINTS { get; private set; }
        public static int MAX_ACTIONS { get; private set; }
        public static int RETREAT_FATIGUE { get; private set; }
        public static int MAX_CARDS { get; private set; }
        public static int COMMON_SCROLL_POINTS { get; private set; }
        public static int UNCOMMON_SCROLL_POINTS { get; private set; }
        public static int RARE_SCROLL_POINTS { get; private set; }
        public static int COMMON_BOOK_BONUS { get; private set; }
        public static int UNCOMMON_BOOK_BONUS { get; private set; }
        public static int RARE_BOOK_BONUS { get; private set; }
        public static int ALL_BOOKS_BONUS { get; private set; }
        public static int START_ENERGY { get; private set; }
        public static int SPIRE_MAX_ENERGY { get; private set; }
        public static int ENERGY_INCOME { get; private set; }
        public static int SEASON_DURATION { get; private set; }
        public static int SKILL_EXP { get; private set; }
        public static int SPELL_EXP { get; private set; }
        public static int CARD_LEVEL_DIFF { get; private set; }
        public static int MAX_CREATURES { get; private set; }
        public static int DEATH_MOOD_PENALTY { get; private set; }
        public static int AILMENT_MOOD_PENALTY { get; private set; }
        public static int WIN_ENCOUNTER_MOOD { get; private set; }
        public static int INJURY_MOOD_PENALTY { get; private set; }
        public static int EXP_FOR_LEVEL { get; private set; }
        public static int MAX_SKILL { get; private set; }
        public static int SPECIALIZATION_SKILL_BOOST { get; private set; }
        public static int START_EXP { get; private set; }
        public static int START_SKILL { get; private set; }
        public static int START_STAT_UPGRADES { get; private set; }
        public static int DOMINANT_BONUS { get; private set; }
        public static int POISON_GRADE { get; private set; }
        public static int MOOD_STATES { get; private set; }
        public static int CRAFT_FATIGUE_COST { get; private set; }
        public static int INFECTION_PROPAGATE { get; private set; }
        public static int INJURY_PROPAGATE { get; private set; }
        public static int DRIVING_FORCE_MOOD { get; private set; }
        public static int MAX_AILMENTS { get; private set; }
        public static int STAT_SCORE { get; private set; }
        public static int STAT_DELTA { get; private set; }
        public static int TEACH_BASE_EXP { get; private set; }
        public static int TEACH_LEVEL_DIFF_MULTIPLIER { get; private set; }
        public static int DAMAGE_RANDOMNESS { get; private set; }
        public static int CRITICAL_HIT { get; private set; }
        public static int TREATMENT_INTERVAL { get; private set; }
        public static int SKILL_HEAL { get; private set; }
        public static int BOOK_LITERACY_EXP { get; private set; }
        public static int BOOK_LITERACY_DIVIDER { get; private set; }
        public static int BOOK_EXP { get; private set; }
        public static int BOOK_LITERACY_MULTIPLIER { get; private set; }
        public static int RESEARCH_WORK { get; private set; }
        public static int RESEARCH_WORK_PER_LEVEL { get; private set; }
        public static int RESEARCH_EXPERIMENT_WORK { get; private set; }
        public static int RESEARCH_ENERGY_PER_LEVEL { get; private set; }
        public static int RESEARCH_ENERGY_COST { get; private set; }
        public static int RESEARCH_BASE_EXP { get; private set; }
        public static int RESEARCH_LEVEL_MULTIPLIER { get; private set; }
        public static int EXPERIMENTING_BASE_EXP { get; private set; }
        public static int EXPERIMENTING_LEVEL_MULTIPLIER { get; private set; }
        public static int EXPERIMENTING_OPEN_KNOWLEDGE { get; private set; }
        public static int LEADER_RELATIONSHIP_COEFF { get; private set; }
        public static int DECISION_CHARISMA_COEFF { get; private set; }
        public static int DEFAULT_RISK_CHANCE { get; private set; }
        public static int DECISION_WILLPOWER_COEFF { get; private set; }
        public static int RISKINESS_MULTIPLIER { get; private set; }
        public static int CRAFT_MAX_UNSKILL_CHANCE { get; private set; }
        public static int CRAFT_SKILL_BONUS { get; private set; }
        public static int CRAFT_MIN_CHANCE { get; private set; }
        public static int TRAVEL_SPEED { get; private set; }
        public static int BASIC_EXAM_SUCCESS { get; private set; }
        public static int MIN_SKILL_TO_TEACH { get; private set; }
        public static int MAX_BOOK_SKILL_OVER { get; private set; }
        public static int EVENT_SKIP_CHANCE { get; private set; }
        public static int ESCAPE_CHANCE { get; private set; }
        public static int GATHER_RADIUS { get; private set; }
        public static int MAX_BOOK_KNOWLEDGE_DELTA { get; private set; }
        public static int MAX_BOOK_KNOWLEDGE { get; private set; }
        public static int SPIRE_SCOUTING_BONUS_PER_FLOOR { get; private set; }
        public static int SPIRE_SCOUTING_RADIUS { get; private set; }
        public static int EXPLORE_RADIUS { get; private set; }
        public static int SCOUTING_RADIUS { get; private set; }
        public static int EXPLORATION_BASE { get; private set; }
        public static int EXPLORATION_PER_HUMAN { get; private set; }
        public static int EXPLORATION_NEED { get; private set; }
        public static int EXPLORATION_LOCATION_BONUS { get; private set; }
        public static int MAX_LOCATION_EVENTS { get; private set; }
        public static int SPIRE_START_ENERGY { get; private set; }
        public static int BUILD_COST_PER_LEVEL { get; private set; }
        public static int BUILD_COST_PER_ROOM { get; private set; }
        public static int ROOMS_UPKEEP_INCREMENT { get; private set; }
        public static int CALL_MIN_ENERGY { get; private set; }
        public static int CALL_PER_APPRENTICE { get; private set; }
        public static int CALL_REJECT_PENALTY { get; private set; }
        public static int CALL_MAX_CHANCE { get; private set; }
        public static int CALL_PERCENT_ENERGY { get; private set; }
        public static int CALL_TODAY_PERCENT { get; private set; }
        public static int MAX_LOG_ENTRIES { get; private set; }
        public static int START_BOOKS { get; private set; }
        public static int MAX_BOOKS_IN_SKILL { get; private set; }
        public static int SPIRE_RADIUS { get; private set; }
        public static int FUNDAMENTAL_BASE_EXP { get; private set; }
        public static int FUNDAMENTAL_LEVEL_DIVIDER { get; private set; }
        public static int MAX_STAT { get; private set; }
        public static int STAT_SUCCESS_CHANCE_BASIC { get; private set; }
        public static int STAT_SUCCESS_CHANCE_PER_LEVEL { get; private set; }
        /// <summary>
        /// Paired bounds such as MIN_STAT_SUM/MAX_STAT_SUM and MIN_MOOD/MAX_MOOD are independent
        /// ints here. Nothing in this file relates them to each other or checks their range before
        /// they are written.
        /// </summary>
        public static int MIN_STAT_SUM { get; private set; }
        public static int MAX_STAT_SUM { get; private set; }
        public static int ENERGY_LIMIT { get; private set; }
        public static int RANDOM_MAX_ENERGY { get; private set; }
        public static int MAX_ENERGY_PER_WILLPOWER { get; private set; }
        public static int ENERGY_FOR_SLEEP { get; private set; }
        public static int ENERGY_FOR_SLEEP_HOUR_BONUS { get; private set; }
        public static int ENERGY_LACK_DAMAGE { get; private set; }
        public static int ENERGY_FOR_PRACTICE { get; private set; }
        public static int MIN_MOOD { get; private set; }
        public static int MAX_MOOD { get; private set; }
        public static int MOOD_CHAT_INTERVAL_DROP { get; private set; }
        public static int DEEP_SLEEP_WISH { get; private set; }
        public static int SLEEPY_CONDITION { get; private set; }
        public static int HUNGER_FOR_WORK { get; private set; }
        public static int HUNGER_FOR_HOUR { get; private set; }
        public static int MAX_FOOD { get; private set; }
        public static int MAX_STARVING { get; private set; }
        public static int WILL_EAT { get; private set; }
        public static int STARVING { get; private set; }
        public static int HUNGRY { get; private set; }
        public static int HUNGER_FOR_DAY { get; private set; }
        public static int EXP_FOR_EXAM { get; private set; }
        public static int EXP_ADD_PER_LEVEL { get; private set; }
        public static int EXP_GAIN_MULT_PR { get; private set; }
        public static int EXP_GAIN_MULT_TH { get; private set; }
        public static int EXP_GAIN_LIMIT_PR { get; private set; }
        public static int EXP_GAIN_LIMIT_TH { get; private set; }
        public static int SKILL_SUCCESS_CHANCE_BASIC { get; private set; }
        public static int SKILL_SUCCES_CHANCE_MIN { get; private set; }
        public static int SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL { get; private set; }
        public static int SKILL_SUCCES_CHANCE_PER_THEORY_LVL { get; private set; }
        public static int SKILL_SUCCES_CHANCE_CRAFT_PENALTY { get; private set; }
        public static int INTEREST_PROGRESS_LIMIT { get; private set; }
        public static int THEORY_LEVEL_CAP { get; private set; }
        public static int SKILL_CHECK_EXP_BASE { get; private set; }
        public static int SKILL_CHECK_LEVEL_MULTIPLIER { get; private set; }
        public static int SKILL_FAIL_PENALTY { get; private set; }
        public static int STAMINA_LIMIT { get; private set; }
        public static int BASIC_STAMINA { get; private set; }
        public static int STAMINA_HEALTH_BONUS { get; private set; }
        public static int STAMINA_WILLPOWER_BONUS { get; private set; }
        public static int TIRED_STAMINA_PERCENT { get; private set; }
        public static int STAMINA_FOR_SLEEP_HOUR_BONUS { get; private set; }
        public static int STAMINA_FOR_SLEEP { get; private set; }
        public static int STAMINA_FOR_REST { get; private set; }
        public static int STAMINA_FOR_WORK { get; private set; }
        public static int EXHAUSTED_STAMINA_PERCENT { get; private set; }
        public static int CURSE_MULT { get; private set; }
        public static int RANDOM_PERKS { get; private set; }
        public static int HEALTH_CAP { get; private set; }
        public static int ORIGIN_BIOME_RADIUS { get; private set; }
        public static int NORMAL_PAIN_TASTE { get; private set; }
        public static int NORMAL_STOMACH_SENSITIVITY { get; private set; }
        public static int MIN_EFFICIENCY { get; private set; }
        public static int MAX_SLEEP_TIME_BONUS { get; private set; }
        public static int CARRY_CAPACITY { get; private set; }
        public static int CARRY_PER_HEALTH { get; private set; }
        public static int IDLE_PRIORITY { get; private set; }
        public static int PERK_UNCOVER_CHANCE { get; private set; }
        public static int DANGER_COEFF { get; private set; }
        public static int MIN_PERSONALITY_TRAITS { get; private set; }
        public static int MAX_PERSONALITY_TRAITS { get; private set; }
        public static int HP_MULT { get; private set; }
        public static int DEFAULT_DANGER_LEVEL { get; private set; }
        public static int DAYS_IN_YEAR { get; private set; }
        public static int HOURS_IN_DAY { get; private set; }
        public static int START_HOUR { get; private set; }
        public static int KNOWLEDGE_BONUS_PROGRESS { get; private set; }
        public static int STARTING_APPRENTICES { get; private set; }
        public static int PARTY_MOVE_POINTS { get; private set; }
        public static int MULLIGAN_APPRENTICES { get; private set; }
        /// <summary>
        /// This is the last property in the serialized sequence. Appending a new property after it,
        /// with its write appended after the last write, leaves the positions of all earlier values
        /// unchanged.
        /// </summary>
        public static int STARTING_SUSTENANCE { get; private set; }

        /// <summary>
        /// This is computed anew on every read from the current process's main module, so it
        /// reflects the executable's folder rather than the working directory. It never caches the
        /// result.
        /// </summary>
        public static string SourcePath
        {
            get
            {
                // Path.GetDirectoryName drops the file name. The appended backslash lets callers
                // join a file name by plain concatenation: for example, a module at
                // C:\Game\Bin\app.exe yields C:\Game\Bin\ here.
                string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                // Substring(6) removes the first six characters, which is exactly the length of
                // file:\. A path of file:\C:\Game\ therefore becomes C:\Game\.
                if (path.IndexOf("file:\\") > -1)
                    path = path.Substring(6);

                // The trailing backslash added above survives both branches, so the returned
                // folder always ends with one.
                return path;
            }
        }

        /// <summary>
        /// The blob is built completely by SerializeBin() before File.WriteAllBytes runs, because
        /// the argument is evaluated first. A failure while serializing therefore leaves an
        /// existing file untouched. Otherwise WriteAllBytes creates the file or replaces its whole
        /// contents.
        /// </summary>
        public static void SerializeToBinFile(string fileName)
        {
            // Any exception from the file system, such as a missing directory or denied access,
            // propagates to the caller unhandled.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Returns the plain layout as a byte array for callers that need it in memory, for example
        /// to send or compare, rather than write to disk.
        /// </summary>
        public static byte[] SerializeBin()
        {
            // The writer is created and owned here. The using block disposes it even when
            // serialization throws.
            using (GBufferWriter bw = new GBufferWriter())
            {
                // All writing is delegated to the writer overload, so this method and the file
                // method always produce the same bytes for the same property values.
                SerializeBin(bw);
                // ToArray is called inside the using block, so the contents are taken before the
                // writer is disposed.
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Callers that already hold a writer can use this overload to add the constants alongside
        /// their own data. It neither creates nor disposes the writer, so the caller owns its
        /// lifetime.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            // Subscribers run before the first value is written, so any change they make to the
            // properties is captured in this output. The null-conditional call skips the event
            // when nobody has subscribed. An exception thrown by a handler stops serialization
            // before any constant is written.
            OnBeforeSerialize?.Invoke();
            // This is the first value of the layout. Each call passes an int property, so the int
            // overload of Write is used on every line. Anything reading this back must take the
            // values in this same sequence, because nothing written marks which property a value
            // belongs to.
            bw.Write(FIELD_OF_VIEW);
            bw.Write(SUMMON_CHILDREN_RADIUS);
            bw.Write(DAY_HUNGER);
            bw.Write(MAX_PARTIES);
            bw.Write(INSPIRE_TRIGGER);
            bw.Write(INSPIRE_ROUND);
            bw.Write(BIGGER_OPPONENT_GROUP);
            bw.Write(RETREAT_MOVE_POINTS);
            bw.Write(MAX_ACTIONS);
            bw.Write(RETREAT_FATIGUE);
            bw.Write(MAX_CARDS);
            bw.Write(COMMON_SCROLL_POINTS);
            bw.Write(UNCOMMON_SCROLL_POINTS);
            bw.Write(RARE_SCROLL_POINTS);
            bw.Write(COMMON_BOOK_BONUS);
            bw.Write(UNCOMMON_BOOK_BONUS);
            bw.Write(RARE_BOOK_BONUS);
            bw.Write(ALL_BOOKS_BONUS);
            bw.Write(START_ENERGY);
            bw.Write(SPIRE_MAX_ENERGY);
            bw.Write(ENERGY_INCOME);
            bw.Write(SEASON_DURATION);
            bw.Write(SKILL_EXP);
            bw.Write(SPELL_EXP);
            bw.Write(CARD_LEVEL_DIFF);
            bw.Write(MAX_CREATURES);
            bw.Write(DEATH_MOOD_PENALTY);
            bw.Write(AILMENT_MOOD_PENALTY);
            bw.Write(WIN_ENCOUNTER_MOOD);
            bw.Write(INJURY_MOOD_PENALTY);
            bw.Write(EXP_FOR_LEVEL);
            bw.Write(MAX_SKILL);
            bw.Write(SPECIALIZATION_SKILL_BOOST);
            bw.Write(START_EXP);
            bw.Write(START_SKILL);
            bw.Write(START_STAT_UPGRADES);
            bw.Write(DOMINANT_BONUS);
            bw.Write(POISON_GRADE);
            bw.Write(MOOD_STATES);
            bw.Write(CRAFT_FATIGUE_COST);
            bw.Write(INFECTION_PROPAGATE);
            bw.Write(INJURY_PROPAGATE);
            bw.Write(DRIVING_FORCE_MOOD);
            bw.Write(MAX_AILMENTS);
            bw.Write(STAT_SCORE);
            bw.Write(STAT_DELTA);
            bw.Write(TEACH_BASE_EXP);
            bw.Write(TEACH_LEVEL_DIFF_MULTIPLIER);
            bw.Write(DAMAGE_RANDOMNESS);
            bw.Write(CRITICAL_HIT);
            bw.Write(TREATMENT_INTERVAL);
            bw.Write(SKILL_HEAL);
            bw.Write(BOOK_LITERACY_EXP);
            bw.Write(BOOK_LITERACY_DIVIDER);
            bw.Write(BOOK_EXP);
            bw.Write(BOOK_LITERACY_MULTIPLIER);
            bw.Write(RESEARCH_WORK);
            bw.Write(RESEARCH_WORK_PER_LEVEL);
            bw.Write(RESEARCH_EXPERIMENT_WORK);
            bw.Write(RESEARCH_ENERGY_PER_LEVEL);
            bw.Write(RESEARCH_ENERGY_COST);
            bw.Write(RESEARCH_BASE_EXP);
            bw.Write(RESEARCH_LEVEL_MULTIPLIER);
            bw.Write(EXPERIMENTING_BASE_EXP);
            bw.Write(EXPERIMENTING_LEVEL_MULTIPLIER);
            bw.Write(EXPERIMENTING_OPEN_KNOWLEDGE);
            bw.Write(LEADER_RELATIONSHIP_COEFF);
            bw.Write(DECISION_CHARISMA_COEFF);
            bw.Write(DEFAULT_RISK_CHANCE);
            bw.Write(DECISION_WILLPOWER_COEFF);
            bw.Write(RISKINESS_MULTIPLIER);
            bw.Write(CRAFT_MAX_UNSKILL_CHANCE);
            bw.Write(CRAFT_SKILL_BONUS);
            bw.Write(CRAFT_MIN_CHANCE);
            bw.Write(TRAVEL_SPEED);
            bw.Write(BASIC_EXAM_SUCCESS);
            bw.Write(MIN_SKILL_TO_TEACH);
            bw.Write(MAX_BOOK_SKILL_OVER);
            bw.Write(EVENT_SKIP_CHANCE);
            bw.Write(ESCAPE_CHANCE);
            bw.Write(GATHER_RADIUS);
            bw.Write(MAX_BOOK_KNOWLEDGE_DELTA);
            bw.Write(MAX_BOOK_KNOWLEDGE);
            bw.Write(SPIRE_SCOUTING_BONUS_PER_FLOOR);
            bw.Write(SPIRE_SCOUTING_RADIUS);
            bw.Write(EXPLORE_RADIUS);
            bw.Write(SCOUTING_RADIUS);
            bw.Write(EXPLORATION_BASE);
            bw.Write(EXPLORATION_PER_HUMAN);
            bw.Write(EXPLORATION_NEED);
            bw.Write(EXPLORATION_LOCATION_BONUS);
            // The write list mirrors the declarations one for one: 184 properties are declared
            // above and 184 writes appear here, each at the same relative position. Keeping that
            // pairing is what lets a reader map values back by position.
            bw.Write(MAX_LOCATION_EVENTS);
            bw.Write(SPIRE_START_ENERGY);
            bw.Write(BUILD_COST_PER_LEVEL);
            bw.Write(BUILD_COST_PER_ROOM);
            bw.Write(ROOMS_UPKEEP_INCREMENT);
            bw.Write(CALL_MIN_ENERGY);
            bw.Write(CALL_PER_APPRENTICE);
            bw.Write(CALL_REJECT_PENALTY);
            bw.Write(CALL_MAX_CHANCE);
            bw.Write(CALL_PERCENT_ENERGY);
            bw.Write(CALL_TODAY_PERCENT);
            bw.Write(MAX_LOG_ENTRIES);
            bw.Write(START_BOOKS);
            bw.Write(MAX_BOOKS_IN_SKILL);
            bw.Write(SPIRE_RADIUS);
            bw.Write(FUNDAMENTAL_BASE_EXP);
            bw.Write(FUNDAMENTAL_LEVEL_DIVIDER);
            bw.Write(MAX_STAT);
            bw.Write(STAT_SUCCESS_CHANCE_BASIC);
            bw.Write(STAT_SUCCESS_CHANCE_PER_LEVEL);
            bw.Write(MIN_STAT_SUM);
            bw.Write(MAX_STAT_SUM);
            bw.Write(ENERGY_LIMIT);
            bw.Write(RANDOM_MAX_ENERGY);
            bw.Write(MAX_ENERGY_PER_WILLPOWER);
            bw.Write(ENERGY_FOR_SLEEP);
            bw.Write(ENERGY_FOR_SLEEP_HOUR_BONUS);
            bw.Write(ENERGY_LACK_DAMAGE);
            bw.Write(ENERGY_FOR_PRACTICE);
            bw.Write(MIN_MOOD);
            bw.Write(MAX_MOOD);
            bw.Write(MOOD_CHAT_INTERVAL_DROP);
            bw.Write(DEEP_SLEEP_WISH);
            bw.Write(SLEEPY_CONDITION);
            bw.Write(HUNGER_FOR_WORK);
            bw.Write(HUNGER_FOR_HOUR);
            bw.Write(MAX_FOOD);
            bw.Write(MAX_STARVING);
            bw.Write(WILL_EAT);
            bw.Write(STARVING);
            bw.Write(HUNGRY);
            bw.Write(HUNGER_FOR_DAY);
            bw.Write(EXP_FOR_EXAM);
            bw.Write(EXP_ADD_PER_LEVEL);
            bw.Write(EXP_GAIN_MULT_PR);
            bw.Write(EXP_GAIN_MULT_TH);
            bw.Write(EXP_GAIN_LIMIT_PR);
            bw.Write(EXP_GAIN_LIMIT_TH);
            bw.Write(SKILL_SUCCESS_CHANCE_BASIC);
            bw.Write(SKILL_SUCCES_CHANCE_MIN);
            bw.Write(SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL);
            bw.Write(SKILL_SUCCES_CHANCE_PER_THEORY_LVL);
            bw.Write(SKILL_SUCCES_CHANCE_CRAFT_PENALTY);
            bw.Write(INTEREST_PROGRESS_LIMIT);
            bw.Write(THEORY_LEVEL_CAP);
            bw.Write(SKILL_CHECK_EXP_BASE);
            bw.Write(SKILL_CHECK_LEVEL_MULTIPLIER);
            bw.Write(SKILL_FAIL_PENALTY);
            bw.Write(STAMINA_LIMIT);
            bw.Write(BASIC_STAMINA);
            bw.Write(STAMINA_HEALTH_BONUS);
            bw.Write(STAMINA_WILLPOWER_BONUS);
            bw.Write(TIRED_STAMINA_PERCENT);
            bw.Write(STAMINA_FOR_SLEEP_HOUR_BONUS);
            bw.Write(STAMINA_FOR_SLEEP);
            bw.Write(STAMINA_FOR_REST);
            bw.Write(STAMINA_FOR_WORK);
            bw.Write(EXHAUSTED_STAMINA_PERCENT);
            bw.Write(CURSE_MULT);
            bw.Write(RANDOM_PERKS);
            bw.Write(HEALTH_CAP);
            bw.Write(ORIGIN_BIOME_RADIUS);
            bw.Write(NORMAL_PAIN_TASTE);
            bw.Write(NORMAL_STOMACH_SENSITIVITY);
            bw.Write(MIN_EFFICIENCY);
            bw.Write(MAX_SLEEP_TIME_BONUS);
            bw.Write(CARRY_CAPACITY);
            bw.Write(CARRY_PER_HEALTH);
            bw.Write(IDLE_PRIORITY);
            bw.Write(PERK_UNCOVER_CHANCE);
            bw.Write(DANGER_COEFF);
            bw.Write(MIN_PERSONALITY_TRAITS);
            bw.Write(MAX_PERSONALITY_TRAITS);
            bw.Write(HP_MULT);
            bw.Write(DEFAULT_DANGER_LEVEL);
            bw.Write(DAYS_IN_YEAR);
            bw.Write(HOURS_IN_DAY);
            bw.Write(START_HOUR);
            bw.Write(KNOWLEDGE_BONUS_PROGRESS);
            bw.Write(STARTING_APPRENTICES);
            bw.Write(PARTY_MOVE_POINTS);
            bw.Write(MULLIGAN_APPRENTICES);
            // This is the last write, matching STARTING_SUSTENANCE as the last declared property.
            // The layout ends here with no terminator or checksum, so the total length depends
            // only on how many properties are written.
            bw.Write(STARTING_SUSTENANCE);
        }
        /// <summary>
        /// This follows the same pattern as SerializeToBinFile but writes the
        /// SerializeBinVersionSafe output instead. The blob is fully built before the file is
        /// created or replaced, and file errors reach the caller unchanged.
        /// </summary>
        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Mirrors SerializeBin(): it owns a fresh writer, hands it to the writer overload of
        /// SerializeBinVersionSafe and returns the buffered contents.
        /// </summary>
        public static byte[] SerializeBinVersionSafe()
        {
            // The using block disposes the writer whether the version-safe overload completes or
            // throws.
            using (GBufferWriter bw = new GBufferWriter())
            {
                // The version-safe writer overload does all the writing. This method only supplies
                // the buffer and collects its bytes.
                SerializeBinVersionSafe(bw);
                // As in SerializeBin(), the array is taken before disposal, so the caller receives
                // the full contents written by the overload.
                return bw.ToArray();
            }
        }
    }
}

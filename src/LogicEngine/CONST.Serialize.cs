/*
 * Writes the current values of the static CONST settings as one named object of key/value fields
 * through GStringWriter, and reads such an object back from a string. Serialize() raises
 * OnBeforeSerialize, creates a writer, delegates to the two-argument overload under the tag
 * "CONST" and returns the writer's text. That overload writes the opening marker, each field and
 * the closing marker, then raises OnAfterSerialize. Deserialize(string) parses text with
 * GStringReader, looks up the object tagged "CONST", hands it to the Deserialize(ReadItem, bool)
 * overload and frees the parsed tree afterwards. Because the reader searches only for "CONST", a
 * round trip works only for output written under that tag.
 */
using System;
namespace LogicEngine
{
	public static partial class CONST
	{
		/// <summary>
		/// Returns the whole settings block as a string; within this one call the before-hook runs,
		/// then the writing, then the after-hook.
		/// </summary>
		public static string Serialize()
		{
			// The null check lets the call go ahead with no handler subscribed; since the hook
			// runs before any field is written, any CONST value a handler changes here is the
			// value that ends up in the output.
			if (OnBeforeSerialize != null)
			{
				OnBeforeSerialize();
			}
			// The writer is disposed only when this block ends, so ToString below reads it while
			// it is still live.
			using (GStringWriter gStringWriter = new GStringWriter())
			{
				// The explicit tag "CONST" is the same name Deserialize(string) later searches
				// for; OnAfterSerialize fires inside this call, before ToString takes the result.
				CONST.Serialize(gStringWriter, "CONST");
				return gStringWriter.ToString();
			}
		}
		/// <summary>
		/// Writes into a writer the caller supplies, so the settings can sit inside a larger
		/// document under any tag; calling this overload directly raises OnAfterSerialize but not
		/// OnBeforeSerialize.
		/// </summary>
		public static void Serialize(GStringWriter sw, string tag_name)
		{
			// Only the empty string is replaced; a null tag_name is passed on unchanged to
			// WriteObject and WriteEndObject.
			if (tag_name == "")
			{
				tag_name = "CONST";
			}
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			// Opens the object that WriteEndObject closes with the same tag_name, so every field
			// call below lands between the two markers.
			sw.WriteObject(tag_name);
			// Each key is written as its own string literal, separate from the member it reads, so
			// editing a literal changes the serialized format even when the member keeps its name,
			// and a member added to CONST stays out of the output until a line is added here. The
			// order of these calls sets the field order in the text.
			sw.WriteField("FIELD_OF_VIEW", CONST.FIELD_OF_VIEW);
			sw.WriteField("SUMMON_CHILDREN_RADIUS", CONST.SUMMON_CHILDREN_RADIUS);
			sw.WriteField("DAY_HUNGER", CONST.DAY_HUNGER);
			sw.WriteField("MAX_PARTIES", CONST.MAX_PARTIES);
			sw.WriteField("INSPIRE_TRIGGER", CONST.INSPIRE_TRIGGER);
			sw.WriteField("INSPIRE_ROUND", CONST.INSPIRE_ROUND);
			sw.WriteField("BIGGER_OPPONENT_GROUP", CONST.BIGGER_OPPONENT_GROUP);
			sw.WriteField("RETREAT_MOVE_POINTS", CONST.RETREAT_MOVE_POINTS);
			sw.WriteField("MAX_ACTIONS", CONST.MAX_ACTIONS);
			sw.WriteField("RETREAT_FATIGUE", CONST.RETREAT_FATIGUE);
			sw.WriteField("MAX_CARDS", CONST.MAX_CARDS);
			sw.WriteField("COMMON_SCROLL_POINTS", CONST.COMMON_SCROLL_POINTS);
			sw.WriteField("UNCOMMON_SCROLL_POINTS", CONST.UNCOMMON_SCROLL_POINTS);
			sw.WriteField("RARE_SCROLL_POINTS", CONST.RARE_SCROLL_POINTS);
			sw.WriteField("COMMON_BOOK_BONUS", CONST.COMMON_BOOK_BONUS);
			sw.WriteField("UNCOMMON_BOOK_BONUS", CONST.UNCOMMON_BOOK_BONUS);
			sw.WriteField("RARE_BOOK_BONUS", CONST.RARE_BOOK_BONUS);
			sw.WriteField("ALL_BOOKS_BONUS", CONST.ALL_BOOKS_BONUS);
			sw.WriteField("START_ENERGY", CONST.START_ENERGY);
			sw.WriteField("SPIRE_MAX_ENERGY", CONST.SPIRE_MAX_ENERGY);
			sw.WriteField("ENERGY_INCOME", CONST.ENERGY_INCOME);
			sw.WriteField("SEASON_DURATION", CONST.SEASON_DURATION);
			sw.WriteField("SKILL_EXP", CONST.SKILL_EXP);
			sw.WriteField("SPELL_EXP", CONST.SPELL_EXP);
			sw.WriteField("CARD_LEVEL_DIFF", CONST.CARD_LEVEL_DIFF);
			sw.WriteField("MAX_CREATURES", CONST.MAX_CREATURES);
			sw.WriteField("DEATH_MOOD_PENALTY", CONST.DEATH_MOOD_PENALTY);
			sw.WriteField("AILMENT_MOOD_PENALTY", CONST.AILMENT_MOOD_PENALTY);
			sw.WriteField("WIN_ENCOUNTER_MOOD", CONST.WIN_ENCOUNTER_MOOD);
			sw.WriteField("INJURY_MOOD_PENALTY", CONST.INJURY_MOOD_PENALTY);
			sw.WriteField("EXP_FOR_LEVEL", CONST.EXP_FOR_LEVEL);
			sw.WriteField("MAX_SKILL", CONST.MAX_SKILL);
			sw.WriteField("SPECIALIZATION_SKILL_BOOST", CONST.SPECIALIZATION_SKILL_BOOST);
			sw.WriteField("START_EXP", CONST.START_EXP);
			sw.WriteField("START_SKILL", CONST.START_SKILL);
			sw.WriteField("START_STAT_UPGRADES", CONST.START_STAT_UPGRADES);
			sw.WriteField("DOMINANT_BONUS", CONST.DOMINANT_BONUS);
			sw.WriteField("POISON_GRADE", CONST.POISON_GRADE);
			sw.WriteField("MOOD_STATES", CONST.MOOD_STATES);
			sw.WriteField("CRAFT_FATIGUE_COST", CONST.CRAFT_FATIGUE_COST);
			sw.WriteField("INFECTION_PROPAGATE", CONST.INFECTION_PROPAGATE);
			sw.WriteField("INJURY_PROPAGATE", CONST.INJURY_PROPAGATE);
			sw.WriteField("DRIVING_FORCE_MOOD", CONST.DRIVING_FORCE_MOOD);
			sw.WriteField("MAX_AILMENTS", CONST.MAX_AILMENTS);
			sw.WriteField("STAT_SCORE", CONST.STAT_SCORE);
			sw.WriteField("STAT_DELTA", CONST.STAT_DELTA);
			sw.WriteField("TEACH_BASE_EXP", CONST.TEACH_BASE_EXP);
			sw.WriteField("TEACH_LEVEL_DIFF_MULTIPLIER", CONST.TEACH_LEVEL_DIFF_MULTIPLIER);
			sw.WriteField("DAMAGE_RANDOMNESS", CONST.DAMAGE_RANDOMNESS);
			sw.WriteField("CRITICAL_HIT", CONST.CRITICAL_HIT);
			sw.WriteField("TREATMENT_INTERVAL", CONST.TREATMENT_INTERVAL);
			sw.WriteField("SKILL_HEAL", CONST.SKILL_HEAL);
			sw.WriteField("BOOK_LITERACY_EXP", CONST.BOOK_LITERACY_EXP);
			sw.WriteField("BOOK_LITERACY_DIVIDER", CONST.BOOK_LITERACY_DIVIDER);
			sw.WriteField("BOOK_EXP", CONST.BOOK_EXP);
			sw.WriteField("BOOK_LITERACY_MULTIPLIER", CONST.BOOK_LITERACY_MULTIPLIER);
			sw.WriteField("RESEARCH_WORK", CONST.RESEARCH_WORK);
			sw.WriteField("RESEARCH_WORK_PER_LEVEL", CONST.RESEARCH_WORK_PER_LEVEL);
			sw.WriteField("RESEARCH_EXPERIMENT_WORK", CONST.RESEARCH_EXPERIMENT_WORK);
			sw.WriteField("RESEARCH_ENERGY_PER_LEVEL", CONST.RESEARCH_ENERGY_PER_LEVEL);
			sw.WriteField("RESEARCH_ENERGY_COST", CONST.RESEARCH_ENERGY_COST);
			sw.WriteField("RESEARCH_BASE_EXP", CONST.RESEARCH_BASE_EXP);
			sw.WriteField("RESEARCH_LEVEL_MULTIPLIER", CONST.RESEARCH_LEVEL_MULTIPLIER);
			sw.WriteField("EXPERIMENTING_BASE_EXP", CONST.EXPERIMENTING_BASE_EXP);
			sw.WriteField("EXPERIMENTING_LEVEL_MULTIPLIER", CONST.EXPERIMENTING_LEVEL_MULTIPLIER);
			sw.WriteField("EXPERIMENTING_OPEN_KNOWLEDGE", CONST.EXPERIMENTING_OPEN_KNOWLEDGE);
			sw.WriteField("LEADER_RELATIONSHIP_COEFF", CONST.LEADER_RELATIONSHIP_COEFF);
			sw.WriteField("DECISION_CHARISMA_COEFF", CONST.DECISION_CHARISMA_COEFF);
			sw.WriteField("DEFAULT_RISK_CHANCE", CONST.DEFAULT_RISK_CHANCE);
			sw.WriteField("DECISION_WILLPOWER_COEFF", CONST.DECISION_WILLPOWER_COEFF);
			sw.WriteField("RISKINESS_MULTIPLIER", CONST.RISKINESS_MULTIPLIER);
			sw.WriteField("CRAFT_MAX_UNSKILL_CHANCE", CONST.CRAFT_MAX_UNSKILL_CHANCE);
			sw.WriteField("CRAFT_SKILL_BONUS", CONST.CRAFT_SKILL_BONUS);
			sw.WriteField("CRAFT_MIN_CHANCE", CONST.CRAFT_MIN_CHANCE);
			sw.WriteField("TRAVEL_SPEED", CONST.TRAVEL_SPEED);
			sw.WriteField("BASIC_EXAM_SUCCESS", CONST.BASIC_EXAM_SUCCESS);
			sw.WriteField("MIN_SKILL_TO_TEACH", CONST.MIN_SKILL_TO_TEACH);
			sw.WriteField("MAX_BOOK_SKILL_OVER", CONST.MAX_BOOK_SKILL_OVER);
			sw.WriteField("EVENT_SKIP_CHANCE", CONST.EVENT_SKIP_CHANCE);
			sw.WriteField("ESCAPE_CHANCE", CONST.ESCAPE_CHANCE);
			sw.WriteField("GATHER_RADIUS", CONST.GATHER_RADIUS);
			sw.WriteField("MAX_BOOK_KNOWLEDGE_DELTA", CONST.MAX_BOOK_KNOWLEDGE_DELTA);
			sw.WriteField("MAX_BOOK_KNOWLEDGE", CONST.MAX_BOOK_KNOWLEDGE);
			sw.WriteField("SPIRE_SCOUTING_BONUS_PER_FLOOR", CONST.SPIRE_SCOUTING_BONUS_PER_FLOOR);
			sw.WriteField("SPIRE_SCOUTING_RADIUS", CONST.SPIRE_SCOUTING_RADIUS);
			sw.WriteField("EXPLORE_RADIUS", CONST.EXPLORE_RADIUS);
			sw.WriteField("SCOUTING_RADIUS", CONST.SCOUTING_RADIUS);
			sw.WriteField("EXPLORATION_BASE", CONST.EXPLORATION_BASE);
			sw.WriteField("EXPLORATION_PER_HUMAN", CONST.EXPLORATION_PER_HUMAN);
			sw.WriteField("EXPLORATION_NEED", CONST.EXPLORATION_NEED);
			sw.WriteField("EXPLORATION_LOCATION_BONUS", CONST.EXPLORATION_LOCATION_BONUS);
			sw.WriteField("MAX_LOCATION_EVENTS", CONST.MAX_LOCATION_EVENTS);
			sw.WriteField("SPIRE_START_ENERGY", CONST.SPIRE_START_ENERGY);
			sw.WriteField("BUILD_COST_PER_LEVEL", CONST.BUILD_COST_PER_LEVEL);
			sw.WriteField("BUILD_COST_PER_ROOM", CONST.BUILD_COST_PER_ROOM);
			sw.WriteField("ROOMS_UPKEEP_INCREMENT", CONST.ROOMS_UPKEEP_INCREMENT);
			sw.WriteField("CALL_MIN_ENERGY", CONST.CALL_MIN_ENERGY);
			sw.WriteField("CALL_PER_APPRENTICE", CONST.CALL_PER_APPRENTICE);
			sw.WriteField("CALL_REJECT_PENALTY", CONST.CALL_REJECT_PENALTY);
			sw.WriteField("CALL_MAX_CHANCE", CONST.CALL_MAX_CHANCE);
			sw.WriteField("CALL_PERCENT_ENERGY", CONST.CALL_PERCENT_ENERGY);
			sw.WriteField("CALL_TODAY_PERCENT", CONST.CALL_TODAY_PERCENT);
			sw.WriteField("MAX_LOG_ENTRIES", CONST.MAX_LOG_ENTRIES);
			sw.WriteField("START_BOOKS", CONST.START_BOOKS);
			sw.WriteField("MAX_BOOKS_IN_SKILL", CONST.MAX_BOOKS_IN_SKILL);
			sw.WriteField("SPIRE_RADIUS", CONST.SPIRE_RADIUS);
			sw.WriteField("FUNDAMENTAL_BASE_EXP", CONST.FUNDAMENTAL_BASE_EXP);
			sw.WriteField("FUNDAMENTAL_LEVEL_DIVIDER", CONST.FUNDAMENTAL_LEVEL_DIVIDER);
			sw.WriteField("MAX_STAT", CONST.MAX_STAT);
			sw.WriteField("STAT_SUCCESS_CHANCE_BASIC", CONST.STAT_SUCCESS_CHANCE_BASIC);
			sw.WriteField("STAT_SUCCESS_CHANCE_PER_LEVEL", CONST.STAT_SUCCESS_CHANCE_PER_LEVEL);
			sw.WriteField("MIN_STAT_SUM", CONST.MIN_STAT_SUM);
			sw.WriteField("MAX_STAT_SUM", CONST.MAX_STAT_SUM);
			sw.WriteField("ENERGY_LIMIT", CONST.ENERGY_LIMIT);
			sw.WriteField("RANDOM_MAX_ENERGY", CONST.RANDOM_MAX_ENERGY);
			sw.WriteField("MAX_ENERGY_PER_WILLPOWER", CONST.MAX_ENERGY_PER_WILLPOWER);
			sw.WriteField("ENERGY_FOR_SLEEP", CONST.ENERGY_FOR_SLEEP);
			sw.WriteField("ENERGY_FOR_SLEEP_HOUR_BONUS", CONST.ENERGY_FOR_SLEEP_HOUR_BONUS);
			sw.WriteField("ENERGY_LACK_DAMAGE", CONST.ENERGY_LACK_DAMAGE);
			sw.WriteField("ENERGY_FOR_PRACTICE", CONST.ENERGY_FOR_PRACTICE);
			sw.WriteField("MIN_MOOD", CONST.MIN_MOOD);
			sw.WriteField("MAX_MOOD", CONST.MAX_MOOD);
			sw.WriteField("MOOD_CHAT_INTERVAL_DROP", CONST.MOOD_CHAT_INTERVAL_DROP);
			sw.WriteField("DEEP_SLEEP_WISH", CONST.DEEP_SLEEP_WISH);
			sw.WriteField("SLEEPY_CONDITION", CONST.SLEEPY_CONDITION);
			sw.WriteField("HUNGER_FOR_WORK", CONST.HUNGER_FOR_WORK);
			sw.WriteField("HUNGER_FOR_HOUR", CONST.HUNGER_FOR_HOUR);
			sw.WriteField("MAX_FOOD", CONST.MAX_FOOD);
			sw.WriteField("MAX_STARVING", CONST.MAX_STARVING);
			sw.WriteField("WILL_EAT", CONST.WILL_EAT);
			sw.WriteField("STARVING", CONST.STARVING);
			sw.WriteField("HUNGRY", CONST.HUNGRY);
			sw.WriteField("HUNGER_FOR_DAY", CONST.HUNGER_FOR_DAY);
			sw.WriteField("EXP_FOR_EXAM", CONST.EXP_FOR_EXAM);
			sw.WriteField("EXP_ADD_PER_LEVEL", CONST.EXP_ADD_PER_LEVEL);
			sw.WriteField("EXP_GAIN_MULT_PR", CONST.EXP_GAIN_MULT_PR);
			sw.WriteField("EXP_GAIN_MULT_TH", CONST.EXP_GAIN_MULT_TH);
			sw.WriteField("EXP_GAIN_LIMIT_PR", CONST.EXP_GAIN_LIMIT_PR);
			sw.WriteField("EXP_GAIN_LIMIT_TH", CONST.EXP_GAIN_LIMIT_TH);
			sw.WriteField("SKILL_SUCCESS_CHANCE_BASIC", CONST.SKILL_SUCCESS_CHANCE_BASIC);
			sw.WriteField("SKILL_SUCCES_CHANCE_MIN", CONST.SKILL_SUCCES_CHANCE_MIN);
			sw.WriteField("SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL", CONST.SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL);
			sw.WriteField("SKILL_SUCCES_CHANCE_PER_THEORY_LVL", CONST.SKILL_SUCCES_CHANCE_PER_THEORY_LVL);
			sw.WriteField("SKILL_SUCCES_CHANCE_CRAFT_PENALTY", CONST.SKILL_SUCCES_CHANCE_CRAFT_PENALTY);
			sw.WriteField("INTEREST_PROGRESS_LIMIT", CONST.INTEREST_PROGRESS_LIMIT);
			sw.WriteField("THEORY_LEVEL_CAP", CONST.THEORY_LEVEL_CAP);
			sw.WriteField("SKILL_CHECK_EXP_BASE", CONST.SKILL_CHECK_EXP_BASE);
			sw.WriteField("SKILL_CHECK_LEVEL_MULTIPLIER", CONST.SKILL_CHECK_LEVEL_MULTIPLIER);
			sw.WriteField("SKILL_FAIL_PENALTY", CONST.SKILL_FAIL_PENALTY);
			sw.WriteField("STAMINA_LIMIT", CONST.STAMINA_LIMIT);
			sw.WriteField("BASIC_STAMINA", CONST.BASIC_STAMINA);
			sw.WriteField("STAMINA_HEALTH_BONUS", CONST.STAMINA_HEALTH_BONUS);
			sw.WriteField("STAMINA_WILLPOWER_BONUS", CONST.STAMINA_WILLPOWER_BONUS);
			sw.WriteField("TIRED_STAMINA_PERCENT", CONST.TIRED_STAMINA_PERCENT);
			sw.WriteField("STAMINA_FOR_SLEEP_HOUR_BONUS", CONST.STAMINA_FOR_SLEEP_HOUR_BONUS);
			sw.WriteField("STAMINA_FOR_SLEEP", CONST.STAMINA_FOR_SLEEP);
			sw.WriteField("STAMINA_FOR_REST", CONST.STAMINA_FOR_REST);
			sw.WriteField("STAMINA_FOR_WORK", CONST.STAMINA_FOR_WORK);
			sw.WriteField("EXHAUSTED_STAMINA_PERCENT", CONST.EXHAUSTED_STAMINA_PERCENT);
			sw.WriteField("CURSE_MULT", CONST.CURSE_MULT);
			sw.WriteField("RANDOM_PERKS", CONST.RANDOM_PERKS);
			sw.WriteField("HEALTH_CAP", CONST.HEALTH_CAP);
			sw.WriteField("ORIGIN_BIOME_RADIUS", CONST.ORIGIN_BIOME_RADIUS);
			sw.WriteField("NORMAL_PAIN_TASTE", CONST.NORMAL_PAIN_TASTE);
			sw.WriteField("NORMAL_STOMACH_SENSITIVITY", CONST.NORMAL_STOMACH_SENSITIVITY);
			sw.WriteField("MIN_EFFICIENCY", CONST.MIN_EFFICIENCY);
			sw.WriteField("MAX_SLEEP_TIME_BONUS", CONST.MAX_SLEEP_TIME_BONUS);
			sw.WriteField("CARRY_CAPACITY", CONST.CARRY_CAPACITY);
			sw.WriteField("CARRY_PER_HEALTH", CONST.CARRY_PER_HEALTH);
			sw.WriteField("IDLE_PRIORITY", CONST.IDLE_PRIORITY);
			sw.WriteField("PERK_UNCOVER_CHANCE", CONST.PERK_UNCOVER_CHANCE);
			sw.WriteField("DANGER_COEFF", CONST.DANGER_COEFF);
			sw.WriteField("MIN_PERSONALITY_TRAITS", CONST.MIN_PERSONALITY_TRAITS);
			sw.WriteField("MAX_PERSONALITY_TRAITS", CONST.MAX_PERSONALITY_TRAITS);
			sw.WriteField("HP_MULT", CONST.HP_MULT);
			sw.WriteField("DEFAULT_DANGER_LEVEL", CONST.DEFAULT_DANGER_LEVEL);
			sw.WriteField("DAYS_IN_YEAR", CONST.DAYS_IN_YEAR);
			sw.WriteField("HOURS_IN_DAY", CONST.HOURS_IN_DAY);
			sw.WriteField("START_HOUR", CONST.START_HOUR);
			sw.WriteField("KNOWLEDGE_BONUS_PROGRESS", CONST.KNOWLEDGE_BONUS_PROGRESS);
			sw.WriteField("STARTING_APPRENTICES", CONST.STARTING_APPRENTICES);
			sw.WriteField("PARTY_MOVE_POINTS", CONST.PARTY_MOVE_POINTS);
			sw.WriteField("MULLIGAN_APPRENTICES", CONST.MULLIGAN_APPRENTICES);
			sw.WriteField("STARTING_SUSTENANCE", CONST.STARTING_SUSTENANCE);
			// Closing with the same tag_name keeps the opening and closing markers paired,
			// whatever tag the caller chose.
			sw.WriteEndObject(tag_name);
			// Fires only after the closing marker, so a handler sees the complete object in the
			// writer; when reached through Serialize() it runs before the string is taken.
			if (OnAfterSerialize != null)
			{
				OnAfterSerialize();
			}
		}
		/// <summary>
		/// Parses the string and passes its "CONST" object on for the fields to be applied; input
		/// with no root object, no "CONST" object or no fields leaves every setting as it was, and
		/// no error is raised.
		/// </summary>
		public static void Deserialize(string data)
		{
			using (GStringReader gStringReader = new GStringReader(data))
			{
				// With no parsed root nothing is read, and the Free call in the finally block
				// below is skipped as well.
				if (gStringReader.RootObject != null)
				{
					// The tag is fixed here, so text written by Serialize(sw, tag) with any other
					// tag is not picked up by this lookup.
					ReadItem root_item = gStringReader.RootObject.ReadObject("CONST");
					try
					{
						// An object with an empty field collection is treated the same as a
						// missing one, so the overload below is only called when there is at least
						// one field to apply.
						if (root_item != null && root_item.Fields != null && root_item.Fields.Count > 0)
						{
							// The per-field assignment happens in this overload; on this path its
							// second argument is always true.
							CONST.Deserialize(root_item, true);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						// Runs whether the overload returns or throws, so the parsed tree is freed
						// on both paths before the using block disposes the reader.
						gStringReader.RootObject.Free();
					}
				}
			}
		}
	}
}

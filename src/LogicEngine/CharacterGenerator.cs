/*
 * Builds random characters, and a home location with a rolled name, from the game data tables.
 * GenerateCharacter draws a dream, driving force, gender, face, name and spells, then two personal
 * traits under a score budget of -1 to 1. It passes twice the trait score into stat generation, so
 * the stat rolls offset it. FindMinMaxCost is the shared budget rule: for each remaining roll it
 * narrows the allowed cost so the total can still end inside the target range. Gender must be set
 * before face and name, since both filter their tables by it.
 */
using VALSAFEN;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public static class CharacterGenerator
    {
        public static Location GetHomeLocation(clLocationType type = null)
        {
            Location location = new Location();
            // as yields null when the roll result is not a clMapName; the location then keeps its
            // default name tag.
            var name = DM.Roll(new List<clRollObj>(), false) as clMapName;

            if (name != null)
                location.Name_TagID = name.Name_TagID;
            return location;
        }

        public static Character GenerateCharacter(NewCharacter characterForm = null)
        {
            if (characterForm == null)
                characterForm = GameData.NewCharacters_Obj.DefaultCharacter;

            Character newDisciple = new Character();
            newDisciple.Dream = GameData.Dreams.PickRandom();
            newDisciple.DrivingForce = GameData.DrivingForces.PickRandom();

            // Gender is assigned first because GenerateFace and GenerateName both read it.
            ChangeGender(newDisciple);
            GenerateFace(newDisciple);
            GenerateName(newDisciple);
            GenerateSpells(newDisciple);
            newDisciple.NegativeMood = GameData.NegativeMoodTraits.PickRandom();
            newDisciple.Inspiration = new Inspiration() { Trait = GameData.InspirationTraits.PickRandom() };
            int currentScore = GenerateTraits(newDisciple, -1, 1);
            // The doubled trait score counts as already spent against the stat budget. A positive
            // trait score pushes stat gains down, and a negative one pushes them up.
            currentScore *= 2;
            GenerateStats(newDisciple, currentScore, 0);

            return newDisciple;
        }

        private static void GenerateStats(Character newDisciple, int currentScore, int desiredScore)
        {
            foreach (var stat in GameData.Stats)
            {
                // Every stat type gets an entry at its default value. Only stats whose type uses
                // potential are rolled below, and the defaults are not counted in the score.
                newDisciple.StatSystem.Stats.Add(new Stat() { Type = stat, Value = stat.Default });
            }

            desiredScore += CONST.STAT_SCORE;

            // Shuffling randomises which stat rolls first, so the budget squeeze on the last rolls
            // does not always hit the same stat.
            var stats = newDisciple.StatSystem.Stats.Where(x => x.Type.UsePotential).Shuffle();

            int rollsDone = 0;
            foreach (var stat in stats)
            {
                var statValue = stat.Value;

                int min;
                int max;

                // Each stat gain is kept within 0 to STAT_DELTA, steered so the total lands on the
                // target. With a target of 10, a current score of 2, a delta of 3 and three stats
                // left, min = 10-2-3*2 = 2 and max = 10-2-0 = 8, which is limited to 3.
                FindMinMaxCost(desiredScore, desiredScore, currentScore, 0, CONST.STAT_DELTA, stats.Count() - rollsDone, out min, out max);

                var part = DM.Random(min, max);

                currentScore += part;
                statValue += part;
                stat.Value = statValue;
                // Potential is set to the type's maximum regardless of the rolled value.
                stat.Potential = stat.Type.MaxPotential;

                rollsDone++;
            }
        }

        private static int GenerateTraits(Character newDisciple, int minDesiredScore, int maxDesiredScore)
        {
            var traitRolls = new List<TraitRoll>();
            int currentScore = 0;

            foreach (var traitRoll in GameData.TraitRolls)
            {
                if (traitRoll.TraitGroup == GameData.TraitGroups_Obj.PersonalTrait)
                {
                    traitRolls.Add(traitRoll);
                }
            }

            // Cost bounds come from every personal trait roll. Max and Min throw on an empty
            // sequence, so at least one personal trait group with at least one roll is required.
            int maxScore = traitRolls.Max(x => x.Rolls.Max(y => y.Trait.ScoreCost));
            int minScore = traitRolls.Min(x => x.Rolls.Min(y => y.Trait.ScoreCost));
            int rollsCount = 2;

            for (int i = 0; i < rollsCount; i++)
            {
                int rollsLeft = rollsCount - i;
                int min;
                int max;

                // With targets -1 to 1 and costs -2 to 2, the first roll gets min = -1-0-2 = -3
                // (limited to -2) and max = 1-0+2 = 3 (limited to 2). If it picks a 2, the second
                // roll gets -3 to -1, limited to -2 to -1, so the total ends at 0 or 1.
                FindMinMaxCost(minDesiredScore, maxDesiredScore, currentScore, minScore, maxScore, rollsLeft, out min, out max);

                var possibilities = new List<clRollObj>();

                foreach (var traitRoll in traitRolls)
                {
                    foreach (var trait in traitRoll.Rolls)
                    {
                        if (trait.Trait.ScoreCost >= min && trait.Trait.ScoreCost <= max)
                        {
                            possibilities.Add(new clRollObj() { Object = trait.Trait, Possibility = trait.Chance });
                        }
                    }
                }

                // A null result leaves the score and groups unchanged, and the loop moves on to
                // its next roll.
                var selectedTrait = DM.Roll(possibilities, false) as Trait;

                if (selectedTrait != null)
                {
                    newDisciple.AddTrait(selectedTrait, 0);
                    currentScore += selectedTrait.ScoreCost;

                    TraitRoll traitRollToRemove = null;
                    // Removing the group that held the chosen trait means at most one trait per
                    // group; if several groups hold it, the last match is removed.
                    foreach (var traitRoll in traitRolls.Where(traitRoll => traitRoll.Rolls.Any(roll => roll.Trait == selectedTrait)))
                    {
                        traitRollToRemove = traitRoll;
                    }

                    traitRolls.Remove(traitRollToRemove);
                }

                if (traitRolls.Count == 0)
                {
                    break;
                }
            }

            return currentScore;
        }

        private static void FindMinMaxCost(int minDesiredScore, int maxDesiredScore, int currentScore, int minCostPossible, int maxCostPossible, int rollsLeft, out int minCost, out int maxCost)
        {
            // minCost is the least this roll may cost so that the target minimum is still reached
            // if every later roll costs the most possible. maxCost is the mirror case. Before
            // limiting, minCost never exceeds maxCost when minDesired ≤ maxDesired and
            // minCostPossible ≤ maxCostPossible.
            minCost = minDesiredScore - currentScore - maxCostPossible * (rollsLeft - 1);
            maxCost = maxDesiredScore - currentScore - minCostPossible * (rollsLeft - 1);

            // Both bounds are then limited to the cost range that can actually be rolled.
            DM.LimitToRange(ref minCost, minCostPossible, maxCostPossible);
            DM.LimitToRange(ref maxCost, minCostPossible, maxCostPossible);
        }

        private static void GenerateSpells(Character newDisciple)
        {
            var spellClass = new List<SpellClass>
            {
                GameData.SpellClasses_Obj.DamageClass,
                GameData.SpellClasses_Obj.FearClass,
                GameData.SpellClasses_Obj.FireClass,
                GameData.SpellClasses_Obj.FrostClass
            }.PickRandom();

            // Existing classes and known spells are cleared first, then the chosen class's start
            // spells are added one by one through AddSpell.
            newDisciple.SpellSystem.SpellClasses.Clear();
            newDisciple.SpellSystem.KnownSpells.Clear();
            foreach (var spell in spellClass.StartSpells)
            {
                newDisciple.SpellSystem.AddSpell(spell);
            }
        }

        public static void ChangeGender(Character newDisciple)
        {
            // Below 5 gives Male, anything else Female.
            if (DM.RandomOut(10) < 5)
            {
                newDisciple.Gender = Dictionary.Gender_Obj.Male;
            }
            else
            {
                newDisciple.Gender = Dictionary.Gender_Obj.Female;
            }
        }

        public static clFace GenerateFace(Character newDisciple)
        {
            clFace newFace = new clFace();
            Dictionary<clFaceGroup, List<clRollObj>> faceRollsByGroup = new Dictionary<clFaceGroup, List<clRollObj>>();

            //1 ---- # Creating a bunch of roll results for each face part group
            foreach (var faceRoll in GameData.FaceParts)
            {
                if (faceRoll.Group != null)
                {
                    if (faceRoll.Gender == newDisciple.Gender || faceRoll.Gender == Dictionary.Gender_Obj.Any) //check if gender is correct
                    {
                        // Female characters shift each part's weight by FemalePossChange; parts
                        // are kept even if the result is zero or negative.
                        int possibility = faceRoll.Possibility;
                        if (newDisciple.Gender == Dictionary.Gender_Obj.Female)
                        {
                            possibility += faceRoll.FemalePossChange;
                        }

                        if (!faceRollsByGroup.ContainsKey(faceRoll.Group))
                        {
                            faceRollsByGroup.Add(faceRoll.Group, new List<clRollObj>());
                        }
                        faceRollsByGroup[faceRoll.Group].Add(new clRollObj() { Object = faceRoll, Possibility = possibility });
                    }
                }
            }

            //2.1 ---- # Choose a face part for each group
            foreach (var g in GameData.FaceGroups)
            {
                //2.2 ---- # check if this face group should be used
                if (DM.RandomOut(100) < g.Possibility)
                {
                    //2.3 ---- # check if the character doesn't have group part
                    bool isNeedFacePart = true;
                    foreach (var f in newFace.FaceParts)
                    {
                        if (f.Group == g)
                        {
                            isNeedFacePart = false;
                        }
                    }

                    //2.4 ---- # do roll for the character face part, if needed
                    if (isNeedFacePart && faceRollsByGroup.ContainsKey(g) && faceRollsByGroup[g].Count > 0)
                    {
                        // The as cast yields null for any object that is not a clFacePart, and
                        // nothing is added then.
                        var chosenPart = DM.Roll(faceRollsByGroup[g], false) as clFacePart;

                        if (chosenPart != null)
                        {
                            newFace.FaceParts.Add(chosenPart);

                            //2.5 ---- # remove all roll results with restricted parts
                            foreach (var faceGroup in faceRollsByGroup.Keys)
                            {
                                // Restrictions are applied only to groups that still lack a part;
                                // groups already filled are left alone.
                                bool isGroupNotChosen = true;
                                foreach (var f in newFace.FaceParts)
                                {
                                    if (f.Group == faceGroup)
                                    {
                                        isGroupNotChosen = false;
                                        break;
                                    }
                                }

                                if (isGroupNotChosen)
                                {
                                    foreach (var roll in faceRollsByGroup[faceGroup])
                                    {
                                        var rollFacePart = roll.Object as clFacePart;
                                        // The > -100000 test skips entries already marked, so each
                                        // restriction is logged once.
                                        if ((rollFacePart != null) && roll.Possibility > -100000)
                                        {
                                            // A restriction counts in either direction: it applies
                                            // if the chosen part lists the candidate, or the
                                            // candidate lists the chosen part.
                                            if (chosenPart.RestrictedParts.Contains(rollFacePart) || rollFacePart.RestrictedParts.Contains(chosenPart))
                                            {
                                                // The entry stays in the roll list but gets this
                                                // large negative weight instead of being removed.
                                                roll.Possibility = -100000;
                                                Log.AddLog("Restricted part: " + rollFacePart.Name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //3.1 ---- # for each color type that was not chosen do roll
            foreach (var colorType in GameData.ColorTypes)
            {
                bool isColorChosen = false;
                foreach (var color in newFace.Colors)
                {
                    if (color.ColorType == colorType)
                    {
                        isColorChosen = true;
                    }
                }
                if (isColorChosen == false)
                {
                    var colorRolls = new List<clRollObj>();

                    //3.2 ---- # create roll results
                    foreach (var colorRoll in GameData.Colors)
                    {
                        if (colorRoll.ColorType == colorType)
                        {
                            int possibility = colorRoll.Possibility;
                            if (newDisciple.Gender == Dictionary.Gender_Obj.Female)
                            {
                                possibility += colorRoll.FemalePossChange;
                            }
                            // Unlike face parts, colours whose adjusted weight is zero or below
                            // are left out of the roll entirely.
                            if (possibility > 0)
                            {
                                colorRolls.Add(new clRollObj() { Object = colorRoll, Possibility = possibility });
                            }
                        }
                    }

                    //3.3 ---- Do the roll 
                    var chosenColor = DM.Roll(colorRolls, false) as clColor;
                    // A colour type can end up without a colour when no roll result comes back.
                    if (chosenColor != null)
                    {
                        newFace.Colors.Add(chosenColor);
                    }
                }
            }

            newDisciple.Face = newFace;
            return newFace;
        }

        public static long GenerateName(Character newDisciple)
        {
            var names = new List<clRollObj>();

            foreach (clCharacterName currentName in GameData.CharacterNames)
            {
                if (currentName.Gender == Dictionary.Gender_Obj.Any || currentName.Gender == newDisciple.Gender)
                {
                    names.Add(new clRollObj() { Object = currentName, Possibility = currentName.Possibility });
                }
            }

            if (names.Count > 0)
            {
                // The result is used without a null check, so the roll is expected to return one
                // of the listed names.
                var name = DM.Roll(names, false) as clCharacterName;

                newDisciple.Name_TagID = name.Name_TagID;

                return name.Name_TagID;
            }
            else
            {
                // With no name matching the gender or Any, the tag is set to 0 and 0 is returned.
                newDisciple.Name_TagID = 0;

                return 0;
            }
        }
    }
}

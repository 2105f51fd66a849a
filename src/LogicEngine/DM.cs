using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN;
using ValsaFen.Map.Editor;

namespace LogicEngine
{
    /// <summary>
    /// Shared helpers for seeded rolls, weighted picks, shuffles, coordinate keys and clamping;
    /// every roll draws from one static generator, so reseeding affects all callers.
    /// </summary>
    public static class DM
    {
        private static System.Random rnd = new System.Random(Environment.TickCount);

        #region Floating Math
        /// <summary>
        /// <para>Returns the specified floored float value.</para>
        /// <para>
        /// In contrast to (int) [Unity.Mathf.Floor(value)] (Mathf is Single) (int) [System.Math.Floor(value)] (is Double), 
        /// this function uses System.Math.
        /// </para>
        /// </summary>
        public static int FloorToInt(this float value)
        {
            return (int)System.Math.Floor(value);
        }

        /// <summary>
        /// <para>Returns the specified ceiled float value.</para>
        /// <para>
        /// This function uses System.Math.Ceiling.
        /// </para>
        /// </summary>
        public static int CeilToInt(this float value)
        {
            return (int)System.Math.Ceiling(value);
        }
        #endregion

        #region List
        public static void AddIfNotNull<T>(this List<T> list, T item)
        {
            if (item != null)
            {
                list.Add(item);
            }
        }
        #endregion

        #region Rand

        /// <param name="seed"></param>
        /// <returns>The result is *not* the seed</returns>
        public static int Randomize(string seed)
        {
            // Sums characters into three buckets by index mod 3, then mixes them as splits[0] +
            // splits[1]*100 + (splits[2]%100)*10000; "abc" gives 97 + 98*100 + 99*10000 = 999897.
            var hash = 0;
            // An empty seed reseeds from the clock and returns 0, which callers read as "no seed
            // given".
            if (seed == "")
            {
                rnd = new System.Random(Environment.TickCount);
                return hash; // use 0 to signfiy no seed was given, as a signal to make random generated with this hash also random
            }

            var splits = new int[3];
            int splitCounter = seed.Length;
            for (int i = 0; i < splitCounter; i++)
                splits[i % 3] += seed[i];
            // Only the third bucket is reduced mod 100, so different seeds can hash alike and the
            // generator repeats for them.
            hash = splits[0] + splits[1] * 100 + (splits[2] % 100) * 10000;

            rnd = new System.Random(hash);

            return hash;
        }

        public static int Random(int min, int max)
        {
            // Negative minimums are raised to 0, and a max of 0 or less always yields 0, so this
            // only rolls non-negative ranges with max inclusive.
            if (min < 0) min = 0;

            if (max > 0)
                return rnd.Next(min, max + 1);
            return 0;
        }

        public static int RandomOut(int max) // 0 - max(exclusively)
        {
            if (max > 0)
                return rnd.Next(max);
            return 0;
        }

        public static int RandomIn(int max)  // 0 - max(inclusively)
        {
            if (max >= 0)
                return rnd.Next(max + 1);

            return 0;
        }

        /// <summary>
        /// A chance of 0 always succeeds; otherwise a draw from 0..99 is compared with "&lt;", so
        /// 50 passes on 50 of the 100 outcomes.
        /// </summary>
        public static bool RollChance(int chance)
        {
            return chance == 0 || RandomOut(100) < chance;

        }
        /// <summary>
        /// Accuracy is 10 raised to the number of times compare can be multiplied by 10 while
        /// staying at or below 1; compare 0.05 gives 0.05, 0.5, 5, so accuracy 100 and results in
        /// steps of 0.01 below max.
        /// </summary>
        public static float RandomFloatOut(int max, float compare) // form 0 to max(exclusively). Rounding down to target accuracy 
        {
            int accuracy = 1;
            for (float f = compare; f <= 1; f *= 10)
                accuracy *= 10;

            return ((float)rnd.Next(max * accuracy)) / accuracy;
        }

        #endregion

        #region Keys

        /// <summary>
        /// Packs x into the high 16 bits and y into the low 16 bits, so each axis must fit a short;
        /// y is zero-extended, so a negative y leaves the x bits intact.
        /// </summary>
        public static int GetKeyByXY(int x, int y)
        {
            return (short)x << 16 |
                   (ushort)y;
        }

        public static short GetXByKey(int key)
        {
            // The arithmetic shift keeps the sign of x, so negative x values read back as they
            // were stored.
            return (short)(key >> 16);
        }
        public static short GetYByKey(int key)
        {
            // Masking the low 16 bits and casting to short restores y, negative values included.
            return (short)(key & 0b1111111111111111);
        }


        #endregion

        #region Int operations
        public static int GetMin(int a, int b)
        {
            if (a < b) return a;

            return b;
        }

        public static int GetMax(int a, int b)
        {
            if (a > b) return a;

            return b;
        }

        /// <summary>
        /// Clamps in place through the ref and also returns the clamped value; min is checked
        /// first, so if min is greater than max the result is min.
        /// </summary>
        public static int LimitToRange(this ref int value, int inclusiveMinimum, int inclusiveMaximum)
        {
            if (value < inclusiveMinimum)
            {
                value = inclusiveMinimum;
                return inclusiveMinimum;
            }
            if (value > inclusiveMaximum) { value = inclusiveMaximum; return inclusiveMaximum; }
            return value;
        }

        #endregion

        #region Rolls

        /// <summary>
        /// Wraps chance assets into roll objects so the weighted roll below picks among them; no
        /// entry is removed from the source list.
        /// </summary>
        public static Asset Roll(this List<ChanceAsset> rollList)
        {
            var rollObjects = new List<clRollObj>();
            foreach (var entry in rollList)
            {
                rollObjects.Add(new clRollObj()
                {
                    Object = entry.Asset,
                    Possibility = entry.Chance,
                });
            }
            return Roll(rollObjects, false) as Asset;
        }
        
        /// <param name="RollList"></param>
        /// <param name="Exclude">remove from list</param>
        public static object Roll(List<clRollObj> RollList, bool Exclude)
        {
            // Entries with a zero or negative weight are removed from the caller's list before
            // rolling, so the list shrinks even when Exclude is false.
            if (!RollList.IsNullOrEmpty())
            {
                var totalPossibility = 0;
                int roll;

                // Looping for (- Possibility)
                for (int i = RollList.Count - 1; i >= 0; i--)
                {
                    if (RollList[i].Possibility > 0)
                        totalPossibility += RollList[i].Possibility;
                    else
                        RollList.RemoveAt(i);
                }

                // The roll is drawn from 0..total-1 and the first entry whose running sum passes
                // it wins; weights 3 and 1 give the first entry rolls 0-2.
                roll = RandomOut(totalPossibility); // outgoing for test of returning null
                totalPossibility = 0;
                for (int i = 0; i < RollList.Count; i++)
                {
                    if (RollList[i].Possibility > 0)
                        totalPossibility += RollList[i].Possibility;

                    if (totalPossibility > roll)  // first matched result
                    {
                        var obj = RollList[i].Object;
                        if (Exclude)
                            RollList.Remove(RollList[i]);

                        return obj;
                    }
                }
            }
            // Null is returned for a null or empty list, or when the valid weights sum to 0.
            return null;

        }

        /// <summary>
        /// Each index is swapped with a random index from itself up to the last, which matches a
        /// Fisher-Yates shuffle; the last element is never swapped with itself.
        /// </summary>
        public static void Shuffle<T>(List<T> objList)
        {
            int length = objList.Count - 1;
            for (int i = 0; i < length; i++)
            {
                int randomIndex = Random(i, length);

                T swapped = objList[i];
                objList[i] = objList[randomIndex];
                objList[randomIndex] = swapped;
            }

        }
        /// <summary>
        /// Same shuffle, but starting at index 1, so the first element stays in place as the
        /// leader.
        /// </summary>
        public static void ShuffleWithLeader<T>(List<T> objList)
        {
            int length = objList.Count - 1;
            for (int i = 1; i < length; i++)
            {
                int randomIndex = Random(i, length);

                T swapped = objList[i];
                objList[i] = objList[randomIndex];
                objList[randomIndex] = swapped;
            }
        }

        /// <summary>
        /// Shuffles first so ties in weight are ordered randomly before the top MaxAbilities are
        /// taken; the caller's list is reordered in place.
        /// </summary>
        public static object ChooseHighest(List<clRollObj> Abilities, int MaxAbilities)
        {
            var NewRollList = new List<clRollObj>();
            Shuffle(Abilities);

            if (MaxAbilities > Abilities.Count) MaxAbilities = Abilities.Count;

            NewRollList = Abilities.OrderByDescending(x => x.Possibility).Take(MaxAbilities).ToList();

            return Roll(NewRollList, false);
        }
        #endregion
        /// <summary>
        /// Returns the first entry in the history that is of type T, or null if none is.
        /// </summary>
        public static T FindInHistory<T>(List<BaseObject> History) where T: BaseObject
        {
            T found = null;
            foreach (var entry in History)
            {
                found = entry as T;

                if (found != null)
                {
                    break;
                }
            }
            return found;
        }
    }
}

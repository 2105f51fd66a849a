/*
 * Estimates how many text items Save will write, adding to a ProgressCalc maximum, and wraps the
 * text saver and loader for whole-file use through byte arrays.
 */
using System;
using System.IO;
using System.Linq;
namespace LogicEngine
{
    public partial class CardCost
    {
        /// <summary>
        /// Counts one item each for the open and end markers, one for a Card written as a static or
        /// repeated reference, a recursive count for a first-seen inline card, and one for a
        /// nonzero Cost. Example: Card null and Cost 5 add 3.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (Card != null)
            {
                if (Card.CardType_ObjectID != 0L)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Card.GetHashCode()))
                    {
                        pc.ObjSet.Add(Card.GetHashCode());
                        Card.CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
            }
            if (Cost != 0)
            {
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// Sizes the progress before writing. The saver builds the bytes in memory, and the file is
        /// written only after the saver is disposed.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] res = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs,  "CardCost" , "5F8A04D334096CF0", ((uint)GetHashCode()).ToString());
                res = fs.ToArray();
            }
            File.WriteAllBytes(fileName, res);
        }

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

    }
}

using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// Progress of a FileString save or load. CalcMaxSize adds the expected number of records to
    /// MaxValue (ObjSet holds the hash codes of objects already counted, so a shared object counts
    /// once); FileStringSaver and FileStringLoader advance Value by one per record.
    /// </summary>
    public class ProgressCalc
    {
        public int MaxValue;
        public int Value;
        public HashSet<int> ObjSet = new HashSet<int>();

        public void IncMax()
        {
            MaxValue++;
        }

        public void IncMax(int count)
        {
            MaxValue += count;
        }

        public void IncMax(long count)
        {
            MaxValue += (int)count;
        }
    }
}

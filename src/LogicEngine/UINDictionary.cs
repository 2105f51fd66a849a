/*
 * Maps long keys to values using a bucket table whose size is a power of two; each slot holds the
 * first key of its bucket, and an overflow array chains further colliding keys by index. Both
 * arrays find values by position in a separate value array. Index 0 of the value and overflow
 * arrays is never used, so 0 can mean "no link" or "not assigned", and a key of 0 marks an empty
 * bucket. Inserting through the indexer may rebuild all three arrays at a new size. Deleting puts
 * freed overflow entries on a free list that later inserts reuse. The instance also acts as its
 * own enumerator over the value array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace LogicEngine
{
    public class UINDictionary<T> : IEnumerator<T>, IEnumerator, System.IDisposable, IEnumerable<T>
    {
        /// <summary>
        /// Candidate bucket-table sizes, all powers of two from 16 up to 2^30, so that size - 1
        /// works as a bit mask. checkResizing picks the smallest one that is more than three times
        /// the entry count.
        /// </summary>
        static int[] sizeList = new int[]
        {
            16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384, 32768, 65536,
            131072, 262144, 524288, 1048576, 2097152, 4194304, 8388608, 16777216, 33554432,
            67108864, 134217728, 268435456, 536870912, 1073741824
        };

        /// <summary>
        /// One slot of either table. Data is the key (0 when unused), Num is the index of its value
        /// in values, and Next is the overflow index of the following chain entry, or 0 at the end
        /// of the chain.
        /// </summary>
        struct GHashItem
        {
            public long Data;
            public int Num;
            public int Next;
        }

        /// <summary>
        /// Values by slot number, grown one element at a time by addValue. Cleared slots keep their
        /// index, so a later insert into the same bucket or free entry refills them.
        /// </summary>
        private T[] values;
        /// <summary>
        /// Overflow entries reached through Next links. Freed entries stay in place and are chained
        /// from currAddNext.
        /// </summary>
        private GHashItem[] nextList;
        private GHashItem[] hashList;
        /// <summary>
        /// Always hashList.Length - 1. It must change together with hashList, or keys hash to the
        /// wrong buckets.
        /// </summary>
        private int mask;
        /// <summary>
        /// Enumeration cursor into values. It lives in the instance, so only one enumeration at a
        /// time can use it.
        /// </summary>
        private int position;
        /// <summary>
        /// Number of live keys. Inserts raise it, Del lowers it, and checkResizing compares it
        /// against the table length.
        /// </summary>
        private int count;
        /// <summary>
        /// Head of the free list of deleted overflow entries, linked through their Next fields; 0
        /// when the list is empty.
        /// </summary>
        private int currAddNext;

        public int Capacity
        {
            get
            {
                return this.hashList.Length;
            }
        }

        /// <summary>
        /// Counts occupied bucket slots by scanning the whole table, so the cost grows with
        /// Capacity, not with Count.
        /// </summary>
        public int HashCount
        {
            get
            {
                int num = 0;
                if (this.hashList != null)
                {
                    for (int index = 0; index < this.hashList.Length; ++index)
                    {
                        if (this.hashList[index].Data != 0L)
                            ++num;
                    }
                }
                return num;
            }
        }

        /// <summary>
        /// Counts overflow entries that hold a key. Freed entries have Data 0 and are not counted.
        /// </summary>
        public int NextCount
        {
            get
            {
                int num = 0;
                if (this.nextList != null)
                {
                    for (int index = 0; index < this.nextList.Length; ++index)
                    {
                        if (this.nextList[index].Data != 0L)
                            ++num;
                    }
                }
                return num;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
        }

        /// <summary>
        /// Folds the high 32 bits into the low ones, keeps the low 32 bits and masks them down to a
        /// bucket. Example with mask 15: id 0x100000005 gives 5 ^ 1 = 4, so the key lands in bucket
        /// 4.
        /// </summary>
        public static int GetUinHash(long id, int mask)
        {
            return (int)(id ^ id >> 32) & mask;
        }

        /// <summary>
        /// capacity should be a power of two, because mask = capacity - 1 selects the bucket by its
        /// low bits. values and nextList are created on the first insert that needs them.
        /// </summary>
        public UINDictionary(int capacity)
        {
            this.hashList = new GHashItem[capacity];
            this.mask = capacity - 1;
        }

        /// <summary>
        /// Starts at 16 buckets, the smallest size in sizeList.
        /// </summary>
        public UINDictionary()
        {
            int size = 16;
            this.hashList = new GHashItem[size];
            this.mask = size - 1;
        }

        public int CurrAddNext
        {
            get
            {
                return this.currAddNext;
            }
        }

        /// <summary>
        /// Debug dump of the bucket table, one line per slot showing Num, Next and Data.
        /// </summary>
        public string GetHashList()
        {
            string str = "";
            if (this.hashList != null)
            {
                for (int index = 0; index < this.hashList.Length; ++index)
                {
                    object[] objArray = new object[9] { (object)str, (object)index, (object)" Num = ", (object)this.hashList[index].Num, (object)" Next = ", (object)this.hashList[index].Next, (object)"   Data = ", 
          (object)this.hashList[index].Data, (object)System.Environment.NewLine };
                    str = string.Concat(objArray);
                }
                return str;
            }
            else
            {
                str = "null";
                return str;
            }
        }

        /// <summary>
        /// Same dump for the overflow array. Returns "null" until the first collision creates it.
        /// </summary>
        public string GetNextList()
        {
            string str = "";
            if (this.nextList != null)
            {
                for (int index = 0; index < this.nextList.Length; ++index)
                {
                    object[] objArray = new object[9] { (object)str, (object)index, (object)" Num = ", (object)this.nextList[index].Num, (object)" Next = ", (object)this.nextList[index].Next, (object)"   Data = ", 
          (object)this.nextList[index].Data, (object)System.Environment.NewLine };
                    str = string.Concat(objArray);
                }
                return str;
            }
            else
            {
                str = "null";
                return str;
            }
        }

        /// <summary>
        /// Dumps every value slot, including the unused index 0 and cleared slots. Returns "null"
        /// before the first insert.
        /// </summary>
        public string GetValueList()
        {
            string str = "";
            if (this.values != null)
            {
                for (int index = 0; index < this.values.Length; ++index)
                {
                    object[] objArray = new object[5] { (object)str, (object)index, (object)"  val = ", (object)this.values[index], (object)System.Environment.NewLine };
                    str = string.Concat(objArray);
                }
                return str;
            }
            else
            {
                str = "null";
                return str;
            }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return null;
        }

        /// <summary>
        /// Resets the cursor and returns this instance, so starting a new foreach restarts any
        /// enumeration already in progress.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            this.Reset();
            return (IEnumerator)this;
        }

        /// <summary>
        /// Advances before reading, so the first value visited is at index 1, skipping unused slot
        /// 0. Cleared slots are visited too and yield default(T).
        /// </summary>
        public bool MoveNext()
        {
            ++this.position;
            return this.values != null && this.position < this.values.Length;
        }

        public void Reset()
        {
            this.position = 0;
        }

        public object Current
        {
            get
            {
                return (object)this.values[this.position];
            }
        }

        T IEnumerator<T>.Current
        {
            get
            {
                return this.values[this.position];
            }
        }

        public void Clear()
        {
        }

        public T this[long id]
        {
            // Checks the bucket's head key first, then follows Next links through nextList.
            // Returns default(T) when the key is absent, which looks the same as a stored default
            // value; Exists tells the two apart.
            get
            {
                long dataId = id;
                int index = UINDictionary<T>.GetUinHash(dataId, this.mask);
                if (this.hashList[index].Data.Equals(dataId))
                    return this.values[this.hashList[index].Num];
                if (this.hashList[index].Next > 0)
                {
                    for (int dataNext = this.hashList[index].Next; dataNext > 0; dataNext = this.nextList[dataNext].Next)
                    {
                        if (this.nextList[dataNext].Data.Equals(dataId))
                            return this.values[this.nextList[dataNext].Num];
                    }
                }
                return default(T);
            }
            // Four cases: the key is the bucket head, so its value is overwritten; the bucket is
            // empty, so the key becomes its head; the head has no chain, so one is started; or the
            // chain is walked to overwrite a match or append at the tail. Only the inserting cases
            // raise count and call checkResizing.
            set
            {
                long dataId = id;
                int num = UINDictionary<T>.GetUinHash(dataId, this.mask);
                if (this.hashList[num].Data == dataId)
                    this.values[this.hashList[num].Num] = value;
                else if (this.hashList[num].Data == 0L)
                {
                    this.hashList[num].Data = dataId;
                    // Passing the old Num lets addValue reuse the value slot that a previous Del
                    // cleared. Num is 0 for a never-used bucket, which makes addValue append.
                    this.hashList[num].Num = this.addValue(value, this.hashList[num].Num);
                    this.hashList[num].Next = 0;
                    ++this.count;
                    this.checkResizing();
                }
                else if (this.hashList[num].Next == 0)
                {
                    this.hashList[num].Next = this.addNext(dataId, value);
                    ++this.count;
                    this.checkResizing();
                }
                else if (this.hashList[num].Next > 0)
                {
                    for (int dataNext = this.hashList[num].Next; dataNext > 0; dataNext = this.nextList[dataNext].Next)
                    {
                        if (this.nextList[dataNext].Data == dataId)
                        {
                            this.values[this.nextList[dataNext].Num] = value;
                            break;
                        }
                        else if (this.nextList[dataNext].Next == 0)
                        {
                            int newNext = this.addNext(dataId, value);
                            this.nextList[dataNext].Next = newNext;
                            ++this.count;
                            this.checkResizing();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds when the load passes two thirds of the table or falls under a tenth, picking
        /// the first sizeList entry with count &lt; size / 3. Example: with 16 buckets, an 11th key
        /// exceeds 16 * 2 / 3 = 10; 11 is not below 5 or 10 but is below 21, so the table becomes
        /// 64. Shrinking is checked only on insert: 1024 buckets with count 50 picks 256, the first
        /// size whose third exceeds 50.
        /// </summary>
        private void checkResizing()
        {
            if ((this.count > this.hashList.Length * 2 / 3 || this.count < this.hashList.Length / 10))
            {
                int size = 0;
                for (int index = 0; index < sizeList.Length; ++index)
                {
                    if ((this.count < sizeList[index] / 3))
                    {
                        size = sizeList[index];
                        break;
                    }
                }
                // No listed size fits once count reaches a third of 2^30, so the table is left as
                // it is.
                if (size == 0) return;
                mask = size - 1;
                GHashItem[] newlist = new GHashItem[size];
                int newMask = newlist.Length - 1;

                // Collects every live pair by walking each occupied head and its chain before the
                // old arrays are discarded.
                List<long> keys = new List<long>();
                List<T> vals = new List<T>();
                for (int index = 0; index < hashList.Length; ++index)
                {
                    if (this.hashList[index].Data != 0L)
                    {
                        keys.Add(hashList[index].Data);
                        vals.Add(values[hashList[index].Num]);
                        for (int dataNext = hashList[index].Next; dataNext > 0; dataNext = nextList[dataNext].Next)
                        {
                            keys.Add(nextList[dataNext].Data);
                            vals.Add(values[nextList[dataNext].Num]);
                        }
                    }
                }
                // Dropping values and nextList and emptying the free list makes addValue and
                // addNext build compact arrays from index 1 again, so freed slots are not carried
                // over.
                this.values = null;
                this.nextList = null;
                this.currAddNext = 0;
                for (int index = 0; index < keys.Count; ++index)
                {
                    int indexDel = UINDictionary<T>.GetUinHash(
                        keys[index], newMask);
                    if (newlist[indexDel].Data == 0L)
                    {
                        newlist[indexDel].Data = keys[index];
                        newlist[indexDel].Num = this.addValue(vals[index], 0);
                    }
                    else
                    {
                        // A colliding key is pushed onto the front of its bucket's chain, so keys
                        // reinserted later come first in the chain.
                        int newNext = this.addNext(keys[index], vals[index]);
                        nextList[newNext].Next = newlist[indexDel].Next;
                        newlist[indexDel].Next = newNext;
                    }
                }
                // The new table is swapped in atomically, and only after it is fully built.
                Interlocked.Exchange(ref hashList, newlist);
            }
        }

        /// <summary>
        /// With num 0 it appends. The first call creates a two-slot array and uses index 1; later
        /// calls copy the array into one a slot longer and use the new last index, so length 5
        /// returns 5. A nonzero num overwrites that slot in place and returns it.
        /// </summary>
        private int addValue(T val, int num = 0)
        {
            if (num == 0)
            {
                if (values == null)
                {
                    values = new T[2];
                    values[1] = val;
                    return 1;
                }
                else
                {
                    int oldsize = values.Length;
                    T[] newlist = new T[oldsize + 1];
                    System.Array.Copy(values, newlist, oldsize);
                    newlist[oldsize] = val;
                    values = newlist;
                    return oldsize;
                }
            }
            else
            {
                values[num] = val;
                return num;
            }
        }

        /// <summary>
        /// Returns the overflow index of a new entry holding id and its value. The first call
        /// creates the array and uses index 1. With an empty free list the array grows by one.
        /// Otherwise the free-list head is popped and reused together with its old value slot.
        /// </summary>
        private int addNext(long id, T val)
        {
            if (nextList == null)
            {
                nextList = new GHashItem[2];
                nextList[1].Data = id;
                nextList[1].Num = addValue(val, 0);
                return 1;
            }
            else
            {
                if (currAddNext == 0)
                {
                    int oldsize = nextList.Length;
                    GHashItem[] newlist = new GHashItem[oldsize + 1];
                    System.Array.Copy(nextList, newlist, oldsize);
                    newlist[oldsize].Data = id;
                    newlist[oldsize].Num = addValue(val, 0);
                    nextList = newlist;
                    return oldsize;
                }
                else
                {
                    if (nextList.Length > currAddNext)
                    {
                        nextList[currAddNext].Data = id;
                        nextList[currAddNext].Num = addValue(val, nextList[currAddNext].Num);
                        int reusedNext = currAddNext;
                        currAddNext = nextList[currAddNext].Next;
                        // The reused entry becomes a chain tail; callers link it into a chain
                        // themselves.
                        nextList[reusedNext].Next = 0;
                        return reusedNext;
                    }
                    else return -1;
                }
            }
        }

        /// <summary>
        /// Same head-then-chain walk as the getter, but it tells a missing key apart from a stored
        /// default value.
        /// </summary>
        public bool Exists(long id)
        {
            long dataId = id;
            int index = UINDictionary<T>.GetUinHash(dataId, this.mask);
            if (this.hashList[index].Data == dataId)
                return true;
            int dataNext = this.hashList[index].Next;
            while (dataNext > 0)
            {
                if (this.nextList[dataNext].Data == id)
                    return true;
                dataNext = this.nextList[dataNext].Next;
            }
            return false;
        }

        /// <summary>
        /// Removes id if present and does nothing otherwise; count drops by one only when the key
        /// is found. Value slots are set to default(T) but kept for reuse, and freed overflow
        /// entries go onto the currAddNext list. Del never calls checkResizing, so the table only
        /// shrinks on a later insert.
        /// </summary>
        public void Del(long id)
        {
            long dataId = id;
            int index = UINDictionary<T>.GetUinHash(dataId, this.mask);
            if (this.hashList[index].Data == dataId)
            {
                // The head has a chain, so the chain's tail key moves into the head slot and the
                // tail entry is freed. Example: head K1 with chain K2 → K3; deleting K1 walks to
                // K3, puts K3 in the head, keeps Next pointing at K2 and ends the chain at K2.
                if (this.hashList[index].Next > 0)
                {
                    int dataNext = this.hashList[index].Next;
                    int firstNext = dataNext;
                    int dataCount = 0;
                    int prevNext = -1;
                    while (dataNext > 0)
                    {
                        if (nextList[dataNext].Next == 0)
                        {
                            this.hashList[index].Data = this.nextList[dataNext].Data;
                            // dataCount 0 means the tail was the only chain entry, so the head
                            // loses its chain.
                            this.hashList[index].Next = dataCount > 0 ? firstNext : 0;
                            // Swapping Num keeps the moved key's value reachable from the head.
                            // The freed entry takes over the deleted key's value slot, which is
                            // then cleared.
                            int num = this.hashList[index].Num;
                            this.hashList[index].Num = this.nextList[dataNext].Num;
                            this.nextList[dataNext].Num = num;
                            this.nextList[dataNext].Data = 0;
                            this.nextList[dataNext].Next = this.currAddNext;
                            this.currAddNext = dataNext;
                            this.values[this.nextList[dataNext].Num] = default(T);
                            if (prevNext > -1)
                                this.nextList[prevNext].Next = 0;
                            --this.count;
                            break;
                        }
                        prevNext = dataNext;
                        dataNext = this.nextList[dataNext].Next;
                        ++dataCount;
                    }
                }
                else
                {
                    // Num is left in place so the next insert into this bucket reuses the cleared
                    // value slot.
                    this.hashList[index].Data = 0;
                    this.hashList[index].Next = 0;
                    this.values[this.hashList[index].Num] = default(T);
                    --this.count;
                }
            }
            else
            {
                // The key is sought in the chain. When found, it is unlinked from its predecessor,
                // or from the head when it is first, then pushed onto the free list. Its Num stays
                // so addNext can reuse the value slot.
                int dataNext = this.hashList[index].Next;
                int prevNext = -1;
                while (dataNext > 0)
                {
                    if (this.nextList[dataNext].Data == dataId)
                    {
                        this.values[this.nextList[dataNext].Num] = default(T);
                        this.nextList[dataNext].Data = 0;
                        if (prevNext > -1)
                            this.nextList[prevNext].Next = this.nextList[dataNext].Next;
                        else
                            this.hashList[index].Next = this.nextList[dataNext].Next;
                        this.nextList[dataNext].Next = this.currAddNext;
                        this.currAddNext = dataNext;
                        --this.count;
                        break;
                    }
                    prevNext = dataNext;
                    dataNext = this.nextList[dataNext].Next;
                }
            }
        }

        public void Dispose()
        {
        }
    }
}

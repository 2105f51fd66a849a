/*
 * Keeps a growable array of indexed slots, each holding one component object, primitive value or
 * list, and hands slots out to callers who keep the index. A slot's Use moves from 0 (free) to 2
 * (claimed) in GetFreeItem, to 1 with a timestamp in Free, and back to 0 when a one-second timer
 * finds it old enough. Serialize writes only claimed slots, each as index, type name, list flag, a
 * count or -1 marker, then the values. Deserialize resets all slots and reads them back, growing
 * the array to fit. One lock object covers scans and resizing, while single fields change through
 * Interlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Security.Cryptography;

namespace LogicEngine
{
    /// <summary>
    /// One pool slot: its index, the type name and list flag that choose how Data is written and
    /// read, and Use, which the pool compares and swaps to claim and release it.
    /// </summary>
    public class EntityPoolItem
    {
        /// <summary>
        /// Type names matched by the switches below; any other name is treated as a custom
        /// binary-serializable type.
        /// </summary>
        private const string typeInt = "int";
        private const string typeBool = "bool";
        private const string typeString = "string";
        private const string typeDateTime = "DateTime";
        private const string typeByte = "byte";
        private const string typeLong = "long";
        private const string typeShort = "short";
        private const string typeFloat = "float";
        private const string typeDouble = "double";
        private const string typeUInt = "uint";
        private const string typeULong = "ulong";
        private const string typeUShort = "ushort";

        /// <summary>
        /// Slot state: 0 free to claim, 2 claimed, 1 released and waiting for the timer; only slots
        /// at 0 are claimed.
        /// </summary>
        public int Use = 0;
        /// <summary>
        /// DateTime.Now.Ticks stored by Free, from which the timer measures how long the slot has
        /// waited.
        /// </summary>
        public long freeTick = 0;
        /// <summary>
        /// A boxed primitive, a List of the primitive named by TypeName, or an object built from
        /// TypeName; null is written as the -1 marker.
        /// </summary>
        public object Data = null;


        public int PoolNum = 0;
        public string TypeName;
        public bool IsList = false;

        public override string ToString()
        {
            return "Use = " + Use + " Item " + PoolNum + " Data = " + Data;
        }
        /// <summary>
        /// Reads what Serialize writes after PoolNum, because the pool reads the index itself
        /// first. The slot is marked claimed even when the value turns out to be null.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            TypeName = br.ReadString();
            IsList = br.ReadBool();
            Use = 2;
            // Holds -1 for null, the element count for a list, or the 0 placeholder that Serialize
            // writes before a single value.
            int количествоВбуфере = br.ReadInt32();
            if (количествоВбуфере == -1)
            {
                Data = null;
                return;
            }

            // Example: TypeName "int", IsList false and marker 0 read one Int32, such as 42, into
            // Data as a boxed int.
            if (!IsList)
            {
                switch (TypeName)
                {
                    case (typeInt):
                        Data = br.ReadInt32();
                        break;
                    case (typeBool):
                        Data = br.ReadBool();
                        break;
                    case (typeString):
                        Data = br.ReadString();
                        break;
                    case (typeDateTime):
                        Data = br.ReadDateTime();
                        break;
                    case (typeByte):
                        Data = br.ReadByte();
                        break;
                    case (typeLong):
                        Data = br.ReadInt64();
                        break;
                    case (typeShort):
                        Data = br.ReadInt16();
                        break;
                    case (typeFloat):
                        Data = br.ReadFloat();
                        break;
                    case (typeDouble):
                        Data = br.ReadDouble();
                        break;
                    case (typeUInt):
                        Data = br.ReadUInt32();
                        break;
                    case (typeULong):
                        Data = br.ReadUInt64();
                        break;
                    case (typeUShort):
                        Data = br.ReadUInt16();
                        break;
                    default:
                        // The next slot starts at the right position only if ClassCreator consumes
                        // exactly the bytes that SerializeBin wrote.
                        Data = ClassCreator.CreateBin(TypeName, br);
                        break;
                }
            }
            else
            {
                switch (TypeName)
                {
                    case (typeInt):
                        // The count presizes the list and bounds the loop; a count of 0 gives an
                        // empty list, not null.
                        List<int> _lint = new List<int>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lint.Add(br.ReadInt32());
                        Data = _lint;
                        break;
                    case (typeBool):
                        List<bool> _lbool = new List<bool>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lbool.Add(br.ReadBool());
                        Data = _lbool;
                        break;
                    case (typeString):
                        List<string> _lstring = new List<string>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lstring.Add(br.ReadString());
                        Data = _lstring;
                        break;
                    case (typeDateTime):
                        List<DateTime> _lDateTime = new List<DateTime>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lDateTime.Add(br.ReadDateTime());
                        Data = _lDateTime;
                        break;
                    case (typeByte):
                        List<byte> _lbyte = new List<byte>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lbyte.Add(br.ReadByte());
                        Data = _lbyte;
                        break;
                    case (typeLong):
                        List<long> _llong = new List<long>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _llong.Add(br.ReadInt64());
                        Data = _llong;
                        break;
                    case (typeShort):
                        List<short> _lshort = new List<short>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lshort.Add(br.ReadInt16());
                        Data = _lshort;
                        break;
                    case (typeFloat):
                        List<float> _lfloat = new List<float>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lfloat.Add(br.ReadFloat());
                        Data = _lfloat;
                        break;
                    case (typeDouble):
                        List<double> _ldouble = new List<double>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _ldouble.Add(br.ReadDouble());
                        Data = _ldouble;
                        break;
                    case (typeUInt):
                        List<uint> _luint = new List<uint>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _luint.Add(br.ReadUInt32());
                        Data = _luint;
                        break;
                    case (typeULong):
                        List<ulong> _lulong = new List<ulong>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lulong.Add(br.ReadUInt64());
                        Data = _lulong;
                        break;
                    case (typeUShort):
                        List<ushort> _lushort = new List<ushort>(количествоВбуфере);
                        for (int i = 0; i < количествоВбуфере; i++)
                            _lushort.Add(br.ReadUInt16());
                        Data = _lushort;
                        break;
                    default:
                        Data = ClassCreator.CreateBinList(TypeName, br, количествоВбуфере);
                        break;
                }
            }

        }
        /// <summary>
        /// Writes PoolNum, TypeName and IsList, then either -1 for null, a 0 and the value for a
        /// single item, or the count and each element for a list. Example: slot 3 holding
        /// List&lt;int&gt; {7, 9} becomes 3, "int", true, 2, 7, 9.
        /// </summary>
        public void Serialize(GBufferWriter bw)
        {
            bw.Write(PoolNum);
            bw.Write(TypeName);
            bw.Write(IsList);
            if (!IsList)
            {
                if (Data == null)
                {
                    bw.Write(-1);
                    return;
                }
                else
                    bw.Write(0);

                // Each unboxing cast must match TypeName exactly; a boxed int under "long" throws
                // InvalidCastException.
                switch (TypeName)
                {
                    case (typeInt):
                        bw.Write((int)Data);
                        break;
                    case (typeBool):
                        bw.Write((bool)Data);
                        break;
                    case (typeString):
                        bw.Write((string)Data);
                        break;
                    case (typeDateTime):
                        bw.Write((DateTime)Data);
                        break;
                    case (typeByte):
                        bw.Write((byte)Data);
                        break;
                    case (typeLong):
                        bw.Write((long)Data);
                        break;
                    case (typeShort):
                        bw.Write((short)Data);
                        break;
                    case (typeFloat):
                        bw.Write((float)Data);
                        break;
                    case (typeDouble):
                        bw.Write((double)Data);
                        break;
                    case (typeUInt):
                        bw.Write((uint)Data);
                        break;
                    case (typeULong):
                        bw.Write((ulong)Data);
                        break;
                    case (typeUShort):
                        bw.Write((ushort)Data);
                        break;
                    // Any other type name requires Data to implement ISerializeBin, which writes
                    // its own fields.
                    default:
                        (Data as ISerializeBin).SerializeBin(bw);
                        break;
                }
            }
            else
            {
                if (Data == null)
                {
                    bw.Write(-1);
                    return;
                }

                switch (TypeName)
                {
                    case (typeInt):
                        List<int> _lint = Data as List<int>;
                        bw.Write(_lint.Count);
                        for (int i = 0; i < _lint.Count; i++)
                            bw.Write(_lint[i]);
                        break;
                    case (typeBool):
                        List<bool> _lbool = Data as List<bool>;
                        bw.Write(_lbool.Count);
                        for (int i = 0; i < _lbool.Count; i++)
                            bw.Write(_lbool[i]);
                        break;
                    case (typeString):
                        List<string> _lstring = Data as List<string>;
                        bw.Write(_lstring.Count);
                        for (int i = 0; i < _lstring.Count; i++)
                            bw.Write(_lstring[i]);
                        break;
                    case (typeDateTime):
                        List<DateTime> _lDateTime = Data as List<DateTime>;
                        bw.Write(_lDateTime.Count);
                        for (int i = 0; i < _lDateTime.Count; i++)
                            bw.Write(_lDateTime[i]);
                        break;
                    case (typeByte):
                        List<byte> _lbyte = Data as List<byte>;
                        bw.Write(_lbyte.Count);
                        for (int i = 0; i < _lbyte.Count; i++)
                            bw.Write(_lbyte[i]);
                        break;
                    case (typeLong):
                        List<long> _llong = Data as List<long>;
                        bw.Write(_llong.Count);
                        for (int i = 0; i < _llong.Count; i++)
                            bw.Write(_llong[i]);
                        break;
                    case (typeShort):
                        List<short> _lshort = Data as List<short>;
                        bw.Write(_lshort.Count);
                        for (int i = 0; i < _lshort.Count; i++)
                            bw.Write(_lshort[i]);
                        break;
                    case (typeFloat):
                        List<float> _lfloat = Data as List<float>;
                        bw.Write(_lfloat.Count);
                        for (int i = 0; i < _lfloat.Count; i++)
                            bw.Write(_lfloat[i]);
                        break;
                    case (typeDouble):
                        List<double> _ldouble = Data as List<double>;
                        bw.Write(_ldouble.Count);
                        for (int i = 0; i < _ldouble.Count; i++)
                            bw.Write(_ldouble[i]);
                        break;
                    case (typeUInt):
                        List<uint> _luint = Data as List<uint>;
                        bw.Write(_luint.Count);
                        for (int i = 0; i < _luint.Count; i++)
                            bw.Write(_luint[i]);
                        break;
                    case (typeULong):
                        List<ulong> _lulong = Data as List<ulong>;
                        bw.Write(_lulong.Count);
                        for (int i = 0; i < _lulong.Count; i++)
                            bw.Write(_lulong[i]);
                        break;
                    case (typeUShort):
                        List<ushort> _lushort = Data as List<ushort>;
                        bw.Write(_lushort.Count);
                        for (int i = 0; i < _lushort.Count; i++)
                            bw.Write(_lushort[i]);
                        break;
                    default:
                        // Custom lists are written only when Data is a List<ISerializeBin>.
                        List<ISerializeBin> _lmat = Data as List<ISerializeBin>;
                        bw.Write(_lmat.Count);
                        for (int i = 0; i < _lmat.Count; i++)
                            _lmat[i].SerializeBin(bw);
                        break;
                }
            }

        }
    }
    /// <summary>
    /// Pool of slots for values of type T; callers keep the PoolNum they are given and pass it back
    /// to SetComponent, GetComponent and Free.
    /// </summary>
    public class EntityPool<T> : IEntityPool
    {
        private object poolLocker = new object();
        /// <summary>
        /// Starts with 100 slots; GetFreeItem adds 10 and Deserialize grows it until an incoming
        /// index fits.
        /// </summary>
        private EntityPoolItem[] pool = new EntityPoolItem[100];
        /// <summary>
        /// One-second timer that moves released slots back to free; Free turns it on and a sweep
        /// leaves it on only while some slot still waits.
        /// </summary>
        private System.Timers.Timer checkTimer;

        public long ID { get; set; }
        public int PoolID { get; set; }
        /// <summary>
        /// The claimed slots are gathered under the lock but written after it is released; free and
        /// waiting slots are skipped.
        /// </summary>
        public void Serialize(GBufferWriter bw)
        {
            bw.Write(ID);
            //Сохраним только юзанные
            List<EntityPoolItem> е_сохранить = new List<EntityPoolItem>();
            lock (poolLocker)
                for (int i = 0; i < pool.Length; i++)
                    if (pool[i].Use == 2)
                        е_сохранить.Add(pool[i]);

            bw.Write(е_сохранить.Count);
            foreach (var item in е_сохранить)
                item.Serialize(bw);
        }
        /// <summary>
        /// Example: with 100 slots and an incoming index 123, the array grows by 10 three times to
        /// 130, and slots 100 to 129 are created free before slot 123 is read.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            lock (poolLocker)
            {
                for (int i = 0; i < pool.Length; i++)
                {
                    pool[i].Data = null;
                    pool[i].Use = 0;
                    pool[i].TypeName = "";
                    pool[i].freeTick = 0;
                }
                int ClientInPoolNum = br.ReadInt32();
                for (int i = 0; i < ClientInPoolNum; i++)
                {
                    int PoolNum = br.ReadInt32();
                    if (PoolNum >= pool.Length)
                    {
                        int oldLength = pool.Length;
                        while (pool.Length <= PoolNum)
                            Array.Resize(ref pool, pool.Length + 10);

                        for (int slot = oldLength; slot < pool.Length; slot++)
                            pool[slot] = new EntityPoolItem() { PoolNum = slot, Use = 0 };
                    }
                    // The index was already read here, matching the PoolNum that
                    // EntityPoolItem.Serialize writes first.
                    GetItem(PoolNum).Deserialize(br);
                }
            }
        }


        /// <summary>
        /// Writes without the lock; indices out of range are ignored, and the slot's Use is left as
        /// it is.
        /// </summary>
        public void SetComponent(int poolNum, object value)
        {
            if (pool.Length > poolNum && poolNum > -1)
                Interlocked.Exchange(ref pool[poolNum].Data, value);
        }
        /// <summary>
        /// Returns null for an index out of range or a slot with no value.
        /// </summary>
        public object GetComponent(int poolNum)
        {
            object result = null;
            if (poolNum < pool.Length && poolNum > -1 && pool[poolNum].Data != null)
                Interlocked.Exchange(ref result, pool[poolNum].Data);
            return result;
        }



        /// <summary>
        /// Leaves the array null, so no other member can be called after Close.
        /// </summary>
        public void Close()
        {
            checkTimer.Enabled = false;
            checkTimer.Dispose();
            lock (poolLocker)
            {
                foreach (var item in pool)
                {
                    item.Use = 1;
                    (item.Data as IEntityComponent)?.Clear();
                    item.Data = null;
                }
                pool = null;
            }
        }
        /// <summary>
        /// The copy is taken under the lock, but its slot objects are the same instances the pool
        /// keeps using.
        /// </summary>
        public EntityPoolItem[] GetPool()
        {
            lock (poolLocker)
            {
                EntityPoolItem[] result = new EntityPoolItem[pool.Length];
                Array.Copy(pool, result, result.Length);
                return result;
            }
        }

        /// <summary>
        /// The timer starts off and is first enabled by Free.
        /// </summary>
        public EntityPool()
        {
            for (int i = 0; i < pool.Length; i++)
            {
                pool[i] = new EntityPoolItem();
                pool[i].Data = null;
                pool[i].PoolNum = i;
            }

            checkTimer = new System.Timers.Timer(1000);
            checkTimer.Elapsed += new ElapsedEventHandler((a, b) =>
            {
                // Switches itself off for each sweep and back on at the end only if some released
                // slot was too recent to clear.
                checkTimer.Enabled = false;
                bool EstSBuvKomponentom = false;
                lock (poolLocker)
                {
                    long now = DateTime.Now.Ticks;
                    for (int i = 0; i < pool.Length; i++)
                        if (pool[i].Use == 1)
                        {
                            // A slot must wait more than 10,000,000 ticks (one second, at 100 ns
                            // per tick) after Free before its value is dropped and it becomes
                            // free.
                            if (now - pool[i].freeTick > /*10 sec*/10000000)
                            {
                                Interlocked.Exchange(ref pool[i].Data, null);
                                Interlocked.Exchange(ref pool[i].Use, 0);
                            }
                            else
                                EstSBuvKomponentom = true;
                        }
                }
                checkTimer.Enabled = EstSBuvKomponentom;
            });
        }

        /// <summary>
        /// For a class T the slot gets a new instance from its parameterless constructor, tagged
        /// with PoolCreated and the slot's PoolNum; for a struct T it gets the default, e.g. 0 for
        /// int.
        /// </summary>
        public T GetFreeComponent()
        {
            EntityPoolItem item = GetFreeItem();
            if (typeof(T).IsClass)
            {
                item.Data = Activator.CreateInstance<T>();
                (item.Data as IEntityComponent).PoolCreated = true;
                (item.Data as IEntityComponent).PoolNum = item.PoolNum;
            }
            else
                item.Data = default(T);
            return (T)item.Data;
        }

        /// <summary>
        /// Returns the live slot object, or null for a negative index or one past the end.
        /// </summary>
        public EntityPoolItem GetItem(int poolNum)
        {
            EntityPoolItem result = null;
            if (poolNum < pool.Length && poolNum > -1)
                Interlocked.Exchange(ref result, pool[poolNum]);

            return result;
        }
        /// <summary>
        /// Claims the first slot whose Use is 0 by swapping it to 2; slots at 1 are not reused
        /// until the timer frees them. If none is free, e.g. all 100 are taken, the array grows to
        /// 110 and new slot 100 is claimed and returned.
        /// </summary>
        public EntityPoolItem GetFreeItem()
        {
            lock (poolLocker)
            {
                for (int i = 0; i < pool.Length; i++)
                    if (Interlocked.CompareExchange(ref pool[i].Use, 2, 0) == 0)
                    {
                        return pool[i];
                    }

                // The larger array is filled completely before it replaces pool, so readers
                // outside the lock, such as GetItem, see either the old array or the complete new
                // one.
                EntityPoolItem[] grown = new EntityPoolItem[pool.Length];
                Array.Copy(pool, grown, grown.Length);
                EntityPoolItem[] added = new EntityPoolItem[10];
                for (int i = 0; i < added.Length; i++)
                {
                    added[i] = new EntityPoolItem();
                    added[i].PoolNum = grown.Length + i;
                }

                int lastLength = grown.Length;
                Array.Resize(ref grown, grown.Length + added.Length);

                Array.Copy(added, 0, grown, lastLength, added.Length);
                grown[lastLength].Use = 2;
                Interlocked.Exchange<EntityPoolItem[]>(ref pool, grown);
                return grown[lastLength];
            }
        }

        /// <summary>
        /// Components the pool created are cleared but kept in Data until the timer drops them; any
        /// other value is dropped at once. The slot is then marked 1 with the current time, and the
        /// timer is started.
        /// </summary>
        public void Free(int poolNum)
        {
            if (poolNum > -1)
                lock (poolLocker)
                {
                    if (pool[poolNum].Data != null && pool[poolNum].Data is IEntityComponent)
                    {
                        if ((pool[poolNum].Data as IEntityComponent).PoolCreated)
                            (pool[poolNum].Data as IEntityComponent).Clear();
                        else
                            pool[poolNum].Data = null;
                    }
                    else
                        pool[poolNum].Data = null;
                    Interlocked.Exchange(ref pool[poolNum].Use, 1);
                    Interlocked.Exchange(ref pool[poolNum].freeTick, DateTime.Now.Ticks);
                    if (checkTimer.Enabled == false)
                        checkTimer.Enabled = true;
                }
        }

    }
}

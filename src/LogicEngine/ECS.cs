/*
 * Keeps entities in per-context pools, tracks which entities each system handles, and runs those
 * systems on a timer. An EntityContext owns a growable array of Entity structs, each marked free
 * (Use 0) or in use (Use 2), plus a name-to-index map. Each Entity holds, per component slot, a
 * pool ID into ECS.Pools and an item number inside that pool. Adding or removing a component calls
 * the context's CheckSystems, which lets every EntitySystem add the entity number to its set or
 * drop it. On each timer tick, Update runs every system over a snapshot of its set, either inline
 * or on the thread pool, and ECS writes all pools and then all contexts to one binary buffer.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using System;
using System.Timers;


namespace LogicEngine
{
    /// <summary>
    /// Base for logic that runs over a filtered subset of one context's entities: subclasses decide
    /// membership in CheckEntity and do the work in Run. Context must be set before Execute,
    /// because stored entity numbers are resolved through it.
    /// </summary>
    public abstract class EntitySystem
    {
        public EntityContext Context;
        /// <summary>
        /// When true, the context's Update queues Execute on the thread pool instead of calling it
        /// on the timer thread, so Run may overlap with later ticks and with membership changes.
        /// </summary>
        public bool RunInThread;

        /// <summary>
        /// Holds the entity numbers that last passed CheckEntity. It is guarded by locking the set
        /// itself, because UpdateEntity is reached from component changes on any thread.
        /// </summary>
        protected HashSet<int> entityList = new HashSet<int>();

        /// <summary>
        /// Re-evaluates one entity after its components changed, adding its number when CheckEntity
        /// passes and removing it otherwise. Repeated calls are harmless: HashSet ignores a
        /// duplicate add, and removing an absent number does nothing.
        /// </summary>
        public void UpdateEntity(Entity e)
        {
            lock (entityList)
            {
                if (CheckEntity(e))
                {
                    entityList.Add(e.EntityNum);
                }
                else
                {
                    entityList.Remove(e.EntityNum);
                }
            }
        }

        /// <summary>
        /// Copies the member numbers under the lock, so Execute can iterate without holding it
        /// while Run works and other threads add or remove entities.
        /// </summary>
        private int[] snapshot()
        {
            lock (entityList)
            {
                int[] nums = new int[entityList.Count];
                entityList.CopyTo(nums);
                return nums;
            }
        }

        public abstract bool CheckEntity(Entity e);
        protected abstract void Run(Entity e);

        /// <summary>
        /// Takes an unused state object so the method fits the WaitCallback signature that
        /// ThreadPool.QueueUserWorkItem requires.
        /// </summary>
        public void Execute(object obj)
        {
            foreach(int num in snapshot())
            {
                // Each entity is run separately and any exception is logged, so one failing entity
                // doesn't stop the rest of the pass.
                try { Run(Context[num]); }
                catch (Exception e)
                {
                    Error.AddError(e);
                }
            }
        }

        /// <summary>
        /// Same pass as the overload above; it is used when the system runs inline on the timer
        /// thread.
        /// </summary>
        public void Execute()
        {
            foreach (int num in snapshot())
            {
                try { Run(Context[num]); }
                catch (Exception e)
                {
                    Error.AddError(e);
                }
            }
        }
    }

    /// <summary>
    /// Process-wide registry of component pools and contexts, and the entry point for writing all
    /// of them to a buffer or file.
    /// </summary>
    public static class ECS
    {

        /// <summary>
        /// Builds the stream in memory and returns its bytes; ToArray is read before the using
        /// block disposes the writer.
        /// </summary>
        public static byte[] Serialize()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                Serialize(bw);
                return bw.ToArray();
            }
        }
        public static void Serialize(string fileName)
        {
            using (GBufferWriter bw = new GBufferWriter(fileName))
            {
                Serialize(bw);
            }
        }

        /// <summary>
        /// Writes a count followed by each pool, then a count followed by each context. A reader
        /// has to consume them in that order, since no sizes or markers separate the sections.
        /// </summary>
        public static void Serialize(GBufferWriter bw)
        {
            bw.Write(Pools.Length);
            for(int num = 0; num < Pools.Length; num++)
            {
                Pools[num].Serialize(bw);
            }

            bw.Write(Contexts.Length);
            for (int num = 0; num < Contexts.Length; num++)
            {
                Contexts[num].Serialize(bw);
            }
        }

        public static void Deserialize(string fileName)
        {
            using (GBufferReader br = new GBufferReader(fileName))
            {
                Deserialize(br);
            }
        }

        public static void Deserialize(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                Deserialize(br);
            }
        }

        public static void Deserialize(GBufferReader br)
        {

        }

        public static void Close()
        {

        }

        public static void Start()
        {
            
        }

        public static void Stop()
        {
            
        }
        
        /// <summary>
        /// Indexed by the PoolID stored in each ComponentItem, so an entry's position in this array
        /// is the ID that entities record and serialize.
        /// </summary>
        public static IEntityPool[] Pools = new IEntityPool[0];
        private static EntityContext[] Contexts = new EntityContext[0];
    }

    /// <summary>
    /// Owns one set of entities and the systems that run over them. Entities live in an array that
    /// only grows, a slot is claimed or released by swapping its Use flag, and entityLocker
    /// serializes claiming, freeing and name lookups.
    /// </summary>
    public class EntityContext
    {
        public long ID;
        System.Timers.Timer runTimer;
        public int TimerInterval;
        bool started = false;

        public EntitySystem[] SystemList;

        public EntityContext()
        {
            runTimer = new System.Timers.Timer();
            // The handler disables the timer before Update and re-enables it only if Stop hasn't
            // been called in the meantime. This way the next interval is counted from the end of
            // the pass, not from its start.
            runTimer.Elapsed += (sender, args) =>
            {
                runTimer.Enabled = false;
                Update();
                if (started)
                {
                    runTimer.Enabled = true;
                }
            };

            // Fills the initial 100 slots with free entities, so every index holds a struct with
            // its own number and placeholder key before NewEntity scans them.
            for (int num = 0; num < entityPool.Length; num++)
            {
                entityPool[num] = new Entity(num, "FreeEntity" + num, this);
            }
        }

        object entityLocker = new object();
        /// <summary>
        /// Slots hold Entity structs by value, so a change meant to stick must be made through
        /// entityPool[index], not through a local copy.
        /// </summary>
        Entity[] entityPool = new Entity[100];
        Dictionary<string, int> entityNameList = new Dictionary<string, int>();

        /// <summary>
        /// Returns the struct in that slot by value whether or not the slot is in use; an index
        /// past the array throws.
        /// </summary>
        public Entity this[int num] { get { return entityPool[num]; } }

        /// <summary>
        /// Looks the name up under the lock. An unknown name yields a default Entity (all fields at
        /// their defaults, Components null) instead of throwing.
        /// </summary>
        public Entity this[string key] { get { lock (entityLocker) { if (entityNameList.ContainsKey(key)) { return entityPool[entityNameList[key]]; } } return new Entity(); } }

        /// <summary>
        /// Claims the first free slot, or grows the pool when none is free, and registers the
        /// entity under key. An empty key becomes "Entity" plus the slot number, so slot 7 gets
        /// "Entity7". A name already in use is logged and then remapped to the new entity, and the
        /// older entity can no longer be found by that name.
        /// </summary>
        public Entity NewEntity(string key = "")
        {
            lock (entityLocker)
            {
                for (int num = 0; num < entityPool.Length; num++)
                {
                    // Atomically moves Use from 0 to 2, so a slot that is already in use is never
                    // handed out twice.
                    if (Interlocked.CompareExchange(ref entityPool[num].Use, 2, 0) == 0)
                    {
                        Entity e = entityPool[num];
                        if (key == "")
                        {
                            key = "Entity" + e.EntityNum;
                        }
                        // Entity is a struct, so e is a copy; the key is written both to the copy
                        // being returned and to the array slot.
                        e.ContextKey = entityPool[num].ContextKey = key;
                        if (entityNameList.ContainsKey(key))
                        {
                            Error.AddError("Entity name " + key + " already exists");
                        }
                        entityNameList[key] = e.EntityNum;
                        return e;
                    }
                }

                // No slot is free, so the pool grows by 10 and the first new slot is handed out.
                // With a full pool of 100, the array becomes 110 entries and slot 100 is returned.
                int addNum = entityPool.Length;

                Array.Resize(ref entityPool, entityPool.Length + 10);
                for (int num = addNum; num < entityPool.Length; num++)
                {
                    entityPool[num] = new Entity(num, "FreeEntity" + num, this);
                }

                // A plain assignment works here because the lock is held and the slot was created
                // just now.
                entityPool[addNum].Use = 2;
                Entity entity = entityPool[addNum];

                if (key == "")
                {
                    key = "Entity" + entity.EntityNum;
                }

                entity.ContextKey = entityPool[addNum].ContextKey = key;
                if (entityNameList.ContainsKey(key))
                {
                    Error.AddError("Entity name " + key + " already exists");
                }

                entityNameList[key] = entity.EntityNum;

                return entity;
            }
        }

        /// <summary>
        /// Drops the name mapping, restores the placeholder key and marks the slot free. Only the
        /// array slot is touched; components are released by Entity.Free, which calls this method
        /// after removing them.
        /// </summary>
        public void FreeEntity(Entity e)
        {
            lock (entityLocker)
            {
                entityNameList.Remove(e.ContextKey);
                entityPool[e.EntityNum].ContextKey = "FreeEntity" + e.EntityNum;
                Interlocked.Exchange(ref entityPool[e.EntityNum].Use, 0);
            }
        }

        /// <summary>
        /// Called after a component is added or removed so every system re-runs CheckEntity for
        /// this entity. SystemList must be assigned before any component is set.
        /// </summary>
        internal void CheckSystems(Entity e)
        {
            for (int num = 0; num < SystemList.Length; num++)
            {
                SystemList[num].UpdateEntity(e);
            }
        }

        struct EntitySerializeItem
        {
            public Entity Entity;
            public int PoolNum;
        }

        /// <summary>
        /// Does nothing unless TimerInterval is positive, so with an interval of 0 the timer never
        /// starts. The interval is written to the timer only when it differs from the current one.
        /// </summary>
        public void Start()
        {
            if (TimerInterval > 0)
            {
                if (TimerInterval != (int)runTimer.Interval)
                {
                    runTimer.Interval = TimerInterval;
                }
                started = runTimer.Enabled = true;
            }
        }

        public void Stop()
        {
            // Clearing started also keeps a running Elapsed handler from re-enabling the timer
            // when its Update returns.
            started = runTimer.Enabled = false;
        }

        /// <summary>
        /// Writes ID, TimerInterval and the count of in-use entities, then each entity's slot index
        /// followed by its component table. Entity names are not written.
        /// </summary>
        public void Serialize(GBufferWriter bw)
        {
            bw.Write(ID);
            bw.Write(TimerInterval);

            List<EntitySerializeItem> entityList = new List<EntitySerializeItem>();

            for(int num = 0; num < entityPool.Length; num++)
            {
                if(entityPool[num].Use == 2)
                {
                    entityList.Add(new EntitySerializeItem() { Entity = entityPool[num], PoolNum = num});
                }
            }

            bw.Write(entityList.Count);

            foreach(EntitySerializeItem item in entityList)
            {
                bw.Write(item.PoolNum);
                item.Entity.Serialize(bw);
            }
        }

        /// <summary>
        /// Reads the same layout and puts each entity back at its saved slot, growing the pool in
        /// steps of 10 until the index fits. For example, slot 125 in a 100-entry pool grows it to
        /// 110, 120 and then 130.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            ID = br.ReadInt64();
            TimerInterval = br.ReadInt32();

            int countEntity = br.ReadInt32();

            for(int e = 0; e < countEntity; e++)
            {
                int num = br.ReadInt32();
                while (entityPool.Length <= num)
                {
                    int addNum = entityPool.Length;
                    Array.Resize(ref entityPool, entityPool.Length + 10);
                    for (int i = addNum; i < entityPool.Length; i++)
                    {
                        entityPool[i] = new Entity(i, "FreeEntity" + i, this);
                    }
                }

                entityPool[num].Deserialize(br);
                // Marks the slot in use. A slot that was free before gets the default name
                // "Entity" plus its index, while one already in use keeps its current name; either
                // way that name is then mapped to the slot.
                if (Interlocked.Exchange(ref entityPool[num].Use, 2) != 2)
                {
                    entityPool[num].ContextKey = "Entity" + num;
                }
                entityNameList[entityPool[num].ContextKey] = num;
            }
        }

        /// <summary>
        /// Runs systems in SystemList order. Threaded systems are only queued, so Update can return
        /// before they finish, and their order relative to inline systems isn't fixed.
        /// </summary>
        public void Update()
        {
            foreach(EntitySystem system in SystemList)
            {
                if (system.RunInThread)
                {
                    ThreadPool.QueueUserWorkItem(system.Execute);
                }
                else
                {
                    system.Execute();
                }
            }
        }
    }

    /// <summary>
    /// One entity as a value type. Copies share the Components array, so component changes made
    /// through any copy are seen by all, while changes to Use and ContextKey stay with the copy
    /// they were made on.
    /// </summary>
    public struct Entity
    {

        /// <summary>
        /// What callers pass to the indexer setter: Pool receives Data in a free item, and TypeName
        /// decides whether that item is marked as a list.
        /// </summary>
        public struct EntityComponent
        {
            public int PoolNum;
            public object Data;
            public string TypeName;
            public IEntityPool Pool;
        }

        /// <summary>
        /// Per-slot link to a component, where PoolID selects the pool in ECS.Pools and PoolNum
        /// selects the item inside it; -1 in either field means the slot is empty.
        /// </summary>
        internal struct ComponentItem
        {
            public int PoolID;
            public int PoolNum;

            /// <summary>
            /// Resolves PoolID against the current ECS.Pools, returning null for -1 or for any ID
            /// outside the array instead of throwing.
            /// </summary>
            public IEntityPool Pool
            {
                get
                {
                    if ((PoolID > -1) && (PoolID < LogicEngine.ECS.Pools.Length))
                    {
                        return LogicEngine.ECS.Pools[PoolID];
    }
                    return null;
                }
            }
}

        /// <summary>
        /// Holds 0 while the slot is free and 2 while it is in use; it is changed with Interlocked
        /// so claims and releases don't interleave.
        /// </summary>
        internal int Use;
        internal readonly int EntityNum;
        public string ContextKey;
        readonly EntityContext Context;

        internal readonly ComponentItem[] Components;

        public override string ToString()
        {
            return ContextKey;
        }

        /// <summary>
        /// Builds a free-slot entity; the loop marks every component slot empty with -1 in both
        /// fields.
        /// </summary>
        public Entity(int num, string key, EntityContext context)
        {
            Use = 0;
            EntityNum = num;
            ContextKey = key;
            Context = context;
            Components = new ComponentItem[0]; // количество ключей

            for (int i = 0; i < Components.Length; i++)
            {
                Components[i].PoolNum = -1;
                Components[i].PoolID = -1;
            }
        }

        /// <summary>
        /// Reading returns only the item number; Data, TypeName and Pool come back as defaults.
        /// </summary>
        public EntityComponent this[EC key]
        {
            get
            {
                return new EntityComponent() { PoolNum = Components[(int)key].PoolNum };

            }
            // Within range, an existing component is overwritten in place through value.Pool. A
            // new one takes a free item from value.Pool, records its item number and pool ID, and
            // then has the context's systems re-check the entity. Only adding a component triggers
            // that re-check; replacing data does not.
            set
            {
                int k = (int)key;

                if ((k > -1) && (k < Components.Length))
                {
                    if (Components[k].PoolNum > -1)
                    {
                        value.Pool.SetComponent(Components[k].PoolNum, value.Data);
                    }
                    else
                    {
                        EntityPoolItem item = value.Pool.GetFreeItem();
                        item.Data = value.Data;
                        item.TypeName = value.TypeName;
                        // Marks the item as a list only when TypeName begins with "List<", so
                        // "List<int>" sets IsList and "int" does not.
                        item.IsList = value.TypeName.IndexOf("List<") == 0;
                        Interlocked.Exchange(ref Components[k].PoolNum, item.PoolNum);
                        Interlocked.Exchange(ref Components[k].PoolID, value.Pool.PoolID);
                        Context.CheckSystems(this);
                    }
                }
                else
                {
                    remove(k);
                }
            }
        }

        struct serializeItem
        {
            public int Num;
            public int PoolNum;
            public int PoolID;
        }

        /// <summary>
        /// Writes only slots that have both a pool and an item, as a count followed by (slot, item
        /// number, pool ID) triples. The component data itself isn't written here.
        /// </summary>
        public void Serialize(GBufferWriter bw)
        {
            List<serializeItem> componentList = new List<serializeItem>();

            for (int num = 0; num < Components.Length; num++)
            {
                if ((Components[num].PoolNum > -1) && (Components[num].PoolID > -1))
                {
                    componentList.Add(new serializeItem() { Num = num, PoolNum = Components[num].PoolNum, PoolID = Components[num].PoolID });
        }
            }

            bw.Write(componentList.Count);
            foreach(serializeItem item in componentList)
            {
                bw.Write(item.Num);
                bw.Write(item.PoolNum);
                bw.Write(item.PoolID);
            }
        }


        /// <summary>
        /// Restores the triples directly into Components without touching the pools or calling
        /// CheckSystems, so system membership isn't updated by this.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            int countComponent = br.ReadInt32();

            for(int c = 0; c < countComponent; c++)
            {
                int num = br.ReadInt32();
                int poolNum = br.ReadInt32();
                int poolID = br.ReadInt32();
                
                Components[num].PoolNum = poolNum;
                Components[num].PoolID = poolID;
            }
        }

        /// <summary>
        /// Releases every used component, then the entity's slot in the context. The last two steps
        /// reset this copy as well, since FreeEntity only changes the array slot.
        /// </summary>
        public void Free()
        {
            for (int num = 0; num < Components.Length; num++)
            {
                if (Components[num].PoolNum > -1)
                {
                    remove(num);
                }
            }

            Context.FreeEntity(this);
            ContextKey = "FreeEntity" + EntityNum;

            Interlocked.Exchange(ref Use, 0);
        }

        /// <summary>
        /// Checks only the item number, not whether PoolID still names a pool.
        /// </summary>
        public bool Exists(EC key)
        {
            return Components[(int)key].PoolNum > -1;
        }

        public void Remove(EC key)
        {
            remove((int)key);
        }

        /// <summary>
        /// Frees the pool item when the pool can be resolved and clears the slot to -1 either way.
        /// It then has systems re-check the entity, so the entity drops out of any system that
        /// needed this component.
        /// </summary>
        private void remove(int k)
        {
            if (Components[k].Pool != null)
            {
                Components[k].Pool.Free(Components[k].PoolNum);
            }
            Interlocked.Exchange(ref Components[k].PoolNum, -1);
            Interlocked.Exchange(ref Components[k].PoolID, -1);

            Context.CheckSystems(this);
        }
    }
}

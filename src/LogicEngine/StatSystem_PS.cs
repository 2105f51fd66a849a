/*
 * Holds a character's list of Stat objects and the rules that read and change them: current
 * values, modifiers from traits, and picking the strongest or weakest stat, with ties broken first
 * by potential and then at random. Changes are reported through OnStatChanged, which Init wires to
 * the owner and to TokenLogic. Copying and a dictionary-based pack format are also here: each
 * object becomes one dictionary in a shared list, and references are strings made of a type name,
 * '#' and a number. The static constructor registers the reader for the version-safe binary field.
 */
using DeInspektor.Attributes;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using DeExtensions;
using VALSAFEN;

namespace LogicEngine
{
    //PackStructBin StatSystem 771BFB5A500775C0
    public partial class StatSystem : IPackable, IClonable //PackStruct StatSystem XY 771BFB5A500775C0
    {
        public Character Owner;

        /// <summary>
        /// Arguments are owner, stat type, old value and new value. SetStatValue passes the raw
        /// Value, while the modifier methods pass Value plus Modifier.
        /// </summary>
        public Action<Character, StatType, int, int> OnStatChanged;

        /// <summary>
        /// Static hook raised by the parameterless constructor for each new instance; the copy
        /// constructor does not raise it.
        /// </summary>
        public static Action<StatSystem> OnObjectCreated;

        /// <summary>
        /// Pack_Num and Pack_ID hold the index and pass id from the last Pack call, so a second
        /// visit in the same pass returns a reference.
        /// </summary>
        public int Pack_Num = 0;//PackNum
        public long Pack_ID = 0;//PackID

        public StatSystem PrototypeObject = null;

        //PackStruct StatSystem StatSystem_ID 771BFB5A500775C0

        public long StatSystem_ObjectID = 0;

        //Var
        //PackField List<Stat> Stats 4B1BFBC8EF078310 #
        public List<Stat> Stats = new List<Stat>();

        public string EditorObjectName
        {
            get;
            set;
        }

        public long Static_ObjectID
        {
            get
            {
                return StatSystem_ObjectID;
            }
        }

        static StatSystem()
        {
            // The same reader is stored under the name key and the numeric key written by
            // SerializeBinVersionSafe, so DeserializeFieldVersionSafe can match either one.
            ReadField[Utils.GetHash("Stats", "List<Stat>")] = ReadField[Utils.GetHash(0x4B1BFBC8EF078310, 0x0D289AC53101C8A2)] = delegate (GBufferReader br, StatSystem obj)
            {
                int id;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Stats = null;
                }
                else
                {
                    obj.Stats = new List<Stat>();
                    for (int i = 0; i < count; ++i)
                    {
                        // Markers match the plain reader: -1 is null, -2 is a static id, a known
                        // hash is a shared instance, and anything else is a class name and body.
                        // Nested bodies here are read with DeserializeBinVersionSafe.
                        id = br.ReadInt32();

                        if (id == -1)
                        {
                            obj.Stats.Add(null);
                        }
                        else if (id == -2)
                        {
                            long obj_id;
                            obj_id = br.ReadInt64();

                            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
                            {
                                obj.Stats.Add( (Stat) ClassCreator.StaticObjects[obj_id]);
                            }
                            else
                            {
                                obj.Stats.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(id))
                        {
                            obj.Stats.Add((Stat) br.GetReadObject(id));
                        }
                        else
                        {
                            {
                                obj.Stats.Add( ClassCreator.Create(br.ReadString()) as Stat);
                                if (obj.Stats[i] != null)
                                {
                                    // The Stat is registered before its body is read, so back
                                    // references inside the body resolve to this instance.
                                    br.AddToReadObject(id, obj.Stats[i]);
                                    obj.Stats[i].DeserializeBinVersionSafe(br);
                                }
                            }
                        }
                    }
                }
            };
        }

        //Methods

        public void Init(Character owner)
        {
            // Call once per instance: each call adds both handlers again, so a second call makes
            // each fire twice per change. owner must not be null, because its handler is read
            // here.
            Owner = owner;
            OnStatChanged += TokenLogic.UpdateStats;
            OnStatChanged += Owner.OnUpdateStats;
        }

        public int GetStatValue(StatType statType)
        {
            // A type with no Stat reads as 0.
            Stat stat = GetStat(statType);
            if (stat == null)
                return 0;
            return stat.ClampValue();
        }

        public void SetStatValue(StatType statType, int value)
        {
            Stat stat = GetStat(statType);
            if (stat == null)
                return;
            // The event carries the raw previous Value and the clamped new one, and it fires even
            // when the value did not change. A missing type does nothing and raises no event.
            int previousValue = stat.Value;
            stat.Value = stat.ClampValue(value);
            OnStatChanged?.Invoke(Owner, statType, previousValue, stat.Value);
        }

        public void AddStatModifier(Trait statModifier)
        {
            // Only stats present in this system are touched, and each affected Stat records the
            // trait in ModifierTraits. Example: Value 5, Modifier 0 and a trait entry of +2 give
            // Modifier 2 and an event from 5 to 7.
            foreach (var stat in statModifier.ChangeStat)
            {
                var st = GetStat(stat.Type);
                if (st != null)
                {
                    st.Modifier += stat.Value;
                    st.ModifierTraits.Add(statModifier);
                    OnStatChanged?.Invoke(Owner, st.Type, st.Value + st.Modifier - stat.Value, st.Value + st.Modifier);
                }
            }
        }

        public void RemoveStatModifier(Trait statModifier)
        {
            foreach (var stat in statModifier.ChangeStat)
            {
                var st = GetStat(stat.Type);
                if (st != null)
                {
                    // Reverse of AddStatModifier: removing that +2 from Value 5, Modifier 2 gives
                    // Modifier 0 and an event from 7 to 5.
                    st.Modifier -= stat.Value;
                    st.ModifierTraits.Remove(statModifier);
                    OnStatChanged?.Invoke(Owner, st.Type, st.Value + st.Modifier + stat.Value, st.Value + st.Modifier);
                }
            }
        }

        public bool CanIncreaseStat(StatType statType)
        {
            var stat = GetStat(statType);
            if (stat == null)
                return false;
            // True whenever Value differs from Potential, including a Value above Potential; a
            // missing type gives false.
            return stat.Value != stat.Potential;
        }

        public Stat GetStat(StatType statType)
        {
            // Returns the first Stat of that type, or null. Each entry is dereferenced, so Stats
            // must not be null or hold null entries.
            return Stats.Find(s => s.Type == statType);
        }

        public Stat GetStrongestStat()
        {
            int maxStat = int.MinValue;
            List<Stat> maxStats = new List<Stat>();
            foreach (var stat in Stats)
            {
                if (stat.Type == GameData.Stats_Obj.Mood)
                    continue;

                // The score is the distance above the type's Default, with Mood excluded. Example:
                // Str 7 over default 5 and Dex 6 over default 4 both score 2, and Int 4 over
                // default 5 scores -1, so Str and Dex go on tied.
                int statValue = stat.Value - stat.Type.Default;
                if (statValue > maxStat)
                {
                    maxStats.Clear();
                    maxStat = statValue;
                    maxStats.Add(stat);
                }
                else if (statValue == maxStat)
                {
                    maxStats.Add(stat);
                }
            }
            //prefer stat with higher potential
            return GetBestPotential(maxStats);
        }

        /// <summary>
        /// Weakest means the largest shortfall below Default, skipping Mood. minStats holds the
        /// weakest stats, those with the maximum of Default minus Value.
        /// </summary>
        public Stat GetWeakestStat()
        {
            int maxStat = int.MinValue;
            List<Stat> minStats = new List<Stat>();
            foreach (var stat in Stats)
            {
                if (stat.Type == GameData.Stats_Obj.Mood)
                    continue;

                // Example: Str 3 with default 5 scores 2 and Dex 4 with default 4 scores 0, so
                // only Str is passed on.
                int statValue = stat.Type.Default - stat.Value;
                if (statValue > maxStat)
                {
                    minStats.Clear();
                    maxStat = statValue;
                    minStats.Add(stat);
                }
                else if (statValue == maxStat)
                {
                    minStats.Add(stat);
                }
            }
            //prefer stat with lower potential
            return GetWorstPotential(minStats);
        }

        public Stat GetBestPotential(List<Stat> stats)
        {
            int maxStat = int.MinValue;
            List<Stat> maxStats = new List<Stat>();
            foreach (var stat in stats)
            {
                // Scores use this system's Stat of the same type, and that object, not the
                // candidate, is the one collected.
                var mainStat = GetStat(stat.Type);
                // Headroom is Potential minus Value; the largest wins and ties are picked at
                // random. Example: Str 7 of 10 scores 3 and Dex 6 of 8 scores 2, so Str is
                // returned.
                int statValue = mainStat.Potential - stat.Value;
                if (statValue > maxStat)
                {
                    maxStats.Clear();
                    maxStat = statValue;
                    maxStats.Add(mainStat);
                }
                else if (statValue == maxStat)
                {
                    maxStats.Add(mainStat);
                }
            }
            return maxStats.PickRandom();
        }

        public Stat GetWorstPotential(List<Stat> stats)
        {
            int maxStat = int.MinValue;
            List<Stat> minStats = new List<Stat>();
            foreach (var stat in stats)
            {
                var mainStat = GetStat(stat.Type);
                // The score is Value minus Potential, so the largest score means the smallest
                // headroom. With the same Str 7/10 and Dex 6/8, Dex at -2 beats Str at -3.
                int statValue = stat.Value - mainStat.Potential;
                if (statValue > maxStat)
                {
                    minStats.Clear();
                    maxStat = statValue;
                    minStats.Add(mainStat);
                }
                else if (statValue == maxStat)
                {
                    minStats.Add(mainStat);
                }
            }
            return minStats.PickRandom();
        }

        public StatSystem()
        {
            // Only this constructor assigns a hash and raises OnObjectCreated; DeserializeObject
            // and UnPack build their objects through it.
            hashID = ClassCreator.NewHash;
            OnObjectCreated?.Invoke(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~StatSystem()
        {
        }

        public void CopyFrom(StatSystem obj)
        {
            if (obj == null)
            {
                return;
            }

            // Shares the source's list instead of copying it, so later changes made through either
            // object are seen by both.
            Stats = obj.Stats;
        }
        //771BFB5A500775C0
        public StatSystem(StatSystem obj)
        {
            // With a null source the object keeps the empty list from its field initializer.
            // hashID stays zero until HashID is first read.
            if (obj == null)
            {
                return;
            }
                if (obj.Stats != null)
            {
                Stats = new List<Stat>();

                for (int i = 0; i < obj.Stats.Count; i++)
                {
                    if (obj.Stats[i] != null)
                    {
                        // Registered static Stats are shared, not copied. Every other entry is
                        // copied with the Stat copy constructor, and null entries stay null.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Stats[i].Static_ObjectID))
                        {
                            Stats.Add(obj.Stats[i]);
                        }
                        else
                        {
                            Stats.Add(new Stat(obj.Stats[i]));
                        }
                    }
                    else
                    {
                        Stats.Add(null);
                    }
                }
            }
            else
            {
                Stats = null;
            }
        }

        public void Clear()
        {
            if (Stats != null)
            {
                Stats.Clear();
            }
        }

        public StatSystem Clone()
        {
            return new StatSystem(this);
        }

        public object CloneObject()
        {
            return new StatSystem(this);
        }

        public List<Dictionary<string, System.Object>> PackObject()
        {
            List<Dictionary<string, System.Object>> packList = new List<Dictionary<string, System.Object>>();
            long packID;
            // ClassCreator.NewPackID gives each call a new pass id. Objects already stamped with it
            // in this pass are written as references instead of being packed again.
            packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className;
            // Returns a reference string instead of a dictionary: the type name plus '#' and the
            // static id for a registered object, or plus the pack index when this pass has already
            // packed it.
            if (StatSystem_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StatSystem_ObjectID))
            {
                className = this.GetType().Name;
                return className + "#" + StatSystem_ObjectID;
            }
            else if (Pack_ID == packID)
            {
                className = this.GetType().Name;
                return className + "#" + Pack_Num;
            }

            Dictionary<string, System.Object> packDic = new Dictionary<string, System.Object>();
            // The index and pass id are stamped before the Stats are packed, so a Stat that points
            // back here packs as a reference instead of recursing.
            int currPackNum = Global.AddItem(packList, packDic);
            Pack_ID = packID;
            Pack_Num = currPackNum;
            packDic["Pack_Num"] = currPackNum;

            //List Packing Method 4B1BFBC8EF078310
            if (Stats != null)
            {
                // Each entry is stored as the value its own Pack returns; a null Stats list leaves
                // the key out.
                List<object> list4B1BFBC8EF078310 = new List<object>();
                foreach(var item4B1BFBC8EF078310 in Stats)
                {
                    list4B1BFBC8EF078310.Add(item4B1BFBC8EF078310.Pack(packList, packID));
                }
                packDic["Stats"] = list4B1BFBC8EF078310;
            }


            className = this.GetType().Name;
            return className + "#" + currPackNum;
        }

        public static StatSystem UnPackObject(List<Dictionary<string, System.Object>> packList)
        {
            // The root is taken from index 0. The cache is shared with the nested UnPack calls, so
            // each shared object is built once.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> unpackObjList = new Dictionary<int, object>();
                return (StatSystem) UnPack(packList, 0, unpackObjList);
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, System.Object>> packList, long id, Dictionary<int, object> objList)
        {
            long longClassNum;
            int classNum;
            longClassNum = id;
            // An id with any bit set above the low 32 is a static id looked up in StaticObjects,
            // and an unknown one gives null. A smaller id is a list index: 3 selects packList[3],
            // and an index past the end gives null.
            if (longClassNum >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                classNum = (int)longClassNum;
                if (objList.TryGetValue(classNum, out var extObj))
                {
                    return extObj;
                }
                else if (classNum < packList.Count)
                {
                    var packDic = packList[classNum];
                    object item;

                    StatSystem currElm = new StatSystem();
                    // The object is cached before its fields are read, so a reference back to this
                    // index during the Stats loop returns this instance.
                    objList[classNum] = currElm;

                    if (packDic.TryGetValue("Pack_Num", out item))
                    {
                        currElm.Pack_Num = Convert.ToInt32(item);
                    }

                    //List UnPacking Method 4B1BFBC8EF078310
                    if (packDic.TryGetValue("Stats", out item))
                    {
                        var listResult4B1BFBC8EF078310 = (List<object>)item;
                        currElm.Stats = new List<Stat>(listResult4B1BFBC8EF078310.Count);
                        foreach (var itemResult4B1BFBC8EF078310 in listResult4B1BFBC8EF078310)
                        {
                            // Each stored reference is resolved by ClassCreator.UnPack against the
                            // same list and cache.
                            currElm.Stats.Add((Stat) ClassCreator.UnPack(itemResult4B1BFBC8EF078310, packList, objList));
                        }
                    }
                    return currElm;
                }
            }
            return null;
        }
    }
}

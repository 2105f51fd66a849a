/*
 * Flattens a HungerSystem and its state into a list of string-keyed dictionaries and rebuilds it.
 * Pack appends one dictionary per object and stamps the object with the pass ID and its slot
 * number. It returns a reference string made of the class name, '#', and either that slot or a
 * static object ID. A second visit in the same pass returns only the reference, so a shared or
 * cyclic state is written once. UnPack reverses this and caches each rebuilt object by slot in
 * objList before reading its fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LogicEngine
{
    public partial class HungerSystem : IPackable
    {
        /// <summary>
        /// Set only through SetOwner. NewTurn reads the daily consumption from it, so it must be
        /// set before NewTurn runs.
        /// </summary>
        private MovingParty Owner;

        public int Pack_Num = 0;
        public long Pack_ID = 0L;
        public HungerSystem PrototypeObject = null;
        public long HungerSystem_ObjectID;

        public string EditorObjectName { get; set; }

        /// <summary>
        /// ClassCreator.NewPackID gives each call a new session ID. Objects already stamped with
        /// this ID during the pass are written once and only referenced afterwards.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            this.Pack(packList, packID);
            return packList;
        }

        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className = this.GetType().Name;
            // A registered static object is never expanded; its reference carries the static ID
            // after the '#'.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
                return className + "#" + this.Static_ObjectID.ToString();
            if (this.Pack_ID == packID)
                return className + "#" + this.Pack_Num.ToString();
            Dictionary<string, object> packDictionay = new Dictionary<string, object>();
            // UnPack reads this number as an index into packList, so it must equal the
            // dictionary's position in the list.
            int packNum = Global.AddItem<Dictionary<string, object>>(packList, packDictionay);
            // Stamping happens before the CurrentState recursion, so a cycle that leads back to
            // this object stops at the Pack_ID check above.
            this.Pack_ID = packID;
            this.Pack_Num = packNum;
            packDictionay["Pack_Num"] = packNum;
            packDictionay["Sustenance"] = this.Sustenance;
            if (this.CurrentState != null)
                packDictionay["CurrentState"] =
                    this.CurrentState.Pack(packList, packID);
            packDictionay["MinValue"] = this.MinValue;
            packDictionay["MaxValue"] = this.MaxValue;
            return className + "#" + packNum.ToString();
        }

        public static HungerSystem UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                // The root is always read from slot 0, the first dictionary a pass appends.
                HungerSystem unpackList = UnPack(packList, 0L, objList) as HungerSystem;
                return unpackList;
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An ID with any bit set above the low 32 is treated as a static object ID; a smaller
            // one is a slot number, e.g. 3 selects packList[3]. An unknown static ID or an
            // out-of-range slot yields null.
            if ((id >> 32) != 0L)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int num = (int)id;
                object outObj;
                if (objList.TryGetValue(num, out outObj))
                    return outObj;
                if (num < packList.Count)
                {
                    Dictionary<string, object> dict = packList[num];
                    HungerSystem obj = new HungerSystem();
                    // Caching before the fields are read makes a reference back to this slot
                    // return this same object instead of recursing without end.
                    objList[num] = obj;
                    if (dict.TryGetValue("Pack_Num", out outObj))
                        obj.Pack_Num = System.Convert.ToInt32(outObj);
                    if (dict.TryGetValue("Sustenance", out outObj))
                        obj.Sustenance = System.Convert.ToInt32(outObj);
                    if (dict.TryGetValue("CurrentState", out outObj))
                        obj.CurrentState = (HungerState)ClassCreator.UnPack(outObj, packList, objList);
                    if (dict.TryGetValue("MinValue", out outObj))
                        obj.MinValue = System.Convert.ToInt32(outObj);
                    if (dict.TryGetValue("MaxValue", out outObj))
                        obj.MaxValue = System.Convert.ToInt32(outObj);
                    return obj;
                }
            }
            return null;
        }

        public long Static_ObjectID
        {
            get { return this.HungerSystem_ObjectID; }
        }
    }
}

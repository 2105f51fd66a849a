using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace LogicEngine
{
    public static partial class ClassCreator
    {
        public static int NewHash
        {
            get
            {
                // Interlocked keeps the counter unique across threads; the first value handed out
                // is 1, so 0 never names a new object.
                return Interlocked.Increment(ref currentHash);
            }
        }

        private static long lastPackID;

        /// <summary>
        /// The ID of a new pack pass (PackObject): the current tick count, raised past the last ID
        /// handed out, so two passes within one clock tick, of any class and on any thread, never
        /// share an ID and marks left by an earlier pass are not taken for this one's.
        /// </summary>
        public static long NewPackID()
        {
            long last, next;
            do
            {
                last = Interlocked.Read(ref lastPackID);
                next = Math.Max(DateTime.Now.Ticks, last + 1);
            } while (Interlocked.CompareExchange(ref lastPackID, next, last) != last);
            return next;
        }

        public static object UnPack(object val,List<Dictionary<string,object>> packList,Dictionary<int, object> objList)
        {
            // A null list entry, as Pack writes for a null item, unpacks to null.
            if (val == null)
                return null;
            string type = Convert.ToString(val);
            // A tag with no '#' makes IndexOf return -1 and Substring throw; "Unit#42" gives type
            // "Unit" and id 42.
            string typeToCreate = type.Substring(0,type.IndexOf
                ('#'));
            string id = type.Substring(type.IndexOf('#') + 1);
            // An unregistered type returns null instead of throwing, so callers must check for
            // null.
            if (classesUnPack.ContainsKey(typeToCreate))
            {
                return classesUnPack[typeToCreate]( packList,Convert.ToInt64(id), objList);
            }
            return null;
        }
    }
}

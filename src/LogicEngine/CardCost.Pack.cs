/*
 * Converts a CardCost graph into a list of string-keyed dictionaries and back. Pack gives each
 * object one dictionary and returns a "TypeName#N" reference string, so shared or cyclic objects
 * appear once. UnPack rebuilds the objects from that list and records them by index in objList.
 */
using System;
using System.Collections.Generic;
#pragma warning disable 162
// ReSharper disable once CheckNamespace
namespace LogicEngine
{
    partial class CardCost
    {
        #region Packable

        /// <summary>
        /// ClassCreator.NewPackID gives each run a new pack id, marking which objects were already
        /// packed in this run.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(res, packID);
            return res;
        }

        /// <summary>
        /// Static objects are referenced by their static id, and an object already visited in this
        /// run (Pack_ID equals packID) returns its recorded index. Pack_ID and Pack_Num are set
        /// before Card is packed, so a cycle back to this object yields a reference instead of
        /// endless recursion. A zero Cost and a null Card are left out of the dictionary.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string tn = this.GetType().Name;
            if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return tn + "#" + Static_ObjectID;
            }
            if (Pack_ID == packID)
            {
                return tn + "#" + Pack_Num;
            }
            Dictionary<string, object> current_Dict = new Dictionary<string, object>();
            int cr_obj_num = Global.AddItem(packList, current_Dict);
            Pack_ID = packID;
            Pack_Num = cr_obj_num;
            current_Dict["Pack_Num"] = cr_obj_num;

            if (Card != null) current_Dict["Card"] = Card.Pack(packList, packID);

            if (Cost != 0) current_Dict["Cost"] = Cost;


            return tn + "#" + cr_obj_num;
        }
        
        public static CardCost UnPackObject(List<Dictionary<string, object>> packList)
        {
            // Entry 0 is taken as the root object.
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (CardCost)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Ids with nonzero upper 32 bits are static ids looked up in StaticObjects; smaller ids
        /// are list indices, so id 3 reads packList[3]. The new object is placed in objList before
        /// its fields are read, so references back to it resolve. Missing keys leave the defaults,
        /// matching what Pack omits. An unknown static id or an out-of-range index returns null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0L)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) 
                {
                    return ((object)ClassCreator.StaticObjects[id]);
                }
            }
            else
            {
                int cr_obj_num = (int)id;
                object res;
                if (objList.TryGetValue(cr_obj_num, out res))
                {
                    return res;
                }
                else
                {
                    if (cr_obj_num < packList.Count)
                    {
                        Dictionary<string, object> current_Dict = packList[cr_obj_num];
                        CardCost current_Obj = new CardCost();
                        objList[cr_obj_num] = current_Obj;
                        if (current_Dict.TryGetValue("Pack_Num", out res)) current_Obj.Pack_Num = Convert.ToInt32(res);
                        if (current_Dict.TryGetValue("Card", out res)) current_Obj.Card = (CardType)ClassCreator.UnPack(res, packList,objList);

                        if (current_Dict.TryGetValue("Cost", out res)) current_Obj.Cost = Convert.ToInt32(res);


                        return current_Obj;
                    }
                }
            }
            return null;
        }
        #endregion
    }
}

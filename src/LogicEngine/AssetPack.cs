/*
 * Converts an Asset to and from a list of string-keyed dictionaries. Pack appends one dictionary
 * per object to a shared list and stamps the object with the pack ID and its number. A second
 * visit with the same pack ID then returns a "ClassName#number" reference instead of adding a new
 * entry, and registered static objects are referenced by their static ID. UnPack reverses this by
 * list index and caches each object it creates in objList.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
    
// ReSharper disable once CheckNamespace
namespace LogicEngine
{
    public partial class Asset
    {

        /// <summary>
        /// Заполнение бинарного объекта данными Данного класса
        /// </summary>
        /// <returns>Итоговый бинарный объект, готовый к преобразованию в поток (byte[])</returns>
        public virtual List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            var packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
        {
              var className = this.GetType().Name;
            // Static objects get a reference to their static ID only; no dictionary entry is added
            // for them.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return className + "#" + Static_ObjectID;
            }

            // A matching Pack_ID means this object was already packed with this packID, so only
            // its reference is returned.
            if (this.Pack_ID == packID)
                return className + "#" + Pack_Num;

            var packItem = new Dictionary<string, object>();
            var packNum = Global.AddItem(packList, packItem);

            // Stamped here so that later calls with the same packID take the reference branch
            // above.
            Pack_ID = packID;
            Pack_Num = packNum;

            packItem["Pack_Num"] = packNum;
            // ID and the two tag IDs are stored as strings; UnPack converts them back with
            // Convert.ToInt64.
            packItem["ID"] = ID.ToString();
            if (Name != null)
                packItem["Name"] = Name_TagID.ToString();
            if (Description != null)
                packItem["Description"] = Description_TagID.ToString();
            return className + "#" + packNum;
        }
        
        /// <summary>
        /// Распаковка объекта из упакованного бинарного объекта List<Dictionary<string, object>>
        /// </summary>
        /// <param name="packList">Упакованный объект</param>
        public static Asset UnPackObject(List<Dictionary<string, object>> packList)
        {
            // A null or empty list, or a null first entry, yields null; otherwise the root is
            // index 0.
            if(packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (Asset)UnPack(packList, 0, objList);
            }
            return null;    
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Статический
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                var packID = (int) id;
                object obj;
                if (objList.TryGetValue(packID, out obj))
                    return obj;

                // An index at or past the end of the list falls through to null.
                if (packID < packList.Count)
                {
                    var packItem = packList[packID];
                    var newObj = new Asset();

                    // Cached before its fields are read, so a repeated index returns this same
                    // instance.
                    objList[packID] = newObj;

                    if (packItem.TryGetValue("Pack_Num", out obj))
                        newObj.Pack_Num = Convert.ToInt32(obj);
                    // Missing keys leave the constructor's values, including the ID from
                    // Uin.NewUIN.
                    if (packItem.TryGetValue("ID", out obj))
                        newObj.ID = Convert.ToInt64(obj);
                    if (packItem.TryGetValue("Name", out obj))
                        newObj.Name_TagID = Convert.ToInt64(obj);
                    if (packItem.TryGetValue("Description", out obj))
                        newObj.Description_TagID = Convert.ToInt64(obj);

                    return newObj;
                }
            }

            return null;
        }
		
    }
}

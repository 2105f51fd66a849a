/*
 * Builds objects from a class name: each method looks up a factory delegate registered under that
 * name and calls it with the given input. Each input kind has its own table, so the name must be
 * registered in the table that matches the call. Unknown names give null instead of an exception.
 */
using System.Collections.Generic;

namespace LogicEngine {
    public static partial class ClassCreator {
        delegate object dCreate();
        delegate object dBinCreate(GBufferReader br);
        delegate object dStrCreate(ReadItem sr);
        delegate object dStrLoadCreate(FileStringLoader fs);
        delegate object dUnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList);
        delegate object dBinListCreate(GBufferReader br, int count);

        /// <summary>
        /// Returns null for an unknown name, which a caller cannot tell apart from a factory that
        /// returned null itself.
        /// </summary>
        public static object Create(string className) {
            if (classes.ContainsKey(className)) {
                return classes[className]();
            } else return null;
        }
        public static object CreateBin(string className, GBufferReader br) {
            if (classesBin.ContainsKey(className)) {
                return classesBin[className](br);
            } else
                return null;
        }
        /// <summary>
        /// The factory gets count unchanged and decides how many items to read from br.
        /// </summary>
        public static object CreateBinList(string className, GBufferReader br, int count) {
            if (classesBinList.ContainsKey(className)) {
                return classesBinList[className](br,count);
            } else
                return null;
        }

        public static object CreateStr(string className, ReadItem sr) {
            if (classesStr.ContainsKey(className)) {
                return classesStr[className](sr);
            } else
                return null;
        }

        /// <summary>
        /// This overload shares its name with the ReadItem overload, so the argument's static type
        /// decides which table is searched.
        /// </summary>
        public static object CreateStr(string className, FileStringLoader fs) {
            if (classesStrLoad.ContainsKey(className)) {
                return classesStrLoad[className](fs);
            } else
                return null;
        }
    }
}

/*
 * Loads what the engine runs on from files in a directory: Dictionary, GameData and CONST as
 * static data, SM as dynamic data, plus a script assembly and mod assemblies. Each data loader
 * deserializes a .dat file only if it exists, but still calls the matching InitValues, so a
 * missing file leaves whatever state InitValues produces. The path overload of LoadStatic also
 * raises OnLoadStatic and runs InitializationLogic.AfterInitValues, while the parameterless one
 * loads Scripts.dll instead. Both end with EventDSP.StartApp. Assemblies are read into memory and
 * loaded from the bytes, and load errors are logged through Error rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace LogicEngine
{
    /// <summary>
    /// Данный класс взаимодействует непосредственно с игрой Клуб токовиков 2.
    /// </summary>
    public static class ProxyDSP
    {
        /// <summary>
        /// Raised only by LoadStatic(path), after every InitValues and before AfterInitValues, so
        /// subscribers see the data before it is grouped and sorted.
        /// </summary>
        public static Action OnLoadStatic;
        public static DAction<IProxyClass> OnCreateObject;

        /// <summary>
        /// Does nothing when OnCreateObject has no subscriber.
        /// </summary>
        public static void CreateObject(IProxyClass pc)
        {
            if (OnCreateObject != null)
                OnCreateObject(pc);
        }

        public static void LoadScripts()
        {
            if (File.Exists(Utils.GetCurrAppDir() + "Scripts.dll"))
            {
                LoadScripts(Utils.GetCurrAppDir() + "Scripts.dll");
            }
        }

        /// <summary>
        /// Picks the first file whose extension is exactly ".mod" (case-sensitive) in the listing
        /// order of Directory.GetFiles. It instantiates the first type named as implementing IMod
        /// that has a public Start method. It returns null when there is no such file or type, the
        /// file is empty, or an error occurs.
        /// </summary>
        public static IMod LoadMod(string modPath)
        {
            try
            {
                var fileName = "";
                foreach (var strFile in Directory.GetFiles(modPath))
                {
                    if (Path.GetExtension(strFile) == ".mod")
                    {
                        fileName = strFile;
                        break;
                    }
                }

                if (fileName != "")
                {
                    var buf = File.ReadAllBytes(fileName);
                    if (buf.Length == 0) return null;

                    var asm = Assembly.Load(buf);

                    try
                    {
                        // If some types fail to load, this only logs the loader error with the
                        // file name. The second GetTypes below then throws again, so the outer
                        // handler logs it and the method returns null.
                        var types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        Error.AddError("Load Mod Types " + fileName + " " + e.Message + Utils.GetLineNum(e));
                    }

                    foreach (var t in asm.GetTypes())
                    {
                        if (t.FullName == null) continue;
                        // GetInterface matches by name, so an interface called IMod in any
                        // namespace passes this check.
                        if (t.GetInterface("IMod") == null) continue;
                        if (t.GetMethod("Start") == null) continue;

                        // CreateInstance needs a public parameterless constructor; a missing one
                        // throws and ends in the outer handler.
                        var obj = (IMod) asm.CreateInstance(t.FullName);

                        if (obj != null) return obj;
                    }
                }
            }
            catch (Exception e)
            {
                Error.AddError("Load Mod " + modPath + " " + e.Message + Utils.GetLineNum(e));
            }

            return null;
        }


        /// <summary>
        /// Runs only the first type that has a public InitScripts method, calling it with no
        /// arguments on a new instance. The search stops after that type whatever the outcome. A
        /// missing file throws inside the try and is logged as an init error.
        /// </summary>
        public static void LoadScripts(string fileName)
        {
            try
            {
                var buf = File.ReadAllBytes(fileName);
                if (buf.Length == 0) return;

                var asm = Assembly.Load(buf);

                foreach (var t in asm.GetTypes())
                {
                    if (t.GetMethod("InitScripts") != null)
                    {
                        var obj = asm.CreateInstance(t.FullName);
                        // A null instance ends the search, so later types with InitScripts are not
                        // tried.
                        if (obj == null) break;
                        var mi = t.GetMethod("InitScripts");
                        if (mi != null)
                        {
                            mi.Invoke(obj, null);
                            break;
                        }
                        else
                        {
                            Error.AddError("Scripts init method not found");
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Error.AddError("Init Scripts error " + e.Message);
            }
        }


        /// <summary>
        /// Unlike LoadStatic(path), this neither raises OnLoadStatic nor runs AfterInitValues.
        /// </summary>
        public static void LoadStatic()
        {
            if (File.Exists(Utils.GetCurrAppDir() + "Dictionary.dat"))
            {
                Dictionary.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "Dictionary.dat"));
            }

            if (File.Exists(Utils.GetCurrAppDir() + "GameData.dat"))
            {
                GameData.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "GameData.dat"));
            }

            if (File.Exists(Utils.GetCurrAppDir() + "CONST.dat"))
            {
                CONST.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "CONST.dat"));
            }

            Dictionary.InitValues();
            GameData.InitValues();
            CONST.InitValues();

            LoadScripts(Utils.GetCurrAppDir() + "Scripts.dll");

            EventDSP.StartApp();
        }

        /// <summary>
        /// Загружает Статические данные
        /// </summary>
        /// <param name="path">Путь до директории с данными</param>
        public static void LoadStatic(string path)
        {
            // The path is prepended as given, so it needs a trailing separator: "data/" gives
            // "data/GameData.dat", but "data" gives "dataGameData.dat".
            if (File.Exists(path + "Dictionary.dat"))
            {
                Dictionary.Deserialize(File.ReadAllText(path + "Dictionary.dat"));
            }

            if (File.Exists(path + "GameData.dat"))
            {
                GameData.Deserialize(File.ReadAllText(path + "GameData.dat"));
            }

            if (File.Exists(path + "CONST.dat"))
            {
                CONST.Deserialize(File.ReadAllText(path + "CONST.dat"));
            }

            // Every InitValues runs even when no file was found, in the order Dictionary,
            // GameData, CONST.
            Dictionary.InitValues();
            GameData.InitValues();
            CONST.InitValues();

            if (OnLoadStatic != null)
                OnLoadStatic();

            InitializationLogic.AfterInitValues();
            EventDSP.StartApp();
        }

        /// <summary>
        /// Загружает Динамические данные
        /// </summary>
        public static void LoadDynamic()
        {
            if (File.Exists(Utils.GetCurrAppDir() + "SM.dat"))
            {
                SM.Deserialize(File.ReadAllText(Utils.GetCurrAppDir() + "SM.dat"));
            }

            // Runs whether or not SM.dat was present.
            SM.InitValues();
        }

        /// <summary>
        /// Загружает Динамические данные
        /// </summary>
        /// <param name="path">Путь до директории с данными</param>
        public static void LoadDynamic(string path)
        {
            // The path needs a trailing separator, as in LoadStatic(path).
            if (File.Exists(path + "SM.dat"))
            {
                SM.Deserialize(File.ReadAllText(path + "SM.dat"));
            }

            SM.InitValues();
        }
    }
}

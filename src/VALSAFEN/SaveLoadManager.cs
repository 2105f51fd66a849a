/*
 * Saves the running game as JSON files in a Saves folder under the persistent data path and loads
 * them back. A save checks CanSave, then serializes and writes on a thread-pool task, raising
 * start and complete events while SavingStatusReactive is true; isLoading and that flag keep saves
 * and loads from overlapping. A load first deserializes the file to check it, unloads the current
 * game and switches to the loading scene. After a one-second delay it loads the game scenes, whose
 * callback rebuilds the Game from the save's packed data. Autosaves are queued whenever a campaign
 * state is set and rotate through five numbered slots.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utf8Json;
using System.Threading.Tasks;
using Debug = UnityEngine.Debug;

namespace VALSAFEN
{
    public class SaveLoadManager
    {
        /// <summary>
        /// Ends with a slash, so file paths are built by plain concatenation, e.g. savePath +
        /// "QuickSave" + ".dat".
        /// </summary>
        public string savePath = Application.persistentDataPath + "/Saves/";
        private const string autoSaveName = "AutoSave";
        /// <summary>
        /// True while a save is in progress; SaveAsync refuses to start a second save and
        /// LoadAsyncData waits while it is set.
        /// </summary>
        public ReactiveProperty<bool> SavingStatusReactive = new ReactiveProperty<bool>(false);
        /// <summary>
        /// Number of autosave slots; GetNewAutoSaveName uses the names AutoSave_01 through
        /// AutoSave_05.
        /// </summary>
        private readonly int _autoSaveCount = 5;

        public const string SaveFileExtension = ".dat";
        /// <summary>
        /// Set for the duration of LoadAsyncData; while true, SaveAsync returns without saving and
        /// a second load returns early.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// Read from the user config at construction; SetAutosaveInterval changes and persists it.
        /// </summary>
        public int AutoSaveInterval { get; private set; }

        public bool GetSavingStatus
        {
            get
            {
                return SavingStatusReactive.Value;
            }
        }

        public SaveLoadManager()
        {
            Init();          
        }

        private void Init()
        {
            // Reads the global managers, so GM's user config and event manager must exist before
            // this object is constructed.
            AutoSaveInterval = GM.UserConfigManager.Config.Data.AutoSaveInterval;

            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnGameDataUnloaded += OnGameDataUnloaded;
            GM.EventManager.OnStateSet += OnStateSet;
            GameLogic.OnCommandExecute += OnCommandExecute;
        }

        private void OnStateSet(State state)
        {
            if (state is Cards.CampaignState)
            {
                // Queued behind the commands already waiting (a finished chapter's rooms), so the
                // autosave runs after the state has unloaded the map and the rooms are built.
                SM.GameLogic.Commands.Enqueue(new Cards.SimpleActionCommand(AutoSave));
            }
        }

        private void OnCommandExecute(ICommand command)
        {
            return;
        }

        /// <summary>
        /// Goes through Save, so the autosave is skipped whenever CanSave refuses, e.g. during an
        /// encounter.
        /// </summary>
        private void AutoSave()
        {
            if (GM.IsGameActive())
            {
                var saveName = GetNewAutoSaveName();

                Save(saveName);
            }
        }

        /// <summary>
        /// With fewer than five autosaves it returns the first slot whose suffix is not taken, e.g.
        /// existing AutoSave_01 and AutoSave_02 give AutoSave_03. With five or more it reuses the
        /// name of the one with the oldest write date, so that file is overwritten.
        /// </summary>
        private string GetNewAutoSaveName()
        {
            var saveIndex = 1;
            // Matches by substring, so any save whose name contains AutoSave_ counts toward the
            // five.
            var saves = GetAllSaveDatas().FindAll(data => data.Name.Contains("AutoSave_"));

            if (saves.Count < _autoSaveCount)
            {
                for (int i = 0; i < _autoSaveCount; i++)
                {
                    saveIndex = i + 1;

                    if (saves.Find(data => data.Name.Contains("_0" + saveIndex)) == null)
                    {                      
                        return "AutoSave_0" + saveIndex;
                    }                    
                }
            }
            else if (saves.IsNullOrEmpty() == false)
            {
                var oldestSave = saves.OrderBy(data => data.Date).First();
                return oldestSave.Name;
            }

            // Reached only when the loop finds every slot taken; saveIndex is then 5, so
            // AutoSave_05 is returned.
            return "AutoSave_0" + saveIndex;
        }

        private void OnGameDataUnloaded()
        {

        }

        private void OnGameDataLoaded()
        {

        }

        public void QuickSave()
        {
            Save("QuickSave");
        }

        /// <summary>
        /// Static gate used by Save: false when no game is active, during an encounter, on the
        /// tutorial map, or while any of the exploration, interest point or story forms is open.
        /// </summary>
        public static bool CanSave()
        {
            //no game loaded
            if (GM.IsGameActive() == false)
            {
                return false;
            }

            bool encounter = LogicEngine.SM.GameLogic.IsEncounter();
            bool tutorial = LogicEngine.SM.Game?.Map?.ID == TutorialManager.TutorialMapID;
            bool exploreForm = GM.UIManager.GetForm<UIExplorationActivationForm>() != null;
            bool interestPoint = GM.UIManager.GetForm<UIInterestPointActivationForm>() != null;
            bool moralStoryForm = GM.UIManager.GetForm<UIMoralStoryActivationForm>() != null;
            bool storyForm = GM.UIManager.GetForm<UIStoryForm>() != null;
            bool moralForm = GM.UIManager.GetForm<UIMoralStoryForm>() != null;
            bool moralResultForm = GM.UIManager.GetForm<UIMoralStoryResultForm>() != null;
            bool explorationForm = exploreForm || interestPoint || moralStoryForm || storyForm || moralForm || moralResultForm;

            if (encounter)
            {
                return false;
            }
            if (tutorial)
            {
                return false;
            }
            if (explorationForm)
            {
                return false;
            }

            return true;
        }

        public void QuickLoad()
        {
            LoadByFileName("QuickSave");
        }

        /// <summary>
        /// Does nothing when CanSave is false; ForceSave below skips that check but still goes
        /// through SaveAsync's own guards.
        /// </summary>
        public void Save(string Name)
        {
            if (CanSave())
            {
                SaveAsync(savePath, Name);
            }
        }

        public void ForceSave(string Name)
        {
            SaveAsync(savePath, Name);
        }

        /// <summary>
        /// async void, so callers cannot await it; completion is visible only through
        /// OnGameSaveComplete and SavingStatusReactive going back to false.
        /// </summary>
        async void SaveAsync(string path, string filename)
        {
            // Drops the request rather than queuing it when a load or another save is running.
            if (isLoading || GetSavingStatus)
            {
                return;
            }

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            string fullPath = path + filename + SaveFileExtension;
            SavingStatusReactive.Value = true;

            GM.EventManager.OnGameSaveStart?.Invoke();

            Debug.Log("Started saving...");

            // The serialize-and-write work runs on a thread-pool thread; SavingStatusReactive
            // stays true until it finishes, so a second save started meanwhile returns early and
            // a load waits for it.
            await Task.Run(() => SaveTask(path, filename, fullPath));            

            SavingStatusReactive.Value = false;
            stopwatch.Stop();

            Debug.Log("Finished saving - " + stopwatch.Elapsed);

            GM.EventManager.OnGameSaveComplete?.Invoke();
        }
        /// <summary>
        /// Writes the JSON to a temporary file named with a fresh Uin id, then deletes the old file
        /// and moves the temporary one into place, so an exception while building or writing the
        /// JSON leaves the existing file at fullPath untouched. Failures are logged and reported
        /// through OnSaveFailed, and the task completes normally either way.
        /// </summary>
        private async Task SaveTask(string path, string filename, string fullPath)
        {
            try
            {
                var id = LogicEngine.Uin.NewUIN;
                string temppath = path + filename + id + SaveFileExtension;

                // Checks savePath rather than the path argument; every caller here passes
                // savePath, so the two match.
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }

                var stream = File.Create(temppath);
                stream.Dispose();

                try
                {
                    // Built from the live SM.Game on the worker thread, while the main thread
                    // keeps running its update loop.
                    SaveObject saveObject = new SaveObject(LogicEngine.SM.Game);
                    File.WriteAllText(temppath, saveObject.ToJSON());

                    if (File.Exists(fullPath))
                    {
                        File.Delete(fullPath);                        
                    }

                    File.Move(temppath, fullPath);
                }
                catch (Exception e)
                {
                    if (File.Exists(temppath))
                    {
                        File.Delete(temppath);
                    }

                    Debug.LogWarning($"Save failed:\n{e}");

                    OnSaveFailed();
                }
            }
            catch (Exception e)
            {
                Debug.Log("Save failed - " + e);

                OnSaveFailed();
            }
        }

        /// <summary>
        /// Returns null both when no game is loaded and when building the SaveObject throws.
        /// </summary>
        public static SaveObject GetSaveObject()
        {
            if (LogicEngine.SM.Game == null)
            {
                return null;
            }
            try
            {
                return new SaveObject(LogicEngine.SM.Game);
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Waits for an update tick before creating the message form, so UI is built from the
        /// update loop even when called from a load callback.
        /// </summary>
        async void OnLoadFailed()
        {
            await new WaitForUpdate();

            var form = GM.UIManager.CreateForm<UIInfoMessageForm>();

            if (form != null)
            {
                form.Show(new ModalDialogData() { DescriptionTagID = 4552420331114280443L, OnOK = form.Hide });
            }
        }

        /// <summary>
        /// Called from SaveTask on the thread-pool thread; awaiting WaitForUpdate first moves the
        /// form creation to an update tick.
        /// </summary>
        async void OnSaveFailed()
        {
            await new WaitForUpdate();

            var form = GM.UIManager.CreateForm<UIInfoMessageForm>();

            if (form != null)
            {
                form.Show(new ModalDialogData() { DescriptionTagID = 0L, OnOK = form.Hide });
            }
        }

        async void OnSaveProgress(int value, int maxValue)
        {
            await new WaitForUpdate();

            GM.EventManager.OnSaveProgress?.Invoke(value, maxValue);
        }

        /// <summary>
        /// Deserializes here only to validate; the same string is deserialized again in
        /// LoadAsyncData after the scenes load. On failure the current game stays loaded and only
        /// the error form appears.
        /// </summary>
        public void LoadByData(string data)
        {
            try
            {
                SaveObject saveObject = Utf8Json.JsonSerializer.Deserialize<SaveObject>(data);

                if (!IsSaveCompatible(saveObject))
                {
                    OnLoadFailed();
                    return;
                }
            }
            catch (Exception exception)
            {
                OnLoadFailed();
                return;
            }

            // From here the current game is unloaded and the loading scene shown; the game scenes
            // load after a one-second DOTween delay and call LoadAsyncData when ready.
            GM.GameManager.UnloadGame();
            GM.UIManager.SetLoading(true);

            SceneManager.LoadScene("LoadingScene");

            DOVirtual.DelayedCall(1f, () =>
            {
                GM.GameManager.LoadGameScenes(() => LoadAsyncData(data));
            });

        }

        /// <summary>
        /// A missing file returns without any message. It follows the same validate, unload,
        /// loading scene and delayed scene load sequence as LoadByData, with LoadAsyncPath reading
        /// the file again once the scenes are in.
        /// </summary>
        public void LoadByFileName(string Name)
        {
            var path = savePath + Name + SaveFileExtension;

            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                SaveObject saveObject = Utf8Json.JsonSerializer.Deserialize<SaveObject>(File.ReadAllText(path));

                if (!IsSaveCompatible(saveObject))
                {
                    OnLoadFailed();
                    return;
                }
            }
            catch (Exception exception)
            {
                OnLoadFailed();
                return;
            }            

            GM.GameManager.UnloadGame();
            GM.UIManager.SetLoading(true);

            SceneManager.LoadScene("LoadingScene");

            DOVirtual.DelayedCall(1f, () =>
            {
                GM.GameManager.LoadGameScenes(() => LoadAsyncPath(path));
            });
        }

        private static bool IsSaveCompatible(SaveObject saveObject)
        {
            return true;
        }

        async void LoadAsyncData(string data)
        {
            // Polls once per update until an in-flight save finishes, so the worker thread is no
            // longer reading SM.Game when it is replaced below.
            while (GetSavingStatus)
            {
                await new WaitForUpdate();
            }

            if (isLoading)
            {
                return;
            }

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            Debug.Log("Started loading...");

            isLoading = true;

            // GameManager is reinitialised before the packed data is unpacked.
            GM.GameManager.Init();

            try
            {
                SaveObject saveObject = JsonSerializer.Deserialize<SaveObject>(data);
                // The save holds the game as a second JSON document: GameByteArray is parsed into
                // a list of dictionaries, which Game.UnPackObject turns back into the Game;
                // GameLogic.Init then runs against that new game.
                var saveObjectByteData = saveObject.GameByteArray;
                var unpackData = JsonSerializer.Deserialize<List<Dictionary<string, object>>>(saveObjectByteData);

                LogicEngine.SM.Game = Game.UnPackObject(unpackData);
                
                LogicEngine.SM.GameLogic.Init();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                OnLoadFailed();
            }

            // Runs whether or not unpacking failed, releasing the old game's objects and unused
            // assets before GameLoaded is called.
            GC.Collect();
            Resources.UnloadUnusedAssets();

            isLoading = false;

            stopwatch.Stop();

            Debug.Log("Finished loading - " + stopwatch.Elapsed);

            GM.LoadingManager.ClearData();
            GM.GameManager.GameLoaded();            
        }

        /// <summary>
        /// Catches file read errors; errors during unpacking are handled by LoadAsyncData's own
        /// catch.
        /// </summary>
        async void LoadAsyncPath(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                LoadAsyncData(File.ReadAllText(path));
            }
            catch(Exception e)
            {
                Debug.Log(e);
                OnLoadFailed();
            }
        }

        /// <summary>
        /// Reads a gzip-compressed file and returns the decompressed bytes, or null when the file
        /// is missing.
        /// </summary>
        private byte[] LoadFromFile(string path)
        {
            if (File.Exists(path))
            {
                byte[] z_data = File.ReadAllBytes(path);
                return UnzipByte(z_data);
            }

            return null;
        }

        private void SaveToFile(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }

        /// <summary>
        /// Copies in chunks of up to 4096 bytes until Read returns 0, which marks the end of src;
        /// e.g. a 10000-byte memory stream is written as 4096, 4096 and 1808 bytes.
        /// </summary>
        public void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        public byte[] Zip(string str)
        {
            var bytes = Encoding.UTF8.GetBytes(str);
            return ZipByte(bytes);
        }

        private byte[] ZipByte(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray, since disposing writes the final
                // compressed block and footer into mso.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    CopyTo(msi, gs);
                }

                return mso.ToArray();
            }
        }

        public byte[] UnzipByte(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }

                return mso.ToArray();
            }
        }

        /// <summary>
        /// Same as UnzipByte, then decodes the bytes as UTF-8; the inverse of Zip.
        /// </summary>
        public string UnzipString(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }

                return Encoding.UTF8.GetString(mso.ToArray());
            }
        }

        /// <summary>
        /// Lists .dat files under savePath and its subfolders, each with its last write time,
        /// sorted newest first. It creates the folder when absent, so an empty list comes back
        /// instead of an exception.
        /// </summary>
        public List<SaveData> GetAllSaveDatas()
        {
            List<SaveData> files = new List<SaveData>();

            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            DirectoryInfo dif = new DirectoryInfo(savePath);
            DirectoryInfo[] directories = dif.GetDirectories();

            string path;

            foreach (var file in Directory.GetFiles(savePath, "*" + SaveFileExtension, SearchOption.AllDirectories))
            {
                path = file.Replace("\\", "/");
                var saveData = new SaveData(Path.GetFileNameWithoutExtension(path), path);
                saveData.Date = File.GetLastWriteTime(file);
                files.Add(saveData);
            }
            foreach (var directory in directories)
            {
                foreach (var file in Directory.GetFiles(directory.FullName, "*" + SaveFileExtension, SearchOption.AllDirectories))
                {
                    path = file.Replace("\\", "/");
                    var saveData = new SaveData(Path.GetFileNameWithoutExtension(path), path);
                    saveData.Date = File.GetLastWriteTime(file);
                    files.Add(saveData);
                }
            }

            files = files.OrderByDescending(data => data.Date).ToList();

            return files;
        }

        /// <summary>
        /// Loads by Name only, so the file is looked up as savePath + Name + .dat regardless of
        /// saveData.Path.
        /// </summary>
        public void Load(SaveData saveData)
        {
            LoadByFileName(saveData.Name);
        }

        /// <summary>
        /// Deletes by full path; a missing file is ignored.
        /// </summary>
        public void DeleteSave(SaveData saveData)
        {
            if (File.Exists(saveData.Path))
            {
                File.Delete(saveData.Path);
            }
        }

        /// <summary>
        /// Persists to the user config only when the value changes, so repeating the current
        /// setting writes nothing.
        /// </summary>
        public void SetAutosaveInterval(int interval)
        {
            if (AutoSaveInterval == interval)
            {
                return;
            }

            AutoSaveInterval = interval;
            GM.UserConfigManager.Config.Data.AutoSaveInterval = AutoSaveInterval;
            GM.UserConfigManager.SaveConfig();
        }

        /// <summary>
        /// Converts to backslashes for Windows Explorer; the /root, switch opens Explorer with the
        /// save folder as its root.
        /// </summary>
        public void OpenSaveFolder()
        {
            var normalPath = savePath;
            var normalPath2 = normalPath.Replace("/", "\\");

            System.Diagnostics.Process.Start("explorer.exe", "/root," + normalPath2);
        }

        /// <summary>
        /// Takes the newest save and returns it only if its file deserializes as a SaveObject. It
        /// returns null when there are no saves or the newest one cannot be read, without falling
        /// back to older ones.
        /// </summary>
        public SaveData GetLatestSave()
        {
            SaveData saveData = null;
            var allSaveDatas = GetAllSaveDatas();

            if (allSaveDatas.IsNullOrEmpty() == false)
            {
                saveData = allSaveDatas.OrderByDescending(data => data.Date).ToList()[0];
            }

            if (saveData != null)
            {
                try
                {
                    SaveObject saveObject = Utf8Json.JsonSerializer.Deserialize<SaveObject>(File.ReadAllText(saveData.Path));

                    if (!IsSaveCompatible(saveObject))
                    {
                        return null;
                    }
                }
                catch (Exception exception)
                {
                    return null;
                }
            }

            return saveData;
        }

        public void LoadLastSave()
        {
            var latestSave = GetLatestSave();
            if (latestSave == null)
            {
                return;
            }

            Load(latestSave);
        }

        /// <summary>
        /// Same scan as GetAllSaveDatas, but for .edat files under FileManager.EditorSavePath, and
        /// the list is returned in scan order, unsorted.
        /// </summary>
        public List<SaveData> GetAllEditorSaveDatas()
        {
            List<SaveData> files = new List<SaveData>();

            if (!Directory.Exists(FileManager.EditorSavePath))
            {
                Directory.CreateDirectory(FileManager.EditorSavePath);
            }

            DirectoryInfo dif = new DirectoryInfo(FileManager.EditorSavePath);
            DirectoryInfo[] directories = dif.GetDirectories();

            string path;

            foreach (var file in Directory.GetFiles(FileManager.EditorSavePath, "*.edat", SearchOption.AllDirectories))
            {
                path = file.Replace("\\", "/");
                var saveData = new SaveData(Path.GetFileNameWithoutExtension(path), path);
                saveData.Date = File.GetLastWriteTime(file);
                files.Add(saveData);
            }
            foreach (var directory in directories)
            {
                foreach (var file in Directory.GetFiles(directory.FullName, "*.edat", SearchOption.AllDirectories))
                {
                    path = file.Replace("\\", "/");
                    var saveData = new SaveData(Path.GetFileNameWithoutExtension(path), path);
                    saveData.Date = File.GetLastWriteTime(file);
                    files.Add(saveData);
                }
            }

            return files;
        }

        public void DeleteEditorSave(string data)
        {
            var path = "";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}

/*
 * Gives access to portrait data: the PortraitsDataDB asset from Resources, and a text data set
 * loaded asynchronously through Addressables. GetPortraitData finds a text asset by ID in that set
 * and hands it to FileManager.Load. It can only work once the async load has completed and set
 * PortraitsDataSet.
 */
using System.Diagnostics;
using VALSAFEN.Portraits;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Debug = UnityEngine.Debug;

namespace VALSAFEN
{
    public class PortraitDataManager
    {
        #region Public

        public DataDB DataDB; 
        PortraitsDataDB _portraitsDataDB;

        public PortraitsDataDB PortraitsDataDB
        {
            get
            {
                // Loads from Resources on first read whenever the field is null, including after
                // it has been set to null.
                if (_portraitsDataDB == null)
                {
                    _portraitsDataDB = Resources.Load<PortraitsDataDB>("Data/PortraitsDataDB"); 
                }

                return _portraitsDataDB;
            }
            set
            {
                _portraitsDataDB = value;
            }
        }

        private TextDataSet PortraitsDataSet { get; set; }

        #endregion

        #region Engine methods

        public PortraitDataManager()
        {
            Init();
        }

        #endregion

        #region Public methods

        public void Init()
        {
            var sw = new Stopwatch();
            sw.Start();

            
            PortraitsDataDB = Resources.Load<PortraitsDataDB>("Data/PortraitsDataDB");
            
            // Asynchronous: Init returns before this handler runs, and PortraitsDataSet stays null
            // until Completed fires.
            Addressables.LoadAssetAsync<TextDataSet>("Assets/Addressibles/Portraits_DataSet.asset").Completed += 
                handle => { PortraitsDataSet = handle.Result; };
            
            sw.Stop();
            // The time covers only the Resources load and the start of the Addressables request,
            // not its completion.
            Debug.Log($"DataManager loaded - {sw.ElapsedMilliseconds / 1000f}s");
        }

        public PortraitData GetPortraitData(long id)
        {
            // Depends on PortraitsDataSet already being assigned by the Addressables load started
            // in Init.
            return FileManager.Load<PortraitData>(PortraitsDataSet.GetData(id, true).TextAsset);
        }

        #endregion

    }
}

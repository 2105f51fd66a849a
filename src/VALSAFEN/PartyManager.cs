/*
 * Keeps one PartyData for each party on the loaded map. When map data loads, it builds entries for
 * the player parties and then the AI parties. When the map unloads, it destroys them all. Other
 * code adds or removes single entries through CreatePartyObject and RemovePartyObject, and
 * GetPartyData looks an entry up by its party reference.
 */
using System.Collections.Generic;
using UnityEngine;
using LogicEngine;
using PathologicalGames;

namespace VALSAFEN
{
    public class PartyManager
    {
        #region Public

        public List<PartyData> PartyDataList = new List<PartyData>();

        #endregion

        public PartyManager()
        {
            Init();
        }

        #region Private
        private void Clear()
        {
            foreach (var data in PartyDataList)
            {
                // Null entries are skipped here and then dropped by the Clear below.
                data?.Destroy();
            }

            PartyDataList.Clear();
        }

        private void Init()
        {
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
        }

        private void OnMapDataUnloaded()
        {
            Clear();
        }
        
        private void OnMapDataLoaded(HexMap hexMap)
        {
            // Without a game there is no map to read parties from, so the old list is left
            // untouched.
            if (SM.Game == null)
            {
                return;
            }

            // Clearing first means a reload does not keep entries from the previous map.
            Clear();
            CreatePartyMarkers();
        }

        private void CreatePartyMarkers()
        {
            foreach (LogicEngine.Party party in SM.Game.Map.PlayerParties)
            {
                CreatePartyObject(party);
            }

            foreach (LogicEngine.Party party in SM.Game.Map.AIParties)
            {
                CreatePartyObject(party);
            }
        }

        /// <summary>
        /// There is no duplicate check: adding the same party twice makes two entries, and Find in
        /// GetPartyData and RemovePartyObject only reaches the first.
        /// </summary>
        public void CreatePartyObject(LogicEngine.Party party)
        {
            PartyDataList.Add(new PartyData(party));
        }
        
        public void RemovePartyObject(LogicEngine.Party party)
        {
            var data = PartyDataList.Find(item => item.Party == party);
            if (data != null)
            {
                data.Destroy();
                PartyDataList.Remove(data);
            }
        }

        public PartyData GetPartyData(LogicEngine.Party party) => PartyDataList.Find(data => data.Party == party);
        #endregion
    }
}

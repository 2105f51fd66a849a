/*
 * Shows a save slot's name and date, then reads and parses the save file at the slot's path to
 * show its campaign map and day count.
 */
using System;
using UnityEngine;
using Utf8Json;

namespace VALSAFEN.UI
{
    public class UISaveView : UIBaseDataView<SaveData>
    {
        public UITextView Name;
        public UITextView Date;
        public UITextView MapSeedView;
        public UICampaignMapView CampaignMapView;
        public UITextView DaysText;

        public override void InitData()
        {
            base.InitData();
            
            Name?.SetValue(Data.Name);
            Date?.SetValue(Data.Date.ToString());
            GameInfo gameInfo = null;

            // Any read or parse failure is swallowed, leaving the map and day fields as they were.
            try
            {
                SaveObject saveFile = JsonSerializer.Deserialize<SaveObject>(System.IO.File.ReadAllText(this.Data.Path));
                gameInfo = saveFile.GameInfo;
            }
            catch (Exception)
            {
            }
            if (gameInfo == null)
                return;
            
            // The map is matched by the saved chapter ID; when nothing matches, Find returns null
            // and that null is passed to the map view.
            var campaignMap = LogicEngine.GameData.CampaignMaps.Find( map => map.ID == gameInfo.ChapterID );
            
            CampaignMapView?.SetData(campaignMap);
            DaysText?.SetValue(gameInfo.Rounds);
        }
    }
}

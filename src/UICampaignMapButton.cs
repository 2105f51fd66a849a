/*
 * Button for one campaign map, found by MapName among GameData.CampaignMaps in Start, and visible
 * only when that map is available or completed. Clicking a completed map does nothing. Otherwise a
 * playable map opens UIChapterForm and any other map opens UIUpcomingChapterForm.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;

public class UICampaignMapButton : MonoBehaviour
{
   public string MapName;
   
   [AutoReference]
   public UICampaignMapView CampaignMapView;
   [AutoReference]
   public UIViewButton Button;
   
   public bool IsPartOfGroup;

   List<string> GetMaps => GameData.CampaignMaps.Select(map => map.EditorObjectName).ToList();
   CampaignMap _map;
   void Start()
   {
      _map = GetMap(MapName);
      CampaignMapView?.SetData(_map);

      // When IsPartOfGroup is set, no listener is attached here; otherwise any existing listeners
      // are replaced by OnClick.
      if (!IsPartOfGroup)
      {
         Button?.Button.onClick.RemoveAllListeners();
         Button?.Button.onClick.AddListener(OnClick);
      }

      gameObject.SetVisible(SM.Game.Campaign.GetAvailableMaps.Contains(_map) || SM.Game.Campaign.CompletedMaps.Contains(_map));
   }

   void OnClick()
   {
      if (SM.Game.Campaign.IsComplete(_map))
      {
         return;
      }

      if (_map.IsPlayable)
      {
         VALSAFEN.GM.UIManager.CreateForm<UIChapterForm>()?.Show(_map);
      }
      else
      {   
         VALSAFEN.GM.UIManager.CreateForm<UIUpcomingChapterForm>()?.Show(_map);
      }
   }

   CampaignMap GetMap(string mapName)
   {
      return GameData.CampaignMaps.Find(map => map.EditorObjectName == mapName);
   }
}

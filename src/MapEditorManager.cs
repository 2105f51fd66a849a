/*
 * Holds the map editor's working state: the live HexMap, its MapEditorData of per-coord editor
 * info, and the scene markers drawn for tagged or dwelling coords. Undoable edits are wrapped in
 * MapAction objects and pass through DoAction. DoAction runs each one, adds it to an active
 * recording, appends it to ActionHistory and rewrites the history file. Coord additions and
 * removals, party removal and music changes edit the map or editor data directly instead. Loading
 * goes through SetMap, which fires the unload and load events around the swap and then rebuilds
 * the markers. PlayMap hands the edited data to a new game session.
 */
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using System.Linq;
using System.IO;
using VALSAFEN;
using VALSAFEN.Map;
using ValsaFen.Map.Editor;
using Sirenix.Utilities;
using UnityEngine.AddressableAssets;
using UnityEngine.Serialization;
using CoordData = LogicEngine.CoordData;
using Debug = UnityEngine.Debug;
using Path = System.IO.Path;

public class MapEditorManager
{
    /// <summary>
    /// IsActive is true only while this form reference is set.
    /// </summary>
    public UIMapEditorForm MapEditorForm;
    public Transform MapRootTransform => GM.MapManager.MapRootTransform;
    /// <summary>
    /// Entries leave this list only through UndoAction; the whole list is serialized to the history
    /// file after every DoAction.
    /// </summary>
    public List<MapAction> ActionHistory = new List<MapAction>();
    public HexMap Map;
    public MapEditorData MapEditorData;
    public GameObject EditorMarkersGroup;
    /// <summary>
    /// One marker GameObject per CoordEditorData; the key checks in CreateEditorObject and
    /// AddTagObject keep it at one even when both tags and a dwelling apply.
    /// </summary>
    private Dictionary<CoordEditorData, GameObject> editorObjects = new Dictionary<CoordEditorData, GameObject>();
    /// <summary>
    /// Stays null until StartRecording, ClearRecording or LoadRecording creates or assigns it;
    /// RevertRecording and PlayRecording do nothing while it is null.
    /// </summary>
    public MapActionsSequence MapActionsSequence;
    /// <summary>
    /// Assigned only when the addressable load started in Init completes, so GetEditorMap cannot
    /// succeed before then.
    /// </summary>
    private TextDataSet EditorMapsDataSet;
    
    public MapEditorManager()
    {
        Init();
    }

    public void Init()
    {
        // The load is asynchronous: the constructor returns before the Completed handler assigns
        // EditorMapsDataSet.
        var loadAssetAsync = Addressables.LoadAssetAsync<TextDataSet>("Assets/Addressibles/EditorMaps_DataSet.asset");
        loadAssetAsync.Completed += handle =>  EditorMapsDataSet = handle.Result;
    }

    public bool IsActive => MapEditorForm != null;
    
    public MapEditorData GetEditorMap(CampaignMap campaignMap)
    {
        // Looks the campaign map up by its ID in the data set and parses the matching text asset
        // into editor data.
        var dataAsset = EditorMapsDataSet.GetData(campaignMap.ID, true);
        return FileManager.Load<MapEditorData>(dataAsset.TextAsset);
    }

    public void RevealArea(HexCoord pos, int radius)
    {
        Map.RevealArea(pos, radius, true, false);
    }
    

    public void CreateMap(CampaignMap mapSettings)
    {
        // Every new map is built around the coord at (100, 100).
        var centerCoord = HexUtils.GetCoordFromXY(100, 100);
        Map = new HexMap(mapSettings, centerCoord);

        // Each coord starts as Elderwood and is revealed with radius 1, so the whole fresh map is
        // visible in the editor.
        foreach (var coord in Map.Coords)
        {
            Map.SetBiome(coord, GameData.Biomes_Obj.Elderwood);
            Map.RevealArea(coord, 1, true, false);
        }
        
        MapEditorData = new MapEditorData(Map);
        SetMap(Map);
    }

    private void SetMap(HexMap map)
    {
        // The unload event fires while Map and MapLogic.Map still point to the previous map; the
        // load event fires only after both point to the new one.
        GM.EventManager.OnMapDataUnloaded?.Invoke();

        Map = map;
        MapLogic.Map = map;
        
        GM.EventManager.OnMapDataLoaded?.Invoke(map);
        
        MapCameraManager.MapCameraNavigation.FocusOn(Map.CenterCoord);
    }

    public void LoadMap(MapEditorData data)
    {
        SetMap(data);
    }

    private void SetMap(MapEditorData mapEditorData)
    {
        MapEditorData = mapEditorData;
        // Markers are rebuilt after the map swap, so they come from the new MapEditorData and not
        // from the previous one.
        SetMap(MapEditorData.GetMap());
        ClearTagObjects();
        CreateTagObjects();
    }

    private void ClearTagObjects()
    {
        editorObjects.Values.ForEach(o => Object.Destroy(o));
        editorObjects.Clear();
    }

    private void CreateTagObjects()
    {
        MapEditorData.Coords.ForEach(CreateEditorObject);
    }

    public void SaveMap(string path)
    {
        // For example, a path ending in forest.map gives the saved name forest.
        var fileName = Path.GetFileNameWithoutExtension(path);
        // data is the same object as MapEditorData, so the Update below also fills in what gets
        // saved.
        var data = MapEditorData;
        MapEditorData.Update(Map);
        data.Name = fileName;
        FileManager.Save(data, path);
    }

    public void SetMapVisibility(eVisibility visibility = eVisibility.Hidden)
    {
        Map.SetCoordsVisibility(Map.Coords, visibility);
    }

    public void AddLocation(clLocationType locationType, HexCoord coord)
    {
        var coordData = Map.GetCoordData(coord);
        if (coordData == null)
        {
            return;
        }

        // This is also true when both are null, so clearing a coord that has no location records
        // nothing.
        if (coordData.Location?.Type == locationType)
        {
            return;
        }
        
        var action = new SetLocationAction(coord, locationType);
        DoAction(action);

        // Editor data is refreshed from the coord after the action runs, so the marker check below
        // sees the new location.
        var editorData = MapEditorData.GetCoordEditorData(coord);
        editorData.Update(coordData);
        CreateEditorObject(editorData);
    }

    public void SetBiome(clBiomeType biomeType, HexCoord coord)
    {
        var coordData = Map.GetCoordData(coord);
        // Painting a biome outside the map first grows the map by that coord, through AddCoord,
        // which bypasses the history.
        if (coordData == null)
        {
            AddCoord(coord);
        }

        // The data is read again because AddCoord may have just created it.
        if (Map.GetCoordData(coord).BiomeType == biomeType)
        {
            return;
        }

        var action = new SetBiomeAction(coord, biomeType);
        DoAction(action);
    }

    public void StartRecording()
    {
        // An existing sequence is reused rather than replaced.
        if (MapActionsSequence == null)
        {
            MapActionsSequence = new MapActionsSequence();
        }

        MapActionsSequence.IsRecording = true;
    }

    public void StopRecording()
    {
        var path = FileManager.EditorSavePath;
        // Stopping ends the recording and writes the sequence to disk.
        MapActionsSequence?.StopRecording();
        FileManager.Save(MapActionsSequence, path, "actions", ".act");
    }

    public void ClearRecording()
    {
        if (MapActionsSequence == null)
        {
            MapActionsSequence = new MapActionsSequence();
        }
        
        MapActionsSequence.Clear();
    }

    public void RevertRecording()
    {
        MapActionsSequence?.Revert();
    }
    
    public void PlayRecording()
    {
        MapActionsSequence?.Play();
    }

    public void SaveRecording()
    {
        FileManager.SaveDialogue(MapActionsSequence,FileManager.EditorSavePath, "mact");
    }

    public void LoadRecording()
    {
        // A null result leaves the current sequence in place.
        var data = FileManager.LoadDialogue<MapActionsSequence>(FileManager.EditorSavePath, "mact");
        if (data == null)
        {
            return;
        }
        MapActionsSequence = data;
    }

    private void DoAction(MapAction action)
    {
        // The action runs first, so an action that throws is neither recorded nor added to
        // history; every successful action rewrites the history file.
        action.Do();
        if (MapActionsSequence != null && MapActionsSequence.IsRecording)
        {
            MapActionsSequence.Record(action);
        }
        ActionHistory.Add(action);
        SaveActionHistory();
    }

    private void UndoAction(MapAction action)
    {
        // Remove drops the first entry equal to this action; this path neither rewrites the
        // history file nor changes a running recording.
        action.Undo();
        ActionHistory.Remove(action);
    }

    public void UndoLastAction()
    {
        if (ActionHistory.IsNullOrEmpty())
        {
            return;
        }
        
        var action = ActionHistory.Last();
        UndoAction(action);
    }

    public void SaveActionHistory()
    {
        // The whole history is written each time, not just the newest action.
        var data = JsonString.Serialize(typeof(List<MapAction>), ActionHistory, true);
        
        var path = FileManager.EditorSavePath;

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // This is plain concatenation, so EditorSavePath must end with a separator for the file to
        // land inside the directory created above.
        path += "actions.mact";
        // Creates or truncates the file and closes the handle before WriteAllText opens it again.
        File.Create(path).Dispose();

        try
        {
            File.WriteAllText(path, data);
        }
        catch (System.Exception e)
        {
            // The exception is logged and rethrown, so a write failure also propagates out of
            // DoAction after the action has already run.
            Debug.LogException(e);
            throw;
        }
    }

    public void ReplaceBiome(clBiomeType biomeType, HexCoord coord)
    {
        var coordData = MapUtils.CoordData(coord);
        // The clicked coord's current biome is the one replaced everywhere on the map.
        var biomeTypeToReplace = coordData.BiomeType;
        var list = Map.Coords.ToList();
        // Each match goes through SetBiome, so every replaced coord becomes its own history entry
        // and history-file write; for example, 40 matching coords add 40 actions.
        list.FindAll((co) => MapUtils.CoordData(co).BiomeType == biomeTypeToReplace)
            .ForEach((c) => SetBiome(biomeType, c));
    }

    public void PlaceDeposit(clItemType itemType, HexCoord coord)
    {
        // Uses the same action type as locations, keyed by an item type, and leaves editor data
        // and markers untouched.
        var action = new SetLocationAction(coord, itemType);
        DoAction(action);
    }


    public void RemoveObject(HexCoord coord)
    {
        var coordData = MapUtils.CoordData(coord);
        if (coordData == null)
        {
            return;
        }

        var location = coordData.Location;
        if (location != null)
        {
            // Removing the location goes through AddLocation and so through the undo history; the
            // party removal below does not.
            AddLocation(null, coord);
        }

        var party = coordData.Party;
        if (party != null)
        {
            Map.AIParties.Remove(party);
            coordData.Party = null;
        }

        var editorData = MapEditorData.GetCoordEditorData(coord);
        // Tags are cleared and the marker removed after AddLocation, which may have just recreated
        // a marker from the old tags.
        editorData.Tags.Clear();
        editorData.Update(coordData);
        RemoveEditorObject(editorData);

        // Terrain and hex circle visuals are refreshed so the removed object disappears from the
        // view.
        GM.MapManager.HexMapView.UpdateTerrainObject(coord);
        GM.MapManager.HexMapView.UpdateHexCircleObject(coord);
    }


    public void RemoveCoord(HexCoord coord)
    {
        // Coord removal is direct and cannot be undone through ActionHistory.
        if (!Map.Coords.Contains(coord))
        {
            return;
        }

        // Coords and _coordsData are updated together so the coord list and its data stay in step.
        Map.Coords.Remove(coord);
        Map._coordsData.Remove(coord);

        MapEditorData.RemoveCoord(coord);

        GM.MapManager.HexMapView.UpdateTerrainObject(coord);
        GM.MapManager.HexMapView.RemoveHexCircleObject(coord);
        // The border frame and fog of war are redrawn because the map outline changed.
        MapBorderFrame.instance?.UpdateFrame();
        GM.FOWManager.RedrawFOW();
    }


    public void AddCoord(HexCoord coord)
    {
        // Adding a coord that already exists does nothing.
        if (Map.Coords.Contains(coord))
        {
            return;
        }

        Map.Coords.Add(coord);

        // New coords start explored with the map's first biome; First throws if Map.Biomes is
        // empty.
        var coordData = new LogicEngine.CoordData
        {
            Coord = coord,
            Visibility = eVisibility.Explored,
            BiomeType = Map.Biomes.First()
        };
        Map._coordsData.Add(coord, coordData);

        MapEditorData.AddCoord(coordData);

        GM.MapManager.HexMapView.UpdateTerrainObject(coord);
        GM.MapManager.HexMapView.UpdateHexCircleObject(coord);
        MapBorderFrame.instance?.UpdateFrame();
        GM.FOWManager.RedrawFOW();
    }

    public void CreateEditorObject(CoordEditorData coordEditorData)
    {
        if (coordEditorData == null)
        {
            return;
        }

        if (editorObjects.ContainsKey(coordEditorData))
        {
            return;
        }

        // The markers group is created under the map root the first time a marker is needed and
        // reused after that.
        if (EditorMarkersGroup == null)
        {
            EditorMarkersGroup = new GameObject("Editor Markers Group");
            EditorMarkersGroup.transform.SetParent(MapRootTransform);
        }

        // A marker is shown when the coord has tags or holds a dwelling; if both hold, the second
        // AddTagObject returns at its key check.
        if (!coordEditorData.Tags.IsNullOrEmpty())
        {
            AddTagObject(coordEditorData);
        }
        
        if (coordEditorData.Objects.Any(o => o.GetAsset() is LogicEngine.DwellingType))
        {
            AddTagObject(coordEditorData);
        }
    }

    private void AddTagObject(CoordEditorData coordEditorData)
    {
        if (coordEditorData == null)
        {
            return;
        }

        if (editorObjects.ContainsKey(coordEditorData))
        {
            return;
        }

        var pos = GM.MapManager.HexMapView.GetWorldPosition(coordEditorData.Coord);
        var tagObject = PrefabManager.Create("Map_Tag_Object");
        tagObject.gameObject.transform.SetParent(EditorMarkersGroup.transform);
        // The world position is applied as the local position inside the markers group.
        tagObject.transform.localPosition = pos;
        editorObjects.Add(coordEditorData, tagObject);
    }

    public void RemoveTag(CoordEditorData data, string tag)
    {
        data.RemoveTag(tag);
        // The marker goes once the last tag is removed.
        if (data.Tags.IsNullOrEmpty())
        {
            RemoveEditorObject(data);
        }
    }

    private void RemoveEditorObject(CoordEditorData data)
    {
        if (!editorObjects.ContainsKey(data))
        {
            return;
        }
        
        Object.Destroy(editorObjects[data]);
        editorObjects.Remove(data);
    }

    public void AddTag(CoordEditorData data, string tag)
    {
        if (data == null)
        {
            return;
        }

        // Tags are added only for coords that exist on the map.
        if (Map.GetCoordData(data.Coord) == null)
        {
            return;
        }

        data.AddTag(tag);
        CreateEditorObject(data);
    }
    
    public void AddTags(CoordEditorData data, List<string> tags)
    {
        if (data == null)
        {
            return;
        }

        if (Map.GetCoordData(data.Coord) == null)
        {
            return;
        }
        
        tags.ForEach(data.AddTag);
        CreateEditorObject(data);
    }

    public void PlayMap()
    {
        // Editor data is synced from the live map before the game scenes load, since the generator
        // below is built from MapEditorData.
        MapEditorData.Update(Map);
        GM.UIManager.HideAllForms();
        VALSAFEN.GM.GameManager.LoadGameScenes(() =>
        {
            // Runs after the game scenes load: it creates a game with party size max 6 and
            // spawning time 2, then starts a campaign on a fresh CampaignMap.
            MainLogic.CreateGame(new NewGameData()
            {
                DifficultyModifiers =
                {
                    new StringValue()
                    {
                        Key = Dictionary.Tags_Obj.PARTY_MEMBERS_MAX.Key,
                        Value = 6,
                    },
                    new StringValue()
                    {
                        Key = Dictionary.Tags_Obj.SPAWNING_TIME.Key,
                        Value = 2
                    }
                }
            });
            LogicEngine.SM.GameLogic.Init();
            var campaignMap = new CampaignMap();
            // The generator built from the editor data is registered for the same CampaignMap
            // object that the start command receives.
            var mapGenerator = new Editor_MapGenerator(MapEditorData);
            mapGenerator.CampaignMap = campaignMap;
            CampaignMaps.MapGenerators.Add(mapGenerator);
            LogicEngine.SM.GameLogic.AddCommand(new Cards.StartCampaignMapCommand(campaignMap));
            GM.EventManager.OnGameDataLoaded?.Invoke();
            GM.EventManager.OnNewGameCreated?.Invoke();

        });
    }

    public void AddMusic(Music music, HexCoord coord)
    {
        var editorData = GetCoordEditorData(coord);
        if (editorData == null)
        {
            return;
        }
        // Music is set on the editor data directly, with no action or history entry.
        editorData.Music = music.ID;
        editorData.Update(coord);
    }

    public void AddDanger(AreaType areaType, HexCoord coord)
    {
        CoordData coordData = Map.GetCoordData(coord);
        if (coordData == null)
        {
            return;
        }

        // Only one danger per area type is allowed on a coord; a repeat is ignored.
        if (coordData.Dangers.Find((danger) => danger.ParentArea.Type == areaType) != null)
        {
            return;
        }

        var action = new SetDangerAction(coord, areaType);
        DoAction(action);

        // As in AddLocation, the editor data and marker are refreshed after the action runs.
        var editorData = GetCoordEditorData(coord);
        editorData.Update(coordData);
        CreateEditorObject(editorData);
    }

    private CoordEditorData GetCoordEditorData(HexCoord coord)
    {
        return MapEditorData.GetCoordEditorData(coord);
    }
}

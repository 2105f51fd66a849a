/*
 * Runs the map editor toolbar. Buttons put a tool marker or a picked asset into _asset, and editor
 * coordinate events turn left clicks and left-button drags into PerformAction calls on each hex
 * inside the brush circle. Edits, undo, recording, saving and loading are forwarded to
 * GM.MapEditorManager; Start registers this form with that manager and OnDestroy clears the
 * registration. Escape and Z act as clear and undo. The tutorial assets are built here and placed
 * through the AssetActions table, while assets picked from GameData catalogues are dispatched by
 * their runtime type.
 */
using ValsaFen.Map.Editor;
using VALSAFEN.UI;
using LogicEngine;
using SFB;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALSAFEN
{
    public class UIMapEditorForm : UIForm
    {
        /// <summary>
        /// Tools and tutorial entries are plain Asset instances used as markers, and PerformAction
        /// tells them apart by comparing _asset against each with ==.
        /// </summary>
        private LogicEngine.Asset _spawnPoint = new LogicEngine.Asset();
        private LogicEngine.Asset _rawMeat = new LogicEngine.Asset();
        private LogicEngine.Asset _cage = new LogicEngine.Asset();
        private LogicEngine.Asset _tutorialEncounter1 = new LogicEngine.Asset();
        private LogicEngine.Asset _tutorialEncounter2 = new LogicEngine.Asset();
        private LogicEngine.Asset _tutorialEncounter3 = new LogicEngine.Asset();
        private LogicEngine.Asset _removeTool = new LogicEngine.Asset();
        private LogicEngine.Asset _hexAddTool = new LogicEngine.Asset();
        private LogicEngine.Asset _hexRemoveTool = new LogicEngine.Asset();
        private LogicEngine.Asset _tagTool = new LogicEngine.Asset();
        private LogicEngine.Asset _selectHexTool = new LogicEngine.Asset();
        private LogicEngine.Asset _copyTagTool = new LogicEngine.Asset();
        private LogicEngine.Asset _pasteTagTool = new LogicEngine.Asset();

        /// <summary>
        /// Optional. When it is assigned, Start limits it to 1..5 and routes its changes into
        /// _brushSize.
        /// </summary>
        public UISliderController BrushSizeSlider;

        /// <summary>
        /// CreateMap reads these as the new map's X and Y sizes.
        /// </summary>
        public UITextInputView InputX;
        public UITextInputView InputY;

        /// <summary>
        /// PlaceAsset checks these per-asset placement handlers before any type test. Start fills
        /// the table with the raw meat deposit and the three tutorial encounters.
        /// </summary>
        public Dictionary<LogicEngine.Asset, System.Action<LogicEngine.HexCoord>> AssetActions = new Dictionary<LogicEngine.Asset, Action<LogicEngine.HexCoord>>();

        /// <summary>
        /// This is the current tool or asset applied on click. While it is null, clicks change
        /// nothing, because every branch in PerformAction needs a non-null match.
        /// </summary>
        private LogicEngine.Asset _asset;
        private LogicEngine.Party _party;

        //for selecting hexes where you need multiple
        private HashSet<LogicEngine.HexCoord> SelectedCoords = new HashSet<HexCoord>();
        /// <summary>
        /// OnMapLeftClick uses _brushSize - 1 as the circle radius, so the default of 1 gives a
        /// radius of 0.
        /// </summary>
        private int _brushSize = 1;

        /// <summary>
        /// The copy-tag tool fills this list and the paste-tag tool applies it. It starts empty.
        /// </summary>
        List<string> copyTags = new List<string>();

        /// <summary>
        /// Both properties read through GM.MapEditorManager on every access, so they follow
        /// whatever data and map the manager holds at that moment.
        /// </summary>
        public MapEditorData MapEditorData => GM.MapEditorManager.MapEditorData;
        public HexMap Map => GM.MapEditorManager.Map;

        /// <summary>
        /// The cursor is made visible after the base show so the mouse can be used on the map.
        /// </summary>
        public override void Show(RectTransform parent = null)
        {
            base.Show(parent);

            Cursor.visible = true;
        }

        /// <summary>
        /// Registers this form with the manager and the input manager, then names the tutorial
        /// assets. PlaceEncounter later copies the IDs set here onto the encounter parties.
        /// </summary>
        private void Start()
        {
            GM.MapEditorManager.MapEditorForm = this;

            GM.InputManager.OnKeyPress += OnKeyPress;

            _rawMeat.EditorObjectName = "Tutorial_Raw_Meat";

            _tutorialEncounter1.EditorObjectName = "Tutorial_Encounter_01";
            _tutorialEncounter1.ID = 1;
            _tutorialEncounter2.EditorObjectName = "Tutorial_Encounter_02";
            _tutorialEncounter2.ID = 2;
            _tutorialEncounter3.EditorObjectName = "Tutorial_Encounter_03";
            _tutorialEncounter3.ID = 3;


            _cage.EditorObjectName = "Cage";
            _cage.ID = 4;

            // Dictionary.Add throws when a key is already present. Unity calls Start once per
            // component, so these four entries are added once.
            AssetActions.Add(_rawMeat, (HexCoord coord) => { PlaceDeposit(LogicEngine.GameData.Items_Obj.RawMeat, coord); });
            AssetActions.Add(_tutorialEncounter1, (HexCoord coord) => { PlaceEncounter(_tutorialEncounter1, coord); });
            AssetActions.Add(_tutorialEncounter2, (HexCoord coord) => { PlaceEncounter(_tutorialEncounter2, coord); });
            AssetActions.Add(_tutorialEncounter3, (HexCoord coord) => { PlaceEncounter(_tutorialEncounter3, coord); });

            // Without a slider the brush stays at size 1.
            if (BrushSizeSlider != null)
            {
                BrushSizeSlider.SetRange(1, 5);
                BrushSizeSlider.SetValue(1, true);
                BrushSizeSlider.OnValueChanged += OnBrushSizeChange;
            }
        }

        private void OnBrushSizeChange(int size)
        {
            _brushSize = size;
        }

        /// <summary>
        /// Opens the hex info form for the right-clicked hex. The ?. skips the call when CreateForm
        /// returns null.
        /// </summary>
        void OnMapRightClick(HexCoord coord)
        {
            var hexInfoForm = GM.UIManager.CreateForm<UIMapHexInfoForm>();
            hexInfoForm?.Show(coord);
        }

        /// <summary>
        /// Undoes Start's registrations by clearing the manager's reference to this form and
        /// removing the key handler.
        /// </summary>
        public override void OnDestroy()
        {
            GM.MapEditorManager.MapEditorForm = null;
            base.OnDestroy();
            GM.InputManager.OnKeyPress -= OnKeyPress;
        }

        /// <summary>
        /// Escape drops the current tool, the hex selection and the party. Z undoes the manager's
        /// last action. Other keys are ignored.
        /// </summary>
        private void OnKeyPress(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Escape:
                    Clear();
                    break;
                case KeyCode.Z:
                    Undo();
                    break;
            }
        }

        void Undo()
        {
            GM.MapEditorManager.UndoLastAction();
        }

        void Clear()
        {
            SelectedCoords.Clear();
            _asset = null;
            _party = null;
        }

        /// <summary>
        /// Hooks the editor coordinate events. Unsubscribe removes the same three handlers, so the
        /// two methods must stay in step.
        /// </summary>
        public override void SubscribeSetup()
        {
            base.SubscribeSetup();
            GM.EventManager.OnEditorCoordEnter += OnEnterCoord;
            GM.EventManager.OnEditorCoordLeftClick += OnMapLeftClick;
            GM.EventManager.OnEditorCoordRightClick += OnMapRightClick;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            GM.EventManager.OnEditorCoordEnter -= OnEnterCoord;
            GM.EventManager.OnEditorCoordLeftClick -= OnMapLeftClick;
            GM.EventManager.OnEditorCoordRightClick -= OnMapRightClick;
        }

        /// <summary>
        /// Entering a hex while the left mouse button is held counts as a click, so dragging
        /// applies the tool to every hex crossed.
        /// </summary>
        void OnEnterCoord(HexCoord coord)
        {
            if (Input.GetKey(KeyCode.Mouse0))
            {
                OnMapLeftClick(coord);
            }
        }

        /// <summary>
        /// Builds a CampaignMap sized from the two text inputs and hands it to the manager to
        /// create.
        /// </summary>
        public void CreateMap()
        {
            CampaignMap campaignMap = new LogicEngine.CampaignMap();

            campaignMap.X = InputX.GetValue().ToInt32();
            campaignMap.Y = InputY.GetValue().ToInt32();

            GM.MapEditorManager.CreateMap(campaignMap);
        }

        /// <summary>
        /// Acts only when the current asset is a biome. It then sets that biome on every map
        /// coordinate directly through Map.SetBiome, not through the manager's SetBiome that
        /// single-hex placement uses.
        /// </summary>
        public void FillMapBiome()
        {
            if (!(_asset is LogicEngine.clBiomeType biomeType)) { return; }

            foreach (LogicEngine.HexCoord hex in Map.Coords)
            {
                Map.SetBiome(hex, biomeType);
            }
        }

        /// <summary>
        /// These recording buttons forward straight to the manager and keep no state of their own.
        /// </summary>
        public void StartRecording()
        {
            GM.MapEditorManager.StartRecording();
        }

        public void StopRecording()
        {
            GM.MapEditorManager.StopRecording();
        }

        public void ClearRecording()
        {
            GM.MapEditorManager.ClearRecording();
        }

        public void RevertRecording()
        {
            GM.MapEditorManager.RevertRecording();
        }

        public void PlayRecording()
        {
            GM.MapEditorManager.PlayRecording();
        }

        public void SaveRecording()
        {
            GM.MapEditorManager.SaveRecording();
        }

        public void LoadRecording()
        {
            GM.MapEditorManager.LoadRecording();
        }


        /// <summary>
        /// Each Select button opens an asset picker over one GameData catalogue, and the picker's
        /// OnSelect callback makes the chosen asset current. Here, location types and dwellings are
        /// merged with LINQ Union, which drops duplicate entries.
        /// </summary>
        public void SelectLocation()
        {

            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.LocationTypes.Union(LogicEngine.GameData.Dwellings).Cast<Asset>().ToList(), OnSelect);
        }

        public void SelectInterestPoint()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.InterestPointTypes.Cast<Asset>().ToList(), OnSelect);
        }

        public void SelectDecoration()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.DecorationLocations.Cast<Asset>().ToList(), OnSelect);
        }

        public void SelectDanger()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.Areas.Cast<Asset>().ToList(), OnSelect);
        }

        public void SelectMusic()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.Music.Cast<Asset>().ToList(), OnSelect);
        }

        public void SelectBiome()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.Biomes.Cast<Asset>().ToList(), OnSelect);
        }

        /// <summary>
        /// The tool selectors point _asset at a marker asset instead of opening a picker, and
        /// PerformAction recognises each marker.
        /// </summary>
        public void SelectRemoveTool()
        {
            _asset = _removeTool;
        }

        public void SelectAddHexTool()
        {
            _asset = _hexAddTool;
        }

        public void SelectRemoveHexTool()
        {
            _asset = _hexRemoveTool;
        }

        public void SelectTagTool()
        {
            _asset = _tagTool;
        }

        public void SelectCopyTagTool()
        {
            _asset = _copyTagTool;
        }

        public void SelectPasteTagTool()
        {
            _asset = _pasteTagTool;
        }

        public void SelectHexSelectionTool()
        {
            _asset = _selectHexTool;
        }

        /// <summary>
        /// Resources are the items that belong to either the natural resource group or the food
        /// resource group.
        /// </summary>
        public void SelectResource()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(LogicEngine.GameData.Items.Where(item => item.Groups.Contains(LogicEngine.GameData.ItemGroups_Obj.NaturalResources) || item.Groups.Contains(LogicEngine.GameData.ItemGroups_Obj.FoodResources)).Cast<Asset>().ToList(), OnSelect);
        }

        public void SelectTutorialAssets()
        {
            var selectAssetForm = GM.UIManager.CreateForm<UISelectAssetForm>();
            selectAssetForm.Show(GetTutorialAssets(), OnSelect);
        }

        /// <summary>
        /// Returns a fresh list of the locally built tutorial assets, each of which has an entry in
        /// AssetActions.
        /// </summary>
        private List<LogicEngine.Asset> GetTutorialAssets()
        {
            return new List<Asset>() { _rawMeat, _tutorialEncounter1, _tutorialEncounter2, _tutorialEncounter3 };
        }

        public void SelectSpawnPoint()
        {
            _asset = _spawnPoint;
        }

        /// <summary>
        /// Picker callback. It replaces the current tool or asset with the chosen one.
        /// </summary>
        void OnSelect(LogicEngine.Asset asset)
        {
            _asset = asset;
        }

        /// <summary>
        /// Applies the current tool to every hex that HexUtils.GetCircle returns around the clicked
        /// hex. For example, with the slider at 3 the radius is 2.
        /// </summary>
        void OnMapLeftClick(LogicEngine.HexCoord coord)
        {
            List<LogicEngine.HexCoord> circle = LogicEngine.HexUtils.GetCircle(coord, _brushSize - 1);
            foreach (LogicEngine.HexCoord circleCoord in circle)
            {
                PerformAction(circleCoord);
            }
        }

        /// <summary>
        /// The checks are independent ifs, not else-ifs. Catalogue and tutorial assets are handled
        /// in PlaceAsset. Tool markers also pass through PlaceAsset, which has no table entry or
        /// type match for them, and then their matching == branch below does the work.
        /// </summary>
        void PerformAction(LogicEngine.HexCoord coord)
        {
            if (_asset != null)
            {
                PlaceAsset(_asset, coord);
            }

            if (_asset == _spawnPoint)
            {
                PlaceSpawnPoint(coord);
            }

            if (_asset == _removeTool)
            {
                RemoveObject(coord);
            }

            if (_asset == _hexAddTool)
            {
                GM.MapEditorManager.AddCoord(coord);
            }

            if (_asset == _hexRemoveTool)
            {
                GM.MapEditorManager.RemoveCoord(coord);
            }

            if (_asset == _tagTool)
            {
                EditTags(coord);
            }

            if (_asset == _selectHexTool)
            {
                SelectHex(coord);
            }

            if (_asset == _copyTagTool)
            {
                CopyTags(coord);
            }

            if (_asset == _pasteTagTool)
            {
                PasteTags(coord);
            }
        }

        /// <summary>
        /// Returns early on a hex that has no editor data, which keeps the previously copied tags.
        /// </summary>
        void CopyTags(HexCoord coord)
        {
            var data = GetEditorData(coord);
            if (data == null) { return; }
            copyTags = data.Tags;
        }

        /// <summary>
        /// Hands the copied tags to the manager to add to the clicked hex's editor data.
        /// </summary>
        void PasteTags(HexCoord coord)
        {
            CoordEditorData data = GetEditorData(coord);
            GM.MapEditorManager.AddTags(data, copyTags);
        }

        /// <summary>
        /// Toggles the hex, so clicking an already selected hex deselects it. During a drag, each
        /// hex entered is toggled as well.
        /// </summary>
        void SelectHex(HexCoord coord)
        {
            if (SelectedCoords.Contains(coord))
            {
                SelectedCoords.Remove(coord);
                return;
            }
            SelectedCoords.Add(coord);
        }

        /// <summary>
        /// Opens the tag editing form for the hex. Hexes without editor data are skipped.
        /// </summary>
        void EditTags(HexCoord coord)
        {
            var data = GetEditorData(coord);
            if (data == null) { return; }

            var editCoordTagForm = GM.UIManager.CreateForm<UICoordEditorDataForm>();
            editCoordTagForm?.Show(data);
        }

        CoordEditorData GetEditorData(HexCoord coord)
        {
            return MapEditorData.GetCoordEditorData(coord);
        }

        void RemoveObject(LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.RemoveObject(coord);
        }

        /// <summary>
        /// Builds the tutorial party that matches the asset. Encounter 1 is one InquisitorSoldier
        /// and encounter 2 is two, both with protection behaviour. Encounter 3 is six
        /// InquisitorScouts set to alert around the party's own coordinate. Any other asset creates
        /// nothing.
        /// </summary>
        void PlaceEncounter(LogicEngine.Asset asset, LogicEngine.HexCoord coord)
        {
            CreatureParty party = null;
            if (asset == _tutorialEncounter1)
            {
                party = MapLogic.CreateCreatureParty(new List<LogicEngine.CreatureType>() { LogicEngine.GameData.Creatures_Obj.InquisitorSoldier }, coord);
                party.BehaviourController.SetProtectionBehaviour();
            }
            if (asset == _tutorialEncounter2)
            {
                party = MapLogic.CreateCreatureParty(new List<LogicEngine.CreatureType>() { LogicEngine.GameData.Creatures_Obj.InquisitorSoldier, LogicEngine.GameData.Creatures_Obj.InquisitorSoldier }, coord);
                party.BehaviourController.SetProtectionBehaviour();
            }
            if (asset == _tutorialEncounter3)
            {
                party = MapLogic.CreateCreatureParty(new List<LogicEngine.CreatureType>() {   LogicEngine.GameData.Creatures_Obj.InquisitorScout,
                                                                                              LogicEngine.GameData.Creatures_Obj.InquisitorScout,
                                                                                              LogicEngine.GameData.Creatures_Obj.InquisitorScout,
                                                                                              LogicEngine.GameData.Creatures_Obj.InquisitorScout,
                                                                                              LogicEngine.GameData.Creatures_Obj.InquisitorScout,
                                                                                              LogicEngine.GameData.Creatures_Obj.InquisitorScout }, coord);
                party.BehaviourController.SetAlertBehaviour(party.Coord);
            }

            // The party takes the asset's ID and editor name. For example, encounter 2 yields a
            // party with ID 2 named Tutorial_Encounter_02.
            if (party != null)
            {
                party.ID = asset.ID;
                party.EditorObjectName = asset.EditorObjectName;
            }
        }

        /// <summary>
        /// The map holds a single start coordinate, so each placement overwrites the last one. With
        /// a brush larger than 1, the last hex from GetCircle becomes the start.
        /// </summary>
        void PlaceSpawnPoint(LogicEngine.HexCoord coord)
        {
            Map.StartCoord = coord;
        }

        /// <summary>
        /// AssetActions is checked first, so a table entry takes precedence over type dispatch.
        /// After that the type tests run in order (location, area, music, biome, item), and the
        /// first match returns.
        /// </summary>
        void PlaceAsset(LogicEngine.Asset asset, LogicEngine.HexCoord coord)
        {
            if (AssetActions.ContainsKey(asset))
            {
                AssetActions[asset](coord);
                return;
            }

            if (asset is clLocationType location)
            {
                PlaceLocation(location, coord);
                return;
            }

            if (asset is AreaType danger)
            {
                PlaceDanger(danger, coord);
                return;
            }

            if (asset is Music music)
            {
                PlaceMusic(music, coord);
                return;
            }

            if (asset is clBiomeType biome)
            {
                PlaceBiome(biome, coord);
                return;
            }

            if (asset is clItemType itemType)
            {
                PlaceDeposit(itemType, coord);
            }
        }

        /// <summary>
        /// Each single-hex placement helper forwards to the matching MapEditorManager call.
        /// </summary>
        void PlaceDeposit(LogicEngine.clItemType itemType, LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.PlaceDeposit(itemType, coord);
        }

        void ReplaceBiome(LogicEngine.clBiomeType biomeType, LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.ReplaceBiome(biomeType, coord);
        }

        void PlaceBiome(LogicEngine.clBiomeType biomeType, LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.SetBiome(biomeType, coord);
        }

        void PlaceLocation(LogicEngine.clLocationType location, LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.AddLocation(location, coord);
        }

        void PlaceDanger(LogicEngine.AreaType areaType, LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.AddDanger(areaType, coord);
        }

        void PlaceMusic(LogicEngine.Music music, LogicEngine.HexCoord coord)
        {
            GM.MapEditorManager.AddMusic(music, coord);
        }


        /// <summary>
        /// Sets the map visibility to Hidden through the manager.
        /// </summary>
        public void SetMapHidden()
        {
            GM.MapEditorManager.SetMapVisibility(LogicEngine.eVisibility.Hidden);
        }


        /// <summary>
        /// Returns without saving when the file dialogue gives back a null or empty path.
        /// </summary>
        public void Save()
        {
            string path = FileManager.SaveFilePathDialogue(FileManager.EditorSavePath, "edat");
            if (path.IsNullOrEmpty()) { return; }
            GM.MapEditorManager.SaveMap(path);
        }
        

        /// <summary>
        /// Reads the chosen .edat file into MapEditorData and passes it to the manager. A null or
        /// empty path stops before any file is read.
        /// </summary>
        public void Load()
        {
            string path = FileManager.LoadFilePathDialogue(FileManager.EditorSavePath, new ExtensionFilter("Editor map", "edat"));
            if (path.IsNullOrEmpty()) { return; }
            MapEditorData mapEditorData = FileManager.Load<MapEditorData>(path);
            GM.MapEditorManager.LoadMap(mapEditorData);
        }

        public void Play()
        {
            GM.MapEditorManager.PlayMap();
        }

    }
}

/*
 * Builds dropdown controls for picking portrait face parts and colors from game data and turns
 * each pick back into portrait data. Init runs CreateData first, which groups face parts and
 * colors by type, then creates the color and part dropdowns and, optionally, the clothing
 * dropdown. Each dropdown stores its chosen ID per type in private dictionaries. After each
 * change, CreatePortraitFromControls rewrites the shared portrait object and OnPortraitDataChanged
 * is raised. SetPortraitData works the other way, moving a character's portrait into the dropdown
 * selections. It only affects types whose dropdowns already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using Sirenix.OdinInspector;
using VALSAFEN;
using VALSAFEN.Portraits;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;


/// <summary>
/// Derives from Odin's SerializedMonoBehaviour so dictionary fields such as SubGroupsSortingOrder
/// can be set in the inspector.
/// </summary>
public class PortraitGeneratorControls : SerializedMonoBehaviour
{
    /// <summary>
    /// Sets which part types get a dropdown and the order they are created in, which is their order
    /// under the content parents. It also sets which captions are refreshed on a language change.
    /// </summary>
    public List<EPortraitPartType> PartsSortingOrder = new List<EPortraitPartType>();
    /// <summary>
    /// Sets which color types get a dropdown and in what order; only SKIN, EYE_IRIS and HAIR have
    /// entries in _colorTypes, so other values would fail the lookup in CreateColorControls.
    /// </summary>
    public List<EPortraitColorType> ColorsSortingOrder = new List<EPortraitColorType>();
    /// <summary>
    /// For each part type, a list of subgroup tag IDs; parts are ordered by where their subgroup's
    /// tag appears in this list.
    /// </summary>
    public Dictionary<EPortraitPartType, List<long>> SubGroupsSortingOrder = new Dictionary<EPortraitPartType, List<long>>();
    public GameObject ColorDropDownPrefab;
    public GameObject PortraitPartDropDownPrefab;
    public GameObject ControlsContentFace;
    public GameObject ControlsContentDetails;
    public GameObject ControlsContentColors;
    public VALSAFEN.UI.UIButton SaveColorsButton;

    /// <summary>
    /// Color dropdowns by color type, filled once per type by CreateColorControl and reused when
    /// the list is rebuilt.
    /// </summary>
    private readonly Dictionary<EPortraitColorType, DropDownList> _colorControlsDictionary = new Dictionary<EPortraitColorType, DropDownList>();
    /// <summary>
    /// Part dropdowns by part type, filled once per type by CreatePartControls.
    /// </summary>
    private readonly Dictionary<EPortraitPartType, DropDownList> _partsControlsDictionary = new Dictionary<EPortraitPartType, DropDownList>();
    /// <summary>
    /// Currently chosen color ID per type: 0 when the control is created, -1 during SetPortraitData
    /// until a matching color is selected.
    /// </summary>
    private readonly Dictionary<EPortraitColorType, long> _colorsDictionary = new Dictionary<EPortraitColorType, long>();
    /// <summary>
    /// Currently chosen part ID per type; -1 marks a type for which SetPortraitData found no part
    /// in the portrait.
    /// </summary>
    private readonly Dictionary<EPortraitPartType, long> _partsDictionary = new Dictionary<EPortraitPartType, long>();

    /// <summary>
    /// Tag IDs used to label each part dropdown and, through TagValues, as the fallback name prefix
    /// in GetPartName.
    /// </summary>
    private readonly Dictionary<EPortraitPartType, long> _partsTagDictionary = new Dictionary<EPortraitPartType, long>()
    {
        [EPortraitPartType.Back] = 7891199349116531656,
        [EPortraitPartType.Face] = 3621785282042893774,
        [EPortraitPartType.Mouth] = 1532115058267988037,
        [EPortraitPartType.Ears] = 3657814081767877717,
        [EPortraitPartType.Eyes] = 1964460621983136870,
        [EPortraitPartType.Clothes] = 415174018913031093,
        [EPortraitPartType.FacialDetails] = 7188636190080344428,
        [EPortraitPartType.FacialHair] = 5495282730252430992,
        [EPortraitPartType.FacialObjects] = 4612578821346189442,
        [EPortraitPartType.Nose] = 6756290626045801567,
        [EPortraitPartType.Neck] = 1045727916022938875,
        [EPortraitPartType.Hair] = 7260693784235093127,
        [EPortraitPartType.Hat] = 8107372132338228926
    };
    /// <summary>
    /// Tag IDs used to label the color dropdowns in CreateColorControl.
    /// </summary>
    private Dictionary<EPortraitColorType, long> colorsTagDictionary = new Dictionary<EPortraitColorType, long>()
    {
        [EPortraitColorType.EYE_WHITE] = 0,
        [EPortraitColorType.EYE_IRIS] = 667423926408945020,
        [EPortraitColorType.HAIR] = 8197442503417334169,
        [EPortraitColorType.SKIN] = 4666620395422558855,
        [EPortraitColorType.LINE] = 0
    };
    
    /// <summary>
    /// Shared portrait object: CreatePortraitFromControls mutates this same instance, so anyone
    /// holding the reference from GetPortraitData or the change event sees later edits.
    /// </summary>
    private PortraitData _portraitData = new PortraitData();
    /// <summary>
    /// Stays null when AllowEditClothing is false; CreatePortraitFromControls then writes a
    /// ClothingID of 0.
    /// </summary>
    private DropDownList _clothingControls;
    public bool AllowEditClothing = true;

    /// <summary>
    /// Built anew on every read; maps the three editable color types to their game color types for
    /// filtering GameData.Colors.
    /// </summary>
    private Dictionary<EPortraitColorType, clColorType> _colorTypes
    {
        get
        { 
            return new Dictionary<EPortraitColorType, clColorType>()
            {
                [EPortraitColorType.EYE_IRIS] = GameData.ColorTypes_Obj.Eyes,
                [EPortraitColorType.HAIR] = GameData.ColorTypes_Obj.Hair,
                [EPortraitColorType.SKIN] = GameData.ColorTypes_Obj.Skin,
            }; 
        }
    }

    
    
    /// <summary>
    /// Built anew on each read; part type to face group, used by GetPartGroup to find a part type's
    /// list in FacePartsDictionary.
    /// </summary>
    public Dictionary<EPortraitPartType, clFaceGroup> GroupsDict
    {
        get
        {
            Dictionary<EPortraitPartType, clFaceGroup> dict = new Dictionary<EPortraitPartType, clFaceGroup>()
            {
                [EPortraitPartType.Back] = GameData.FaceGroups_Obj.Background,
                [EPortraitPartType.Eyes] = GameData.FaceGroups_Obj.Eyes,
                [EPortraitPartType.Clothes] = GameData.FaceGroups_Obj.Clothing,
                [EPortraitPartType.Ears] = GameData.FaceGroups_Obj.Ears,
                [EPortraitPartType.FacialObjects] =GameData.FaceGroups_Obj.FaceAccessories,
                [EPortraitPartType.Face] = GameData.FaceGroups_Obj.FaceShape,
                [EPortraitPartType.FacialDetails] = GameData.FaceGroups_Obj.FacialDetails,
                [EPortraitPartType.FacialHair] = GameData.FaceGroups_Obj.FacialHair,
                [EPortraitPartType.Hair] = GameData.FaceGroups_Obj.Hair,
                [EPortraitPartType.Hat] = GameData.FaceGroups_Obj.Hats,
                [EPortraitPartType.Mouth] = GameData.FaceGroups_Obj.Mouth,
                [EPortraitPartType.Neck] =  GameData.FaceGroups_Obj.Neck,
                [EPortraitPartType.Nose] = GameData.FaceGroups_Obj.Nose
            }; 
            return dict;
        }
    }

    /// <summary>
    /// Inverse of GroupsDict, also rebuilt on each read.
    /// </summary>
    public Dictionary<clFaceGroup, EPortraitPartType> PartsDict
    {
        get
        {
            Dictionary<clFaceGroup, EPortraitPartType> dict = new Dictionary<clFaceGroup, EPortraitPartType>()
            {
                [GameData.FaceGroups_Obj.Background] = EPortraitPartType.Back,
                [GameData.FaceGroups_Obj.Eyes] = EPortraitPartType.Eyes,
                [GameData.FaceGroups_Obj.Clothing] = EPortraitPartType.Clothes,
                [GameData.FaceGroups_Obj.Ears] = EPortraitPartType.Ears,
                [GameData.FaceGroups_Obj.FaceAccessories] = EPortraitPartType.FacialObjects,
                [GameData.FaceGroups_Obj.FaceShape] = EPortraitPartType.Face,
                [GameData.FaceGroups_Obj.FacialDetails] = EPortraitPartType.FacialDetails,
                [GameData.FaceGroups_Obj.FacialHair] = EPortraitPartType.FacialHair,
                [GameData.FaceGroups_Obj.Hair] = EPortraitPartType.Hair,
                [GameData.FaceGroups_Obj.Hats] = EPortraitPartType.Hat,
                [GameData.FaceGroups_Obj.Mouth]= EPortraitPartType.Mouth,
                [GameData.FaceGroups_Obj.Neck] =  EPortraitPartType.Neck,
                [GameData.FaceGroups_Obj.Nose] = EPortraitPartType.Nose
            }; 
            return dict;
        }
    }
    /// <summary>
    /// Face parts per group, each list starting with an ID-0 entry added by CreateData; dropdown
    /// indexes point straight into these lists.
    /// </summary>
    public Dictionary<clFaceGroup, List<clFacePart>> FacePartsDictionary = new Dictionary<clFaceGroup, List<clFacePart>>();
    /// <summary>
    /// Colors per game color type, in GameData.Colors order, which is the same order
    /// CreateColorControls uses, so a dropdown index maps to the same color here.
    /// </summary>
    public Dictionary<clColorType, List<clColor>> ColorsDictionary = new Dictionary<clColorType, List<clColor>>();
    /// <summary>
    /// Raised with the shared portrait instance after every part or color change.
    /// </summary>
    public Action<PortraitData> OnPortraitDataChanged;
    public Action<long> OnClothingDataChanged;
    
    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Data must exist before controls, since CreatePartControls reads FacePartsDictionary.
        CreateData();
        CreateControls();
        if (AllowEditClothing)
        {
            CreateClothingControls();
        }
        // When all parts finish loading, CreateControls runs again; it reuses the existing
        // dropdowns, replaces their items and listeners, and so does not duplicate controls.
        PortraitsLoader.OnAllPartsLoaded += CreateControls;

        GM.LocalizationManager.OnLangChanged += OnLangChanged;
        // The button is optional; the null-conditional skips the listener when it is not assigned.
        SaveColorsButton?.Button.onClick.AddListener(OnSaveColorsClick);
    }

    /// <summary>
    /// Removes the event subscriptions added in Init so this destroyed object is not called back.
    /// </summary>
    private void OnDestroy()
    {
        PortraitsLoader.OnAllPartsLoaded -= CreateControls;
        GM.LocalizationManager.OnLangChanged -= OnLangChanged;
    }

    private void CreateData()
    {
        // GroupBy keeps the source order within each group, so each list follows
        // GameData.FaceParts order.
        FacePartsDictionary = GameData.FaceParts
            .GroupBy(p => p.Group)
            .ToDictionary(parts => parts.Key, parts => parts.ToList());
        
        // One shared part with ID 0 is put at index 0 of every group, giving each part dropdown an
        // ID-0 first entry.
        clFacePart part = new clFacePart()
        {
            ID = 0
        };
        foreach (var kv in FacePartsDictionary)
        {
            kv.Value.Insert(0, part);
        }
        
        ColorsDictionary = GameData.Colors
            .GroupBy(p => p.ColorType)
            .ToDictionary(parts => parts.Key, parts => parts.ToList());
    }

    /// <summary>
    /// Captions come from localized tag and subgroup names, so they are rebuilt for every part type
    /// in PartsSortingOrder.
    /// </summary>
    private void OnLangChanged(SystemLanguage systemLanguage)
    {
        foreach (EPortraitPartType partType in PartsSortingOrder)
        {
            SetFacePartsNames(partType);
        }
    }

    private void OnSaveColorsClick()
    {
        PortraitsDataDB.SaveColorsData();
    }

    public void SetPortraitData(CharacterData characterData)
    {
        SetPortraitData(characterData.Character);
    }

    /// <summary>
    /// Moves a character's portrait into the dropdowns; part and color types without a control are
    /// skipped.
    /// </summary>
    public void SetPortraitData(Character character)
    {
        _portraitData = character.GetPortraitData();
        
        // Cleared so parts from a previous portrait do not carry over.
        _partsDictionary.Clear();
        
        foreach (PortraitPartData part in _portraitData.GetFaceParts())
        {
            _partsDictionary[part.PartType] = part.ID;
        }
        
        // Walks every enum value, but SelectPartFromList returns early for NONE and for types with
        // no dropdown.
        foreach (EPortraitPartType partType in Enum.GetValues(typeof(EPortraitPartType)))
        {
            SelectPartFromList(partType);
        }
        
        foreach (var colorController in _colorControlsDictionary)
        {
            EPortraitColorType colorType = colorController.Key;
            // Reset to -1 first, so a type whose portrait color is null keeps -1 rather than a
            // previous portrait's ID.
            _colorsDictionary[colorType] = -1;
            
            ColorShadedData colorData = null;
            switch (colorType)
            {
                case EPortraitColorType.SKIN:
                    colorData = _portraitData.SkinColor;
                    break;
                case EPortraitColorType.EYE_IRIS:
                    colorData = _portraitData.EyesColor;
                    break;
                case EPortraitColorType.HAIR:
                    colorData = _portraitData.HairColor;
                    break;
            }

            if (colorData != null && _colorControlsDictionary.ContainsKey(colorType))
            {
                SelectColorFromList(colorType, colorData);
            }
        }

        long? dressId = character.Dress?.ItemType?.ID;
        // Clothing selection is reset to the item with ID 0 when such an item exists in the list.
        if (_clothingControls != null)
        {
            DropDownListItem clothingItem = _clothingControls.Items.Find(item => item.ID == 0);
            if (clothingItem != null)
            {
                _clothingControls.UpdateSelected(clothingItem);
                _clothingControls.RebuildSelected();
            }
        }
    }

    public PortraitData GetPortraitData()
    {
        return _portraitData;
    }

    /// <summary>
    /// Selects the dropdown item matching the portrait's part of this type, or the first item when
    /// the portrait has none.
    /// </summary>
    private void SelectPartFromList(EPortraitPartType partType)
    {
        if (partType == EPortraitPartType.NONE || !_partsControlsDictionary.ContainsKey(partType))
        {
            return;
        }

        // Marked -1 first, so if the portrait has no part of this type the entry stays -1 while
        // item 0 is shown.
        _partsDictionary[partType] = -1;
        
        PortraitPartData partData = _portraitData.GetFaceParts().Find(data => data.PartType == partType);
        DropDownList dropDownList = _partsControlsDictionary[partType];

        if (partData != null && _partsControlsDictionary.ContainsKey(partData.PartType))
        {
            _partsDictionary[partType] = partData.ID;
            dropDownList.UpdateSelected(dropDownList.Items.Find(item => item.ID == partData.ID));
        }

        // Item 0 is the first entry of the sorted group list, normally the ID-0 entry from
        // CreateData.
        if (partData == null)
        {
            dropDownList.UpdateSelected(dropDownList.Items[0]);
        }

        dropDownList.RebuildSelected();
    }

    /// <summary>
    /// Records the color ID and selects the dropdown item with the same ID.
    /// </summary>
    private void SelectColorFromList(EPortraitColorType colorType, ColorShadedData colorData)
    {
        _colorsDictionary[colorType] = colorData.ID;
        DropDownList dropDownList = _colorControlsDictionary[colorType];
       
        dropDownList.UpdateSelected(dropDownList.Items.Find(item => item.ID == colorData.ID));
        
        dropDownList.RebuildSelected();
    }

    /// <summary>
    /// Safe to repeat: each helper reuses a dropdown already stored for its type.
    /// </summary>
    private void CreateControls()
    {
        foreach (EPortraitColorType colorType in ColorsSortingOrder)
        {
            CreateColorControls(colorType);
        }

        foreach (EPortraitPartType partType in PartsSortingOrder)
        {
            CreatePartControls(partType);
        }
    }

    /// <summary>
    /// Clothing dropdown in the details panel, labeled with the Clothes tag; its handler reports
    /// through OnClothingChanged.
    /// </summary>
    private void CreateClothingControls()
    {
        DropDownList dropDownList;
        List<DropDownListItem> items;
        //part
        {
            const EPortraitPartType partType = EPortraitPartType.Clothes;
            GameObject content = ControlsContentDetails;

            GameObject itemObj = Instantiate(PortraitPartDropDownPrefab);
            itemObj.transform.SetParent(content.transform, false);
            
            PortraitControlsItem component = itemObj.GetComponent<PortraitControlsItem>();
            component.SetControlsName(_partsTagDictionary[partType]);

            dropDownList = component.DropdownList;
            
            items = new List<DropDownListItem>();
        }

        dropDownList.Items = items;
        dropDownList.Init();
        dropDownList.RebuildPanel();
        // Old listeners are removed first so repeated setup does not call handlers twice.
        dropDownList.OnSelectionChanged.RemoveAllListeners();
        dropDownList.OnSelectionChanged.AddListener(num =>
        {
            OnClothingChanged(num);
        });

        _clothingControls = dropDownList;
    }

    /// <summary>
    /// Fills or refills one color dropdown from GameData.Colors; returns without creating a control
    /// when the type has no colors.
    /// </summary>
    private void CreateColorControls(EPortraitColorType colorType)
    {
        var colorData1 = PortraitsDataDB.GetAllColors(colorType);
        
        var colorData = GameData.Colors.FindAll(color => color.ColorType == _colorTypes[colorType]).ConvertAll(color => new ColorShadedData(color));
        if (colorData.IsNullOrEmpty())
        {
            return;
        }

        DropDownList dropDownList;
        if (_colorControlsDictionary.ContainsKey(colorType))
        {
            dropDownList = _colorControlsDictionary[colorType];
        }
        else
        {
            dropDownList = CreateColorControl(colorType);
        }
        
        List<DropDownListItem> items = new List<DropDownListItem>();

        foreach (ColorShadedData colorShadedData in colorData)
        {
            // Captions are 1-based and two digits: the third color is shown as "03".
            int index = colorData.IndexOf(colorShadedData) + 1;
            DropDownListItem item = new DropDownListItem(index.ToString("00"), 0, null)
            {
                Color = colorShadedData.Color,
                ID = colorShadedData.ID
            };
            
            items.Add(item);
        }

        // Item order matches the filtered list, which matches ColorsDictionary order, so
        // OnColorChanged can use the selected index directly.
        dropDownList.Items = items;
        dropDownList.Init();
        dropDownList.RebuildPanel();
        dropDownList.OnSelectionChanged.RemoveAllListeners();
        dropDownList.OnSelectionChanged.AddListener(num =>
        {
            OnColorChanged(colorType, num);
        });
    }

    /// <summary>
    /// Creates the dropdown object under the colors panel and registers it; only called when no
    /// control exists for the type, so the Add calls cannot meet a duplicate key.
    /// </summary>
    private DropDownList CreateColorControl(EPortraitColorType colorType)
    {
        GameObject itemObj = Instantiate(ColorDropDownPrefab);
        itemObj.transform.SetParent(ControlsContentColors.transform, false);
        
        PortraitControlsItem controlsItem = itemObj.GetComponent<PortraitControlsItem>();
        controlsItem.SetControlsName(colorsTagDictionary[colorType]);
        DropDownList dropDownList = controlsItem.DropdownList;

        _colorControlsDictionary.Add(colorType, dropDownList);
        _colorsDictionary.Add(colorType, 0);
        
        return dropDownList;
    }

    private void OnItemRemove(int num)
    {
    }

    /// <summary>
    /// Opens a color picker seeded with the portrait's current color for the type; skin uses the
    /// shaded picker, the others a plain color.
    /// </summary>
    private void OnAddColorClick(EPortraitColorType colorType)
    {
        ColorShadedData color = new ColorShadedData();

        switch (colorType)
        {
            case EPortraitColorType.SKIN:
                color = _portraitData.SkinColor;
                break;
            case EPortraitColorType.EYE_IRIS:
                color = _portraitData.EyesColor;
                break;
            case EPortraitColorType.HAIR:
                color = _portraitData.HairColor;
                break;
        }

        if (colorType == EPortraitColorType.SKIN)
        {
            GM.UIManager.CreateForm<VALSAFEN.UI.ColorPickerForm>().Show(color, SetShadedColor);
            return;
        }

        GM.UIManager.CreateForm<VALSAFEN.UI.ColorPickerForm>().Show(color.Color, SetColor);

        // Local functions capture colorType so the picker callback knows which dropdown to update.
        void SetShadedColor(ColorShadedData setter)
        {
            OnColorSelect(colorType, setter);
        }

        void SetColor(Color setter)
        {
            OnColorSelect(colorType, setter);
        }
    }

    /// <summary>
    /// Stores the picked color, rebuilds and selects it in the dropdown, then applies it through
    /// OnColorChanged.
    /// </summary>
    private void OnColorSelect(EPortraitColorType colorType, ColorShadedData color)
    {
        ColorShadedData select = AddColor(colorType, color);
        SelectColorFromList(colorType, select);
        int index = PortraitsDataDB.GetColorIndex(colorType, select);
        OnColorChanged(colorType, index + 1);
    }
    
    private void OnColorSelect(EPortraitColorType colorType, Color color)
    {
        ColorShadedData select = AddColor(colorType, color);
        SelectColorFromList(colorType, select);
        int index = PortraitsDataDB.GetColorIndex(colorType, select);
        OnColorChanged(colorType, index + 1);
    }

    /// <summary>
    /// A plain color is wrapped as a shaded color using the same value for both arguments, then
    /// stored and the dropdown rebuilt.
    /// </summary>
    private ColorShadedData AddColor(EPortraitColorType colorType, Color color)
    {
        ColorShadedData data = new ColorShadedData(color, color);
        
        GM.PortraitDataManager.PortraitsDataDB.ColorsDatas.AddColorData(data, colorType);

        UpdateColorsGroup(colorType);

        return data;
    }
    
    private ColorShadedData AddColor(EPortraitColorType colorType, ColorShadedData color)
    {
        ColorShadedData data = color;
        
        GM.PortraitDataManager.PortraitsDataDB.ColorsDatas.AddColorData(data, colorType);

        UpdateColorsGroup(colorType);

        return data;
    }
    
    /// <summary>
    /// Rebuilding reuses the existing control and replaces its items from GameData.Colors.
    /// </summary>
    private void UpdateColorsGroup(EPortraitColorType colorType)
    {
        CreateColorControls(colorType);
    }

    void OnColorChanged(EPortraitColorType colorType, int num)
    {
        // num is the dropdown index and selects the same position in ColorsDictionary; for
        // instance index 2 gives the third color of that game color type.
        long id = ColorsDictionary[GetColorType(colorType)][num].ID;
        _colorsDictionary[colorType] = id;

        _portraitData = CreatePortraitFromControls();
        OnPortraitDataChanged?.Invoke(_portraitData);
    }

    /// <summary>
    /// Only SKIN, EYE_IRIS and HAIR map to a game color type; other types return null, which cannot
    /// be used as a ColorsDictionary key.
    /// </summary>
    private clColorType GetColorType(EPortraitColorType colorType)
    {
        switch (colorType)
        {
            case EPortraitColorType.NONE:
                return null;
            case EPortraitColorType.LINE:
                return null;
            case EPortraitColorType.SKIN:
                return GameData.ColorTypes_Obj.Skin;
            case EPortraitColorType.EYE_IRIS:
                return GameData.ColorTypes_Obj.Eyes;
            case EPortraitColorType.HAIR:
                return GameData.ColorTypes_Obj.Hair;
            case EPortraitColorType.EYE_WHITE:
                return null;
        }

        return null;
    }

    /// <summary>
    /// Creates or refills one part dropdown from its face group; the group must have an entry in
    /// FacePartsDictionary or the lookup throws.
    /// </summary>
    private void CreatePartControls(EPortraitPartType partType)
    {
        DropDownList dropDownList;
        GameObject content = ControlsContentFace;

        // These types go to the details panel; every other type goes to the face panel.
        if (partType is EPortraitPartType.Hair or EPortraitPartType.FacialHair or EPortraitPartType.FacialDetails or EPortraitPartType.Hat or EPortraitPartType.Clothes or EPortraitPartType.FacialObjects or EPortraitPartType.Back)
        {
            content = ControlsContentDetails;
        }
        
        if (_partsControlsDictionary.ContainsKey(partType))
        {
            dropDownList = _partsControlsDictionary[partType];
        }
        else
        {
            GameObject itemObj = Instantiate(PortraitPartDropDownPrefab);
            itemObj.transform.SetParent(content.transform, false);
            
            PortraitControlsItem componentInChildren = itemObj.GetComponent<PortraitControlsItem>();
            componentInChildren.SetControlsName(_partsTagDictionary[partType]);

            dropDownList = componentInChildren.DropdownList;

            _partsControlsDictionary.Add(partType, dropDownList);
            _partsDictionary.Add(partType, 0);
        }

        List<DropDownListItem> items = new List<DropDownListItem>();
        int i = 0;

        List<clItemType> whiteList = new List<clItemType>();
        
        List<clFacePart> partsList = FacePartsDictionary[GetPartGroup(partType)];

        // Sorting writes the sorted list back into FacePartsDictionary so later index lookups
        // match the dropdown order.
        if (SubGroupsSortingOrder.ContainsKey(partType))
        {
            var sortingOrder = SubGroupsSortingOrder[partType];
            // Parts whose subgroup tag is not listed get IndexOf -1 and, as OrderBy is stable,
            // stay first in their original order; the ID-0 entry has no subgroup, uses key 0, and
            // so stays first unless 0 is listed.
            partsList = partsList.OrderBy(d => sortingOrder.IndexOf(d.Subgroup?.Name_TagID ?? 0)).ToList();
            FacePartsDictionary[GetPartGroup(partType)] = partsList;
        }
        
        foreach (clFacePart part in partsList)
        {
            var dress = whiteList.Find(itemType => itemType.FaceParts.Contains(part));
            if (dress != null)
            {
                continue;
            }
            
            // i counts only added items and is the number shown in the caption.
            DropDownListItem item = new DropDownListItem(GetPartName(partType, part.ID, i), 0, null)
            {
                ID = part.ID
            };
            
            items.Add(item);
            i++;
        }

        dropDownList.Items = items;
        dropDownList.Init();
        dropDownList.RebuildPanel();
        // Selection index is forwarded to OnPartChanged, which reads FacePartsDictionary at that
        // same index.
        dropDownList.OnSelectionChanged.RemoveAllListeners();
        dropDownList.OnSelectionChanged.AddListener(num =>
        {
            OnPartChanged(partType, num);
        });
        
        // Recomputes captions with the current language after the list is built.
        SetFacePartsNames(partType);
    }

    /// <summary>
    /// Builds a caption from the part's subgroup name, or the localized part-type tag, plus a
    /// two-digit index; position 3 gives the prefix followed by "03".
    /// </summary>
    private string GetPartName(EPortraitPartType partType, long id, int index)
    {
        clFacePart part = GameData.FaceParts.Find(p => p.ID == id);
        // IDs absent from GameData.FaceParts, such as the ID-0 entry added by CreateData unless a
        // real part has ID 0, get "---".
        if (part == null)
        {
            return "---";
        }
        
        string partName = part.Name;
        
        if (part != null && part.Subgroup != null)
        {
            partName = $"{part.Subgroup.Name} {index:00}";
        }
        else
        {
            partName = $"{TagValues.GetValue(_partsTagDictionary[partType])} {index:00}";
        }

        return partName;
    }
    
    /// <summary>
    /// Recomputes every caption of a part dropdown; item positions line up with the group list, so
    /// each item's index finds its part.
    /// </summary>
    private void SetFacePartsNames(EPortraitPartType partType)
    {
        if (!_partsControlsDictionary.ContainsKey(partType))
        {
            return;
        }

        List<DropDownListItem> items = _partsControlsDictionary[partType].Items;
        int i = 0;
        foreach (DropDownListItem item in items)
        {
            string name = "";
            clFacePart facePart =
                FacePartsDictionary[GetPartGroup(partType)][items.IndexOf(item)];
            name = GetPartName(partType, facePart.ID, i);
            
            item.Caption = name;
            i++;
        }
    }

    /// <summary>
    /// Throws for a part type missing from GroupsDict, such as NONE.
    /// </summary>
    private clFaceGroup GetPartGroup(EPortraitPartType partType)
    {
        return GroupsDict[partType];
    }

    /// <summary>
    /// Rebuilds the shown selection and raises OnClothingDataChanged with 0.
    /// </summary>
    void OnClothingChanged(int num)
    {
        _clothingControls.RebuildSelected();
        OnClothingDataChanged?.Invoke(0);
    }

    void OnPartChanged(EPortraitPartType partType, int num)
    {
        // The dropdown index picks the part from the sorted group list, whose order matches the
        // items.
        _partsDictionary[partType] = FacePartsDictionary[GetPartGroup(partType)][num].ID;
        _portraitData = CreatePortraitFromControls();
        OnPortraitDataChanged?.Invoke(_portraitData);
    }

    /// <summary>
    /// Writes the chosen part IDs, colors and clothing into the shared portrait instance and
    /// returns it.
    /// </summary>
    private PortraitData CreatePortraitFromControls()
    {
        PortraitData portraitData = _portraitData;
        portraitData.FacePartsIDs.Clear();

        // Every entry is written, including -1 or 0 for types with no real selection.
        foreach (var keyvalue in _partsDictionary)
        {
            portraitData.FacePartsIDs.Add(keyvalue.Value);
        }

        foreach (var keyvalue in _colorsDictionary)
        {
            ColorShadedData colordata = PortraitsDataDB.GetColorByID(keyvalue.Value);

            // Only colors that resolve by ID overwrite the portrait, so an unresolved ID leaves
            // the previous color in place.
            if (colordata != null)
            {
                switch (keyvalue.Key)
                {
                    case EPortraitColorType.SKIN:

                        portraitData.SkinColor = colordata;
                        break;
                    case EPortraitColorType.EYE_IRIS:
                        portraitData.EyesColor = colordata;
                        break;
                    case EPortraitColorType.HAIR:
                        portraitData.HairColor = colordata;
                        break;
                }
            }
        }

        // Without a clothing control or selected item, the clothing ID falls back to 0.
        long clothingID = _clothingControls?.SelectedItem?.ID ?? 0;
        portraitData.ClothingID = clothingID;

        return portraitData;
    }
}

/*
 * Holds two components. UIItemGroupFilter pairs a toggle with the item group names that
 * UIItemTypeFiltersController reads when that toggle is on. UIItemsByCategory fills its sibling
 * UIItemTypeGroup on Init with the items of the group whose ID equals GroupID.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;
using Cards;
using DeInspektor.Attributes;
using Sirenix.OdinInspector;
using VALSAFEN;
using VALSAFEN.UI;

public class UIItemGroupFilter : MonoBehaviour
{
    [AutoReference] public ExtensionsToggle Toggle;
    
    /// <summary>
    /// Entries are matched against each group's EditorObjectName, not its ID.
    /// </summary>
    public List<string> ItemTypes;

    List<string> getItemGroups()
    {
        GM.Init();
        return LogicEngine.GameData.ItemGroups.Select(group => group.EditorObjectName).ToList();
    }
}

public class UIItemsByCategory : UIGroupController
{
    public long GroupID;
    
    private UIItemTypeGroup _itemsGroup;
    
    /// <summary>
    /// Builds name/ID pairs for every item group: the editor name is the label and the group ID is
    /// the stored value.
    /// </summary>
    public IList<ValueDropdownItem<long>> IDs()
    {
        var ids = new ValueDropdownList<long>();

        foreach (var itemGroup in GameData.ItemGroups)
        {
            ids.Add(itemGroup.EditorObjectName,itemGroup.ID);    
        }
        
        return ids;
    }

    public override void Init()
    {
        base.Init();

        _itemsGroup = GetComponent<UIItemTypeGroup>();
        // Nothing is built when there is no sibling UIItemTypeGroup component.
        _itemsGroup?.CreateGroup(GameData.Items.ByGroup(GetGroup()));
    }

    private clItemGroup GetGroup()
    {
        return GameData.ItemGroups.Find(group => group.ID == GroupID);
    }
}

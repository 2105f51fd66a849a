/*
 * Filters the inventory items view by item group using a set of toggles. Start subscribes to the
 * toggle group and, when a SelectedToggle is set, switches it on and filters once. Each change
 * rebuilds the ItemsGroup visibility filter: the AllToggle clears it, and any other selection
 * shows an item only when one of its groups matches a group named by an enabled UIItemGroupFilter.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using DeInspektor.Attributes;

public class UIItemTypeFiltersController : MonoBehaviour
{
    [AutoReference] public UIInventoryItemsGroup   ItemsGroup;
    [AutoReference] public ExtensionsToggleGroup ToggleGroup;
    
    public          ExtensionsToggle             SelectedToggle;
    public          ExtensionsToggle             AllToggle;

    public List<UIItemGroupFilter> ItemGroupFilters = new List<UIItemGroupFilter>();
  
    void Start()
    {
        ToggleGroup.onToggleGroupToggleChanged.AddListener(OnFiltersChanged);

        if (SelectedToggle != null)
        {
            SelectedToggle.IsOn = true;
            UpdateFiltering();
        }
    }

    void OnFiltersChanged(bool isOn)
    {
        UpdateFiltering();
    }

    void UpdateFiltering()
    {
        // Without an items group there is nothing to filter, so toggle changes are ignored.
        if (ItemsGroup == null)
        {
            return;
        }
        
        if (ToggleGroup.SelectedToggle == AllToggle)
        {
            ItemsGroup?._visibilityFilters.Clear();
            ItemsGroup?.UpdateVisibilityFilters();
            return;
        }

        var allowedGroups = GetItemGroups();
        
        // Clearing before adding keeps filters from stacking up across successive toggle changes.
        ItemsGroup?._visibilityFilters.Clear();
        ItemsGroup?.AddVisibleByFilter(item => item.ItemType.Groups.Intersect(allowedGroups).Any(), false);
        ItemsGroup?.UpdateVisibilityFilters();
    }

    /// <summary>
    /// Takes every switched-on filter's group names and maps each one to the clItemGroup whose
    /// EditorObjectName matches. Duplicates are kept, so two enabled filters naming the same group
    /// give two list entries.
    /// </summary>
    public List<clItemGroup> GetItemGroups()
    {
        return ItemGroupFilters
            .Where(filter => filter.Toggle.IsOn)
            .SelectMany(filter => filter.ItemTypes)
            .Select(s => GameData.ItemGroups.Find(group => group.EditorObjectName == s))
            .ToList();
    }
}

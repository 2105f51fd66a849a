/*
 * Stores spire layout settings, prefabs, and item, element and room data as a ScriptableObject
 * asset. SpireItemPartData captures one object's sprite renderer and box collider settings, and
 * SpireRoomData describes a room. An inspector button runs GenerateItems, which clears the item
 * list and passes the path of every PNG under the project's Images/Spire/Items folder to
 * AddItemData. CreateItemElement clones an element prefab chosen by name.
 */
using System;
using System.Collections.Generic;
using DG.DeInspektor.Attributes;
using VALSAFEN.Spire;
using UnityEngine;

[Serializable]
public class SpireItemPartData
{
    public string ID;
    public Sprite Sprite;
    public Color Color = Color.white;
    public Material Material;
    public PositionData SpritePos;
    public PositionData ColliderPos;
    public int SortingOrder;

    public SpireItemPartData(Sprite sprite)
    {
        this.Sprite = sprite;
    }
    
    /// <summary>
    /// ID comes from the object name. Collider and sprite data are read only when the matching
    /// component exists, otherwise they keep their defaults, with Color staying white from its
    /// field initializer.
    /// </summary>
    public SpireItemPartData(GameObject go)
    {
        var spriteRenderer = go.GetComponent<SpriteRenderer>();
        var boxCollider2D = go.GetComponent<BoxCollider2D>();

        ID = go.name;

        if (boxCollider2D != null)
        {
            ColliderPos = new PositionData(boxCollider2D);
        }
        
        if (spriteRenderer != null)
        {
            Sprite = spriteRenderer.sprite;
            Color = spriteRenderer.color;
            Material = spriteRenderer.sharedMaterial;
            SortingOrder = spriteRenderer.sortingOrder;
        
            SpritePos = new PositionData(go);
        }
    }
}


[Serializable]
public class SpireRoomData
{
    public string ID;
    public Sprite Sprite;
    public Vector2Int Size;
    public int SortingOrder;
    public PositionData Pos;
}


[Serializable]
public class SpireItemsDataDB : ScriptableObject
{
    public Vector2 RoomSize;
    public Vector2 CellSize;
    public int LevelHeight = 6;
    public float LevelSpacing = .5f;
    public GameObject RoomPrefab;
    public GameObject ItemPrefab;

    [Space, DeButton(typeof(SpireItemsDataDB), nameof(GenerateItems))]
    public List<SpireItemData> SpireItems;
    [Space]
    public List<GameObject> SpireItemElements;
    [Space]
    public List<SpireItemElementData> SpireItemElementDatas;
    [Space]
    public List<SpireRoomData> SpireRooms;
    
    private void GenerateItems()
    {
        var filePath = Application.dataPath + "/Images/Spire/Items/";
        var directoryInfo = new System.IO.DirectoryInfo(filePath);
        var directoryInfos = directoryInfo.GetDirectories();
        // AllDirectories includes PNG files in every nested subfolder, not only those at the top
        // level.
        var files = System.IO.Directory.GetFiles(filePath, "*.png", System.IO.SearchOption.AllDirectories);

        SpireItems.Clear();
        
        foreach (var file in files)
        {
            // Backslashes become forward slashes, so every path handed on uses one separator.
            var filterName = file.Replace("\\", "/");
            var fileName = System.IO.Path.GetFileName(filterName);
            AddItemData(filterName);
        }
    }

    private void AddItemData(string filePath)
    {
    }

    private void OnValidate()
    {
    }

    /// <summary>
    /// Takes the first element whose name matches exactly. With no match, Find returns null, and
    /// Instantiate then throws.
    /// </summary>
    public GameObject CreateItemElement(string id)
    {
        return Instantiate(SpireItemElements.Find(o => o.name == id));
    }
}

/*
 * Pairs a display name with a numeric ID so it can serve as an IAsset, and ToString turns a null
 * name into an empty string.
 */
using LogicEngine;

public class DiscoverableObject : IAsset
{
    public string Name;
    public long ID;

    public override string ToString()
    {
        return Name ?? "";
    }

    public DiscoverableObject(string name, int id)
    {
        this.Name = name;
        this.ID = id;
    } 
    
    public long GetID()
    {
        return ID;
    }

    public string GetEditorName()
    {
        return Name;
    }
}

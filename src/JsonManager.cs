/*
 * Writes a JSON string to Resources/Json/<name>.json under the application data folder,
 * overwriting any existing file.
 */
using System.IO;

public static class JsonManager
{
    public static void Save(string data, string name)
    {
        File.WriteAllText(UnityEngine.Application.dataPath + "/Resources/Json/" + name + ".json", data);
    }
    
    public static string Load(string name)
    {
        return "";
    }
}

/*
 * On Start, writes LogicEngine.SM.Game to game.dat under persistentDataPath with BinaryFormatter,
 * then reads it back into a local Game if the file exists. Every object reachable from Game must
 * be binary-serializable.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class TestSerializer : MonoBehaviour
{
    private void Start()
    {
        Save();
        Load();
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/game.dat");
        bf.Serialize(file, LogicEngine.SM.Game);
        file.Close();
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/game.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/game.dat", FileMode.Open, FileAccess.Read);
            LogicEngine.Game game = (LogicEngine.Game)bf.Deserialize(file);
            file.Close();
        }
    }
}

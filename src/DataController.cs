using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataController : MonoBehaviour
{
    public static DataController instance;

    // game data for a new player, set in the scene
    public GameData data;

    private string dataFilePath;
    private BinaryFormatter binaryFormatter;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            binaryFormatter = new BinaryFormatter();
            dataFilePath = Application.persistentDataPath + "/Dino_Game.dat";
        }
    }

    // load saved game data, if there is any
    public void RefreshData()
    {
        if (File.Exists(dataFilePath))
        {
            using (FileStream fileStream = new FileStream(dataFilePath, FileMode.Open))
            {
                data = (GameData)binaryFormatter.Deserialize(fileStream);
            }
        }
    }

    public void SaveData(GameData data)
    {
        using (FileStream fileStream = new FileStream(dataFilePath, FileMode.Create))
        {
            binaryFormatter.Serialize(fileStream, data);
        }
    }
}

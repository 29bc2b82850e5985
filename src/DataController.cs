/*
 * Loads and saves GameData as a binary file in the persistent data path, with a binder that limits
 * which types a file may name. Awake sets up the formatter and path only on the object that
 * becomes the shared instance, so RefreshData and SaveData need that Awake first. RefreshData
 * leaves data unchanged when no file exists, so the scene's new-player data stays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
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

            binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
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

    // only the save's own types: a file that names others is refused
    private class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Types match on full name alone; the assembly name is ignored.
            return Array.Find(new[] { typeof(GameData), typeof(LevelData), typeof(List<LevelData>) }, type => type.FullName == typeName) ?? throw new SerializationException(typeName);
        }
    }
}

/*
 * Saves the game and options as BinaryFormatter files under Application.persistentDataPath. They
 * go in a Steam or Epic subfolder chosen by DrmMode on each call. Example path: persistentDataPath
 * + "/savedata/Steam/" + "options.sav".
 */
using Assets.Scripts.Save_System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class StandardSaveHandler : ISaveHandler
{
    private const string STEAM_SAVEDATA_DIRECTORY = "/savedata/Steam/";
    private const string EPIC_SAVEDATA_DIRECTORY = "/savedata/Epic/";
    private const string SAVEGAME = "savegame.sav";
    private const string OPTIONS = "options.sav";
    /// <summary>
    /// Rewired's binary input mapping store, looked up once when the handler is constructed.
    /// </summary>
    private readonly Rewired.Data.UserDataStore_BinaryFile mappingDataStore;

    public StandardSaveHandler() {
        mappingDataStore = Object.FindObjectOfType<Rewired.Data.UserDataStore_BinaryFile>();
    }

    public bool ExistsSavegame()
    {
        return Exists(SAVEGAME);
    }

    public SaveGame Load()
    {
        return Load<SaveGame>(SAVEGAME);
    }

    public void Save(SaveGame saveGame)
    {
        Save(SAVEGAME, saveGame);
    }

    public void DeleteSavegame()
    {
        Delete(SAVEGAME);
    }

    public void SaveOptionsData(OptionsData options)
    {
        // Input mappings are saved through Rewired before the options file is written.
        mappingDataStore.Save();
        Save(OPTIONS, options);
    }

    public OptionsData LoadOptionsData()
    {
        return Load<OptionsData>(OPTIONS);
    }

    public bool ExistsOptionsData()
    {
        return Exists(OPTIONS);
    }

    private T Load<T>(string fileName)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        using FileStream stream = new FileStream(Application.persistentDataPath + SavedataDirectory() + fileName, FileMode.Open);
        T data = (T)formatter.Deserialize(stream);
        return data;
    }

    private void Save(string fileName, object data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // CreateDirectory does nothing when the folder already exists. FileMode.Create then
        // overwrites any earlier file.
        Directory.CreateDirectory(Application.persistentDataPath + SavedataDirectory());
        using FileStream stream = new FileStream(Application.persistentDataPath + SavedataDirectory() + fileName, FileMode.Create);
        formatter.Serialize(stream, data);
    }

    private bool Exists(string fileName)
    {
        return File.Exists(Application.persistentDataPath + SavedataDirectory() + fileName);
    }

    private void Delete(string fileName)
    {
        // File.Delete does not throw when the file is absent.
        File.Delete(Application.persistentDataPath + SavedataDirectory() + fileName);
    }

    /// <summary>
    /// The constants begin with a slash because persistentDataPath has no trailing separator.
    /// </summary>
    private string SavedataDirectory()
    {
        if (DrmMode.SteamMode())
        {
            return STEAM_SAVEDATA_DIRECTORY;
        }
        else
        {
            return EPIC_SAVEDATA_DIRECTORY;
        }
    }
}

/*
 * Saves, loads, checks for and deletes the save game, and saves, loads and checks for options
 * data.
 */
using Assets.Scripts.Save_System;

public interface ISaveHandler
{
    void Save(SaveGame saveGame);
    SaveGame Load();

    bool ExistsSavegame();
    void DeleteSavegame();

    void SaveOptionsData(OptionsData options);
    OptionsData LoadOptionsData();

    bool ExistsOptionsData();
}

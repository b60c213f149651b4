/*
 * Moves game progress and options between static game state and a save handler. The handler is
 * created on first use and shared statically. Start loads the stored options, or defaults when
 * none exist, then can save the game. In demo mode every write and delete is skipped, but loading
 * still runs.
 */
using Assets.Scripts.Manager;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveGameManager : MonoBehaviour
{
    [SerializeField] private bool saveOnStart;

    /// <summary>
    /// Shared by all instances and created lazily by SaveSystem().
    /// </summary>
    private static ISaveHandler saveSystem;
    /// <summary>
    /// Snapshot of the options last read or written. SaveOptions compares against it to avoid
    /// writing unchanged options.
    /// </summary>
    private Assets.Scripts.Save_System.OptionsData lastSavedOptions;
    /// <summary>
    /// Static, so it survives scene loads for the rest of the run.
    /// </summary>
    private static bool optionsAlreadyLoaded;

    public static bool IgnoreKeyboardMapping { get; set; }

    void Start()
    {
        if (ExistsOptionsData())
        {
            LoadOptionsData();
        }
        else if (!DemoMode.DemoModeEnabled || !optionsAlreadyLoaded)
        {
            OptionsManager.LoadDefaultData();
        }

        optionsAlreadyLoaded = true;

        if (saveOnStart)
        {
            SaveGame();
        }

        // The flag is consumed once. It is cleared, then the options now held by OptionsManager
        // are written out.
        if (IgnoreKeyboardMapping)
        {
            IgnoreKeyboardMapping = false;
            SaveOptions();
        }
    }

    public bool ExistsSavegame()
    {
        return SaveSystem().ExistsSavegame();
    }

    public void SaveGame()
    {
        if (!DemoMode.DemoModeEnabled)
        {
            // When the active scene is named continue, the save records SceneLoader.NextLevel
            // instead of that scene.
            string savedSceneName = SceneManager.GetActiveScene().name == "continue" ? SceneLoader.NextLevel : SceneManager.GetActiveScene().name;
            // The live InventoryManager instance supplies the items when present. Otherwise the
            // static CurrentItems list is used.
            SaveGame save = new SaveGame
            {
                level = savedSceneName,
                score = InventoryManager.Score,
                lives = GameController.Lives.Value,
                money = InventoryManager.Money,
                items = Singleton<InventoryManager>.Instance ? Singleton<InventoryManager>.Instance.CurrentItemsForSaving() : InventoryManager.CurrentItems.ToArray(),
                currentPresetItem = PresetPrizeManager.current,
                talkedToAllNpcs = NpcManager.TalkedToAllNpcs,
                boughtAnyItem = ShopSeller.BoughtAnyItem,
                levelSelectionUsed = GameController.LevelSelectionUsed
            };
            SaveSystem().Save(save);
        }
    }

    /// <summary>
    /// Reads the save and pushes every stored value back into the static game state. It does not
    /// check that a save exists, so callers check ExistsSavegame first. The save is returned so the
    /// caller can read the stored level.
    /// </summary>
    public SaveGame LoadGame()
    {
        SaveGame save = SaveSystem().Load();

        GameController.Lives = save.lives;
        InventoryManager.Money = save.money;
        InventoryManager.Score = save.score;
        InventoryManager.OverrideCurrentItems(save.items);
        PresetPrizeManager.current = save.currentPresetItem;
        NpcManager.TalkedToAllNpcs = save.talkedToAllNpcs;
        ShopSeller.BoughtAnyItem = save.boughtAnyItem;
        GameController.LevelSelectionUsed = save.levelSelectionUsed;

        return save;
    }

    public void DeleteSavegame()
    {
        if (!DemoMode.DemoModeEnabled)
        {
            SaveSystem().DeleteSavegame();
        }
    }

    public bool ExistsOptionsData()
    {
        return SaveSystem().ExistsOptionsData();
    }

    public void SaveOptions()
    {
        if (!DemoMode.DemoModeEnabled)
        {
            Assets.Scripts.Save_System.OptionsData optionsData = new Assets.Scripts.Save_System.OptionsData
            {
                diet = OptionsManager.Diet,
                language = OptionsManager.Language,
                masterVolume = OptionsManager.MasterVolume,
                musicVolume = OptionsManager.MusicVolume,
                sfxVolume = OptionsManager.SfxVolume,
                gameCompleted = OptionsManager.GameCompleted,
                vibration = OptionsManager.Vibration,
                infiniteLives = OptionsManager.InfiniteLives,
                assistedCollision = OptionsManager.AssistedCollision,
                assistedControls = OptionsManager.AssistedControls,
                keyboardMap = OptionsManager.KeyboardMap
            };

            // A write happens when nothing has been saved or loaded yet, or when Equals reports a
            // difference from the snapshot.
            if (lastSavedOptions == null || !lastSavedOptions.Equals(optionsData))
            {
                SaveSystem().SaveOptionsData(optionsData);
                lastSavedOptions = new Assets.Scripts.Save_System.OptionsData(optionsData);
            }
        }
    }

    public Assets.Scripts.Save_System.OptionsData LoadOptionsData()
    {
        Assets.Scripts.Save_System.OptionsData optionsData = SaveSystem().LoadOptionsData();

        OptionsManager.Diet = optionsData.diet;
        OptionsManager.Language = optionsData.language;
        OptionsManager.MasterVolume = optionsData.masterVolume;
        OptionsManager.MusicVolume = optionsData.musicVolume;
        OptionsManager.SfxVolume = optionsData.sfxVolume;
        OptionsManager.GameCompleted = optionsData.gameCompleted;
        OptionsManager.Vibration = optionsData.vibration;
        OptionsManager.InfiniteLives = optionsData.infiniteLives;
        OptionsManager.AssistedCollision = optionsData.assistedCollision;
        OptionsManager.AssistedControls = optionsData.assistedControls;

        // A missing stored map, or the IgnoreKeyboardMapping flag, gives a fresh KeyboardMap
        // instead of the saved one.
        if (optionsData.keyboardMap == null || IgnoreKeyboardMapping)
        {
            OptionsManager.KeyboardMap = new KeyboardMap();
        }
        else
        {
            OptionsManager.KeyboardMap = optionsData.keyboardMap;
        }

        // Loaded values become the snapshot, so an immediate SaveOptions with no changes writes
        // nothing.
        lastSavedOptions = new Assets.Scripts.Save_System.OptionsData(optionsData);

        return optionsData;
    }

    private ISaveHandler SaveSystem()
    {
        if (saveSystem == null)
        {
            saveSystem = new StandardSaveHandler();
        }
        return saveSystem;
    }
}

using System.IO;
using Assets.Scripts.Save_System;
using Headless;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Starts the game from the start's boot scene and drives its menus by keys.</summary>
public abstract class MenuTest : GameTest
{
    /// <summary>Boots the game and waits until the main menu takes input.</summary>
    protected static void Boot(bool demoMode = false, bool debugMode = false)
    {
        Scenes.Register(demoMode, debugMode);
        Engine.LoadScene(Scenes.Boot);
        Engine.Seconds(demoMode ? 8 : 6);
    }

    protected static string Selected => EventSystem.current?.currentSelectedGameObject?.name;

    /// <summary>Moves down through the menu until the named item is selected.</summary>
    protected static void SelectDown(string item)
    {
        for (int i = 0; i < 12 && Selected != item; i++) Press(KeyboardKeyCode.DownArrow, 30);
    }

    protected static T Find<T>(string name) where T : Component => Kit.Find<T>(name);

    protected string SaveFolder => Path.Combine(DataFolder, "savedata", "Epic");

    /// <summary>Writes a saved game as the game writes it.</summary>
    protected static void SaveGame(string level, int lives = 3) =>
        new StandardSaveHandler().Save(new SaveGame { level = level, lives = lives, items = new ItemType[0] });

    /// <summary>Writes an options file as the game writes it (the input maps beside it).</summary>
    protected static void SaveOptions(OptionsData options)
    {
        Engine.Build(() => InputManager());
        options.keyboardMap ??= new KeyboardMap();
        new StandardSaveHandler().SaveOptionsData(options);
        Engine.Reset();
    }
}

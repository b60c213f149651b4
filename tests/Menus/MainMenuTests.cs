/*
 * Covers the main menu's buttons after Boot: continuing a save, starting over a save behind a
 * confirmation popup, the extra modes locked until the game is completed or open in debug mode,
 * the level selector, credits and exit. Tests that need a save call SaveGame before Boot so the
 * menu starts with one.
 */
using System.IO;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : MenuTest
{
    [Fact]
    public void Continue_loads_the_saved_level_with_its_lives()
    {
        SaveGame("level_02", lives: 5);
        Boot();

        // With a save present, the New Game button reads Continue.
        Assert.Equal("Continue", Find<TextMeshProUGUI>("New Game").text);
        Press(KeyboardKeyCode.Return);

        Assert.Equal("level_02", Engine.SceneName);
        Assert.Equal(5, GameController.Lives);
    }

    [Fact]
    public void New_game_over_a_save_asks_first_and_cancelling_keeps_the_save()
    {
        SaveGame("level_02");
        Boot();
        SelectDown("Load Game");
        Press(KeyboardKeyCode.Return);
        // The button named Load Game, pressed with a save present, opens this popup.
        GameObject popup = Find<NewGamePopup>("New Game Popup").gameObject;
        Assert.True(popup.activeInHierarchy);

        Press(KeyboardKeyCode.Backspace);
        Assert.False(popup.activeInHierarchy);
        Assert.Equal("Load Game", Selected);
        // Backspace closes the popup, puts the selection back on Load Game and leaves the save
        // file in place.
        Assert.True(File.Exists(Path.Combine(SaveFolder, "savegame.sav")));

        Press(KeyboardKeyCode.Return);
        // The first Return reopens the popup and the second confirms it.
        Press(KeyboardKeyCode.Return);
        Assert.Equal("intro_cinematic", Engine.SceneName);
    }

    [Fact]
    public void Without_a_save_continue_is_not_interactable_and_new_game_starts_the_intro()
    {
        Boot();

        // Without a save Load Game cannot be pressed, so Down from the first button lands on
        // Options.
        Assert.False(Find<Button>("Load Game").interactable);
        Press(KeyboardKeyCode.DownArrow);
        Assert.Equal("Options", Selected);
        Press(KeyboardKeyCode.UpArrow);
        Press(KeyboardKeyCode.Return);
        Assert.Equal("intro_cinematic", Engine.SceneName);
        Assert.False(GameController.LevelSelectionUsed);
    }

    [Fact]
    public void The_extra_modes_stay_locked_until_the_game_is_completed()
    {
        Boot();
        Assert.False(Find<Button>("Classic Mode").interactable);
        // The first child of Boss Rush is active while the mode is locked.
        Assert.True(Find<Button>("Boss Rush").transform.GetChild(0).gameObject.activeInHierarchy);

        // Spending a frame in a scene with a GameCompletedManager marks the game completed, and
        // the menu then opens Boss Rush.
        Engine.RegisterScene("ending", () => Scenes.Managers().AddComponent<GameCompletedManager>());
        Engine.LoadScene("ending");
        Engine.Frame();
        Engine.LoadScene("main_menu");
        Engine.Seconds(2);
        SelectDown("Boss Rush");
        Press(KeyboardKeyCode.Return);

        Assert.Equal("boss_rush", Engine.SceneName);
        // Boss Rush starts with a single life.
        Assert.Equal(1, GameController.Lives);
    }

    [Fact]
    public void Classic_mode_is_open_in_debug_mode()
    {
        Boot(debugMode: true);
        SelectDown("Classic Mode");
        Press(KeyboardKeyCode.Return);

        Assert.Equal("classic_intro", Engine.SceneName);
    }

    [Fact]
    public void The_level_selector_starts_the_chosen_level_and_cancel_goes_back()
    {
        Boot(debugMode: true);
        SelectDown("Level Selection");
        Press(KeyboardKeyCode.Return);
        Press(KeyboardKeyCode.Backspace);
        Assert.Equal("Level Selection", Selected);

        Press(KeyboardKeyCode.Return);
        // Down moves the selector from level_01 to level_02.
        Press(KeyboardKeyCode.DownArrow, 30);
        Assert.Equal("level_02", Selected);
        Press(KeyboardKeyCode.Return);

        Assert.Equal("level_02", Engine.SceneName);
        Assert.True(GameController.LevelSelectionUsed);
    }

    [Fact]
    public void Credits_go_back_to_the_main_menu()
    {
        Boot();
        SelectDown("Credits");
        Press(KeyboardKeyCode.Return);
        Assert.True(Find<CreditsScreen>("Credits Screen").gameObject.activeInHierarchy);
        Assert.False(Find<Button>("Options").gameObject.activeInHierarchy);

        Press(KeyboardKeyCode.Escape);
        Assert.True(Find<Button>("Options").gameObject.activeInHierarchy);
        // Escape closes the credits and puts the selection back on Credits.
        Assert.Equal("Credits", Selected);
    }

    [Fact]
    public void Exit_quits_the_game()
    {
        Boot();
        SelectDown("Exit");
        Press(KeyboardKeyCode.Return);

        Assert.True(Engine.QuitRequested);
    }
}

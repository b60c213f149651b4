/*
 * Tests the pause menu in remake mode: it stops time, ignores movement keys, opens and closes the
 * in-game options, resumes and exits to the main menu. A second test checks that the inventory
 * panel shows the held medallion and collectibles, and that closing it writes options.sav to the
 * save folder. The selected entry is read from the "Description" text.
 */
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;

public class PauseTests : LevelTest
{
    private static string Description => Find<TextMeshPro>("Description").text;

    [Fact]
    public void Pause_stops_time_and_its_menu_resumes_opens_the_options_and_exits_to_the_main_menu()
    {
        Play("level_01", () => { InLevel(); Floor(0, 8); Alex(2.5f); });
        Press(KeyboardKeyCode.Escape);
        Assert.True(PauseManager.Instance.Paused);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Continue", Description);
        // Held for 20 frames while paused, left leaves Alex at 2.5.
        Engine.Hold(KeyboardKeyCode.LeftArrow);
        Engine.Frame(20);
        Engine.Release(KeyboardKeyCode.LeftArrow);
        Assert.Equal(2.5f, AlexPosition.x);

        // One press down moves the menu from Continue to Options.
        Press(KeyboardKeyCode.DownArrow);
        Assert.Equal("Options", Description);
        Press(KeyboardKeyCode.Return);
        Assert.True(Shown("In-game Options"));
        Press(KeyboardKeyCode.Backspace);
        Assert.False(Shown("In-game Options"));
        // Up returns to Continue, and Return unpauses with the time scale back at 1.
        Press(KeyboardKeyCode.UpArrow);
        Press(KeyboardKeyCode.Return);
        Assert.False(PauseManager.Instance.Paused || Shown("Inventory Menu"));
        Assert.Equal(1, Time.timeScale);
        WalkTo(4);

        Press(KeyboardKeyCode.Escape);
        // Three presses down from Continue reach the exit entry.
        for (int i = 0; i < 3; i++) Press(KeyboardKeyCode.DownArrow);
        Press(KeyboardKeyCode.Return);
        Assert.Equal("main_menu", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void The_inventory_shows_what_Alex_holds_and_closing_it_saves_the_options()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.SunStoneMedallion, ItemType.TelepathyBall });
        Play("level_01", () => { InLevel(); Floor(0, 8); Alex(2.5f); });
        string options = System.IO.Path.Combine(SaveFolder, "options.sav");
        // No options file exists before the panel is closed.
        Assert.False(System.IO.File.Exists(options));

        Press(KeyboardKeyCode.Escape);
        Assert.True(Find<SpriteRenderer>("Medallion").enabled);
        Assert.Equal("TelepathyBall icon", Find<SpriteRenderer>("Collectible 1").sprite.name);
        // The second collectible slot has no sprite because only one collectible is held.
        Assert.Null(Find<SpriteRenderer>("Collectible 2").sprite);
        Assert.False(Shown("Hirotta Stone Button"));
        // Right moves onto the medallion, whose description is the text key SUN_STONE.
        Press(KeyboardKeyCode.RightArrow);
        Assert.Equal("SUN_STONE", Description);
        Press(KeyboardKeyCode.Escape);
        Assert.True(System.IO.File.Exists(options));
    }
}

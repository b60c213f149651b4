/*
 * Tests the classic-mode pause screen: its money, lives and score counts, which item slots show,
 * and using the item under the selector arrow. The arrow is moved by holding arrow keys for real
 * seconds, because the pause sets the time scale to 0. The exit popup is also tested, both closing
 * and confirming it. Each test fills the inventory with OverrideCurrentItems before Play, so the
 * slots reflect it.
 */
using System.Linq;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;

public class ClassicPauseTests : LevelTest
{
    /// <summary>
    /// The arrow's local x; the second test compares it with 0 at the left end and Usable.Length -
    /// 1 at the right.
    /// </summary>
    private static float Arrow => Find<ItemSelectorClassic>("Arrow").transform.localPosition.x;

    /// <summary>Holds the arrow key for the given real seconds (the pause stops game time).</summary>
    private static void Slide(KeyboardKeyCode key, float seconds)
    {
        Engine.Hold(key);
        Engine.Seconds(seconds);
        Engine.Release(key);
        // One more frame lets the game read the release.
        Engine.Frame();
    }

    [Fact]
    public void The_classic_pause_shows_the_counts_uses_the_item_under_the_arrow_and_its_popup_exits()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.PowerBracelet, ItemType.Life });
        InventoryManager.Money = 30;
        InventoryManager.Score = 500;
        Play("level_01_classic", () => { InLevel(classic: true); Floor(0, 8); Alex(2.5f); });

        Press(KeyboardKeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "30", "3", "500" }, new[] { "Money", "Lives", "Score" }.Select(n => Find<TextMeshPro>(n + " Count").text));
        Assert.True(Shown("Life Slot") && Shown("PowerBracelet Slot") && !Shown("TeleportPowder Slot"));
        // A 0.3 s hold moves the arrow onto the Life slot; Return uses it, so lives go from 3 to 4
        // and its slot hides.
        Slide(KeyboardKeyCode.RightArrow, 0.3f);
        Press(KeyboardKeyCode.Return);
        Assert.Equal(4, GameController.Lives);
        Assert.False(Shown("Life Slot"));

        Press(KeyboardKeyCode.Z);
        Assert.True(Shown("Exit Popup"));
        Press(KeyboardKeyCode.Backspace);
        Assert.False(Shown("Exit Popup"));
        // Closing the popup leaves the arrow where it was, 1.2 to one decimal place.
        Assert.Equal(1.2f, Arrow, 1);
        Press(KeyboardKeyCode.Z);
        // Z reopens the popup and Return confirms it, which loads the main menu and puts the time
        // scale back to 1.
        Press(KeyboardKeyCode.Return);
        Assert.Equal("main_menu", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void A_hidden_slot_gives_nothing_the_stone_stays_and_hides_with_the_pause_and_the_popup_holds_the_pause()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.HirottaStone });
        Play("level_01_classic", () => { InLevel(classic: true); Floor(0, 8); Alex(2.5f); });
        // The stone view stays hidden until the stone is used.
        Assert.False(Shown("Stone"));

        Press(KeyboardKeyCode.Escape);
        // Holding left stops the arrow at the first slot, which is hidden because only the stone
        // is owned.
        Slide(KeyboardKeyCode.LeftArrow, 0.2f);
        Assert.Equal(0, Arrow);
        // Return on the hidden bracelet slot gives nothing.
        Press(KeyboardKeyCode.Return);
        Assert.False(AKUtils.AlexPunchController().PowerBracelet);
        // A 2 s hold carries the arrow to the last slot, the stone's.
        Slide(KeyboardKeyCode.RightArrow, 2);
        Assert.Equal(Usable.Length - 1, Arrow);
        Press(KeyboardKeyCode.Return);
        Assert.True(Shown("Stone") && Shown("HirottaStone Slot"));
        // Using the stone keeps it in the inventory.
        Assert.Contains(ItemType.HirottaStone, InventoryManager.CurrentItems);
        Press(KeyboardKeyCode.Escape);
        Assert.False(Shown("Stone") || PauseManager.Instance.Paused);

        // Escape with the exit popup open is expected to leave the game paused.
        Press(KeyboardKeyCode.Escape);
        Press(KeyboardKeyCode.Z);
        Press(KeyboardKeyCode.Escape);
        Assert.True(PauseManager.Instance.Paused && Shown("Exit Popup"));
    }
}

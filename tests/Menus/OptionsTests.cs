/*
 * Drives the options screen with simulated key presses and checks that each change applies at once
 * and is still there after leaving, reloading or rebooting. Every test first calls OpenOptions,
 * which boots, selects the Options entry and confirms it. The menu state is read back through the
 * selected entry's name, the labels on screen, the OptionsManager values, the options.sav file in
 * the save folder, and the Rewired player's buttons.
 */
using System;
using System.IO;
using Assets.Scripts.Manager;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;

public class OptionsTests : MenuTest
{
    /// <summary>
    /// Boots, moves the selection to the Options entry and confirms it. The first test shows that
    /// the screen this opens has Master Volume selected.
    /// </summary>
    private static void OpenOptions()
    {
        Boot();
        SelectDown("Options");
        Press(KeyboardKeyCode.Return, 30);
    }

    [Fact]
    public void Volume_and_language_change_at_once_and_are_saved_on_leaving()
    {
        OpenOptions();
        Assert.Equal("Master Volume", Selected);
        // A single left press on the volume is expected to leave it at 9, as checked below.
        Press(KeyboardKeyCode.LeftArrow, 30);
        SelectDown("Language");
        // A single right press on Language must relabel the open screen in Spanish at once, before
        // the menu is left.
        Press(KeyboardKeyCode.RightArrow, 30);

        Assert.Equal(9, OptionsManager.MasterVolume);
        Assert.Equal("Volumen general", Find<TextMeshProUGUI>("Master Volume").text);
        // Backspace leaves the options and returns the selection to the Options entry, whose own
        // label is already translated.
        Press(KeyboardKeyCode.Backspace);

        Assert.Equal("Options", Selected);
        Assert.Equal("Opciones", Find<TextMeshProUGUI>("Options").text);
        // After main_menu is loaded again, both values must still hold. A value kept only on the
        // closed options screen would not pass this.
        Engine.LoadScene("main_menu");
        Engine.Seconds(2);
        Assert.Equal(9, OptionsManager.MasterVolume);
        Assert.Equal(SystemLanguage.Spanish, OptionsManager.Language);
    }

    [Fact]
    public void Leaving_unchanged_options_does_not_write_them_again()
    {
        OpenOptions();
        // Leaving once ensures that options.sav exists before its timestamp is changed.
        Press(KeyboardKeyCode.Backspace);
        string options = Path.Combine(SaveFolder, "options.sav");
        // The file is stamped with a fixed past time. Any write on the second visit would replace
        // that time and fail the final assertion.
        DateTime written = new DateTime(2020, 1, 1);
        File.SetLastWriteTimeUtc(options, written);

        // Opens and leaves the options with nothing changed.
        Press(KeyboardKeyCode.Return, 30);
        Press(KeyboardKeyCode.Backspace);

        Assert.Equal(written, File.GetLastWriteTimeUtc(options));
    }

    [Fact]
    public void Toggles_and_selectors_apply_their_option()
    {
        OpenOptions();
        SelectDown("Diet");
        // One right press on Diet selects Hamburger. Each Return below flips the toggle that is
        // selected.
        Press(KeyboardKeyCode.RightArrow, 30);
        SelectDown("Full Screen");
        Press(KeyboardKeyCode.Return);
        SelectDown("Vertical Sync");
        Press(KeyboardKeyCode.Return);
        SelectDown("Vibration");
        Press(KeyboardKeyCode.Return);

        Assert.Equal(Diet.Hamburger, OptionsManager.Diet);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // GetInt's default of 1 means a missing "vsync" key fails this assertion, so vsync off
        // must also be written to PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("vsync", 1));
        Assert.False(OptionsManager.Vibration);
        // The toggle's state text is read from the first child of the Vibration label.
        Assert.Equal("Off", Find<TextMeshProUGUI>("Vibration").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void Assist_options_ask_for_confirmation_before_turning_on()
    {
        OpenOptions();
        Press(KeyboardKeyCode.A, 30);
        SelectDown("Assisted Controls");
        Press(KeyboardKeyCode.Return);
        // Confirming Assisted Controls opens a popup and does not turn the option on yet.
        Assert.True(Find<AssistedControlsPopup>("Assisted Controls Popup").gameObject.activeInHierarchy);
        // Backspace dismisses the popup, and the option stays off.
        Press(KeyboardKeyCode.Backspace, 30);
        Assert.False(OptionsManager.AssistedControls);

        // The first Return opens the popup again and the second confirms it.
        Press(KeyboardKeyCode.Return);
        Press(KeyboardKeyCode.Return, 30);
        Assert.True(OptionsManager.AssistedControls);

        // Up moves from Assisted Controls to Infinite Lives, which goes through the same popup.
        Press(KeyboardKeyCode.UpArrow, 30);
        Press(KeyboardKeyCode.Return);
        Press(KeyboardKeyCode.Return, 30);
        Assert.True(OptionsManager.InfiniteLives);
        // Once Infinite Lives is on, its toggle is no longer interactable.
        Assert.False(Find<UnityEngine.UI.Toggle>("Infinite Lives").interactable);
    }

    [Fact]
    public void A_remapped_key_fires_its_action_and_is_kept_after_a_restart()
    {
        OpenOptions();
        Press(KeyboardKeyCode.E, 30);
        // E jumps the selection straight to the Jump Key entry.
        Assert.Equal("Jump Key", Selected);
        Press(KeyboardKeyCode.Return, 30);
        // Escape pressed while a new key is awaited does not end the remap, because J still
        // becomes the jump key.
        Press(KeyboardKeyCode.Escape, 10);
        Press(KeyboardKeyCode.J, 30);

        Player player = ReInput.players.GetPlayer(0);
        Assert.Equal(KeyboardKeyCode.J, OptionsManager.KeyboardMap.jump);
        // Space must no longer fire Jump once J has replaced it.
        Engine.Hold(KeyboardKeyCode.Space);
        Engine.Frame();
        Assert.False(player.GetButton("Jump"));
        Engine.Release(KeyboardKeyCode.Space);
        Engine.Press(KeyboardKeyCode.J);
        Engine.Frame();
        Assert.True(player.GetButtonDown("Jump"));

        // The two Backspaces leave the options and then the menu level above them. Engine.Reset
        // and Boot then stand in for a restart, after which the binding must load again.
        Press(KeyboardKeyCode.Backspace, 30);
        Press(KeyboardKeyCode.Backspace, 30);
        Engine.Reset();
        Boot();
        Engine.Press(KeyboardKeyCode.J);
        Engine.Frame();
        Assert.True(ReInput.players.GetPlayer(0).GetButtonDown("Jump"));
        Assert.Equal(KeyboardKeyCode.J, OptionsManager.KeyboardMap.jump);
    }
}

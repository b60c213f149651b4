/*
 * Checks the Chroma lighting. The device animations must start on boot with a background color,
 * bound keyboard keys must show the highlight color and follow a remap, and quitting must release
 * the device. A second test turns the highlight off through the ChromaManager's color asset. Key
 * reads a key's color from frame 0 of the keyboard animation.
 */
using Assets.Scripts.AKChroma;
using Assets.Scripts.ScriptableObjects;
using ChromaSDK;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;

public class ChromaTests : ServiceTest
{
    /// <summary>
    /// These are the two colors that the keys and devices are compared against.
    /// </summary>
    private static readonly int Background = ChromaAnimationAPI.GetRGB(0, 0, 255), Highlight = ChromaAnimationAPI.GetRGB(0, 255, 0);

    private static int Key(KeyboardKeyCode key) =>
        ChromaAnimationAPI.GetKeyColorName(ChromaManager.KEYBOARD_ANIMATION, 0, ChromaAnimationAPI.GetKeyboardRazerKey(key));

    [Fact]
    public void The_bound_keys_are_lit_over_the_background_follow_a_remap_and_the_device_is_released_on_quit()
    {
        Boot();
        Assert.True(ChromaAnimationAPI.IsPlayingName(ChromaManager.KEYBOARD_ANIMATION));
        // Space and Escape are bound and lit. Q is unbound and shows the background.
        Assert.Equal(new[] { Highlight, Highlight, Background }, new[] { Key(KeyboardKeyCode.Space), Key(KeyboardKeyCode.Escape), Key(KeyboardKeyCode.Q) });
        // LED 14 of the mousepad strip and cell (3, 4) of the keypad grid both show only the
        // background.
        Assert.Equal(Background, ChromaAnimationAPI.Get1DColorName(ChromaManager.MOUSEPAD_ANIMATION, 0, 14));
        Assert.Equal(Background, ChromaAnimationAPI.Get2DColorName(ChromaManager.KEYPAD_ANIMATION, 0, 3, 4));

        SelectDown("Options");
        Press(KeyboardKeyCode.Return);
        // E selects the jump key, and Q is then entered as its new binding. After leaving, Space
        // goes dark and Q is lit.
        Press(KeyboardKeyCode.E);
        Press(KeyboardKeyCode.Return, 12);
        Press(KeyboardKeyCode.Q, 12);
        Press(KeyboardKeyCode.Backspace);
        Assert.Equal(new[] { Background, Highlight }, new[] { Key(KeyboardKeyCode.Space), Key(KeyboardKeyCode.Q) });

        Application.Quit();
        Assert.False(ChromaAnimationAPI.IsInitialized());
        Assert.False(ChromaAnimationAPI.IsPlayingName(ChromaManager.KEYBOARD_ANIMATION));
    }

    [Fact]
    public void Without_the_highlight_the_bound_keys_keep_the_background()
    {
        // The manager's chromaColor is replaced before the level starts, with an asset whose
        // useHighlightColor is false.
        Open("level_01", () => Engine.Set(Scenes.Managers().GetComponent<ChromaManager>(), "chromaColor",
            Kit.Asset<ChromaColor>("Background Only", "useHighlightColor", false)));

        Assert.Equal(new[] { Background, Background }, new[] { Key(KeyboardKeyCode.Space), Key(KeyboardKeyCode.Escape) });
    }
}

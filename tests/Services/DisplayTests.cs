/*
 * Checks camera shake with gamepad vibration, and the resolution option with 16:9 letterboxing.
 * ShakingLevel builds a camera rig at Rest and a falling rock whose animation event starts a spot
 * shake. RigPosition and the pad's motor values are sampled after frames and waits. The resolution
 * test supplies fake display modes, steps through them from the options, and compares the camera
 * rect and the canvas match through AssertView.
 */
using System;
using System.Linq;
using Assets.Scripts.Manager;
using Assets.Scripts.UI;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class DisplayTests : ServiceTest
{
    /// <summary>
    /// This is the rig's local position when it is not shaking. Each shake must return the rig
    /// exactly here.
    /// </summary>
    private static readonly Vector3 Rest = new Vector3(0, 1, -10);

    /// <summary>A level with the camera rig that shakes, and a falling rock whose animation event starts a spot shake.</summary>
    private static void ShakingLevel()
    {
        Add<PauseManager>(Scenes.Managers());
        GameObject rig = Obj("Camera Rig");
        rig.transform.localPosition = Rest;
        rig.AddComponent<CameraShake>();
        Obj("Main Camera", rig).AddComponent<Camera>();
        Obj("Falling Rock").AddComponent<Shaker>();
    }

    private static void Rock() => Engine.AnimationEvent(Find<Shaker>("Falling Rock").gameObject, "PerformShake");

    private static Vector3 RigPosition => Find<CameraShake>("Camera Rig").transform.localPosition;

    private static Resolution Mode(int width, int height) => new Resolution { width = width, height = height };

    /// <summary>The camera's view (x, y, width, height) and the canvas's match, to four places.</summary>
    private static void AssertView(params float[] expected)
    {
        Rect view = Find<Camera>("Main Camera").rect;
        float[] actual = { view.x, view.y, view.width, view.height, Find<GMSCanvasScaler>("Canvas").matchWidthOrHeight };
        // Rounding to four places lets values such as 0.1484375 compare without float noise.
        Assert.Equal(expected.Select(v => Math.Round(v, 4)), actual.Select(v => Math.Round(v, 4)));
    }

    [Fact]
    public void A_spot_shake_moves_the_camera_and_vibrates_the_gamepad_for_its_length_then_both_rest()
    {
        Joystick pad = Engine.Gamepad("XInput Gamepad");
        Open("level_03", ShakingLevel);

        Rock();
        Engine.Frame();
        Assert.NotEqual(Rest, RigPosition);
        // During a spot shake both motors run at full strength.
        Assert.Equal(new[] { 1f, 1f }, new[] { pad.GetVibration(0), pad.GetVibration(1) });

        // Half a second is enough for the spot shake to end, so the camera rests and the motor
        // stops.
        Engine.Seconds(0.5f);
        Assert.Equal(Rest, RigPosition);
        Assert.Equal(0f, pad.GetVibration(0));
    }

    [Fact]
    public void A_spot_shake_overrides_the_constant_one_and_with_vibration_off_only_the_camera_shakes()
    {
        Joystick pad = Engine.Gamepad("XInput Gamepad");
        Open("level_03", ShakingLevel);
        CameraShake.Instance.constantShaking = true;
        Engine.Frame();
        // The constant shake alone vibrates at 0.5. A spot shake raises it to 1, and it falls back
        // to 0.5 after the spot shake ends.
        Assert.Equal(0.5f, pad.GetVibration(0));
        Rock();
        Engine.Frame();
        Assert.Equal(1f, pad.GetVibration(0));
        Engine.Seconds(0.5f);
        Assert.Equal(0.5f, pad.GetVibration(0));

        // With vibration off the camera still moves, but the pad stays at 0.
        OptionsManager.Vibration = false;
        Rock();
        Engine.Frame();
        Assert.NotEqual(Rest, RigPosition);
        Assert.Equal(0f, pad.GetVibration(0));
    }

    [Fact]
    public void A_resolution_chosen_in_the_options_resizes_the_screen_and_the_camera_keeps_16_9_with_bars()
    {
        // 1920 x 1080 is listed twice and appears once in the selector below, so duplicate modes
        // are merged.
        Engine.Display(Mode(1280, 1024), Mode(1920, 1080), Mode(1920, 1080), Mode(2560, 1080));
        Boot();
        AssertView(0, 0, 1, 1, 1);
        SelectDown("Options");
        Press(KeyboardKeyCode.Return);
        SelectDown("Resolution");
        Assert.Equal(new[] { "1280 x 1024", "1920 x 1080", "2560 x 1080" }, Find<ResolutionSelector>("Resolution").Items.ConvertAll(item => item.text));

        // The selector starts on 1920 x 1080, and right moves it to 2560 x 1080. At 16:9 a
        // 1080-high view is 1920 wide, and 1920 / 2560 = 0.75, so the view is pillarboxed from x
        // 0.125 and the canvas matches height (1).
        Press(KeyboardKeyCode.RightArrow, 30);
        Assert.Equal((2560, 1080, FullScreenMode.FullScreenWindow), (Screen.width, Screen.height, Screen.fullScreenMode));
        AssertView(0.125f, 0, 0.75f, 1, 1);

        // A second right press wraps to 1280 x 1024. At 16:9 a 1280-wide view is 720 high, and 720
        // / 1024 = 0.703125, so the view is letterboxed from y (1 - 0.703125) / 2 = 0.1484375 and
        // the canvas matches width (0).
        Press(KeyboardKeyCode.RightArrow, 30);
        AssertView(0, 0.1484375f, 1, 0.703125f, 0);

        SelectDown("Full Screen");
        Press(KeyboardKeyCode.Return);
        // Turning full screen off keeps the chosen 1280 x 1024 and switches to windowed.
        Assert.Equal((1280, 1024, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
    }
}

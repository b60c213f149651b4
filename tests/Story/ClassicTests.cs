/*
 * Checks the classic mode's intro and ending. The intro resizes the screen to 4:3, and holding
 * cancel skips to the classic interstitial map with level_01_classic as the next level. The
 * ending's credits scroll until their last line reaches its limit and then load main_menu.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.UI.Classic;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class ClassicTests : LevelTest
{
    [Fact]
    public void Classic_mode_plays_at_four_by_three_from_its_first_level_and_its_ending_scrolls_back_to_the_menu()
    {
        Engine.RegisterScene("interstitial_map_classic", () => Managers(classic: true, level: false));
        Play("classic_intro", () =>
        {
            Managers(classic: true, level: false);
            Add<ClassicLevelInitializer>(Obj("Initializer"), "firstLevelName", "level_01_classic");
            Obj("Resolution").AddComponent<ResolutionChanger>();
            Skipper("interstitial_map_classic");
        });
        // A 4:3 screen 1080 pixels high is 1080 × 4 / 3 = 1440 wide.
        Assert.Equal(1440, Screen.width);
        Assert.Equal(1080, Screen.height);
        Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);
        HoldFor(KeyboardKeyCode.Backspace, 1.2f);
        Assert.Equal("interstitial_map_classic", Engine.SceneName);
        Assert.Equal("level_01_classic", SceneLoader.NextLevel);

        Play("ending_classic", () =>
        {
            Managers(classic: true, level: false);
            GameObject credits = Obj("Credits");
            // At speed 2 the last line, 4 units below, takes about 2 seconds to reach the limit at
            // 0. That matches the test still finding the ending at 1.8 seconds and the main menu
            // at 2.2.
            Add<EndingClassic>(credits, "speed", 2f, "limit", Obj("Last Line", credits).At(0, -4).transform, "maxLimitPosition", 0f);
        });
        Engine.Seconds(1.8f);
        Assert.Equal("ending_classic", Engine.SceneName);
        Engine.Seconds(0.4f);
        Assert.Equal("main_menu", Engine.SceneName);
    }
}

/*
 * Checks the debug keys in a level opened through Open. With debug mode on, L adds a life, a quick
 * double press of M adds money, F2 reloads the level and clears the safe position, and F1 opens
 * the level selector, which is the classic selector in a classic level. Without debug mode the
 * same keys change nothing. The last test covers the invisibility mode, which M toggles and which
 * hides Alex and the HUD and ignores his death.
 */
using Assets.Scripts.Manager;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class DebugKeysTests : ServiceTest
{
    [Fact]
    public void In_debug_mode_the_keys_add_a_life_money_on_a_double_press_restart_the_level_and_open_the_selector()
    {
        Open("level_02", () => LevelManagers(), debugMode: true);
        Press(KeyboardKeyCode.L);
        // The level starts with 3 lives, so one L press gives 4.
        Assert.Equal(4, GameController.Lives);
        Press(KeyboardKeyCode.M, 30);
        // A single M press followed by the wait adds no money. Only the two closely spaced presses
        // below add 1000.
        Assert.Equal(0, InventoryManager.Money);
        Press(KeyboardKeyCode.M, 5);
        Press(KeyboardKeyCode.M);
        Assert.Equal(1000, InventoryManager.Money);

        GameController controller = GameController.Instance;
        // The safe position is set so that the restart can be seen to clear it.
        SceneLoader.SafePosition = new Vector3(5, 0, 0);
        Press(KeyboardKeyCode.F2);
        Assert.Equal("level_02", Engine.SceneName);
        // A new GameController instance shows that F2 really reloaded the scene and did not only
        // reset values.
        Assert.NotSame(controller, GameController.Instance);
        Assert.Null(SceneLoader.SafePosition);

        Press(KeyboardKeyCode.F1);
        Assert.Equal("level_selector", Engine.SceneName);
    }

    [Fact]
    public void Without_debug_mode_the_debug_keys_do_nothing()
    {
        Open("level_02", () => LevelManagers());
        GameController controller = GameController.Instance;
        // M appears twice so that the double press is also tried without debug mode.
        foreach (KeyboardKeyCode key in new[] { KeyboardKeyCode.L, KeyboardKeyCode.M, KeyboardKeyCode.M, KeyboardKeyCode.F2, KeyboardKeyCode.F1 })
        {
            Press(key);
        }

        Assert.Equal((3, 0, "level_02"), (GameController.Lives, InventoryManager.Money, Engine.SceneName));
        Assert.Same(controller, GameController.Instance);
    }

    [Fact]
    public void In_a_classic_level_the_debug_level_selector_is_the_classic_one()
    {
        Open("level_02_classic", () => LevelManagers().GetComponent<ModeSwapManager>().classicMode = true, debugMode: true);
        Press(KeyboardKeyCode.F1);

        Assert.Equal("level_selector_classic", Engine.SceneName);
    }

    [Fact]
    public void Invisibility_mode_hides_alex_and_the_hud_and_keeps_him_alive_until_toggled_back()
    {
        Open("level_02", () =>
        {
            LevelManagers();
            Alex(0);
            // The component is enabled from the start and is given the HUD object to hide.
            Add<InvisibilityMode>(Obj("Invisibility Mode"), "enableInvisibilityMode", true, "HUD", Obj("HUD"));
        });
        GameObject hud = Find<RectTransform>("HUD").gameObject;
        SpriteRenderer sprite = Find<SpriteRenderer>("Sprite");

        Press(KeyboardKeyCode.M, 30);
        Assert.Equal((true, false, false), (InvisibilityMode.Invisible, hud.activeInHierarchy, sprite.enabled));
        // While Alex is invisible, AlexDies has no effect.
        GameController.Instance.AlexDies();
        Assert.False(GameController.Instance.DeadAlex);

        Press(KeyboardKeyCode.M, 30);
        Assert.Equal((false, true, true), (InvisibilityMode.Invisible, hud.activeInHierarchy, sprite.enabled));
        GameController.Instance.AlexDies();
        // Once he is visible again, the death counts and lives drop from 3 to 2.
        Assert.Equal((true, 2), (GameController.Instance.DeadAlex, GameController.Lives));
    }
}

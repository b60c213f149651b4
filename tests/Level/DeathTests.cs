/*
 * Tests death, respawn and game over in a headless level that the tests drive by holding keys and
 * stepping frames through Engine. Build lays out a floor with an enemy and spikes, plus a
 * checkpoint outside classic mode. GameOver sets one life, registers both continue scenes and
 * walks Alex into the enemy, so that death is the last one and a continue scene loads. Looped
 * tests rebuild the level on each pass and set GameController.Lives, InventoryManager.Money or
 * Options before Play, because the assertions read those values back after scenes change.
 */
using System.IO;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Kit;

public class DeathTests : LevelTest
{
    /// <summary>A floor with a checkpoint at x 5, an enemy at x 9 and spikes at x 12.</summary>
    private static void Build(bool classic = false)
    {
        Managers(classic);
        Floor(0, 16);
        // Only the non-classic layout gets the checkpoint at x 5, and the respawn test expects
        // Alex back at that x.
        if (!classic) Checkpoint(5);
        Enemy(9, 0.3f);
        // The spikes are a MortalDanger, the one hazard the invincibility test expects to kill
        // Alex straight after a respawn; the 1 by 0.5 box centred at 12.5, 0.25 spans x 12 to 13
        // on the floor.
        Add<MortalDanger>(Box(Obj("Spikes").At(12.5f, 0.25f), 1, 0.5f).gameObject);
        Alex(2.5f);
    }

    /// <summary>The continue scene: its menu, with a save game manager beside it, and its two buttons.</summary>
    private static void ContinueScene()
    {
        Managers(level: false);
        GameObject menu = Obj("Continue Menu");
        menu.AddComponent<SaveGameManager>();
        ContinueMenu continueMenu = Add<ContinueMenu>(menu, "scoreText", Add<TextMeshProUGUI>(Obj("Score", menu)),
            "infiniteLivesMessage", Obj("Infinite Lives Message", menu, false), "timesToShowInfiniteLivesMessage", 3);
        Button first = Scenes.Button("Continue", menu, "MENU_CONTINUE", 0, continueMenu.Continue);
        Scenes.Button("Quit", menu, "MENU_EXIT", -1, continueMenu.Quit);
        // With Continue as the first selection, a bare Return presses Continue and one Down arrow
        // reaches Quit, which is what the continue-or-quit test relies on.
        Engine.Set(Object.FindObjectOfType<EventSystem>(), "firstSelectedGameObject", first.gameObject);
    }

    /// <summary>The classic game-over scene: its music (playing from the start) comes first, then the menu.</summary>
    private static void ContinueClassicScene()
    {
        // The music is created and started before Managers runs, so a 2-second clip is already
        // playing when the classic menu with its 1-second jingle comes up.
        Add<AudioSource>(Obj("Music"), "clip", Asset<AudioClip>("Game Over", "clipLength", 2f)).Play();
        Managers(classic: true, level: false);
        GameObject menu = Obj("Continue Menu");
        Add<ContinueMenuClassic>(menu, "continueModeText", Obj("Continue Mode", menu), "scoreText", Add<TextMeshProUGUI>(Obj("Score", menu)),
            "continueJingle", Asset<AudioClip>("Jingle", "clipLength", 1f));
    }

    /// <summary>Holds right until Alex dies, then waits for the death sound to end.</summary>
    private static void WalkRightToDeath()
    {
        Engine.Hold(KeyboardKeyCode.RightArrow);
        // The 300-frame cap ends the loop if Alex never dies, so a broken layout fails the later
        // assertions instead of hanging.
        for (int i = 0; i < 300 && !GameController.Instance.DeadAlex; i++) Engine.Frame();
        Engine.Release(KeyboardKeyCode.RightArrow);
        // This is the same 1.6 seconds the respawn test waits between the death and Alex standing
        // at the checkpoint again.
        Engine.Seconds(1.6f);
    }

    private static void GameOver(bool classic = false)
    {
        // With only one life left, walking into the enemy is the last death, and it sends play to
        // a continue scene.
        GameController.Lives = 1;
        Engine.RegisterScene("continue", ContinueScene);
        Engine.RegisterScene("continue_classic", ContinueClassicScene);
        Play(classic ? "level_01_classic" : "level_01", () => Build(classic));
        WalkRightToDeath();
    }

    [Fact]
    public void Alex_dies_on_an_enemy_and_comes_back_with_a_life_less_at_the_checkpoint()
    {
        Play("level_01", () => Build());
        Engine.Hold(KeyboardKeyCode.RightArrow);
        Engine.Seconds(1.5f);
        Assert.True(GameController.Instance.DeadAlex);
        // A Unity object converts to bool, so this passes only while the spawned dead body exists.
        Assert.True(GameObject.Find("Dead Alex(Clone)"));
        // One death takes the count from 3 to 2, and after the respawn the Lives text shows it as
        // x02.
        Assert.Equal(2, GameController.Lives);
        Engine.Release(KeyboardKeyCode.RightArrow);

        Engine.Seconds(1.6f);
        Assert.False(GameController.Instance.DeadAlex);
        // Alex comes back at the checkpoint's x 5 with his centre at y 0.75, his standing height
        // on the floor.
        Assert.Equal(new Vector3(5, 0.75f), AlexPosition);
        Assert.Equal("x02", Find<TextMeshPro>("Lives").text);
    }

    [Fact]
    public void While_invincible_after_a_respawn_only_a_mortal_danger_kills()
    {
        Play("level_01", () => Build());
        WalkRightToDeath();

        // Walking to x 10 takes Alex through the enemy at x 9 just after the respawn, and he
        // survives it.
        WalkTo(10);
        Assert.False(GameController.Instance.DeadAlex);
        // This walk goes on to the mortal spikes at x 12, and the second death leaves 1 life.
        WalkRightToDeath();
        Assert.Equal(1, GameController.Lives);
    }

    [Fact]
    public void The_last_life_goes_to_continue_deleting_the_save_only_of_a_story_level()
    {
        foreach (bool classic in new[] { false, true })
        {
            GameOver(classic);
            Assert.Equal(classic ? "continue_classic" : "continue", Engine.SceneName);
            // After a story-mode game over the save file is gone; after a classic one it is still
            // there.
            Assert.Equal(classic, File.Exists(Path.Combine(SaveFolder, "savegame.sav")));
        }
    }

    [Fact]
    public void After_a_game_over_continue_replays_the_level_and_quit_saves_it_for_the_main_menu()
    {
        foreach (bool quit in new[] { false, true })
        {
            InventoryManager.Money = 50;
            GameOver();
            // Down moves the selection from Continue to Quit.
            if (quit) Press(KeyboardKeyCode.DownArrow, 10);
            Press(KeyboardKeyCode.Return, 10);
            Assert.Equal(quit ? "main_menu" : "level_01", Engine.SceneName);
            // Both choices restore 3 lives and clear the 50 money set before the game over.
            Assert.Equal((3, 0), (GameController.Lives.Value, InventoryManager.Money));
        }
        // Quit is the last pass, and it leaves a save that points at level_01 with 3 lives.
        SaveGame save = new StandardSaveHandler().Load();
        Assert.Equal(("level_01", 3), (save.level, save.lives));
    }

    [Fact]
    public void The_classic_game_over_continues_only_with_its_hidden_code()
    {
        foreach (bool code in new[] { true, false })
        {
            GameOver(classic: true);
            if (code)
            {
                Engine.Hold(KeyboardKeyCode.UpArrow);
                // The hidden code is eight Backspace presses made while Up is held.
                for (int i = 0; i < 8; i++) Press(KeyboardKeyCode.Backspace);
                Engine.Release(KeyboardKeyCode.UpArrow);
            }
            // The 2.5-second wait runs past the 2-second game-over music before the scene is read.
            Engine.Seconds(2.5f);
            Assert.Equal(code ? "level_01_classic" : "main_menu", Engine.SceneName);
            Assert.Equal(3, GameController.Lives);
        }
    }

    [Fact]
    public void Infinite_lives_keep_the_count_outside_classic_mode()
    {
        foreach (bool classic in new[] { false, true })
        {
            Options(o => o.infiniteLives = true);
            Play("level_01", () => { Managers(classic); Floor(0, 12); Enemy(6, 0.3f); Alex(2.5f); });
            int lives = GameController.Lives.Value;
            WalkRightToDeath();
            // With infinite lives on, a death keeps the count outside classic mode but still takes
            // a life in classic mode.
            Assert.Equal(classic ? lives - 1 : lives, GameController.Lives);
        }
    }

    [Fact]
    public void Assisted_collision_lets_an_enemy_graze_Alex_outside_his_assisted_collider()
    {
        foreach (bool assisted in new[] { false, true })
        {
            GameController.Lives = 3;
            Options(o => o.assistedCollision = assisted);
            // This enemy differs from the others only in its second argument; with assisted
            // collision on Alex keeps all 3 lives, and without it he loses one.
            Play("level_01", () => { Managers(); Floor(0, 12); Enemy(6, 1.4f); Alex(2.5f); });
            Engine.Hold(KeyboardKeyCode.RightArrow);
            Engine.Seconds(1.5f);
            Engine.Release(KeyboardKeyCode.RightArrow);
            Assert.Equal(assisted ? 3 : 2, GameController.Lives);
        }
    }
}

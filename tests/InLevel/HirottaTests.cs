/*
 * Tests the Hirotta stone and the pink puzzles: the stone pickup that shows three carved symbols,
 * the crown puzzle with two solutions, the eagle puzzle, and the wrong answer that brings death
 * before the crown-room door. Puzzle<T> lays one switch block per HirottaSymbol value along the
 * floor, and PunchBlocks walks Alex to each block and punches it. The eagle's freedom is kept in
 * EglePuzzle.startFree and checked again after the scene reloads. The frame time is 0.02 s for
 * every test here and goes back to 1/60 in Dispose.
 */
using Assets.Scripts.Model;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class HirottaTests : LevelTest
{
    /// <summary>
    /// A switch block ignores a second hit for two frames, long enough for the punch's trigger to
    /// come in the next frame's physics step only when every frame has one: these tests run at 50
    /// frames a second (at 60, a punch is sometimes taken twice).
    /// </summary>
    public HirottaTests() => Engine.FrameTime = 0.02f;

    public override void Dispose()
    {
        // Restores a frame time of 1/60 before the base cleanup runs.
        Engine.FrameTime = 1f / 60;
        base.Dispose();
    }

    /// <summary>The stone lying free at x, as a level holds it.</summary>
    private static void StonePickup(float x)
    {
        // Set at y 0.5, resting on the floor the tests lay at y 0.
        GameObject stone = Obj("Hirotta Stone Pickup").At(x, 0.5f);
        Box(stone, 0.5f, 0.5f);
        Add<BuyableItem>(stone, "itemType", ItemType.HirottaStone);
        stone.AddComponent<HirottaStoneItem>();
    }

    /// <summary>A puzzle with a block per symbol (in the order of the enum) on the floor, three tiles apart from x 2.5.</summary>
    private static T Puzzle<T>(params object[] fields) where T : PinkPuzzle
    {
        GameObject puzzle = Obj(typeof(T).Name);
        foreach (HirottaSymbol symbol in System.Enum.GetValues(typeof(HirottaSymbol)))
        {
            // Each block sits at x 3 * index + 2.5: index 0 at 2.5, index 1 at 5.5, and so on.
            GameObject block = Box(Obj(symbol + " Block", puzzle).At(3 * (int)symbol + 2.5f, 0.5f), 1, 1).gameObject;
            Add<SwitchBlock>(block, "activationType", ActivationType.AlexPunch, "externalActions", new AbstractActionBlock[0]);
            Add<PinkPuzzleActionBlock>(block, "symbol", symbol);
        }
        // The fields are name/value pairs applied to the new puzzle component.
        return Add<T>(puzzle, fields);
    }

    /// <summary>
    /// The crown's EndOfLevel sits at (17, 3), past the blocks, and the given object is handed to
    /// the puzzle as its death.
    /// </summary>
    private static CrownPuzzle Crown(GameObject death) => Puzzle<CrownPuzzle>("crown", Add<EndOfLevel>(Obj("Crown").At(17, 3), "diets", new DietIcon[0]), "death", death);

    /// <summary>The symbol the stone shows at the given place.</summary>
    private static HirottaSymbol Carved(int place) => System.Enum.Parse<HirottaSymbol>(Find<SpriteRenderer>("Symbol " + place).sprite.name);

    /// <summary>Punches the blocks of the symbols in turn, walking to stand beside each one, facing it.</summary>
    private static void PunchBlocks(params HirottaSymbol[] symbols)
    {
        HirottaSymbol? last = null;
        // The first 30 frames let the level settle before Alex walks.
        Engine.Frame(30);
        foreach (HirottaSymbol symbol in symbols)
        {
            float x = 3 * (int)symbol + 2.5f;
            // A repeated symbol is punched again from where Alex stands, without walking or
            // turning.
            if (symbol != last)
            {
                bool right = AlexPosition.x < x;
                // Alex stops one unit on the near side of the block. A block at 5.5 reached from
                // 2.5 means walking to 4.5 and facing right for 10 frames.
                WalkTo(right ? x - 1 : x + 1);
                Press(right ? KeyboardKeyCode.RightArrow : KeyboardKeyCode.LeftArrow, 10);
            }
            // With the block ignoring repeats for two frames, holding X for 20 frames counts as
            // one punch.
            Press(KeyboardKeyCode.X, 20);
            last = symbol;
        }
    }

    [Fact]
    public void The_stone_found_shows_its_symbols_and_punching_them_in_order_brings_the_crown()
    {
        Play("level_09", () =>
        {
            InLevel();
            Floor(0, 18);
            StonePickup(1);
            Crown(Obj("Death"));
            Alex(2.5f);
        });

        WalkTo(1);
        // Touching the pickup pauses the game and opens the stone.
        Assert.True(PauseManager.Instance.Paused);
        Assert.True(Find<Animator>("Stone").GetBool("show"));
        // The symbols are read while the stone is shown; the test then punches them as the crown
        // puzzle's answer.
        HirottaSymbol[] shown = { Carved(0), Carved(1), Carved(2) };
        Press(KeyboardKeyCode.Backspace);
        Assert.False(Find<Animator>("Stone").GetBool("show"));
        Assert.True(Shown("Hirotta Marker"));
        Press(KeyboardKeyCode.Escape);
        Assert.False(PauseManager.Instance.Paused || Shown("Hirotta Marker"));

        Assert.False(Shown("Crown"));
        PunchBlocks(shown);
        Assert.True(Shown("Crown"));
        Assert.False(Shown("Death"));
    }

    [Fact]
    public void The_crown_puzzle_also_takes_its_other_solution_though_it_differs_at_the_first_symbol()
    {
        // Fixing the stone's static symbols makes the main answer Sun, Moon, Star, so the
        // alternative below differs from it only in its first symbol.
        HirottaStoneUI.symbols = new[] { HirottaSymbol.Sun, HirottaSymbol.Moon, HirottaSymbol.Star };
        Play("level_09", () =>
        {
            InLevel();
            Floor(0, 18);
            Crown(Obj("Death")).alternativeSolution = new[] { HirottaSymbol.Sea, HirottaSymbol.Moon, HirottaSymbol.Star };
            Alex(2.5f);
        });
        PunchBlocks(HirottaSymbol.Sea, HirottaSymbol.Moon, HirottaSymbol.Star);
        Assert.True(Shown("Crown"));
        Assert.False(Shown("Death"));
    }

    [Fact]
    public void The_eagle_puzzle_keeps_a_right_first_symbol_takes_the_other_solution_and_the_eagle_stays_free()
    {
        GameObject letter = null;
        // Registering the builder lets the scene load again, rebuilding the level, at the second
        // LoadScene.
        Engine.RegisterScene("level_07", () =>
        {
            InLevel();
            Floor(0, 18);
            GameObject bird = Obj("Eagle").At(16, 1);
            bird.AddComponent<SpriteRenderer>();
            Dialogue talk = Obj("Eagle Talk", bird).AddComponent<Dialogue>();
            talk.lines = new[] { new DialogueLine(bird, "Thanks!", Sound(bird, 0.05f)) };
            EglePuzzle puzzle = Puzzle<EglePuzzle>("eagleAnimator", bird.AddComponent<Animator>(), "eagleDialogue", talk,
                "expectedSymbols", new[] { HirottaSymbol.Sun, HirottaSymbol.Moon, HirottaSymbol.Star }, "alternativeSolution", new[] { HirottaSymbol.Sun, HirottaSymbol.Moon, HirottaSymbol.Fish });
            // The letter starts inactive and is turned on only by the dialogue's closing listener.
            letter = Obj("Letter", (Transform)null, false);
            talk.afterDialogueAction = new UnityEngine.Events.UnityEvent();
            talk.afterDialogueAction.AddListener(puzzle.DialogueFinished);
            talk.afterDialogueAction.AddListener(() => letter.SetActive(true));
            Alex(0.5f);
        });
        Engine.LoadScene("level_07");
        Engine.Frame(5);
        Animator eagle = Find<Animator>("Eagle");

        // The second Sun is taken as the first symbol again, and Moon, Fish then complete the
        // alternative Sun, Moon, Fish.
        PunchBlocks(HirottaSymbol.Sun, HirottaSymbol.Sun, HirottaSymbol.Moon, HirottaSymbol.Fish);
        Assert.True(eagle.GetBool("free"));
        eagle.Play("stand_idle", 0, 0);
        Engine.Frame(5);
        // The two C presses go through the dialogue; when it finishes, its listeners call
        // DialogueFinished and turn on the letter.
        Press(KeyboardKeyCode.C, 10);
        Press(KeyboardKeyCode.C, 10);
        Assert.True(letter.activeInHierarchy);
        // The static flag outlives the scene, so the reload builds the eagle already free.
        Assert.True(EglePuzzle.startFree);

        Engine.LoadScene("level_07");
        Engine.Frame(5);
        Assert.True(Find<Animator>("Eagle").GetBool("startFree") && letter.activeInHierarchy);
        // In the reloaded level no EglePuzzle remains.
        Assert.Null(Object.FindObjectOfType<EglePuzzle>());
    }

    [Fact]
    public void A_wrong_symbol_in_the_crown_puzzle_brings_death_and_the_door_walks_Alex_in_showing_the_stones_in_turn()
    {
        Play("level_10", () =>
        {
            InLevel();
            Floor(0, 19);
            Crown(Add<MortalDanger>(Box(Obj("Death", (Transform)null, false).At(9, 1), 18, 2).gameObject).gameObject);
            GameObject door = Box(Obj("Crown Door").At(16.5f, 1), 0.5f, 2).gameObject;
            door.AddComponent<SpriteRenderer>();
            Add<CrownRoomDoor>(door, "alexFirstTarget", Obj("First Target").At(17, 0.75f).transform, "alexSecondTarget", Obj("Second Target").At(17.75f, 0.75f).transform,
                "sunStone", Obj("Sun Stone"), "moonStone", Obj("Moon Stone"), "spawnDelay", 1f);
            Alex(0.5f);
        });
        // Punches the block after the first carved symbol, wrapping at 5, so the first punch is
        // always wrong.
        PunchBlocks((HirottaSymbol)(((int)Carved(0) + 1) % 5));
        Assert.True(Shown("Death") && GameController.Instance.DeadAlex);

        Engine.Seconds(2);
        // After the death, Alex walks to the door at 16.5, which takes over and walks him to its
        // two targets.
        WalkTo(16);
        Until(() => Shown("Sun Stone"));
        // The sun stone appears while Alex stands at the first target, x 17.
        Assert.Equal(17, AlexPosition.x);
        Assert.False(Shown("Moon Stone"));
        Until(() => Shown("Moon Stone"));
        Assert.True(Shown("Sun Stone"));
        Until(() => !Shown("Sun Stone"));
        // The door's sprite is off once both stones have gone.
        Assert.False(Shown("Moon Stone") || Find<SpriteRenderer>("Crown Door").enabled);
        Engine.Seconds(0.5f);
        // Half a second later Alex has reached the second target at 17.75.
        Assert.Equal(17.75f, AlexPosition.x);
        Engine.Seconds(2);
        Assert.False(Shown("Sun Stone"));
    }
}

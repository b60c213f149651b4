/*
 * Checks dialogues in level_01. A confirm press next to a villager starts a talk that types each
 * line, shows it whole on a second press, then moves on and ends. Collision dialogues start on
 * their own only once and split text at sentence ends and at a 60-character box. Typing also works
 * with no typing sound, and the talked-to-all flag depends on every villager. The king's line and
 * the guard's block depend on the letter, and classic dialogues draw their box before advancing.
 * Village clears the NPC records and builds villagers 4 units apart, starting at x 6. Said reads
 * the text currently shown.
 */
using Assets.Scripts.Manager;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class DialogueTests : LevelTest
{
    /// <summary>A new game's first level: villagers at x 6, 10, ... each saying a line, and the manager that counts who was spoken to.</summary>
    private static void Village(params string[] lines)
    {
        // NpcManager state is static, so it is cleared before each village is built.
        NpcManager.Clear();
        Engine.RegisterScene("level_02", () => Add<NpcManager>(Managers()));
        Play("level_01", () =>
        {
            Add<NpcManager>(Managers());
            Floor(0, 14);
            Alex(2.5f);
            for (int i = 0; i < lines.Length; i++) Npc("Villager " + i, 6 + 4 * i, lines[i]);
        });
    }

    [Fact]
    public void Confirm_beside_a_villager_starts_the_talk_shows_each_typed_line_whole_then_the_next_and_ends()
    {
        Village("Welcome to the village. Stay a while");
        Animator mark = Find<Animator>("Attention Mark");

        // At x 5 Alex is beside the villager at x 6, who shows his attention mark.
        WalkTo(5);
        float x = AlexPosition.x;
        Assert.True(mark.gameObject.activeInHierarchy);
        Press(KeyboardKeyCode.C, 6);
        // A short wait after the confirm shows the text partly typed, between 1 and 10 characters.
        Assert.InRange(Said.Length, 1, 10);
        Assert.True(mark.GetBool("out"));
        // A second confirm completes the typed text only up to the first sentence end.
        Press(KeyboardKeyCode.C);
        Assert.Equal("Welcome to the village.", Said);
        Press(KeyboardKeyCode.C, 60);
        Assert.Equal(" Stay a while", Said);
        // While the talk lasts, right does not move Alex.
        Press(KeyboardKeyCode.RightArrow, 10);
        Assert.Equal(x, AlexPosition.x);

        Press(KeyboardKeyCode.C, 5);
        Assert.Equal("", Said);
        Assert.False(mark.GetBool("out"));
        Assert.True(AKUtils.AlexMovementController().enabled);
        Engine.LoadScene("level_02");
        Engine.Frame(2);
        // With the only villager spoken to, the flag holds in the next level.
        Assert.True(NpcManager.TalkedToAllNpcs);
    }

    [Fact]
    public void A_dialogue_on_the_way_starts_by_itself_only_once_and_cuts_its_text_at_sentence_ends_and_to_the_big_box()
    {
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 12);
            Alex(2.5f);
            Talk(Obj("Sign").At(4, 0.75f), DialogueTrigger.Collision, "Stop. This text is long enough to need more than one box of sixty characters to show");
        });

        HoldFor(KeyboardKeyCode.RightArrow, 0.5f);
        // The sign at x 4 starts its dialogue on contact. The short first sentence uses the small
        // box.
        Assert.Equal("Stop.", Said);
        Assert.True(Find<Transform>("Small Arrow").gameObject.activeInHierarchy);
        Press(KeyboardKeyCode.C);
        Press(KeyboardKeyCode.C);
        // This chunk has 59 characters, and adding " characters" would pass 60, so the big box
        // ends here.
        Assert.Equal("This text is long enough to need more than one box of sixty", Said);
        Assert.True(Find<Transform>("Big Arrow").gameObject.activeInHierarchy);
        Press(KeyboardKeyCode.C, 60);
        Assert.Equal("characters to show", Said);
        Press(KeyboardKeyCode.C, 5);

        // Walking past the sign again and back to x 2 does not restart the dialogue, because it
        // fires only once.
        WalkTo(7);
        WalkTo(2);
        Assert.Equal(2, AlexPosition.x, 0);
        Assert.Equal("", Said);
    }

    [Fact]
    public void A_line_without_a_typing_sound_is_typed_too()
    {
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 8);
            Alex(2.5f);
            Talk(Obj("Sign").At(4, 0.75f), DialogueTrigger.Collision, "Quiet").lines[0].typewriterSound = null;
        });

        HoldFor(KeyboardKeyCode.RightArrow, 0.5f);
        Assert.Equal("Quiet", Said);
    }

    [Fact]
    public void Only_when_every_villager_of_a_level_was_spoken_to_does_the_talked_to_all_mark_stay()
    {
        Village("Bread!", "Iron!");
        WalkTo(5);
        Press(KeyboardKeyCode.C, 30);
        Press(KeyboardKeyCode.C, 5);
        Engine.LoadScene("level_02");
        Engine.Frame(2);
        // Only one of the two villagers was spoken to, so the flag is false.
        Assert.False(NpcManager.TalkedToAllNpcs);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void The_letter_to_the_king_decides_what_he_says_and_whether_the_guard_lets_Alex_through(bool letter)
    {
        // The inventory is set before the level is built, and it decides which of the king's two
        // dialogues plays.
        InventoryManager.OverrideCurrentItems(letter ? new[] { ItemType.PersonalLetterToKingOfNibama } : new ItemType[0]);
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 14);
            Alex(2.5f);
            GameObject king = Box(Obj("King").At(4.5f, 1), 1, 2).gameObject;
            Add<KingNibana>(king, "positiveDialogue", Talk(king, DialogueTrigger.Pasive, "My letter!"), "negativeDialogue", Talk(king, DialogueTrigger.Pasive, "No letter?"));
            GameObject guard = Box(Obj("Guard").At(9, 1), 1, 2).gameObject;
            Talk(guard, DialogueTrigger.Pasive, "Halt!");
            Fields(guard.AddComponent<RadaxianBlocker>(), "alexCinematicPosition", Obj("Stop Here").At(7, 0.75f).transform);
        });

        // Alex reaches the king at x 4.5 within a second, and the king's passive dialogue starts
        // by itself.
        HoldFor(KeyboardKeyCode.RightArrow, 1);
        Assert.Equal(letter ? "My letter!" : "No letter?", Said);
        Press(KeyboardKeyCode.C, 5);

        HoldFor(KeyboardKeyCode.RightArrow, 2);
        if (letter)
        {
            // With the letter, the guard at x 9 does not block, and Alex walks past him.
            Assert.True(AlexPosition.x > 9.5f);
            return;
        }
        // Without the letter, Alex is put at the blocker's cinematic position, facing right, and
        // the guard says his line.
        Assert.Equal(new Vector3(7, 0.75f), AlexPosition);
        Assert.False(AKUtils.Alex().GetComponentInChildren<SpriteRenderer>().flipX);
        Assert.Equal("Halt!", Said);
    }

    [Fact]
    public void A_classic_dialogue_draws_its_box_before_a_confirm_moves_on_gives_control_back_at_the_end_and_drops_its_trigger()
    {
        Play("level_01_classic", () =>
        {
            ClassicManagers();
            Floor(0, 10);
            Alex(2.5f);
            ClassicTalk(4, "Hello", "Goodbye");
        });

        HoldFor(KeyboardKeyCode.RightArrow, 0.5f);
        Assert.Equal("Hello", ClassicBoxText.text);
        Assert.False(AKUtils.AlexMovementController().enabled);
        Assert.False(PauseManager.Instance.PauseMenuAvailable);
        // A confirm while the box is still being drawn does not move on. After two seconds it
        // does.
        Press(KeyboardKeyCode.C);
        Assert.Equal("Hello", ClassicBoxText.text);
        Engine.Seconds(2);
        Press(KeyboardKeyCode.C);
        Assert.Equal("Goodbye", ClassicBoxText.text);

        Engine.Seconds(2);
        Press(KeyboardKeyCode.C);
        Assert.Equal("", ClassicBoxText.text);
        Assert.True(PauseManager.Instance.PauseMenuAvailable);
        Assert.True(AKUtils.AlexMovementController().enabled);
        // At the end the dialogue's collider is removed, so the trigger cannot fire again.
        Assert.False(Find<DialogueClassic>("Classic Dialogue").GetComponent<Collider2D>());
    }
}

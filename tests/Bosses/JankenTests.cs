/*
 * Tests the janken bosses in two forms: the regular one that Arena places in level_05, and the
 * classic one that ClassicArena builds in level_07_classic. Tests walk Alex into the trigger, pass
 * the boss's line, then play rounds. They check the win and lose markers, the boss's death, Alex's
 * death and the remaining lives. Beats is checked against every ordered pair of hands. TwoLaunches
 * replays a match after resetting the engine with a different UnityEngine.Random state each time.
 * Identical hands across both launches therefore show that the boss's choices do not depend on the
 * engine's random state.
 */
using System.Collections.Generic;
using System.Linq;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;
using static Kit;

public class JankenTests : LevelTest
{
    /// <summary>Alex at x 2.5, the janken's trigger at x 5 (his place at 6) and its boss at x 10.</summary>
    private static void Arena(params object[] fields)
    {
        Play("level_05", () =>
        {
            BossManagers();
            Floor(0, 16);
            Alex(2.5f);
            JankenMatch();
            Janken(5, Boss("Mellatro", 10, 1, 1, "dialogue"), fields);
        });
    }

    /// <summary>Walks Alex into the janken and reads the boss's line.</summary>
    private static void Meet()
    {
        WalkTo(5);
        Engine.Seconds(1);
        Confirm();
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    private static bool Shown(string name) => Find<Transform>(name).gameObject.activeInHierarchy;

    private static string BossHand => Find<SpriteRenderer>("Boss Choice").sprite?.name;

    [Fact]
    public void Alex_wins_a_best_of_three_janken_with_the_arrows_and_the_boss_dies()
    {
        // The boss throws Rock then Paper, and Alex answers with Paper then Scissors, winning both
        // rounds and the match.
        Arena("firstChoices", new[] { JankenChoice.Rock, JankenChoice.Paper });
        WalkTo(5);
        Engine.Seconds(1);
        // On reaching the trigger, Alex is placed at the janken's spot (6, 0.75).
        Assert.Equal(new Vector3(6, 0.75f), AlexPosition);
        Assert.Equal("Janken!", Find<TextMeshPro>("Dialogue Text").text);
        Confirm();

        // Without the telepathy ball the boss's hand stays hidden.
        Assert.False(Shown("Boss Choice"));
        Round(JankenChoice.Paper);
        Assert.True(Shown("Win 0"));
        Round(JankenChoice.Scissors);
        Assert.True(Shown("Win 1"));
        Assert.Null(GameObject.Find("Mellatro"));
        // The boss's death leaves a Ray clone in the scene, and Alex can move again.
        Assert.NotNull(GameObject.Find("Ray(Clone)"));
        Assert.True(AKUtils.AlexMovementController().enabled);
    }

    [Fact]
    public void Beats_holds_for_paper_on_rock_rock_on_scissors_scissors_on_paper_only()
    {
        // These are the only three winning pairs. Every other ordered pair, including equal hands,
        // must return false from Beats, which makes nine checks in all.
        var wins = new[] { (JankenChoice.Paper, JankenChoice.Rock), (JankenChoice.Rock, JankenChoice.Scissors), (JankenChoice.Scissors, JankenChoice.Paper) };
        foreach (JankenChoice hand in System.Enum.GetValues(typeof(JankenChoice)))
        {
            foreach (JankenChoice other in System.Enum.GetValues(typeof(JankenChoice))) Assert.Equal(System.Array.IndexOf(wins, (hand, other)) >= 0, hand.Beats(other));
        }
    }

    [Fact]
    public void A_draw_does_not_count_and_two_lost_rounds_kill_Alex()
    {
        // Round one is paper against paper, a draw that marks nothing. Rock against paper loses
        // round two, and paper against scissors loses round three. After two losses Alex dies,
        // with 2 lives left, and the boss survives.
        Arena("firstChoices", new[] { JankenChoice.Paper, JankenChoice.Paper, JankenChoice.Scissors });
        Meet();

        Round(JankenChoice.Paper);
        Assert.False(Shown("Win 0") || Shown("Lose 0"));
        Round(JankenChoice.Rock);
        Assert.True(Shown("Lose 0"));
        Assert.False(GameController.Instance.DeadAlex);
        Round(JankenChoice.Paper);
        Assert.True(Shown("Lose 1"));
        Assert.True(GameController.Instance.DeadAlex);
        Assert.Equal(2, GameController.Lives);
        Assert.True(GameObject.Find("Mellatro"));
    }

    /// <summary>Plays a match at two launches of the game whose engine numbers differ; returns the hands each showed.</summary>
    private static List<string>[] TwoLaunches(System.Func<List<string>> match)
    {
        var hands = new List<string>[2];
        for (int run = 0; run < 2; run++)
        {
            Engine.Reset(); // the game launched again
            // The seeds 0 and 1000 give the two launches different engine random states.
            Random.InitState(1000 * run); // the engine's numbers differ from launch to launch
            hands[run] = match();
        }
        return hands;
    }

    [Fact]
    public void The_telepathy_ball_shows_the_boss_hesitating_then_its_hand_first_choices_then_seeded_random()
    {
        // The telepathy ball lets the test see the boss's hand while it is still choosing.
        InventoryManager.OverrideCurrentItems(new[] { ItemType.TelepathyBall });
        List<string>[] played = TwoLaunches(() =>
        {
            // The first round's hand comes from firstChoices, and the second round's comes from
            // the boss's own seed of 7.
            Arena("firstChoices", new[] { JankenChoice.Scissors }, "randomSeed", (byte)7);
            Meet();
            var hands = new List<string>();
            for (int round = 0; round < 2; round++)
            {
                var shown = new HashSet<string>();
                // More than one hand seen over 25 frames is the boss hesitating before it settles.
                for (int i = 0; i < 25; i++, Engine.Frame()) shown.Add(BossHand);
                Assert.True(shown.Count > 1);
                // The extra 10 frames let the hand settle on its final choice before it is read.
                Engine.Frame(10);
                hands.Add(BossHand);
                // Adding one modulo 3 gives the winning hand only if the enum runs Rock, Paper,
                // Scissors from 0. For example, Scissors (2) becomes Rock (0).
                Round((JankenChoice)(((int)System.Enum.Parse<JankenChoice>(BossHand) + 1) % 3));
            }
            Assert.Null(GameObject.Find("Mellatro"));
            return hands;
        });
        // The first final hand is the scripted Scissors, and both launches then match hand for
        // hand.
        Assert.Equal("Scissors", played[0][0]);
        Assert.Equal(played[0], played[1]);
    }

    /// <summary>The classic janken (level 7) at x 5, Alex's place at 6, its boss and the boss's head and body for the fight after it.</summary>
    private static void ClassicArena()
    {
        Play("level_07_classic", () =>
        {
            // The classic match swaps the regular Alex for the posing prefab during the rounds.
            // The test later checks Alex's name to confirm the swap and the swap back.
            BossManagers(classic: true);
            ClassicDialogues(200);
            Floor(0, 16);
            Alex(2.5f);
            GameObject alex = Engine.Prefab("Alex Prefab"), posing = Engine.Prefab("Alex Janken", typeof(AlexMellatroClassic));
            Alex(0).transform.SetParent(alex.transform);
            posing.tag = "Player";
            Obj("Sprite", posing).AddComponent<Animator>().gameObject.AddComponent<SpriteRenderer>();
            // The boss sprite object starts inactive at (9, 1).
            GameObject boss = Obj("Mellatro", (Transform)null, false).At(9, 1);
            Obj("Sprite", boss).AddComponent<Animator>();
            // The head sits under the body, which the test expects to be active once the fight
            // starts and gone once the head is beaten.
            GameObject body = Obj("Boss Body").At(9, 1), head = Boss("Boss Head", 9, 1, 2);
            head.transform.SetParent(body.transform);
            Add<Rigidbody2D>(head, "isKinematic", true);
            Add<BossHead>(head, "firstPosition", Obj("Head Place").At(7.2f, 1).transform, "relocationSpeed", 4f, "hitFreezeTime", 0.5f,
                "bossHeadMovement", Add<CustomPatrol>(head, "speed", 0.3f, "curve", new AnimationCurve()));

            GameObject janken = Obj("Classic Janken").At(5, 1.5f);
            Box(janken, 1, 3);
            DialogueClassic Say(string text) => ClassicTalk(Obj(text, janken), text);
            DialogueClassic presentation = ClassicTalk(janken, "Janken!"), won = Say("You win"), fight = Say("Fight me");
            // The boss plays rock twice, with 0.5 seconds of hesitation before its final choice.
            MellatroClassic match = Add<MellatroClassic>(janken, "fightAfterJankenBattle", true, "alexMellatroPrefab", posing, "alexPrefab", alex.transform.GetChild(0).gameObject,
                "alexPosition", Obj("Alex Place").At(6, 0.75f).transform, "alexChoiceSpriteRenderer", Obj("Alex Choice", janken).AddComponent<SpriteRenderer>(),
                "bossChoiceSpriteRenderer", Obj("Boss Choice", janken).AddComponent<SpriteRenderer>(), "boss", boss, "bossFight", body,
                "matchesIconsRenderers", new[] { Obj("Icon 0").AddComponent<SpriteRenderer>(), Obj("Icon 1").AddComponent<SpriteRenderer>(), Obj("Icon 2").AddComponent<SpriteRenderer>() },
                "winIcon", Asset<Sprite>("Won"), "choiceSprites", new[] { Asset<Sprite>("Rock"), Asset<Sprite>("Paper"), Asset<Sprite>("Scissors") },
                "jankenMatchMusic", Asset<AudioClip>("Janken Music", "clipLength", 1f), "winDialogue", won, "loseDialogue", Say("I win"), "drawDialogue", Say("Draw"),
                "fightDialogue", fight, "alexDiesDialogue", Say("Be stone"), "firstChoices", new[] { JankenChoice.Rock, JankenChoice.Rock }, "hesitationTime", 0.5f, "bossNonFinalChoiceTime", 0.1f);
            // These listeners link the end of each dialogue to the next match step. The test
            // depends on them to go from the presentation to the rounds, from a win to the next
            // round, and from the fight line into the fight.
            presentation.afterDialogueAction.AddListener(match.PresentationDialogueFinished);
            won.afterDialogueAction.AddListener(match.EvaluateResults);
            fight.afterDialogueAction.AddListener(match.StartFight);
        });
    }

    [Fact]
    public void The_classic_boss_hesitates_alike_at_each_launch_as_it_seeds_the_random_numbers()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.TelepathyBall });
        List<string>[] shown = TwoLaunches(() =>
        {
            ClassicArena();
            WalkTo(5);
            Engine.Seconds(1);
            Press(KeyboardKeyCode.C, 5);
            var hands = new List<string>();
            for (int i = 0; i < 25; i++, Engine.Frame()) hands.Add(BossHand);
            return hands;
        });
        // The boss shows more than one hand over 25 frames, and both launches show the same
        // sequence.
        Assert.True(shown[0].Distinct().Count() > 1);
        Assert.Equal(shown[0], shown[1]);
    }

    [Fact]
    public void The_classic_janken_is_played_as_Alex_in_his_janken_pose_and_won_goes_to_the_fight_with_the_boss_head()
    {
        ClassicArena();
        GameObject body = Find<Transform>("Boss Body").gameObject, head = Find<Transform>("Boss Head").gameObject;
        string Said() => Find<TextMeshPro>("Classic Text").text;

        WalkTo(5);
        Engine.Seconds(1);
        Assert.Equal("Janken!", Said());
        Press(KeyboardKeyCode.C, 5);
        // During the match, the posing prefab's clone stands in as Alex.
        Assert.Equal("Alex Janken(Clone)", AKUtils.Alex().name);
        for (int round = 0; round < 2; round++)
        {
            // Up is pressed only in the first round, and the second round's assertion shows that
            // the Paper choice carries over.
            if (round == 0) Press(KeyboardKeyCode.UpArrow, 2);
            Assert.Equal("Paper", Find<SpriteRenderer>("Alex Choice").sprite.name);
            Engine.Seconds(1.1f);
            Engine.AnimationEvent(AKUtils.Alex(), "FinishMatch"); // the pose's clip ends
            Engine.Seconds(1);
            // Each won round shows the win dialogue and puts the Won sprite on that round's icon.
            Assert.Equal(("You win", "Won"), (Said(), Find<SpriteRenderer>("Icon " + round).sprite.name));
            Press(KeyboardKeyCode.C, 5);
        }
        Engine.Seconds(1);
        Assert.Equal("Fight me", Said());
        Press(KeyboardKeyCode.C, 5);
        // After the fight line, Alex is the regular prefab again and the boss body is active.
        Assert.Equal(("Alex(Clone)", true), (AKUtils.Alex().name, body.activeInHierarchy));

        Engine.Seconds(0.5f);
        Press(KeyboardKeyCode.X, 40);
        // The first batch of attacks leaves the head at 1 life, and the second batch removes both
        // head and body.
        Assert.Equal(1, head.GetComponent<Killable>().life);
        Press(KeyboardKeyCode.X, 30);
        Assert.False(head || body);
    }
}

/*
 * Checks the boss rush level by building its scene in Rush and driving it with simulated key
 * presses and elapsed time. The first test plays both janken fights back to back. It checks that
 * lives drop to one, that the curtain and applause show between fights, and that the milestone
 * count reaches two. It also checks that the curtain's victory event leads to the main menu. The
 * second test checks that pausing opens the back menu, that cancelling resumes at normal time
 * scale, and that confirming leaves for the main menu.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class BossRushTests : LevelTest
{
    /// <summary>
    /// The boss rush's stage: Alex in his place, two janken fights in a row (the second one's parent
    /// waiting inactive), the animals that applaud, the curtain with the victory behind it, and the
    /// back menu that the pause opens.
    /// </summary>
    private static void Rush()
    {
        Play("boss_rush", () =>
        {
            BossManagers();
            // Created inactive, so the back menu appears only when the pause opens it.
            GameObject back = Obj("Back Menu", (Transform)null, false);
            back.AddComponent<BossRushExitPopup>();
            // FindObjectOfType needs a PauseManager already in the scene, so this must come after
            // the steps that build the managers.
            Fields(Object.FindObjectOfType<PauseManager>(), "bossRush", true, "backMenu", back);
            Floor(0, 16);
            Alex(6);
            JankenMatch();
            // Each fight gets its own parent holding its boss and janken, and the boss's first two
            // choices are both the given hand. The test can therefore win with the one hand that
            // beats it: paper over rock, scissors over paper.
            GameObject Fight(string name, JankenChoice hand, bool active)
            {
                GameObject fight = Obj(name + " Fight", (Transform)null, active), boss = Boss(name, 10, 1, 1, "dialogue");
                boss.transform.SetParent(fight.transform);
                Janken(6, boss, "bossRush", true, "firstChoices", new[] { hand, hand }).transform.SetParent(fight.transform);
                return fight;
            }
            GameObject animals = Obj("Animals");
            // The test reads the applause flag from the first animal it finds.
            for (int i = 0; i < 2; i++) Obj("Animal", animals).AddComponent<Animator>();
            GameObject victory = Obj("Victory");
            Add<BossRushVictory>(victory, "mainMenuDelay", 1f);
            GameObject curtain = Obj("Curtain");
            Add<BossRushCurtain>(curtain, "victory", victory);
            // The fights are listed in play order, and only the rock fight starts active.
            Add<BossRush>(Obj("Boss Rush"), "fightParents", new[] { Fight("Rock Boss", JankenChoice.Rock, true), Fight("Paper Boss", JankenChoice.Paper, false) },
                "animalsParent", animals, "applauseDesynchronization", 0.3f, "applauseSfx", Asset<AudioClip>("Applause", "clipLength", 2f),
                "curtainAnimator", curtain.AddComponent<Animator>(), "milestonesAnimator", Obj("Milestones").AddComponent<Animator>(),
                "timeBetweenBattles", 2f, "timeForCurtainToGetDown", 0.5f, "alexPosition", Obj("Alex Place").At(6, 0.75f).transform);
        });
    }

    [Fact]
    public void The_boss_rush_plays_its_fights_in_a_row_on_one_life_with_curtain_and_applause_between_then_its_victory_goes_to_the_menu()
    {
        // Starting from 3 lives makes the drop to 1 right after loading show that the rush is
        // played on one life.
        GameController.Lives = 3;
        Rush();
        Assert.Equal(1, GameController.Lives);
        Engine.Seconds(1);
        Assert.Equal("Janken!", Said);
        Confirm();
        // Paper beats both of the rock boss's scripted rocks, so two rounds end the best of three.
        Round(JankenChoice.Paper);
        Round(JankenChoice.Paper);
        Animator curtain = Find<Animator>("Curtain"), animal = Find<Animator>("Animal");
        Assert.False(GameObject.Find("Rock Boss"));
        Assert.True(curtain.GetBool("down") && animal.GetBool("applause"));

        // Three seconds later the curtain is up, the applause has stopped and the paper boss is in
        // play.
        Engine.Seconds(3);
        Assert.False(curtain.GetBool("down") || animal.GetBool("applause"));
        Assert.True(GameObject.Find("Paper Boss"));
        Assert.Equal("Janken!", Said);
        Confirm();
        Round(JankenChoice.Scissors);
        Round(JankenChoice.Scissors);
        Assert.False(GameObject.Find("Paper Boss"));
        Assert.Equal(2, Find<Animator>("Milestones").GetInteger("milestone"));
        Assert.True(curtain.GetBool("down") && animal.GetBool("applause"));
        Engine.AnimationEvent(curtain.gameObject, "Victory"); // the curtain's last clip ends
        // Waiting 1.5 seconds goes past the victory's mainMenuDelay of 1 second set in Rush.
        Engine.Seconds(1.5f);
        Assert.Equal("main_menu", Engine.SceneName);
    }

    [Fact]
    public void The_pause_opens_the_back_menu_whose_cancel_resumes_and_confirm_exits_to_the_main_menu()
    {
        Rush();
        GameObject back = Find<BossRushExitPopup>("Back Menu").gameObject;
        // Escape pauses the game, showing the back menu and setting the time scale to 0.
        Press(KeyboardKeyCode.Escape);
        Assert.Equal((true, 0f), (back.activeInHierarchy, Time.timeScale));
        // Backspace cancels, hiding the menu and restoring the time scale to 1.
        Press(KeyboardKeyCode.Backspace);
        Assert.Equal((false, 1f), (back.activeInHierarchy, Time.timeScale));
        Press(KeyboardKeyCode.Escape);
        Press(KeyboardKeyCode.Return);
        Assert.Equal("main_menu", Engine.SceneName);
    }
}

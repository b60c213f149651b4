/*
 * Checks scene changes during story sequences. Holding cancel skips a cinematic to the level it
 * preloaded, where the curtain timeline plays. Returning from the shop leaves the curtain open. A
 * scripted walk carries a swimming Alex to a classic dialogue. Stage builds the level with the
 * curtain, and CurtainPlays reads the director's "playing" field through Engine.Get.
 */
using Headless;
using Rewired;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using static Kit;

public class CinematicTests : LevelTest
{
    /// <summary>A level whose stage opens with the curtain's timeline.</summary>
    private static void Stage()
    {
        Managers();
        Floor(0, 4);
        Alex(1.5f);
        Obj("Curtain").AddComponent<PlayableDirector>().gameObject.AddComponent<CourtainStage>();
    }

    private static bool CurtainPlays => (bool)Engine.Get(Find<PlayableDirector>("Curtain"), "playing");

    [Fact]
    public void Holding_cancel_through_a_cinematic_skips_to_the_level_it_preloaded_whose_curtain_rises()
    {
        Engine.RegisterScene("level_01", Stage);
        Play("intro_cinematic", () =>
        {
            Managers(level: false);
            Skipper("level_01");
        });
        Image icon = Find<Image>("Skip Icon");

        // After a half-second hold that is released, the icon reads full again. A new hold reaches
        // half after half a second and skips after about 1.1 seconds, so only a continuous hold
        // counts.
        HoldFor(KeyboardKeyCode.Backspace, 0.5f);
        Assert.Equal(1, icon.fillAmount);
        Engine.Hold(KeyboardKeyCode.Backspace);
        Engine.Seconds(0.5f);
        Assert.Equal(0.5f, icon.fillAmount, 1);
        Engine.Seconds(0.6f);
        Engine.Release(KeyboardKeyCode.Backspace);
        Engine.Frame(2);

        Assert.Equal("level_01", Engine.SceneName);
        // The curtain timeline must play on arrival in the level.
        Assert.True(CurtainPlays);
    }

    [Fact]
    public void The_curtain_stays_open_when_Alex_comes_back_from_the_shop()
    {
        // Outside names the scene that the shop exit returns to.
        ShopInterior.Outside = "level_01";
        Engine.RegisterScene("level_01", Stage);
        Play("shop", () =>
        {
            Managers(level: false);
            Floor(0, 4);
            Box(Obj("Exit").At(1.5f, 1), 1, 2).gameObject.AddComponent<ShopExit>();
            Alex(1.5f);
        });

        // Up at the exit box, which overlaps Alex at x 1.5, leaves the shop.
        Press(KeyboardKeyCode.UpArrow, 5);
        Assert.Equal("level_01", Engine.SceneName);
        // The curtain must not play when Alex comes back from the shop, unlike on a fresh entry.
        Assert.False(CurtainPlays);
    }

    [Fact]
    public void A_scripted_walk_takes_the_swimming_Alex_to_its_end_where_the_dialogue_starts()
    {
        Play("level_01_classic", () =>
        {
            ClassicManagers();
            LevelMusic();
            Floor(0, 4);
            GameObject swimmer = Swimmer(Walker());
            Add<AlexCinematicMovement>(swimmer.transform.GetChild(0).gameObject, "speed", 4f);
            Water(4, 12, swimmer);
            GameObject nurari = Box(Obj("Nurari").At(9, -2), 1, 4).gameObject;
            Add<DialogueClassic>(nurari, "dialogueTrigger", DialogueTrigger.Pasive).lines = new[] { "Hello" };
            Add<NurariClassic>(nurari, "alexTarget", Obj("Target").At(10, -1).transform);
            Alex(2.5f);
        });
        // Right is held until the pause menu becomes unavailable, which marks the scripted
        // sequence taking over, with 300 as the limit Drive is given.
        Drive(300, () => !PauseManager.Instance.PauseMenuAvailable, KeyboardKeyCode.RightArrow);
        Engine.Seconds(2);
        // The scripted walk ends exactly at the target at (10, -1), beside Nurari, and the passive
        // dialogue then shows its line.
        Assert.Equal(new Vector3(10, -1), AlexPosition);
        Assert.Equal("Hello", ClassicBoxText.text);
    }
}

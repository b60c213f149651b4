/*
 * Checks swimming: entering water, diving, climbing out, crossing the surface and respawning at
 * checkpoints. Pool builds a dock to x 6 and water from x 6 with a swimmer form. The local
 * Checkpoint helper places a tall box whose respawn child sits at the given height. Tests drive
 * until AKUtils reports the swim controller, then check movement, position, camera and music.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class SwimmingTests : LevelTest
{
    /// <summary>A dock to x 6, then water to x 18; Alex on the dock.</summary>
    private static void Pool(bool classic = false, bool crossable = false)
    {
        Managers(classic);
        LevelMusic();
        Floor(0, 6);
        Water(6, 12, Swimmer(Walker()), crossable);
        Alex(2.5f);
    }

    /// <summary>A checkpoint at x whose respawn point is at height y.</summary>
    private static GameObject Checkpoint(float x, float y)
    {
        // The checkpoint sits 3 below y and its respawn child 3 above it: Checkpoint(10, -1) puts
        // the box at -4 and the respawn at -1.
        GameObject checkpoint = Obj("Checkpoint", Obj("Checkpoints")).At(x, y - 3);
        Obj("Respawn", Box(checkpoint, 0.5f, 6).gameObject).At(0, 3);
        return checkpoint;
    }

    [Fact]
    public void Alex_swims_in_the_water_under_its_surface_and_climbs_out_by_the_ladder()
    {
        Play("level_01", () =>
        {
            Pool();
            // This makes three ladder cells at x 17.5, centred at -2.5, -1.5 and -0.5, under the
            // ladder top block at x 17.
            for (int y = -3; y < 0; y++) Box(Obj("Ladder").At(17.5f, y + 0.5f), 1, 1).gameObject.layer = LayerMask.NameToLayer(CommonFunctions.Solids.LADDER_LAYER);
            Add<LadderTop>(Block(17, 0, "Ladder Top"), "ladderLayerName", CommonFunctions.Solids.LADDER_LAYER, "solidLayerName", CommonFunctions.Solids.SOLID_LAYER);
            GameObject exit = Obj("Water To Ladder").At(17.5f, -1.25f);
            exit.tag = "Water To Ladder";
            Add<Assets.Scripts.EventCollider.WaterToLadder>(Box(exit, 1.5f, 1.5f).gameObject, "alexSpawn", Obj("Spawn", exit).At(0, 0.75f).transform);
        });
        Drive(300, () => AKUtils.AlexSwimController(), KeyboardKeyCode.RightArrow);
        Assert.False(AKUtils.AlexMovementController());
        Assert.Equal("underwaterMusic", MusicPlaying);

        Assert.InRange(Drive(60, null, KeyboardKeyCode.DownArrow).moved.y, -3, -1.5f);
        // After 8 s of idling, Alex is between -1.5 and -0.5, still under the surface.
        Engine.Seconds(8);
        Assert.InRange(AlexPosition.y, -1.5f, -0.5f);

        Drive(300, () => AlexPosition.x > 17.2f, KeyboardKeyCode.RightArrow);
        // Swimming up at the ladder leaves the water, and Alex ends up standing on ground at
        // (17.5, 1.75).
        Drive(120, null, KeyboardKeyCode.UpArrow);
        Assert.False(AKUtils.AlexSwimController());
        Assert.Equal(new Vector3(17.5f, 1.75f), AlexPosition);
        Assert.True(AKUtils.AlexMovementController().OnGround);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void Holding_up_the_swimmer_crosses_only_a_crossable_surface_which_is_solid_again_behind_him(bool crossable)
    {
        Play("level_01", () => Pool(crossable: crossable));
        Drive(300, () => AKUtils.AlexSwimController(), KeyboardKeyCode.RightArrow);
        Drive(180, null, KeyboardKeyCode.UpArrow);
        Assert.Equal(crossable, AlexPosition.y > 0.5f);
        // Whether or not Alex crossed, the surface collider is solid again afterward.
        Assert.False(Find<WaterSurface>("Water Surface").GetComponent<BoxCollider2D>().isTrigger);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void A_checkpoint_passed_swimming_brings_Alex_back_swimming_with_control_after_the_transition_outside_classic_mode(bool classic)
    {
        Play(classic ? "level_01_classic" : "level_01", () =>
        {
            Pool(classic);
            Checkpoint(10, -1).AddComponent<Checkpoint>();
            // A collider 6 tall at -4 spans -7 to -1, making a wall that Alex swims into and dies
            // on.
            Enemy(13, -4).GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 6);
            Obj("Transition").AddComponent<Animator>().gameObject.AddComponent<Assets.Scripts.UI.SceneTransitionIn>();
        });
        Drive(300, AlexDead, KeyboardKeyCode.RightArrow);
        Engine.Seconds(2);
        Assert.True(AKUtils.AlexSwimController());
        Assert.Equal(10, AlexPosition.x);
        Assert.Equal("underwaterMusic", MusicPlaying);

        // Before the transition's EnableAlexControl event, left moves Alex only in classic mode;
        // after it, left moves him in both modes.
        Assert.Equal(classic, Drive(30, null, KeyboardKeyCode.LeftArrow).moved.x < 0);
        Engine.AnimationEvent(GameObject.Find("Transition"), "EnableAlexControl");
        Assert.True(Drive(30, null, KeyboardKeyCode.LeftArrow).moved.x < 0);
    }

    [Fact]
    public void A_checkpoint_forcing_the_water_brings_even_the_walking_Alex_back_swimming_and_straight_to_a_lower_stage()
    {
        Play("level_01", () =>
        {
            Pool();
            LowerStage();
            // forceWaterMode is set on the checkpoints' parent. The enemy at x 5 kills the walking
            // Alex on the dock, yet he respawns swimming at x 4 with the camera down at the lower
            // stage.
            Add<CheckpointManager>(Checkpoint(4, 0.75f).transform.parent.gameObject, "forceWaterMode", true);
            Enemy(5, 0.75f);
        });
        Drive(300, AlexDead, KeyboardKeyCode.RightArrow);
        Engine.Seconds(2);
        Assert.True(AKUtils.AlexSwimController());
        Assert.Equal(4, AlexPosition.x);
        Assert.Equal(-20, Camera.main.transform.position.y);
        Assert.Equal("underwaterMusic", MusicPlaying);
    }
}

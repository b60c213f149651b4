/*
 * Checks the peticopter ride: starting it from a pickup, shooting, lifting by jump and the
 * explosion that ends it. The explosion form passed to Peticopter decides what follows. Null
 * leaves the walking Alex; a faller over a swimmer leads down to the lower stage. Tests count
 * frames between key presses and read position, shots and the controller AKUtils finds.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;

public class PeticopterTests : LevelTest
{
    [Fact]
    public void The_peticopter_item_starts_a_flight_lifted_by_jump_that_shoots_one_shot_at_a_time_and_explodes_on_an_enemy_into_the_walking_Alex()
    {
        Killable target = null;
        Play("level_01", () =>
        {
            Managers();
            LevelMusic();
            Floor(0, 24);
            RidePickup<PeticopterItem>(ItemType.Peticopter, 4, "alexPeticopterPrefab", Peticopter(Walker(), null));
            target = Enemy(10, 0.75f);
            // A collider 4 tall centred at height 2 spans 0 to 4, so the flight meets this enemy
            // at any lifted height.
            Enemy(16, 2).GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 4);
            Alex(2.5f);
        });
        WalkTo(4.2f);
        Press(KeyboardKeyCode.Z);
        Assert.True(AKUtils.AlexPeticopterController());
        Assert.Equal("peticopterMusic", MusicPlaying);

        Press(KeyboardKeyCode.X, 10);
        // Two shots 60 frames apart kill the enemy at x 10 and are both gone afterward.
        Press(KeyboardKeyCode.X, 60);
        Assert.False(target);
        Assert.Empty(Object.FindObjectsOfType<PunchWave>());
        for (int i = 0; i < 6; i++) Press(KeyboardKeyCode.Space, 10);
        Assert.True(AlexPosition.y > 2);

        Drive(300, () => AKUtils.AlexMovementController(), KeyboardKeyCode.RightArrow);
        Assert.InRange(AlexPosition.x, 14, 16);
        Engine.Seconds(1);
        Assert.Equal(0.75f, AlexPosition.y);
        Assert.Equal(3, GameController.Lives);
        Assert.Equal("mainMusic", MusicPlaying);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void The_propeller_on_a_solid_or_the_water_surface_explodes_the_peticopter_over_a_lower_stage_into_the_falling_Alex(bool lower)
    {
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 8);
            GameObject walker = Walker();
            RidePickup<PeticopterItem>(ItemType.Peticopter, 4, "alexPeticopterPrefab", Peticopter(walker, lower ? Faller(Swimmer(walker)) : null));
            if (lower)
            {
                LowerStage();
                Waterline(8, 12);
            }
            else Block(4, 4, "Ceiling");
            Alex(2.5f);
        });
        WalkTo(4.2f);
        Press(KeyboardKeyCode.Z);
        // Over water the craft is flown right to the waterline at x 8. Otherwise repeated jumps
        // lift the propeller into the ceiling block at height 4. The loop gives up after 30 steps
        // of 10 frames.
        if (lower) Engine.Hold(KeyboardKeyCode.RightArrow);
        for (int i = 0; i < 30 && AKUtils.AlexPeticopterController(); i++)
        {
            if (!lower) Engine.Press(KeyboardKeyCode.Space);
            Engine.Frame(10);
        }
        Assert.False(AKUtils.AlexPeticopterController());
        // Casting a component to bool is Unity's existence test, so Alex is falling only in the
        // lower-stage case.
        Assert.Equal(lower, (bool)AKUtils.Alex().GetComponent<AlexFallingController>());
    }
}

/*
 * Tests the motorbike item and the boat that shares its item class. Build lays a floor to x 40, a
 * wall at x 34 and a bike pickup that Alex walks to and uses with Z. Each test then drives keys
 * for counted frames and compares distances moved and peak heights. Results come from the
 * controller AKUtils finds on Alex, the music playing and whether destroyed objects still test
 * true.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;

public class MotorbikeTests : LevelTest
{
    /// <summary>A floor to x 40 with a wall at x 34, the motorbike lying at x 4 and Alex at x 2.5.</summary>
    private static void Build()
    {
        Managers();
        LevelMusic();
        Floor(0, 40);
        Block(34, 0, "Wall");
        RidePickup<MotorbikeItem>(ItemType.SukopakoMotorcycle, 4, "motorbikePrefab", Motorbike(Walker()));
        Alex(2.5f);
    }

    [Fact]
    public void The_motorbike_item_starts_a_ride_that_speeds_up_jumps_and_crashes_back_into_the_walking_Alex()
    {
        Play("level_01", Build);
        WalkTo(4.2f);
        Press(KeyboardKeyCode.Z);
        Assert.True(AKUtils.AlexMotorbikeController());
        Assert.Empty(InventoryManager.CurrentItems);
        Assert.Equal("motorbikeMusic", MusicPlaying);

        // Right after boarding, the bike stays put for 50 frames. After 20 more it cruises about 1
        // unit per 30 frames, and a 60-frame jump peaks around 2.5.
        Assert.Equal(0, Drive(50, null).moved.x);
        Engine.Frame(20);
        float slow = Drive(30, null).moved.x, low = Drive(60, null, KeyboardKeyCode.Space).top;
        Assert.InRange(slow, 0.9f, 1.1f);
        Assert.InRange(low, 2.2f, 2.8f);
        Drive(40, null, KeyboardKeyCode.RightArrow);
        // Holding right raises the cruise to about 4 units per 30 frames, and the jump peak rises
        // with it: with low at 2.5 it must land in 5 to 6. Holding left then brings it back to the
        // slow speed.
        Assert.InRange(Drive(30, null).moved.x, 3.9f, 4.1f);
        Assert.InRange(Drive(60, null, KeyboardKeyCode.Space).top, low + 2.5f, low + 3.5f);
        Drive(40, null, KeyboardKeyCode.LeftArrow);
        Assert.Equal(slow, Drive(30, null).moved.x, 2);
        Assert.Equal(0.75f, AlexPosition.y, 2);

        // Left to run, the ride hits the wall at x 34 and ends with the walking Alex just before
        // it and the main music back.
        Engine.Seconds(5);
        Assert.True(AKUtils.AlexMovementController());
        Assert.InRange(AlexPosition.x, 32, 34);
        Assert.Equal("mainMusic", MusicPlaying);
    }

    [Fact]
    public void A_jump_pressed_in_the_air_is_not_kept_for_the_landing()
    {
        Play("level_01", Build);
        WalkTo(4.2f);
        Press(KeyboardKeyCode.Z);
        Engine.Seconds(1.5f);
        Drive(10, null, KeyboardKeyCode.Space);
        Engine.Frame(5);
        // Space is pressed again while Alex is still in the air. After landing, 30 idle frames
        // must peak at ground height, so that press was dropped.
        Press(KeyboardKeyCode.Space);
        Drive(120, () => AlexPosition.y < 0.8f);
        Assert.Equal(0.75f, Drive(30, null).top, 2);
    }

    [Fact]
    public void The_motorbike_bumper_breaks_blocks_and_the_motorbike_runs_enemies_over()
    {
        Killable enemy = null;
        Play("level_01", () =>
        {
            Build();
            DestroyableBlock(10, 0);
            enemy = Enemy(14, 0.75f);
        });
        WalkTo(4.2f);
        Press(KeyboardKeyCode.Z);
        Drive(150, null, KeyboardKeyCode.RightArrow);
        Assert.True(AlexPosition.x > 16);
        Assert.True(AKUtils.AlexMotorbikeController());
        // Destroyed Unity objects compare as false, so these show the crate and the enemy gone
        // while lives stay at 3.
        Assert.False(GameObject.Find("Crate"));
        Assert.False(enemy);
        Assert.Equal(3, GameController.Lives);
    }

    [Fact]
    public void The_boat_shoots_one_shot_at_a_time_and_on_an_enemy_explodes_into_Alex_falling_to_the_lower_stage_to_swim()
    {
        Killable target = null;
        BottomLevel stage = null;
        Play("level_01", () =>
        {
            Managers();
            LevelMusic();
            Floor(0, 4);
            Waterline(4, 56);
            stage = LowerStage();
            RidePickup<MotorbikeItem>(ItemType.Boat, 2, "motorbikePrefab", Motorbike(Walker(), Faller(Swimmer(Walker()))));
            target = Enemy(10, 0.75f);
            Enemy(25, 0.75f);
            Alex(1);
        });
        WalkTo(2.2f);
        Press(KeyboardKeyCode.Z);
        Assert.IsType<AlexBoatController>(AKUtils.AlexMotorbikeController());
        Assert.Equal("boatMusic", MusicPlaying);

        Engine.Seconds(1.2f);
        Press(KeyboardKeyCode.X);
        Press(KeyboardKeyCode.X);
        // Two presses in a row give a single shot.
        Assert.Single(Object.FindObjectsOfType<PunchWave>());
        Engine.Seconds(1);
        Assert.False(target);

        Drive(600, () => AKUtils.Alex().GetComponent<AlexFallingController>());
        float x = AlexPosition.x;
        Assert.InRange(x, 23, 25);
        Engine.Seconds(1.5f);
        Assert.True(AKUtils.AlexSwimController());
        Assert.Equal(-20, Camera.main.transform.position.y);
        // The lower stage moves in proportion to how far the boat got past x 1: for x 24, -60 * 23
        // / 59 is about -23.4.
        Assert.Equal(-60 * (x - 1) / 59, stage.transform.position.x, 1);
        Assert.Equal("underwaterMusic", MusicPlaying);
    }
}

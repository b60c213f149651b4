/*
 * Flies the aircraft level built in code and checks movement, shooting, dying and hitting
 * obstacles. Each test builds the same scrolling scene with Build, sometimes adding an obstacle.
 * It then presses or holds keys for counted frames and reads positions, shot objects, lives and
 * music. OnScreen measures the aircraft against the camera, so its asserts hold while the camera
 * scrolls.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class AircraftTests : LevelTest
{
    /// <summary>A floor to x 40 with a checkpoint at x 8, and the camera scrolling right from x 5 with the aircraft at its height 3.</summary>
    private static void Build()
    {
        Managers();
        LevelMusic();
        Floor(0, 40);
        Checkpoint(8);
        GameObject camera = Camera.main.gameObject.At(5, 3);
        GameObject aircraft = Form("Alex Aircraft", camera, 1, 0.75f).At(0, 0);
        aircraft.GetComponent<BoxCollider2D>().isTrigger = true;
        Add<AlexAircraftController>(aircraft, "acceleration", 20f, "topSpeed", 4f, "projectilePrefab", AlexShot(),
            "projectileSpawn", Obj("Spawn", aircraft).At(0.75f, 0).transform, "shotCooldown", 0.5f);
        Add<AircraftCamera>(camera, "speed", 2f);
    }

    /// <summary>Where the aircraft is on the screen.</summary>
    private static Vector3 OnScreen => AlexPosition - Camera.main.transform.position;

    [Fact]
    public void The_aircraft_flies_by_the_axes_shoots_with_a_cooldown_and_dies_on_the_floor_back_at_the_checkpoint()
    {
        Play("level_05", Build);
        Assert.Equal("aircraftMusic", MusicPlaying);
        // Right and down are held together for 30 frames. x equal to minus y shows both axes moved
        // the aircraft the same distance.
        Drive(30, null, KeyboardKeyCode.RightArrow, KeyboardKeyCode.DownArrow);
        Vector3 moved = OnScreen;
        Assert.InRange(moved.x, 1, 1.5f);
        Assert.Equal(moved.x, -moved.y);
        // Ten idle frames leave the screen position unchanged, so without input the aircraft keeps
        // pace with the scrolling camera.
        Engine.Frame(10);
        Assert.Equal(moved, OnScreen);

        Press(KeyboardKeyCode.X);
        Press(KeyboardKeyCode.X, 30);
        // Only one shot exists because the second press came within the 0.5 s cooldown; the third
        // press, after the wait, fires again.
        Assert.Single(Object.FindObjectsOfType<PunchWave>());
        Press(KeyboardKeyCode.X);
        Assert.Equal(2, Object.FindObjectsOfType<PunchWave>().Length);

        // Diving into the floor costs one of three lives. The respawn puts the camera at the x 8
        // checkpoint, with the aircraft back on the camera's point.
        Drive(300, AlexDead, KeyboardKeyCode.DownArrow);
        Assert.Equal(2, GameController.Lives);
        Drive(300, () => !AlexDead());
        Engine.Frame(2);
        Assert.InRange(Camera.main.transform.position.x, 8, 8.1f);
        Assert.Equal(Vector3.zero, OnScreen);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void A_destroyable_block_kills_the_aircraft_unless_a_shot_breaks_it_first(bool shoot)
    {
        Play("level_05", () =>
        {
            Build();
            DestroyableBlock(9, 2);
        });
        if (shoot) Press(KeyboardKeyCode.X);
        Engine.Seconds(3);
        Assert.Equal(!shoot, AlexDead());
    }

    [Fact]
    public void Control_lost_while_a_shot_cools_down_does_not_come_back_to_the_fire_button()
    {
        Play("level_05", () =>
        {
            Build();
            // The kinematic body lets the camera's box register the Stop trigger at x 8, since 2D
            // trigger contacts need a Rigidbody2D on one side.
            Add<Rigidbody2D>(Box(Camera.main.gameObject, 1, 1).gameObject, "isKinematic", true);
            Box(Obj("Stop").At(8, 3), 1, 1).gameObject.AddComponent<CameraDirectionChanger>();
        });
        Engine.Seconds(0.6f);
        Press(KeyboardKeyCode.X);
        Engine.Seconds(1.5f);
        Assert.Null(AKUtils.Alex().transform.parent);
        Press(KeyboardKeyCode.X);
        Assert.Empty(Object.FindObjectsOfType<PunchWave>());
    }
}

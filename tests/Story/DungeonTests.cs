/*
 * Builds small dungeon and level scenes through the LevelTest helpers, drives Alex with simulated
 * keys, and checks rooms, doors, switch plates, a camera turn and a secret door. Dungeon lays out
 * two rooms with a door between them and a camera that moves between two views. It lets each test
 * add what the second room holds before Alex is placed. Sliding builds a door of two solid halves
 * that a switch can open. Objects made inside the Play setup callbacks reach the assertions
 * through captured locals, which are read only after Play has run the callback.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Alex;
using CommonFunctions;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;
using Object = UnityEngine.Object;

public class DungeonTests : LevelTest
{
    /// <summary>
    /// A dungeon of two rooms, x 0 to 10 and 10 to 20, with a door at x 10 between them; the camera
    /// shows one room at a time. Alex starts in the first room.
    /// </summary>
    private static void Dungeon(Action secondRoom, bool classic = false)
    {
        // Everything below runs inside the setup callback that Play receives, so the scene is
        // complete before the test's first frame.
        Play("level_03", () =>
        {
            Managers(classic);
            Floor(0, 20);
            GameObject positions = Obj("Room Positions");
            Obj("Room 1 View", positions).At(5, 3);
            Obj("Room 2 View", positions).At(15, 3);
            // The camera starts on the first child of positions, Room 1 View at (5, 3), which is
            // why the first test finds the camera at (5, 3) before any input.
            Add<DungeonCameraController>(Camera.main.gameObject, "startingPosition", positions.transform.GetChild(0),
                "positionsParent", positions.transform, "movementSpeed", 20f);
            Box(Obj("Room 1").At(5, 2), 10, 4).gameObject.AddComponent<DungeonRoom>();
            Box(Obj("Room 2").At(15, 2), 10, 4).gameObject.AddComponent<DungeonRoom>();
            // The door box spans x 9.5 to 10.5. The first test finds Alex at x 11.5 after
            // crossing, which is this door's x 10 plus the 1.5 given here.
            Add<DungeonDoor>(Box(Obj("Door").At(10, 1), 1, 2).gameObject, "axis", Axis.Horizontal, "alexDisplacement", 1.5f);
            // Runs after the rooms and the door exist but before Alex is made, so whatever it adds
            // is already in place when Alex appears at x 2.5 in the first room.
            secondRoom();
            Alex(2.5f).AddComponent<AlexRoomDetectable>();
        });
    }

    /// <summary>
    /// Drops z so the camera can be compared with 2D points such as (5, 3).
    /// </summary>
    private static Vector2 CameraPosition => Camera.main.transform.position;

    /// <summary>A door of two solid halves, x - 1 to x + 1, that slide open.</summary>
    private static SlidingDoor Sliding(float x)
    {
        // With halves at offsets -0.5 and +0.5, each one unit wide, the whole door spans x - 1 to
        // x + 1, for example 14 to 16 for Sliding(15).
        GameObject door = Obj("Sliding Door").At(x, 1);
        Transform Half(float offset)
        {
            GameObject half = Obj("Half", door).At(offset, 0);
            // The halves go on the layer named by Solids.SOLID_LAYER, so they count as solid until
            // they slide.
            half.layer = LayerMask.NameToLayer(Solids.SOLID_LAYER);
            return Box(half, 1, 2, false).transform;
        }
        return Add<SlidingDoor>(door, "speed", 4f, "length", 2f, "leftCollider", Half(-0.5f), "rightCollider", Half(0.5f), "mask", Obj("Mask", door).transform);
    }

    [Fact]
    public void Alex_crosses_a_door_to_the_next_room_where_punching_a_switch_opens_its_sliding_door_and_shows_a_block()
    {
        // Assigned inside the setup callback, so it stays null until Play has run that callback.
        GameObject hidden = null;
        Dungeon(() =>
        {
            hidden = Block(17, 2, "Hidden Block");
            // The switch at x 12 is in the second room and needs a punch. Its external action is
            // the sliding door at 15, and the Activator on the same object enables the hidden
            // block at 17.
            Add<Activator>(Add<SwitchBlock>(Block(12, 0, "Switch"), "activationType", ActivationType.AlexPunch, "externalActions", new AbstractActionBlock[] { Sliding(15) }).gameObject,
                "gameObjectsToEnable", new[] { hidden });
        });
        Assert.Equal(new Vector2(5, 3), CameraPosition);

        Engine.Hold(KeyboardKeyCode.RightArrow);
        // The loop stops on the frame the movement controller turns off, which is when the door
        // walk takes over, and runs 120 frames at most. Holding right longer could carry Alex past
        // the point checked below.
        for (int i = 0; i < 120 && AKUtils.AlexMovementController().enabled; i++) Engine.Frame();
        Engine.Release(KeyboardKeyCode.RightArrow);
        // The camera, at speed 20, needs half a second for the 10 units from view 5 to view 15, so
        // one second lets the door walk and the camera finish.
        Engine.Seconds(1);
        Assert.Equal(11.5f, AlexPosition.x);
        Assert.Equal(15, CameraPosition.x);
        Assert.True(AKUtils.AlexMovementController().enabled);

        Assert.False(hidden.activeInHierarchy);
        // From x 11.5 the punch reaches the switch at 12. Press gives one frame of X and then 30
        // frames for the switch to act.
        Press(KeyboardKeyCode.X, 30);
        Assert.True(hidden.activeInHierarchy);
        Engine.Hold(KeyboardKeyCode.Space);
        Engine.Hold(KeyboardKeyCode.RightArrow);
        Engine.Seconds(1);
        Engine.Release(KeyboardKeyCode.Space);
        // x > 16 means Alex got past the right edge of the opened door, which spans 14 to 16.
        WalkTo(17);
        Assert.True(AlexPosition.x > 16);
    }

    [Fact]
    public void A_room_left_sleeps_and_coming_back_brings_its_broken_rocks_and_enemies_back_while_a_classic_door_walk_holds_the_pause()
    {
        Dungeon(() =>
        {
            // The rock at 12 and the enemy at 18 both belong to the second room, which the test
            // leaves and then comes back to.
            Add<Destroyable>(Block(12, 0, "Rock"), "hitSounds", new AbstractSoundSwap[0]);
            Enemy(18, 0.3f);
        }, classic: true);
        // 9.5 is the left edge of the door box, so reaching it starts the classic door walk, and
        // the pause menu is unavailable while that walk runs.
        WalkTo(9.5f);
        Assert.False(PauseManager.Instance.PauseMenuAvailable);
        Engine.Seconds(1);
        Assert.True(PauseManager.Instance.PauseMenuAvailable);
        // The door walk again leaves Alex at 11.5, so the punch reaches the rock at 12.
        Press(KeyboardKeyCode.X, 30);
        Assert.Empty(Object.FindObjectsOfType<Destroyable>());
        // The one Killable left is the enemy, because the later check finds none once the room
        // sleeps.
        Assert.Single(Object.FindObjectsOfType<Killable>());

        // Walking back to 8.5 crosses the door into the first room. The camera's return to x 5
        // confirms the change of room, and the enemy has left the scene.
        WalkTo(8.5f);
        Engine.Seconds(1);
        Assert.Equal(5, CameraPosition.x);
        Assert.Empty(Object.FindObjectsOfType<Killable>());

        WalkTo(11);
        Engine.Seconds(1);
        // Coming back finds one rock and one enemy again, although the rock was broken before.
        Assert.Single(Object.FindObjectsOfType<Destroyable>());
        Assert.Single(Object.FindObjectsOfType<Killable>());
    }

    [Fact]
    public void Each_step_on_a_switch_plate_shows_the_next_object_destroys_the_next_one_and_brings_the_next_prefab()
    {
        GameObject[] steps = null, walls = null;
        Play("level_01", () =>
        {
            Managers();
            // The gap between 5 and 6 holds the plate, whose top at y -1 is walked on.
            Floor(0, 5);
            Floor(6, 12);
            steps = new[] { Block(3, 2, "Step"), Block(4, 3, "Step") };
            walls = new[] { Block(10, 2, "Wall"), Block(11, 2, "Wall") };
            GameObject plate = Block(5, -1, "Plate");
            Add<SwitchBlock>(plate, "activationType", ActivationType.CollisionWithAlex, "externalActions", new AbstractActionBlock[0]);
            // oneEachTime makes each activation enable only the next step, in array order, as the
            // asserts check.
            Add<Activator>(plate, "oneEachTime", true, "gameObjectsToEnable", steps);
            Add<DestroyerActionBlock>(plate, "gameObjectsToDestroy", new List<GameObject>(walls));
            Add<InstantiatorActionBlock>(plate, "prefabsToInstantiate", new List<PrefabTarget> { new PrefabTarget { prefab = Engine.Prefab("Coin"), target = Obj("Coin Spot").At(7, 3).transform } });
            Alex(2.5f);
        });
        Assert.False(steps[0].activeInHierarchy || steps[1].activeInHierarchy);

        WalkTo(5.5f);
        Assert.True(steps[0].activeInHierarchy);
        Assert.False(steps[1].activeInHierarchy);
        // Passing a Unity object to Assert.False and Assert.True uses its bool conversion, which
        // is false once the object is destroyed.
        Assert.False(walls[0]);
        Assert.True(walls[1]);
        Assert.Equal(new Vector3(7, 3), GameObject.Find("Coin(Clone)").transform.position);

        // Walking off to 8 and back onto the plate makes the second activation.
        WalkTo(8);
        WalkTo(5.5f);
        Assert.True(steps[1].activeInHierarchy);
        Assert.False(walls[1]);
        // The list holds one prefab, so after the second step there is still exactly one clone.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Coin(Clone)");
    }

    [Fact]
    public void A_camera_turned_to_follow_Alex_vertically_rises_with_his_jump()
    {
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 8);
            Camera.main.gameObject.AddComponent<CameraController>().gameObject.AddComponent<CameraMover>();
            // The turn trigger sits at x 2.5, where Alex is placed, so it acts from the first
            // frame.
            Add<CameraDirectionChanger>(Box(Obj("Turn").At(2.5f, 1), 1, 2).gameObject, "alexInsteadOfCamera", true, "verticalMovement", true);
            Alex(2.5f);
        });
        Drive(30, null, KeyboardKeyCode.Space);
        Assert.InRange(CameraPosition.y, 2, 3);
    }

    [Fact]
    public void Staying_at_the_secret_door_takes_the_swimming_Alex_and_the_camera_down_to_the_secret_level_and_leaving_early_does_not()
    {
        Play("level_05", () =>
        {
            Managers();
            Camera.main.gameObject.AddComponent<CameraController>();
            Camera.main.gameObject.AddComponent<CameraMover>();
            GameObject alex = Alex(3);
            // The walking controller is removed so that only the swim controller moves Alex. The
            // Animator is added for the swim controller to use.
            Object.Destroy(alex.GetComponent<AlexMovementController>());
            alex.AddComponent<Animator>();
            Add<AlexSwimController>(alex, "horizontalSwimmingAcceleration", 10f, "maxHorizontalSwimmingSpeed", 3f,
                "bubblesParticles", alex.GetComponentInChildren<ParticlesSwap>(), "bubblesSpawn", alex.transform, "bubblesDelay", 1f);
            Add<SecretLevelDoor>(Box(Obj("Secret Door").At(4, 1), 1, 1).gameObject, "pressTime", 1.5f, "alexTarget", Obj("Secret Room").At(4, -3).transform,
                "cameraTarget", Obj("Secret View").At(4, -5).transform, "cameraSpeed", 10f);
        });

        // A brief pass over the door at x 4, well short of its 1.5-second press time, leaves Alex
        // at y 0.75 and the camera at y 0.
        HoldFor(KeyboardKeyCode.RightArrow, 0.3f);
        HoldFor(KeyboardKeyCode.LeftArrow, 0.6f);
        Engine.Seconds(2);
        Assert.Equal(0.75f, AlexPosition.y);
        Assert.Equal(0, CameraPosition.y);

        HoldFor(KeyboardKeyCode.RightArrow, 0.6f);
        // The loop stops when the door disables the swim controller, which marks the start of the
        // trip down, and runs 120 frames at most.
        for (int i = 0; i < 120 && AKUtils.AlexSwimController().enabled; i++) Engine.Frame();
        Assert.False(AKUtils.Alex().GetComponent<BoxCollider2D>().enabled);
        Engine.Seconds(2);
        // After two seconds Alex is at the Secret Room point and the camera at the Secret View
        // point. The swim controller and the collider are back on.
        Assert.Equal(new Vector3(4, -3), AlexPosition);
        Assert.Equal(new Vector2(4, -5), CameraPosition);
        Assert.True(AKUtils.AlexSwimController().enabled);
        Assert.True(AKUtils.Alex().GetComponent<BoxCollider2D>().enabled);
    }
}

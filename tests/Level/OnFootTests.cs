/*
 * Drives Alex on foot through a small level that has a ceiling block over his start, a ladder at x
 * 4 and a three-block step from x 8 to 10. The tests hold keys for counted frames, then read his
 * position, ground and crouch flags and collider height. Top and Hold are the shared
 * frame-stepping helpers. The last test has no Alex: it carries an EdgeDetector along the floor on
 * a kinematic body instead.
 */
using System.Collections.Generic;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class OnFootTests : LevelTest
{
    /// <summary>A floor with a low ceiling over Alex, a ladder and a step of three blocks.</summary>
    private static void Build()
    {
        Managers();
        Floor(0, 16);
        // The ceiling over Alex's start at x 2.5 is low enough that a jump reaches it.
        Block(2, 2, "Ceiling");
        Ladder(4, 4);
        // The blocks at x 8, 9 and 10 on row 0 form a step one block high, and standing on it puts
        // Alex's centre at 1.75.
        for (int x = 8; x < 11; x++) Block(x, 0, "Step");
        Alex(2.5f);
    }

    /// <summary>Runs frames and gives the highest Alex's centre got.</summary>
    private static float Top(int frames)
    {
        float top = AlexPosition.y;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // The height is sampled after every frame, so the peak of a jump is caught even though
            // Alex has landed again by the end.
            top = Mathf.Max(top, AlexPosition.y);
        }
        return top;
    }

    private static void Hold(int frames, params KeyboardKeyCode[] keys)
    {
        foreach (KeyboardKeyCode key in keys) Engine.Hold(key);
        Engine.Frame(frames);
        foreach (KeyboardKeyCode key in keys) Engine.Release(key);
        // The 20 frames after the release let Alex land or stop before the caller reads his
        // position.
        Engine.Frame(20);
    }

    [Fact]
    public void Alex_walks_jumps_under_a_ceiling_and_onto_a_step_and_crouches()
    {
        Play("level_01", Build);
        AlexMovementController alex = AKUtils.AlexMovementController();
        AlexHeadController head = alex.GetComponentInChildren<AlexHeadController>();
        Assert.True(alex.OnGround);

        Engine.Hold(KeyboardKeyCode.Space);
        bool ceiling = false;
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame();
            // The flag is ORed across frames because the head may touch the ceiling for only a few
            // of them.
            ceiling |= head.Cealing;
            // The ceiling's underside at y 2, less 0.65, caps his centre at 1.35 on every frame,
            // so he never passes through it.
            Assert.True(AlexPosition.y <= 2 - 0.65f);
        }
        Assert.True(ceiling);
        Engine.Release(KeyboardKeyCode.Space);
        Engine.Frame(30);
        Assert.False(head.Cealing);

        WalkTo(7.6f);
        // Alex stops flush with the step's left face at x 8; his centre is 0.375 short of it, at
        // 7.625.
        Assert.Equal(new Vector3(8 - 0.375f, 0.75f), AlexPosition);
        Hold(40, KeyboardKeyCode.RightArrow, KeyboardKeyCode.Space);
        // The step's top at 1, plus the 0.75 standing offset, gives 1.75.
        Assert.Equal(1.75f, AlexPosition.y);
        Assert.InRange(AlexPosition.x, 8.5f, 10.5f);

        Engine.Hold(KeyboardKeyCode.DownArrow);
        Engine.Frame(5);
        Assert.True(alex.OnCrouch);
        // Crouching shrinks the box collider's height from 1.4 to 0.9, and standing up restores
        // it.
        Assert.Equal(0.9f, alex.GetComponent<BoxCollider2D>().size.y);
        Engine.Release(KeyboardKeyCode.DownArrow);
        Engine.Frame(5);
        Assert.False(alex.OnCrouch);
        Assert.Equal(1.4f, alex.GetComponent<BoxCollider2D>().size.y);
    }

    [Fact]
    public void Alex_climbs_the_ladder_onto_its_top_and_back_down()
    {
        Play("level_01", Build);
        WalkTo(4.3f);

        Hold(120, KeyboardKeyCode.UpArrow);
        // At the top Alex is centred on the ladder at x 4.5 and stands 0.75 above y 4.
        Assert.Equal(new Vector3(4.5f, 4.75f), AlexPosition);
        Assert.True(AKUtils.AlexMovementController().OnGround);
        Assert.Equal(LayerMask.NameToLayer("Solid"), Find<LadderTop>("Ladder Top").gameObject.layer);

        Hold(120, KeyboardKeyCode.DownArrow);
        // Back on the floor his centre may sit up to 1/32 above 0.75.
        Assert.InRange(AlexPosition.y, 0.75f, 0.75f + 1 / 32f);
        Assert.True(AKUtils.AlexMovementController().OnGround);
    }

    [Fact]
    public void Alex_jumps_only_from_the_ground_and_not_crouched()
    {
        Play("level_01", Build);
        WalkTo(6.5f);
        Press(KeyboardKeyCode.Space);
        float hop = Top(30);
        Assert.True(hop > 1);

        // Six frames into the hop he is still airborne, and another press must not raise the peak
        // beyond 0.1 from the first hop's.
        Press(KeyboardKeyCode.Space, 6);
        Assert.False(AKUtils.AlexMovementController().OnGround);
        Engine.Press(KeyboardKeyCode.Space);
        Assert.InRange(Top(30), hop - 0.1f, hop + 0.1f);

        Engine.Hold(KeyboardKeyCode.DownArrow);
        Engine.Frame(5);
        Engine.Press(KeyboardKeyCode.Space);
        // While crouched, Space leaves his highest point at the standing 0.75.
        Assert.Equal(0.75f, Top(30));
    }

    [Fact]
    public void Assisted_controls_quicken_the_walk_outside_classic_mode()
    {
        // Each call rebuilds the level, so all three runs start from x 2.5 and walk for 8 frames.
        float Walked(bool assisted, bool classic)
        {
            Options(o => o.assistedControls = assisted);
            Play("level_01", () => { Managers(classic); Floor(0, 8); Alex(2.5f); });
            Hold(8, KeyboardKeyCode.RightArrow);
            return AlexPosition.x;
        }

        float plain = Walked(false, false);
        Assert.True(Walked(true, false) > plain + 0.1f);
        // In classic mode assisted controls change nothing, so the distance equals the plain one
        // exactly.
        Assert.Equal(plain, Walked(true, true));
    }

    [Fact]
    public void An_edge_detector_carried_along_the_floor_tells_it_from_its_end()
    {
        EdgeDetector detector = null;
        Play("level_01", () =>
        {
            Floor(0, 4);
            GameObject walker = Obj("Walker").At(1.5f, 0.5f);
            // At 2 units a second, the detector 0.5 ahead of the walker goes from x 2 to about 4.4
            // in the 1.2 seconds the test waits.
            Add<Rigidbody2D>(walker, "isKinematic", true, "velocity", new Vector2(2, 0));
            // Ignoring the walker and the Player tag leaves the floor blocks as the only thing the
            // detector can report.
            detector = Add<EdgeDetector>(Box(Obj("Edge Detector", walker).At(0.5f, -0.6f), 0.2f, 0.2f).gameObject,
                "gameObjectsToIgnore", new List<GameObject> { walker }, "tagsToIgnore", new List<string> { "Player" });
        });

        Assert.True(detector.Solid());
        Assert.False(detector.Edge());
        Engine.Seconds(1.2f);
        Assert.True(detector.Edge());
    }
}

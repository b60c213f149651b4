/*
 * Builds one level with three foes, each on its own floor, and runs 600 frames while tracking
 * their extremes. The walker patrols the right-hand lower floor, turned by a wall on one side and
 * the floor's edge on the other. The hopper is penned between two walls on a raised row. The
 * jumper's landings are counted by watching for its return to its start height.
 */
using Headless;
using UnityEngine;
using Xunit;
using static Kit;

public class WalkerTests : LevelTest
{
    [Fact]
    public void Walkers_turn_at_walls_and_edges_hoppers_hop_and_jumpers_jump_to_their_height()
    {
        GameObject walker = null, hopper = null, jumper = null;
        Play("level_01", () =>
        {
            Managers();
            // The two floors leave a gap between x -4 and 0; Alex starts at -6 on the left one,
            // away from the foes.
            Floor(-8, -4);
            Floor(0, 8);
            // The wall at x 1 turns the walker on its left side, and the floor's end at 8 is the
            // edge its edgeDetector finds.
            Block(1, 0, "Wall");
            walker = Foe("Walker", 4, 0.3f, falls: true);
            Add<WalkerEnemy>(walker, "direction", HorizontalDirection.Left, "speed", 2f, "edgeDetector", Detector(walker, 0.45f, -0.35f),
                "floorDetector", Detector(walker, 0, -0.35f), "wallDetector", Detector(walker, 0.45f, 0));

            // The hopper's row runs from x 0 to 6 at y 2, with walls at 0 and 6 in rows 3 and 4.
            for (int x = 0; x < 7; x++) Block(x, 2);
            for (int y = 3; y < 5; y++) { Block(0, y, "Wall"); Block(6, y, "Wall"); }
            hopper = Foe("Hopper", 2.5f, 3.3f, falls: true);
            Add<Hopper>(hopper, "wallDetector", Detector(hopper, 0.45f, 0), "horizontalSpeed", 1.5f, "floorDetector", Detector(hopper, 0, -0.35f), "jumpForce", 250f);

            for (int x = 0; x < 8; x++) Block(x, -4);
            jumper = Foe("Jumper", 4.5f, -2.5f);
            jumper.AddComponent<Animator>();
            Add<RandomSoundSwap>(jumper, "remakeVariations", new AudioClip[0]);
            Add<JumperEnemy>(jumper, "jumpHeight", 2f, "jumpSpeed", 4f, "jumpCooldown", 1f, "roughness", 1.5f, "idleCollider", jumper.GetComponent<BoxCollider2D>(),
                "jumpCollider", Box(Obj("Jump Collider", jumper).At(0, 0), 0.6f, 1), "feetCollider", Box(Obj("Feet", jumper).At(0, -0.5f), 0.4f, 0.1f),
                "floorLayers", SolidLayer, "jumpSound", jumper.GetComponent<RandomSoundSwap>());
            Alex(-6);
        });

        // Minimums are seeded at 9, above any x reached, and maximums at 0, below every position
        // the walker and hopper reach.
        float walkerMin = 9, walkerMax = 0, hopperMin = 9, hopperMax = 0, hopperTop = 0, jumperTop = -9;
        int landings = 0;
        float last = jumper.transform.position.y;
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame();
            Vector3 w = walker.transform.position, h = hopper.transform.position, j = jumper.transform.position;
            (walkerMin, walkerMax) = (Mathf.Min(walkerMin, w.x), Mathf.Max(walkerMax, w.x));
            // The walker must never leave its floor height, neither falling off the edge nor
            // climbing the wall.
            Assert.InRange(w.y, 0.25f, 0.35f);
            (hopperMin, hopperMax, hopperTop) = (Mathf.Min(hopperMin, h.x), Mathf.Max(hopperMax, h.x), Mathf.Max(hopperTop, h.y));
            jumperTop = Mathf.Max(jumperTop, j.y);
            // A landing counts when y comes back to exactly -2.5 after any other value, which
            // relies on the jumper resting at exactly its start height.
            if (j.y == -2.5f && last != -2.5f) landings++;
            last = j.y;
        }
        Assert.InRange(walkerMin, 2.3f, 2.6f);
        Assert.InRange(walkerMax, 7.6f, 8);
        Assert.InRange(hopperMin, 1.3f, 1.6f);
        Assert.InRange(hopperMax, 5.4f, 5.7f);
        Assert.True(hopperTop > 4.3f);
        // A jumpHeight of 2 from -2.5 gives -0.5, and the top must lie within 0.1 above that.
        Assert.InRange(jumperTop, -0.5f, -0.4f);
        Assert.Equal(5, landings);
    }
}

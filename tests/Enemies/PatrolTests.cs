/*
 * Builds one level holding eight moving foes, runs 300 frames and checks every foe's position each
 * frame, then checks the extremes and final positions they reached. The linear, sine and custom
 * patrols move between solid walls or "Boss Boundary" colliders. Their x extremes go into the
 * shared min and max arrays by index: 0 is linear, 1 is sine and 2 is custom. The other foes are
 * checked for staying on a circle or inside a band, or for the highest point they reached.
 */
using Headless;
using UnityEngine;
using Xunit;
using static Kit;

public class PatrolTests : LevelTest
{
    /// <summary>
    /// Pairs the flat values as x,y keys, so Curve(0, 0, 3, 2) gives keys (0,0) and (3,2); an odd
    /// last value is dropped by the integer division.
    /// </summary>
    private static AnimationCurve Curve(params float[] points)
    {
        Keyframe[] keys = new Keyframe[points.Length / 2];
        for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(points[2 * i], points[2 * i + 1]);
        return new AnimationCurve(keys);
    }

    [Fact]
    public void Patrols_fly_their_paths_and_turn_at_walls()
    {
        GameObject linear = null, vertical = null, sine = null, custom = null, circle = null, bob = null, seaHorse = null, fish = null;
        Level(() =>
        {
            // Wall blocks at x 0 and 7, in rows 4 and 2, bound both the linear patrol at y 4.5 and
            // the sine patrol at y 2.5.
            foreach (int x in new[] { 0, 7 }) { Block(x, 4, "Wall"); Block(x, 2, "Wall"); }
            linear = Foe("Linear Patrol", 4, 4.5f);
            Add<LinearPatrol>(linear, "speed", 3f);
            Block(-8, 3, "Ceiling");
            vertical = Foe("Vertical Patrol", -7.5f, 1.5f);
            Add<LinearPatrol>(vertical, "direction", LinearPatrol.Direction.Vertical, "speed", 3f);
            sine = Foe("Sine Patrol", 4, 2.5f);
            Add<SinePatrol>(sine, "speed", 2f, "loopFrequency", 2f, "amplitude", 1f);
            // These two tall colliders at x -7 and -1 carry the "Boss Boundary" tag and fence in
            // the custom patrol, which starts between them at -4.
            foreach (int x in new[] { -7, -1 }) Box(Obj("Boundary").At(x, 1.5f), 0.2f, 5).tag = "Boss Boundary";
            custom = Foe("Custom Patrol", -4, 1.5f);
            Add<CustomPatrol>(custom, "speed", 2f, "curve", Curve(0, 0, 3, 2));
            circle = Foe("Circle", -4, 4);
            Add<CircularMovement>(circle, "diameter", 2f, "speed", 90f);
            bob = Foe("Bob", -6, -3);
            Add<LinearMovement>(bob, "movementHeight", 1f, "speed", 2f);
            seaHorse = Foe("Sea Horse", -3, -3);
            Add<SeaHorse>(seaHorse, "speed", 1f, "horizontalMovement", Curve(0, 0, 2, 4), "verticalMovement", Curve(0, 0, 1, 1, 2, 0));
            fish = Foe("Fish", 6, -3);
            Add<HorizontalJumper>(fish, "jumpCurve", Curve(0, 0, 0.5f, 1, 1, 0), "horizontalSpeed", 2f, "jumpVariations", new[] { new Vector2(4, 2) });
        });

        // Minimums start at 9 and maximums at -9, so the first frame's positions replace them.
        float[] min = { 9, 9, 9 }, max = { -9, -9, -9 };
        float seaHorseTop = -9, fishTop = -9, verticalLow = 9, verticalTop = -9;
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
            Vector3 l = linear.transform.position, s = sine.transform.position, c = custom.transform.position;
            Assert.Equal(4.5f, l.y);
            // The sine patrol must stay on y = 2.5 + sin(2(x - 4))/2, within 0.05.
            Assert.InRange(s.y - 2.5f - Mathf.Sin(2 * (s.x - 4)) / 2, -0.05f, 0.05f);
            // The custom patrol must follow y = 1.5 + |x + 4| * 2/3. That is the curve's rise of 2
            // over 3, mirrored about its start at x -4; at x -1 it gives y 3.5.
            Assert.InRange(c.y - 1.5f - Mathf.Abs(c.x + 4) * 2 / 3, -0.05f, 0.05f);
            // The sprite is flipped exactly while the body moves left.
            Assert.Equal(linear.GetComponent<Rigidbody2D>().velocity.x < 0, linear.GetComponent<SpriteRenderer>().flipX);
            for (int k = 0; k < 3; k++) (min[k], max[k]) = (Mathf.Min(min[k], new[] { l, s, c }[k].x), Mathf.Max(max[k], new[] { l, s, c }[k].x));
            // A diameter of 2 gives a radius of 1 about the start point (-4, 4), and the foe never
            // turns while circling.
            Assert.InRange(Vector3.Distance(circle.transform.position, new Vector3(-4, 4)), 0.999f, 1.001f);
            Assert.Equal(Quaternion.identity, circle.transform.rotation);
            Assert.InRange(bob.transform.position.y, -3, -2);
            seaHorseTop = Mathf.Max(seaHorseTop, seaHorse.transform.position.y);
            fishTop = Mathf.Max(fishTop, fish.transform.position.y);
            (verticalLow, verticalTop) = (Mathf.Min(verticalLow, vertical.transform.position.y), Mathf.Max(verticalTop, vertical.transform.position.y));
        }
        // The linear and sine patrols turn at the same x values, because they share the walls; the
        // custom patrol turns at -6.6 and -1.4, just inside its boundaries.
        Assert.Equal(new[] { 1.3f, 1.3f, -6.6f }, min, (a, b) => Mathf.Abs(a - b) < 0.05f);
        Assert.Equal(new[] { 6.7f, 6.7f, -1.4f }, max, (a, b) => Mathf.Abs(a - b) < 0.05f);
        Assert.Equal(new[] { -2f, -1f }, new[] { seaHorseTop, fishTop }, (a, b) => Mathf.Abs(a - b) < 0.01f);
        // The vertical patrol must span about 0.3 to 2.7; the ceiling block above it is at y 3.
        Assert.Equal(new[] { 0.3f, 2.7f }, new[] { verticalLow, verticalTop }, (a, b) => Mathf.Abs(a - b) < 0.07f);
        // After 300 frames the sea horse rests 4 units right of its start at x -3, the last value
        // of its horizontal curve, and back at its start height.
        Assert.Equal(new Vector3(1, -3), seaHorse.transform.position);
        Assert.Equal((-3, Quaternion.Euler(0, 0, 90)), (fish.transform.position.y, fish.transform.rotation));
    }
}

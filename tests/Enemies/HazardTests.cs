/*
 * Tests level hazards that react to Alex's position or to a room transition, building each scene
 * with Level. A tiny bird takes off at a random angle and speed within its ranges, and falling
 * spikes stop at their minimum height. An acid fountain holds still until the room's transition
 * event, then grows and kills Alex below it. A Death spawns once from its grave, slows inside its
 * mist zone, chases Alex and kills him.
 */
using Assets.Scripts.Destroyer;
using Assets.Scripts.UI;
using Headless;
using UnityEngine;
using Xunit;
using static Kit;

public class HazardTests : LevelTest
{
    [Fact]
    public void Birds_fly_off_spikes_fall_and_acid_grows_once_the_room_is_shown()
    {
        GameObject bird = null, spikes = null;
        Level(() =>
        {
            bird = Obj("Tiny Bird").At(3, 0.3f);
            bird.AddComponent<SpriteRenderer>();
            bird.AddComponent<Animator>();
            Add<Rigidbody2D>(bird, "isKinematic", true);
            Box(bird, 2, 0.5f);
            Add<TinyBird>(bird, "minAngle", 30f, "maxAngle", 60f, "minSpeed", 3f, "maxSpeed", 4f);
            spikes = Obj("Spikes").At(-4, 4);
            spikes.AddComponent<SpriteRenderer>();
            spikes.AddComponent<AudioSource>();
            spikes.AddComponent<MortalDanger>();
            Add<MovingSpikes>(spikes, "speed", -4f, "minHeight", 1.5f, "hitSfx", Sound(spikes, 0.2f));
        });
        // Walking to 1.5 brings Alex into the bird's 2-unit-wide box. By then the spikes, starting
        // at y 4, have fallen to their minimum height of 1.5 and switched themselves off.
        WalkTo(1.5f);
        Vector2 flight = bird.GetComponent<Rigidbody2D>().velocity;
        Assert.True(bird.GetComponent<Animator>().GetBool("fly"));
        Assert.InRange(flight.magnitude, 3, 4);
        // The launch angle, converted to degrees, must fall in 30 to 60, and the speed in 3 to 4,
        // as configured.
        Assert.InRange(System.Math.Atan2(flight.y, flight.x) * 180 / System.Math.PI, 30, 60);
        // The bird faces the other way after it takes off.
        Assert.Equal(-1, bird.transform.localScale.x);
        Assert.False(bird.GetComponent<TinyBird>().enabled);
        Assert.Equal(1.5f, spikes.transform.position.y);
        Assert.False(spikes.GetComponent<MovingSpikes>().enabled);

        GameObject fountain = null, bottom = null, transition = null;
        Level(() =>
        {
            Add<DungeonCameraController>(Camera.main.gameObject, "startingPosition", Camera.main.transform, "positionsParent", Obj("Rooms").transform);
            transition = Obj("Transition In");
            transition.AddComponent<Animator>();
            transition.AddComponent<SceneTransitionIn>();
            fountain = Obj("Acid Fountain").At(-3, 5);
            fountain.AddComponent<SpriteRenderer>();
            fountain.AddComponent<AudioSource>();
            bottom = Obj("Bottom", fountain).At(0, -2);
            Box(bottom, 0.8f, 1).gameObject.AddComponent<MortalDanger>();
            Add<AcidFountain>(fountain, "topPiece", Obj("Top", fountain).At(0, 0), "midPiece", Obj("Mid", fountain).At(0, -1), "bottomPiece", bottom,
                "minPieces", 4, "maxPieces", 6, "fallDelay", 0.25f, "afterCameraDelay", 0.5f, "fallSfx", Sound(fountain, 0.3f));
        }, alex: -3);
        // Waiting a second first shows that the fountain does not move before the transition
        // event, even though afterCameraDelay is only 0.5.
        Engine.Seconds(1);
        Assert.Equal(2, bottom.transform.position.y);
        Engine.AnimationEvent(transition, "CallTransitionFinishedListener");
        Assert.True(AlexDiesWithin(1.5f));
        Assert.Equal(1, bottom.transform.position.y);
        // The bottom moves down by one unit, and the fountain ends with five children, within the
        // 4 to 6 pieces configured.
        Assert.Equal(5, fountain.transform.childCount);
    }

    [Fact]
    public void Death_wakes_once_chases_Alex_slowed_in_its_zone_and_kills_him()
    {
        Death death = null;
        Level(() =>
        {
            GameObject prefab = Shot("Death", typeof(Death));
            prefab.AddComponent<AudioSource>();
            // Speed 2 is Death's normal pace, and the test later sees it return to 2 after the
            // mist.
            prefab.GetComponent<Death>().speed = 2;
            Add<DeathGenerator>(Block(3, -1, "Grave"), "death", prefab, "spawn", Obj("Spawn").At(-3, 0.75f).transform);
            Add<DeathDestroyer>(Box(Obj("Mist").At(-2, 1), 0.5f, 2).gameObject, "alternativeSpeed", 0.5f);
        }, alex: 1);
        Assert.Null(Object.FindObjectOfType<Death>());
        WalkTo(3.5f);
        // Reaching 3.5 wakes the grave, which spawns exactly one Death at the spawn point (-3,
        // 0.75).
        death = Assert.Single(Object.FindObjectsOfType<Death>());
        Assert.Equal(new Vector3(-3, 0.75f), death.transform.position);
        WalkTo(1);
        // Leaving and re-entering the grave's area does not spawn a second Death.
        WalkTo(3.5f);
        Assert.Single(Object.FindObjectsOfType<Death>());
        // Frames are capped at 600 so a Death that never moves cannot hang the test. Inside the
        // mist at x -2 the speed is 0.5, and past -1.5 it is back to 2.
        for (int i = 0; i < 600 && death.transform.position.x < -2; i++) Engine.Frame();
        Assert.Equal(0.5f, death.speed);
        for (int i = 0; i < 600 && death.transform.position.x < -1.5f; i++) Engine.Frame();
        Assert.Equal(2, death.speed);
        // Chasing Alex to the right flips its sprite.
        Assert.True(death.GetComponent<SpriteRenderer>().flipX);
        Assert.True(AlexDiesWithin(3));
    }
}

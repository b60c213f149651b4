/*
 * Loads four levels in turn, each with one shooter near Alex: a thrower, a merman, a cactus and a
 * thunder cloud. Each part checks the shooter's animator flags or movement, and then that its shot
 * kills Alex within a time limit. Animation events that clips would raise, such as "Fire" and
 * "Explode", are fired by hand through Engine.AnimationEvent.
 */
using Headless;
using UnityEngine;
using Xunit;
using static Kit;

public class ShooterTests : LevelTest
{
    [Fact]
    public void Throwers_mermen_cacti_and_thunder_clouds_shoot_Alex()
    {
        GameObject thrower = null;
        Level(() =>
        {
            thrower = Foe("Monkey", 5, 0.3f);
            thrower.AddComponent<Animator>();
            Transform spawn = Obj("Spawn", thrower).At(0, 0.5f).transform;
            Add<Thrower>(thrower, "projectilePrefab", Shot("Banana"), "projectileSpawnRetro", spawn, "projectileSpawnRemake", spawn,
                "projectileSpeed", 5f, "throwTime", 0.5f, "readyTime", 1f, "throwSound", Sound(thrower, 0.2f));
        });
        Animator arm = thrower.GetComponent<Animator>();
        // The throw flag is already set on the first frame and the monkey is mirrored on x.
        Assert.True(arm.GetBool("throw"));
        Assert.Equal(-1, thrower.transform.localScale.x);
        // The flag clears after throwTime (0.5 s) and is set again once readyTime (1 s) has
        // passed.
        Engine.Seconds(0.5f);
        Assert.False(arm.GetBool("throw"));
        Engine.Seconds(1);
        Assert.True(arm.GetBool("throw"));
        // The banana is released only by this event, at projectileSpeed 5.
        Engine.AnimationEvent(thrower, "Fire");
        Assert.True(AlexDiesWithin(1.5f));

        GameObject merman = null;
        Level(() =>
        {
            merman = Foe("Merman", -4, 0.75f);
            merman.tag = "Merman";
            GameObject bubble = Shot("Bubble", typeof(MermanBubble));
            Add<Merman>(merman, "movementLength", 1f, "speed", 4f, "spawn", merman.transform, "bubblePrefab", bubble, "bubbleSpeed", 3f,
                "bubblesDirection", new[] { Vector2.right }, "bubbleSound", Add<RandomSoundSwap>(merman, "remakeVariations", new AudioClip[0]));
        });
        float top = 0;
        // Tracks the merman's highest y over 36 frames; starting from 0.75 with a movementLength
        // of 1, it must peak between 1.75 and 1.9.
        for (int i = 0; i < 36; i++, Engine.Frame()) top = Mathf.Max(top, merman.transform.position.y);
        Assert.InRange(top, 1.75f, 1.9f);
        // A single bubbleDirection gives exactly one bubble.
        Assert.Single(Object.FindObjectsOfType<MermanBubble>());
        Assert.True(AlexDiesWithin(3));

        GameObject cactus = null;
        Level(() =>
        {
            cactus = Obj("Cactus").At(3, 0.5f);
            cactus.AddComponent<SpriteRenderer>();
            cactus.AddComponent<Animator>();
            cactus.AddComponent<AudioSource>();
            Add<Cactus>(cactus, "projectilePrefab", Shot("Thorn"), "projectilesSpeed", 6f, "projectilesDirections", new[] { new Vector2(-1, 0), new Vector2(0, 1), new Vector2(1, 1) },
                "shrinkSound", Sound(cactus, 0.3f), "deathSound", Sound(cactus, 0.3f), "explotionSound", Sound(cactus, 0.3f));
            Box(Obj("Sight", cactus).At(0, 0), 3, 1).gameObject.AddComponent<ChildCollider>();
        });
        Assert.False(cactus.GetComponent<Animator>().GetBool("explode"));
        // The cactus's 3-by-1 sight box, centred on it at x 3, reaches Alex walking to x 1.2, and
        // the ChildCollider passes the contact up to the cactus.
        WalkTo(1.2f);
        Assert.True(cactus.GetComponent<Animator>().GetBool("explode"));
        Engine.AnimationEvent(cactus, "Explode");
        Engine.Frame();
        // A destroyed Unity object compares as false, so this checks that the cactus is gone a
        // frame after the event.
        Assert.False(cactus);
        // Three Killable objects are expected after the explosion; the cactus was given three
        // thorn directions.
        Assert.Equal(3, Object.FindObjectsOfType<Killable>().Length);
        Assert.True(AlexDiesWithin(1));

        GameObject cloud = null;
        Level(() =>
        {
            cloud = Foe("Thunder Cloud", 3, 4.5f);
            cloud.AddComponent<Animator>();
            GameObject strike = Obj("Strike", cloud).At(0, -0.5f);
            Obj("Mask", strike).At(0, -0.5f).AddComponent<SpriteMask>();
            // The strike is a 1-by-1 box with MortalDanger hanging under the cloud, so its touch
            // is what kills Alex.
            Add<ThunderStrike>(strike, "frameDelay", 0.05f, "frameCount", 4);
            Box(strike, 1, 1);
            strike.AddComponent<MortalDanger>();
            Add<ThunderCloud>(cloud, "forwardInitialSpeed", 6f, "backwardInitialSpeed", 2f, "forwardFriction", 6f, "backwardFriction", 4f, "strikeSound", Sound(cloud, 0.5f));
        });
        Assert.True(AlexDiesWithin(1.5f));
        Assert.True(cloud.GetComponent<Animator>().GetBool("strike"));
    }
}

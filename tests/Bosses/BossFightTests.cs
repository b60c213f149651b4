/*
 * Plays four boss fights, each built by the lambda handed to Play and then driven through Engine
 * with held and pressed keys and timed waits. Every test first runs the scene that starts the
 * fight, checking where Alex ends up and which dialogue line is showing. It then presses X and
 * reads the boss's Killable life after each press, to show which hits count. Each test ends by
 * checking that the boss object is gone and that what his death reveals (onigiri, moonlight stone
 * or ladder) is now active. Charger, WalkIn and Onigiri hold the setup that the Ox and Grizzly
 * Bear tests share.
 */
using System.Linq;
using Assets.Scripts.Model;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class BossFightTests : LevelTest
{
    /// <summary>A boss that charges along the floor: a body (rigidbody and solid box) that kills on contact.</summary>
    private static GameObject Charger(string name, float x, int life)
    {
        GameObject boss = Boss(name, x, 0.75f, life);
        boss.AddComponent<Rigidbody2D>();
        // A trigger collider never collides, so switching it off here makes the box solid for the
        // Rigidbody2D.
        Engine.Set(boss.GetComponent<BoxCollider2D>(), "isTrigger", false);
        boss.AddComponent<AudioSource>();
        boss.AddComponent<MortalDanger>();
        return boss;
    }

    /// <summary>Alex walks right into a cinematic's trigger; it walks him on and its dialogue starts.</summary>
    private static void WalkIn()
    {
        Engine.Hold(KeyboardKeyCode.RightArrow);
        Engine.Seconds(1);
        Engine.Release(KeyboardKeyCode.RightArrow);
        Engine.Seconds(0.5f);
    }

    /// <summary>The level's goal, hidden until the boss is beaten.</summary>
    private static EndOfLevel Onigiri(float x) =>
        Add<EndOfLevel>(Box(Obj("Onigiri").At(x, 0.5f), 0.5f, 0.5f).gameObject, "sceneName", "level_04", "diets", new DietIcon[0]);

    [Fact]
    public void Ox_charges_is_hurt_only_when_stunned_against_a_boundary_and_his_death_brings_the_onigiri()
    {
        // Assigned inside the builder, so that the asserts after Play can reach him.
        Ox ox = null;
        Play("level_03", () =>
        {
            BossManagers();
            Floor(0, 20);
            Alex(2.5f);
            // His charges end at these two tagged boxes, at x 4.8 and 17. Alex's target at 4.6
            // lies just left of the first one.
            foreach (float x in new[] { 4.8f, 17 }) Box(Obj("Boundary").At(x, 1), 1, 2).gameObject.tag = "Boss Boundary";
            ox = Add<Ox>(Charger("Ox", 14, 2), "minAcceleration", 0.2f, "maxAcceleration", 0.4f, "stunTime", 1.5f);
            // He starts disabled, so nothing charges until the cinematic that holds him in its ox
            // field turns him on.
            ox.enabled = false;
            GameObject oldMan = Obj("Old Man").At(8, 1);
            oldMan.AddComponent<SpriteRenderer>();
            GameObject cinematic = Obj("Ox Cinematic").At(3.5f, 1.5f);
            Box(cinematic, 1, 3);
            Add<OxCinematic>(cinematic, "oldManAnimator", oldMan.AddComponent<Animator>(), "oldManFirstDialogue", Talk(Obj("Warning", oldMan), oldMan, "Beware the ox"),
                "oldManSecondDialogue", Talk(Obj("Thanks", oldMan), oldMan, "Thank you"), "walls", Obj("Walls", (Transform)null, false), "ox", ox,
                "alexTarget", Obj("Alex Target").At(4.6f, 0.75f).transform, "onigiri", Onigiri(9));
        });

        WalkIn();
        // The cinematic has walked Alex onto alexTarget at (4.6, 0.75) and opened the old man's
        // first line.
        Assert.Equal(new Vector3(4.6f, 0.75f), AlexPosition);
        Assert.Equal("Beware the ox", Said);
        Confirm();
        // GameObject.Find returns only active objects, so this shows that confirming the first
        // line switched Walls on.
        Assert.True(GameObject.Find("Walls"));
        Killable life = ox.GetComponent<Killable>();

        Engine.Seconds(3.5f); // on after 1.5 s, he charges into the left boundary
        // Punched while stunned at the left boundary, he loses one of his two lives, so life goes
        // from 2 to 1.
        Press(KeyboardKeyCode.X, 60);
        Assert.Equal(1, life.life);
        Engine.AnimationEvent(ox.gameObject, "Run"); // his run clip, once the stun is over
        Press(KeyboardKeyCode.X, 30);
        // Once the stun is over, the punch no longer counts and life stays at 1.
        Assert.Equal(1, life.life);
        Engine.Seconds(2.5f); // to the right boundary, stunned there
        Engine.AnimationEvent(ox.gameObject, "Run");
        Engine.Seconds(2); // back against the left one
        Press(KeyboardKeyCode.X, 30);
        // Stunned at the left boundary again, he loses his last life. The destroyed object then
        // converts to false.
        Assert.False(ox);
        // His death opens the old man's second line, and confirming it brings the onigiri.
        Assert.Equal("Thank you", Said);
        Confirm();
        Assert.True(GameObject.Find("Onigiri"));
    }

    [Fact]
    public void Grizzly_Bear_is_hurt_only_with_his_sword_up_and_his_death_takes_Funky_Monkey_and_brings_the_onigiri()
    {
        // Both are needed after the build: the bear's life is read during the fight, and the
        // monkey must be gone at the end.
        GameObject bear = null, monkey = null;
        Play("level_04", () =>
        {
            BossManagers();
            Floor(0, 20);
            Box(Obj("Fence").At(6.2f, 0.5f), 0.2f, 1, false); // stops the bear within reach of Alex's punch
            Alex(2.5f);
            monkey = Boss("Funky Monkey", 8, 0.75f, 1);
            monkey.AddComponent<AudioSource>();
            // The monkey's Killable starts disabled and is handed to the bear as funkyMonkey. The
            // final assert expects both of them gone after the bear dies.
            monkey.GetComponent<Killable>().enabled = false;
            Add<Thrower>(monkey, "projectileSpawnRemake", monkey.transform);
            Dialogue monkeyTalk = Talk(Obj("Monkey Talk", monkey), monkey, "Help");
            bear = Charger("Grizzly Bear", 8, 2);
            bear.GetComponent<Killable>().enabled = false;
            Add<GrizzlyBear>(bear, "acceleration", 10f, "topSpeed", 2f, "movingTime", 1f, "swordUpTime", 1.5f, "attackTime", 1f, "pushback", 1.5f,
                "swordUpCollider", Box(Obj("Sword Up", bear).At(0, 1.5f), 0.2f, 0.6f), "swordDownCollider", Box(Obj("Sword Down", bear), 1, 0.2f), "funkyMonkey", monkey.GetComponent<Killable>()).enabled = false;
            Dialogue bearTalk = Talk(Obj("Bear Talk", bear), bear, "Grr");
            GameObject cinematic = Obj("Grizzly Bear Cinematic").At(3.5f, 1.5f);
            Box(cinematic, 1, 3);
            GrizzlyBearCinematic scene = Add<GrizzlyBearCinematic>(cinematic, "alexFirstTarget", Obj("Alex First").At(5, 0.75f).transform, "alexSecondTarget", Obj("Alex Second").At(5.5f, 0.75f).transform,
                "funkyMonkey", monkey, "funkyMonkeyFirstTarget", Obj("Monkey First").At(6.5f, 0.75f).transform, "funkyMonkeySecondTarget", Obj("Monkey Second").At(1, 0.75f).transform,
                "funkyMonkeyThirdTarget", Obj("Monkey Third").At(1, 4).transform, "funkyMonkeySpeed", 7f, "grizzlyBear", bear, "grizzlyBearDialogueDelay", 0.5f, "onigiri", Onigiri(9));
            // The cinematic's steps hang on the two dialogues' afterDialogueAction events: first
            // the monkey's Help line, then the bear's Grr line, which calls BeginFight.
            monkeyTalk.afterDialogueAction.AddListener(scene.FunkyMonkeyEndsDialogue);
            bearTalk.afterDialogueAction.AddListener(scene.BeginFight);
        });

        WalkIn();
        Assert.Equal("Help", Said);
        Confirm();
        Engine.Seconds(2.5f);
        // After 2.5 s, Alex stands on his second target (5.5) and the monkey on his second target
        // (x 1, floor height), not yet on the third one at y 4.
        Assert.Equal((new Vector3(5.5f, 0.75f), new Vector3(1, 0.75f)), (AlexPosition, monkey.transform.position));
        Assert.Equal("Grr", Said);
        Confirm();
        Press(KeyboardKeyCode.RightArrow, 40); // Alex turns to the bear
        Killable life = bear.GetComponent<Killable>();
        Press(KeyboardKeyCode.X, 30); // he walks up to the fence
        // A punch before his sword is up does not count, so life is still 2.
        Assert.Equal(2, life.life);
        float x = bear.transform.position.x;
        Press(KeyboardKeyCode.X, 30); // his sword up
        Assert.Equal(1, life.life);
        // The counted hit pushes him back by the pushback value, 1.5: from x he ends at x + 1.5,
        // compared to 2 decimal places.
        Assert.Equal(x + 1.5f, bear.transform.position.x, 2);
        Engine.Seconds(3.3f); // attack, walk back to the fence, sword up
        Press(KeyboardKeyCode.X, 30);
        // This punch takes his last life, and the monkey disappears with him.
        Assert.False(bear || monkey);
        Assert.True(GameObject.Find("Onigiri"));
    }

    [Fact]
    public void Janken_the_Great_fights_after_his_janken_is_replayed_alone_after_a_death_and_his_death_brings_the_moonlight_stone()
    {
        // Assigned in the builder so that the spikes can be counted after the second hit.
        Transform spikes = null;
        Play("level_08", () =>
        {
            BossManagers();
            Floor(0, 20);
            Alex(2.5f);
            JankenMatch();
            GameObject cinematic = Obj("Janken Cinematic");
            Add<JankenTheGreatCinematic>(cinematic, "alexTarget", Obj("Alex Target").At(7, 0.75f).transform, "moonlightStone", Obj("Moonlight Stone", cinematic, false));
            GameObject boss = Boss("Janken the Great", 10, 0.75f, 3, "dialogue");
            boss.transform.SetParent(cinematic.transform);
            boss.AddComponent<Rigidbody2D>().gravityScale = 0;
            boss.AddComponent<AudioSource>();
            spikes = Obj("Spikes").transform;
            // Three spikes start at y 4, at x 7, 8 and 9, with speed -4 and minHeight 1.5.
            for (int i = 0; i < 3; i++) Add<MovingSpikes>(Obj("Spike", spikes).At(7 + i, 4), "speed", -4f, "minHeight", 1.5f, "pasive", true);
            JankenTheGreat janken = Add<JankenTheGreat>(boss, "acceleration", 10f, "energyBallSpawn", boss.transform, "throwingDelay", 1f, "throwingDuration", 3f,
                "afterThrowingDelay", 0.5f, "spikesParent", spikes, "furySpikesDelay", 3f, "lifeLeftForFury", 1, "fightWall", Obj("Fight Wall", (Transform)null, false));
            // The chained assignment disables both the boss and his Killable until the janken
            // sends him to fight.
            janken.enabled = boss.GetComponent<Killable>().enabled = false;
            // Janken's Death runs through the Killable's killedAction, set here to an event with
            // that one listener.
            var death = new UnityEngine.Events.UnityEvent();
            death.AddListener(janken.Death);
            Engine.Set(boss.GetComponent<Killable>(), "killedAction", death);
            // His first choices are Rock twice, so the two Paper rounds below beat both.
            Janken(5, boss, "fightAfterJankenBattle", true, "firstChoices", new[] { JankenChoice.Rock, JankenChoice.Rock });
        });
        WalkTo(5);
        Engine.Seconds(1);
        Confirm();
        Round(JankenChoice.Paper);
        Round(JankenChoice.Paper);
        Assert.Equal("Now fight!", Said);
        Confirm();
        Assert.True(GameObject.Find("Fight Wall"));
        // With no input for 4.5 s after the wall goes up, Alex dies.
        Engine.Seconds(4.5f);
        Assert.True(GameController.Instance.DeadAlex);

        // After 1.6 s more, walking back to x 5 brings the fight line after a second, with no
        // rounds played this time.
        Engine.Seconds(1.6f);
        WalkTo(5);
        Engine.Seconds(1);
        Assert.Equal("Now fight!", Said);
        Confirm();
        GameObject boss = GameObject.Find("Janken the Great");
        WalkTo(8.6f);
        Press(KeyboardKeyCode.X, 30);
        Press(KeyboardKeyCode.X, 30);
        // Two punches take his life from 3 to 1, the lifeLeftForFury value. By then two of the
        // three spikes have dropped below their start height of 4.
        Assert.Equal(1, boss.GetComponent<Killable>().life);
        Assert.Equal(2, spikes.GetComponentsInChildren<MovingSpikes>().Count(s => s.transform.position.y < 4));
        Press(KeyboardKeyCode.X, 30);
        Assert.False(boss);
        Engine.Seconds(2);
        // Two seconds after his death, Alex stands on alexTarget at (7, 0.75).
        Assert.Equal(new Vector3(7, 0.75f), AlexPosition);
        Assert.True(GameObject.Find("Moonlight Stone"));
    }

    [Fact]
    public void The_classic_Janken_the_Great_shoots_at_Alex_and_his_death_lowers_the_wall_and_brings_back_the_ladder()
    {
        GameObject boss = null, ladder = null, wall = null;
        Play("level_08_classic", () =>
        {
            BossManagers(classic: true);
            Floor(0, 16);
            Alex(5);
            // The ball and the petrification are prefabs, so each appears in the scene as a copy
            // named with the (Clone) suffix.
            GameObject ball = Engine.Prefab("Energy Ball", typeof(Rigidbody2D));
            Box(ball, 0.5f, 0.5f);
            // The speed is set on the returned SineProjectile directly, unlike the fields passed
            // by name.
            Add<SineProjectile>(ball, "loopFrequency", 2f, "amplitude", 1f).speed = 3;
            boss = Boss("Janken the Great", 6.2f, 0.75f, 2);
            boss.AddComponent<AudioSource>();
            Add<JankenTheGreatClassic>(boss, "projectilePrefab", ball, "projectileSpawn", boss.transform, "shootDelay", 1f, "ladder", ladder = Obj("Ladder"),
                "petrificationPrefab", Engine.Prefab("Petrified Janken"), "fightWall", wall = Obj("Fight Wall", (Transform)null, false));
        });

        // Right after the build, the wall is up and the ladder is gone.
        Assert.False(ladder.activeInHierarchy);
        Assert.True(wall.activeInHierarchy);
        // The first ball flies left, toward Alex at x 5, from the boss at 6.2.
        Assert.True(GameObject.Find("Energy Ball(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0);
        Press(KeyboardKeyCode.X, 30);
        Press(KeyboardKeyCode.X, 30);
        // Two punches take both of his lives. His death lowers the wall, brings back the ladder
        // and spawns the petrified Janken.
        Assert.False(boss || wall.activeInHierarchy);
        Assert.True(ladder.activeInHierarchy);
        Assert.True(GameObject.Find("Petrified Janken(Clone)"));
    }
}

/*
 * Tests how enemies are hurt, scored and removed. The first test builds scenes with Play and later
 * tests with Level, then checks life, score and which objects remain. The cases covered are
 * vehicles, a Mini Alex, a punch with its wave, chained nodes, dangers that may kill enemies,
 * destroyers, the screen edge, and a harmless enemy.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class KillableTests : LevelTest
{
    [Fact]
    public void A_motorbike_runs_enemies_down_a_boat_shoots_them_but_blows_up_on_touching_one()
    {
        // The same scene is built twice, once with the motorbike and once with the boat, with the
        // score reset each time.
        foreach (bool boat in new[] { false, true })
        {
            InventoryManager.Score = 0;
            GameObject near = null, far = null;
            Play("level_01", () =>
            {
                Managers();
                Floor(-8, 8);
                near = Foe("Near", -2, 0.5f, false, "life", 2, "scorePerHit", 10);
                far = Foe("Far", 3, 0.5f);
                Vehicle(-6, boat);
            });
            if (boat) Press(KeyboardKeyCode.X);
            Engine.Seconds(3);
            Assert.Equal(1, near.GetComponent<Killable>().life);
            // On the motorbike, 110 is the near foe's 10 for its one hit plus 100 that comes with
            // the far foe's removal. The boat only shoots the near foe once.
            Assert.Equal(boat ? 10 : 110, InventoryManager.Score);
            Assert.Equal(boat, (bool)far);
            Assert.Null(GameObject.Find("Boat Shot(Clone)"));
            // The motorbike survives its collisions. The boat is destroyed on touching an enemy,
            // and a Falling Alex clone appears in its place.
            Assert.Equal(!boat, (bool)GameObject.Find(boat ? "Boat" : "Motorbike"));
            Assert.Equal(boat, (bool)GameObject.Find("Falling Alex(Clone)"));
        }
    }

    [Fact]
    public void A_Mini_Alex_hurts_an_enemy_once_and_the_kill_scores_runs_its_action_and_shows_its_prop()
    {
        Killable enemy = null;
        MovingSpikes spikes = null;
        GameObject prop = null;
        Level(() =>
        {
            Block(3, 0, "Wall");
            spikes = Add<MovingSpikes>(Obj("Spikes").At(-5, 4), "speed", -4f, "minHeight", 1.5f, "pasive", true);
            UnityEngine.Events.UnityEvent killed = new UnityEngine.Events.UnityEvent();
            killed.AddListener(spikes.Activate);
            enemy = Foe("Enemy", 0, 0.3f, false, "life", 2, "scorePerHit", 10, "killedAction", killed).GetComponent<Killable>();
            prop = Obj("Prop");
            Add<EnemyProp>(enemy.gameObject, "prop", prop);

            GameObject mini = Obj("Mini Alex").At(1.2f, 0.3f);
            mini.tag = "Mini Alex";
            Add<BoxCollider2D>(mini, "size", new Vector2(0.4f, 0.6f));
            mini.AddComponent<Rigidbody2D>();
            Obj("Sprite", mini).AddComponent<Animator>();
            // The sensor ignores the Enemy tag.
            Add<ChildCollider>(Box(Obj("Sensor", mini).At(0.3f, 0), 0.1f, 0.3f).gameObject, "tagsToIgnore", new System.Collections.Generic.List<string> { "Enemy" });
            Add<MiniAlex>(mini, "speed", 3f, "floorDetector", Detector(mini, 0, -0.35f), "nextWallDetector", Detector(mini, 0.35f, 0), "topWallDetector", Detector(mini, 0.35f, 1));
        }, alex: -0.9f);
        Assert.False(prop.activeInHierarchy);
        Engine.Seconds(4);
        // Over four seconds the Mini Alex hurts the enemy only once, taking it from 2 to 1 life
        // for 10 points. The spikes are not ready yet because the kill action has not run.
        Assert.Equal(1, enemy.life);
        Assert.Equal(10, InventoryManager.Score);
        Assert.False(spikes.Ready);

        Press(KeyboardKeyCode.X, 5);
        Assert.False(enemy);
        // Finishing the enemy off takes the score from 10 to 120, activates the spikes through
        // killedAction and shows the prop.
        Assert.Equal(120, InventoryManager.Score);
        Assert.True(spikes.Ready);
        Assert.True(prop.activeInHierarchy);
    }

    [Fact]
    public void A_punch_and_its_wave_landing_together_kill_an_enemy_once_and_a_chained_node_lets_Alex_walk_through()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.PowerBracelet });
        GameObject node = null;
        Level(() =>
        {
            Foe("Enemy", 0.9f, 0.5f);
            node = Box(Obj("Node").At(-2, 0.5f), 0.6f, 0.6f).gameObject;
            Add<KillableNode>(node, "previousNode", Obj("Previous Node"), "woundSounds", new AbstractSoundSwap[0], "deathSounds", new AbstractSoundSwap[0]);
        });
        Press(KeyboardKeyCode.Z);
        Press(KeyboardKeyCode.X, 30);
        // The punch and its wave both land, yet the score of 100 shows that the enemy's kill is
        // counted once.
        Assert.Equal(100, InventoryManager.Score);
        WalkTo(-3);
        // A node chained to a previous node lets Alex walk through it unharmed, and the node
        // remains.
        Assert.True(node && !GameController.Instance.DeadAlex);
    }

    [Fact]
    public void Dangers_destroy_only_enemies_that_opt_in_destroyers_and_the_screen_edge_clear_the_rest_and_harmless_ones_spare_Alex()
    {
        GameObject game = null, immune = null, shot = null;
        Level(() =>
        {
            Add<MortalDanger>(Box(Obj("Spikes").At(2, 3), 0.5f, 1).gameObject, "canKillEnemies", true);
            Box(Obj("Destroyer").At(5, 3), 0.5f, 1).gameObject.AddComponent<EnemyDestroyer>();
            game = Foe("Game", 0, 3);
            // This foe opts out of mortal dangers, so the spikes at x 2 do not stop it. It is
            // removed only by the destroyer at x 5, after the walk that follows.
            immune = Foe("Immune", -1, 3, false, "canBeKilledByMortalDanger", false);
            foreach (GameObject patrol in new[] { game, immune }) Add<LinearPatrol>(patrol, "speed", 3f);
            // This foe moves left off screen and is removed by its OnBecameInvisibleDestroyer.
            shot = Foe("Shot", -7, 3);
            Add<LinearPatrol>(shot, "speed", -3f);
            shot.AddComponent<OnBecameInvisibleDestroyer>();
            Foe("Harmless", 3, 0.3f, false, "canKillAlex", false);
        }, alex: 1);
        Engine.Seconds(1);
        Assert.False(game);
        Assert.True(immune);
        Assert.False(shot);
        WalkTo(4);
        Assert.False(immune);
        // Walking past the harmless foe at x 3 leaves Alex alive.
        Assert.False(GameController.Instance.DeadAlex);
    }
}

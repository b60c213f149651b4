/*
 * Checks the end-of-level pickup in both modes: touching it adds its score and loads the
 * interstitial map, and once the map's sound has run the map loads the next level. Map and
 * NextLevel are registered as scenes before Play so that this chain of loads finds them. One loop
 * body covers both modes by adding a "_classic" suffix to each scene name.
 */
using System.Linq;
using Assets.Scripts.Model;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class EndOfLevelTests : LevelTest
{
    /// <summary>The map between levels: an arrow per level, a variant per diet, and its music.</summary>
    private static void Map(bool classic)
    {
        Managers(classic, level: false);
        GameObject map = Obj("Map");
        map.AddComponent<AudioSource>();
        // The 2 passed to Sound matches the 2-second wait the test makes before it expects the
        // next level.
        Sound(map, 2);
        // The map builds the next level's arrow and a level_03 arrow; the test expects only the
        // next level's arrow to stay active.
        Obj(classic ? "level_02_classic" : "level_02", map);
        Obj("level_03", map);
        Add<InterstitialMap>(map, "loadLevelWhenMusicEnds", true);
        GameObject diets = Obj("Diets");
        // There is one map object per diet; with Omelette chosen, the test expects the Omelette
        // map in story mode but the Hamburger map in classic mode.
        Add<MapDietSelector>(diets).mapDiets = new[] { Diet.Onigiri, Diet.Hamburger, Diet.Omelette }
            .Select(diet => new MapDietSelector.MapDiet { diet = diet, gameObject = Obj(diet + " Map", diets) }).ToArray();
    }

    /// <summary>The next level; a classic one shows its place on the classic map.</summary>
    private static void NextLevel(bool classic)
    {
        Managers(classic);
        Floor(0, 4);
        Alex(1.5f);
        if (classic)
        {
            GameObject map = Obj("Classic Map");
            Obj("level_01_classic", map);
            Obj("level_02_classic", map);
            // GameObject.Find sees only active objects, so the test's checks show that only the
            // current level_02_classic marker is left showing.
            map.AddComponent<MapClassic>();
        }
    }

    [Fact]
    public void The_end_of_level_pickup_scores_and_leads_through_the_map_to_the_next_level()
    {
        foreach (bool classic in new[] { false, true })
        {
            string suffix = classic ? "_classic" : "";
            Options(o => o.diet = Diet.Omelette);
            Engine.RegisterScene("interstitial_map" + suffix, () => Map(classic));
            Engine.RegisterScene("level_02" + suffix, () => NextLevel(classic));
            // Score carries over between passes, so the expected value is the score read at the
            // start of this pass plus the pickup's 500.
            int score = InventoryManager.Score;
            Play("level_01" + suffix, () =>
            {
                Managers(classic);
                Floor(0, 10);
                // The pickup sits at x 5 with Alex starting at 2.5, so one second of walking
                // reaches it.
                Add<EndOfLevel>(Box(Obj("End Of Level").At(5, 0.5f), 0.5f, 0.5f).gameObject, "sceneName", "level_02" + suffix, "score", 500, "diets", new DietIcon[0]);
                Alex(2.5f);
            });
            Engine.Hold(KeyboardKeyCode.RightArrow);
            Engine.Seconds(1);
            Engine.Release(KeyboardKeyCode.RightArrow);

            Assert.Equal("interstitial_map" + suffix, Engine.SceneName);
            Assert.Equal(score + 500, InventoryManager.Score);
            Assert.True(GameObject.Find("level_02" + suffix));
            Assert.Null(GameObject.Find("level_03"));
            Assert.Equal(classic, (bool)GameObject.Find("Hamburger Map"));
            Assert.Equal(!classic, (bool)GameObject.Find("Omelette Map"));

            Engine.Seconds(2);
            Assert.Equal("level_02" + suffix, Engine.SceneName);
            Assert.Equal(classic, (bool)GameObject.Find("level_02_classic"));
            Assert.Null(GameObject.Find("level_01_classic"));
        }
    }
}

/*
 * Checks that achievements reach the platform services only when they should. The fake Steam stats
 * and the fake Epic auth, connect, achievement and platform interfaces record what the game sends
 * them. BootWith registers the known achievement ids and boots with a DRM mode. Play registers a
 * scene builder when it is given one, loads the scene and waits. Level04 builds a level where Alex
 * walks into the telepathy ball while a punch kills the Ox. The tests cover Steam storing, Epic's
 * sign-in chain, re-login and shutdown, the absence of a DRM mode, end-of-run achievements, and
 * the pacifist achievement.
 */
using System;
using System.Linq;
using Assets.Scripts.Manager;
using Assets.Scripts.Save_System;
using Epic.OnlineServices;
using Epic.OnlineServices.Achievements;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Platform;
using Headless;
using Steamworks;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Kit;

public class AchievementsTests : ServiceTest
{
    /// <summary>
    /// These are the three ids that Level04 earns, in ordinal order, because the tests sort what
    /// was stored before comparing.
    /// </summary>
    private static readonly string[] Earned = { "LEVEL_04", "OX_DEFEATED", "TELEPATHY_BALL_OBTAINED" };

    /// <summary>Boots with a DRM mode and gives its platform time to start and sign in.</summary>
    private static void BootWith(DrmMode.DrmType drm)
    {
        // These are the ids that the fake Steam stats know, and they are registered before boot.
        SteamUserStats.Achievements.AddRange(new[] { "LEVEL_04", "LEVEL_06_NO_SHOT", "OX_DEFEATED", "TELEPATHY_BALL_OBTAINED", "BEAT_REMAKE_MODE", "ALL_NPC", "NO_PURCHASES" });
        Scenes.Register(drm: drm);
        Engine.LoadScene(Scenes.Boot);
        Engine.Seconds(1);
    }

    private static void Play(string scene, Action build = null)
    {
        // With no builder, the scene must already be registered, as in the pacifist test.
        if (build != null) Engine.RegisterScene(scene, build);
        Engine.LoadScene(scene);
        Engine.Seconds(0.5f);
    }

    /// <summary>level_04: Alex walks into the telepathy ball while a punch ends the boss, whose death calls its achievement.</summary>
    private static void Level04()
    {
        // The ball prefab, with its item type, goes to the inventory as an item prefab so that the
        // pickup at x 2 can be resolved.
        BuyableItem ball = Engine.Prefab("Telepathy Ball", typeof(BuyableItem)).GetComponent<BuyableItem>();
        ball.itemType = ItemType.TelepathyBall;
        GameObject managers = LevelManagers(ball);
        Add<BuyableItem>(Trigger("Telepathy Ball", 2), "itemType", ItemType.TelepathyBall);
        // Alex starts at x 0 walking right at speed 4, so he reaches the trigger at x 2 within the
        // half-second Play waits.
        Alex(0, 4);

        UnityEvent killed = new UnityEvent();
        // The Ox's killed event is wired to OxAchievement, so its death is what earns OX_DEFEATED.
        killed.AddListener(managers.GetComponent<AchievementsManager>().OxAchievement);
        GameObject ox = Obj("Ox").At(-5, 0);
        ox.AddComponent<BoxCollider2D>();
        Add<Killable>(ox, "woundSounds", new AbstractSoundSwap[0], "deathSounds", new AbstractSoundSwap[0], "killedAction", killed);
        // The punch trigger sits on the Ox at x -5 and carries the "Alex Punch" tag. Its
        // zero-gravity Rigidbody2D keeps it in place and gives the pair the body that Unity needs
        // to report trigger contacts.
        GameObject punch = Trigger("Punch", -5);
        punch.tag = "Alex Punch";
        Add<Rigidbody2D>(punch, "gravityScale", 0f);
    }

    [Fact]
    public void Steam_stores_the_level_item_and_boss_achievements_as_they_are_earned()
    {
        BootWith(DrmMode.DrmType.STEAM);
        Play("level_04", Level04);

        // Of the seven ids that Steam knows, only these three are stored: the level, the item and
        // the boss.
        Assert.Equal(Earned, SteamUserStats.Stored.OrderBy(id => id));
    }

    [Fact]
    public void Epic_signs_in_creating_the_user_unlocks_for_it_and_shuts_down_on_quit()
    {
        BootWith(DrmMode.DrmType.EPIC);
        // When persistent auth succeeds, no other login type is tried.
        Assert.Equal(new[] { LoginCredentialType.PersistentAuth }, AuthInterface.Logins);
        Assert.NotNull(ConnectInterface.LoggedInUser);

        Play("level_04", Level04);
        Assert.Equal(Earned, AchievementsInterface.Unlocked.OrderBy(id => id));

        Application.Quit();
        // Quitting must shut down the Epic platform.
        Assert.False(PlatformInterface.Initialized);
    }

    [Fact]
    public void Epic_signs_in_to_the_game_services_again_once_each_time_their_auth_expires()
    {
        BootWith(DrmMode.DrmType.EPIC);
        ConnectInterface.ExpireAuth();
        Engine.Seconds(0.5f);
        ConnectInterface.ExpireAuth();
        Engine.Seconds(0.5f);

        // The first sign-in plus one re-login for each of the two expiries gives 3, so one expiry
        // never causes more than one login.
        Assert.Equal(3, ConnectInterface.Logins);
    }

    [Fact]
    public void Epic_sign_in_falls_back_to_the_exchange_code_then_the_portal_and_without_a_user_nothing_unlocks()
    {
        foreach (bool portalSignsIn in new[] { true, false })
        {
            // Reset clears the fake results and records between the two passes.
            Engine.Reset();
            AuthInterface.LoginResults[LoginCredentialType.PersistentAuth] = Result.InvalidAuth;
            // In the second pass the portal fails too, so the game is left with no user.
            if (!portalSignsIn) AuthInterface.LoginResults[LoginCredentialType.AccountPortal] = Result.InvalidAuth;
            BootWith(DrmMode.DrmType.EPIC);
            Play("level_04", () => Scenes.Managers());

            // The exchange code is tried after persistent auth and does not succeed here, because
            // the portal is still asked in both passes.
            Assert.Equal(new[] { LoginCredentialType.PersistentAuth, LoginCredentialType.ExchangeCode, LoginCredentialType.AccountPortal }, AuthInterface.Logins);
            // Loading level_04 with only the managers earns LEVEL_04 when a user exists, and
            // nothing when no user exists.
            Assert.Equal(portalSignsIn ? new[] { "LEVEL_04" } : new string[0], AchievementsInterface.Unlocked);
        }
    }

    [Fact]
    public void Nothing_is_recorded_without_a_drm_mode_nor_while_steam_has_not_started()
    {
        BootWith(DrmMode.DrmType.NONE);
        Play("level_04", Level04);
        // Without a DRM mode the game still plays, since the item is picked up, but nothing is
        // achieved and Epic is never initialized.
        Assert.Contains(ItemType.TelepathyBall, InventoryManager.CurrentItems);
        Assert.Empty(SteamUserStats.Achieved);
        Assert.False(PlatformInterface.Initialized);

        Engine.Reset();
        SteamUserStats.Achievements.Add("LEVEL_04");
        // Open skips the boot scene, so Steam has not started even with the STEAM mode, and
        // LEVEL_04 is still not recorded.
        Open("level_04", () => Scenes.Managers(), drm: DrmMode.DrmType.STEAM);
        Assert.Empty(SteamUserStats.Achieved);
    }

    [Fact]
    public void The_ending_earns_each_run_achievement_whose_condition_holds_and_none_after_level_selection()
    {
        // Each row holds the run flags and the sorted achievements the ending must store. The
        // first row meets every condition. In the second row, infinite lives withholds
        // BEAT_REMAKE_MODE and the missing talks withhold ALL_NPC. In the third row, level
        // selection withholds all three.
        foreach (var (levelSelection, infiniteLives, talkedToAll, expected) in new[]
        {
            (false, false, true, new[] { "ALL_NPC", "BEAT_REMAKE_MODE", "NO_PURCHASES" }),
            (false, true, false, new[] { "NO_PURCHASES" }),
            (true, false, true, new string[0]),
        })
        {
            Engine.Reset();
            SaveOptions(new OptionsData { infiniteLives = infiniteLives, masterVolume = 10, musicVolume = 10, sfxVolume = 10 });
            BootWith(DrmMode.DrmType.STEAM);
            GameController.LevelSelectionUsed = levelSelection;
            NpcManager.TalkedToAllNpcs = talkedToAll;
            Play("ending_cinematic", () => Scenes.Managers());

            Assert.Equal(expected, SteamUserStats.Stored.OrderBy(id => id));
        }
    }

    [Fact]
    public void Pacifist_is_earned_at_the_end_of_level_06_unless_a_shot_was_fired_there_even_before_a_restart()
    {
        BootWith(DrmMode.DrmType.STEAM);
        Engine.RegisterScene("level_05", () => Scenes.Managers());
        Engine.RegisterScene("level_06", () =>
        {
            Scenes.Managers();
            Alex(0, 4);
            Add<EndOfLevel>(Trigger("End Of Level", 2), "sceneName", "level_07");
        });

        // level_06 is loaded directly and the pacifist achievement is disabled there, as a shot
        // would do, before the level is played again.
        Engine.LoadScene("level_06");
        Engine.Frame(2);
        AchievementsManager.Instance.DisablePacifistAchievement();
        Play("level_06");
        // Reaching the end of level_06 leads to interstitial_map, with nothing stored, so the
        // disable survived the restart of the same level.
        Assert.Equal("interstitial_map", Engine.SceneName);
        Assert.Empty(SteamUserStats.Stored);

        // This time the disable happens in level_05. Entering level_06 clears it, so finishing
        // level_06 earns LEVEL_06_NO_SHOT.
        Engine.LoadScene("level_05");
        Engine.Frame(2);
        AchievementsManager.Instance.DisablePacifistAchievement();
        Play("level_06");
        Assert.Equal(new[] { "LEVEL_06_NO_SHOT" }, SteamUserStats.Stored);
    }
}

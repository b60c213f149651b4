/*
 * Routes gameplay achievement events to a platform handler chosen once in Awake: the Steam
 * handler, else the Epic one, else none, in which case every call through the null-conditional
 * handler does nothing. Start grants achievements tied to the scene active when this instance
 * starts, and it arms the pacifist check for level_06. The pacifist calls work in order:
 * DisablePacifistAchievement clears the static availability flag during level_06, and
 * CheckPacifistAchievement later reports the achievement only if the flag survived.
 */
using UnityEngine.SceneManagement;
using Assets.Scripts.Achievements.Achievements_Handler;
using Assets.Scripts.Manager;

public class AchievementsManager : Singleton<AchievementsManager>
{
    private IAchievementsHandler handler;

    private bool pacifistLevel;

    public static bool PacifistAchievementAvailable { get; set; } = true;

    protected override void Awake()
    {
        base.Awake();
        if (DrmMode.SteamMode())
        {
            handler = new SteamAchievementsHandler();
            return;
        }
        if (DrmMode.EpicMode())
        {
            handler = new EpicAchievementsHandler();
        }
    }

    private void Start()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // A run that used level selection earns none of the ending-scene achievements below.
        if(sceneName == "level_04")
        {
            handler?.AdventurerAchievement();
        }
        else if(sceneName == "ending_cinematic" && !GameController.LevelSelectionUsed)
        {
            if (!OptionsManager.InfiniteLives)
            {
                handler?.ProtectorOfRadaxianAchievement();
            }

            if (NpcManager.TalkedToAllNpcs)
            {
                handler?.LetsTalkAchievement();
            }

            if (!ShopSeller.BoughtAnyItem)
            {
                handler?.StingyAchievement();
            }
        }

        // Availability is static and is reset to true in every scene except level_06. Reloading
        // level_06 therefore keeps a disable from the earlier attempt, while passing through any
        // other scene clears it.
        if(sceneName == "level_06")
        {
            pacifistLevel = true;
        }
        else
        {
            PacifistAchievementAvailable = true;
        }
    }

    public void OxAchievement()
    {
        handler?.OxAchievement();
    }

    public void GrizzlyBearAchievement()
    {
        handler?.GrizzlyBearAchievement();
    }

    public void GoosekaAchievement()
    {
        handler?.GoosekaAchievement();
    }

    public void ChokkinaAchievement()
    {
        handler?.ChokkinaAchievement();
    }

    public void ParplinAchievement()
    {
        handler?.ParplinAchievement();
    }

    public void JankenAchievement()
    {
        handler?.JankenAchievement();
    }

    public void MagicBallAchievement()
    {
        handler?.MagicBallAchievement();
    }

    public void PrisonerAchievement()
    {
        handler?.PrisonerAchievement();
    }

    public void DogAchievement()
    {
        handler?.DogAchievement();
    }

    public void CollectorAchievement()
    {
        handler?.CollectorAchievement();
    }

    public void ChampionAchievement()
    {
        handler?.ChampionAchievement();
    }

    public void DisablePacifistAchievement()
    {
        // Outside level_06 this call is ignored, so events elsewhere cannot cost the achievement.
        if(pacifistLevel)
        {
            PacifistAchievementAvailable = false;
        }
    }

    public void CheckPacifistAchievement()
    {
        if (pacifistLevel && PacifistAchievementAvailable)
        {
            handler?.PacifistAchievement();
        }
    }

    public void LoseAllSteamAchievements()
    {
        // Only the Steam handler supports resetting; with the Epic handler or no handler this does
        // nothing.
        if(handler != null && handler is SteamAchievementsHandler steamHandler)
        {
            steamHandler.LoseAllAchievements();
        }
    }
}

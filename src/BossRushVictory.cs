/*
 * On start, freezes the player's movement controller if one exists, plays applause, grants the
 * champion achievement, waits mainMenuDelay seconds, then loads the main menu.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;

public class BossRushVictory : MonoBehaviour
{
    [SerializeField] private float mainMenuDelay = 0.0f;
    [SerializeField] private AudioClip applauseSfx = null;

    private IEnumerator Start()
    {
        // The controller is checked for a live object before it is disabled, so a scene without
        // one skips this step.
        if (AKUtils.AlexMovementController())
            AKUtils.AlexMovementController().enabled = false;

        AudioManager.Instance.PlaySound(applauseSfx);

        AchievementsManager.Instance.ChampionAchievement();

        yield return new WaitForSeconds(mainMenuDelay);

        SceneLoader.Instance.LoadMainMenu();
    }
    
}

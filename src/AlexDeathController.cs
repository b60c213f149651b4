/*
 * Plays the player's death. Awake stops the music, launches the body upward at speed and closes
 * the pause menu. A coroutine plays the death sound and waits as long as the remake clip lasts. It
 * then reopens the pause menu, stops camera shake and ends the level through GameController.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

public class AlexDeathController : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private AbstractSoundSwap deathSound;

    private void Awake()
    {
        AudioManager.Instance.StopMusic();
        deathSound = GetComponent<AbstractSoundSwap>();
        var rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(0, speed);
        StartCoroutine(DeathSoundCoroutine());
        Singleton<PauseManager>.Instance.PauseMenuAvailable = false;
    }

    private IEnumerator DeathSoundCoroutine()
    {
        var sound = deathSound.RemakeSound();
        AudioManager.Instance.PlayOneShotDualMusic(deathSound.retroSound, sound);
        // WaitForSeconds counts scaled time, and only the remake clip's length sets the wait.
        yield return new WaitForSeconds(sound.length);
        Singleton<PauseManager>.Instance.PauseMenuAvailable = true;
        Singleton<CameraShake>.Instance?.DisableShake();
        Singleton<GameController>.Instance.LevelOver();
    }

    public void HandlePause(bool pause)
    {
        if (pause)
        {
            AudioManager.Instance.PauseMusic();
        }
        else
        {
            AudioManager.Instance.UnpauseMusic();
        }
    }
}

/*
 * Door that leads the player into a secret level. The player has to stay inside its trigger for
 * pressTime seconds. After that the camera pans, the player is walked to a target position, and
 * the music changes. EndTransition runs as the movement callback and restores collision and
 * control.
 */
using System.Collections;
using UnityEngine;

public class SecretLevelDoor : MonoBehaviour
{
    [SerializeField] private AudioClip entranceJingle;
    [SerializeField] private AbstractSoundSwap secretLevelMusic;
    [SerializeField] private float pressTime;
    [SerializeField] private Transform alexTarget;
    [SerializeField] private Transform cameraTarget;
    [SerializeField] private float cameraSpeed;

    private CameraMover cameraMover;
    private Collider2D alexCollider;

    void Start()
    {
        cameraMover = FindObjectOfType<CameraMover>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            alexCollider = collision.GetComponent<Collider2D>();
            StartCoroutine(MoveToSecretLevelCoroutine());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            StopAllCoroutines();
        }
    }

    private IEnumerator MoveToSecretLevelCoroutine()
    {
        yield return new WaitForSeconds(pressTime);
        cameraMover.Move(cameraSpeed, cameraTarget.position);
        // The player's collider stays off for the whole cinematic move. It is turned back on in
        // EndTransition.
        alexCollider.enabled = false;
        AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Idle, EndTransition);
        // The entrance jingle is played, then the secret level's sound swap is handed to triple
        // music playback.
        AudioManager.Instance.PlayOneShotDualMusic(null, entranceJingle);
        AudioManager.Instance.PlayTripleMusic(secretLevelMusic);
    }

    private void EndTransition()
    {
        alexCollider.enabled = true;
        AKUtils.AlexSwimController().enabled = true;
        AKUtils.AlexPunchController().enabled = true;
        // The HUD call is skipped when no HudController instance exists.
        HudController.Instance?.ItemSelectorState(true);
    }
}

/*
 * Shows the credits and returns to the main menu. ShowCredits starts the fade-in and the credits
 * music, and Update then moves a single alpha toward 1 or 0 each frame. ReturnToMainMenu reverses
 * the fade and is reached by a button press or by CreditsReachedEnd. That alpha drives the black
 * overlay, the inverse alpha of the logo and the crossfade between the two audio sources.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class CreditsScreen : MonoBehaviour
{
    [Header("References")]
    public MainMenu mainMenu;
    public TMPro.TextMeshProUGUI DORBETORLogo;

    [Header("Audio")]
    public AudioSource creditsAudioSource;
    public AudioSource menuAudioSource;
    public AudioClip goBackAudioClip;

    [Header("Fade")]
    public SpriteRenderer blackScreen;
    public float fadeSpeed;

    private Player player;
    private Animator animator;
    private bool creditsBeingShown;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        player = ReInput.players.GetPlayer(0);
    }

    public void ShowCredits()
    {
        gameObject.SetActive(true);
        fading = true;
        fadingIn = true;
        animator.SetTrigger("startMovement");
        animator.SetTrigger("fadeIn");
        // Input counts only from the next frame. The press that opened the credits still reads as
        // GetButtonDown in this frame and would otherwise close them at once.
        StartCoroutine(WaitAndSetFlag());
        creditsAudioSource.Play();
    }

    private float alpha;
    private bool fading;
    private bool fadingIn;

    private void Update()
    {
        if (creditsBeingShown)
        {
            if (player.GetButtonDown("UI Confirm") || player.GetButtonDown("UI Cancel") || player.GetButtonDown("UI Pause"))
            {
                ReturnToMainMenu();
            }
        }

        if (fading)
        {
            // Clamp01 lets alpha land exactly on 0 or 1, which the equality test below needs to
            // stop fading. For example, fadeSpeed 2 at 0.016 s frames adds 0.032 per frame and
            // reaches 1 in about 32 frames.
            alpha = Mathf.Clamp01(alpha + fadeSpeed * Time.deltaTime * (fadingIn ? 1 : -1));
            blackScreen.color = new Color(0, 0, 0, alpha);
           
            DORBETORLogo.color = new Color(DORBETORLogo.color.r, DORBETORLogo.color.g, DORBETORLogo.color.b, 1f - alpha);
            // The two volumes crossfade: at alpha 0.25 the credits play at 0.25 and the menu at
            // 0.75.
            creditsAudioSource.volume = alpha;
            menuAudioSource.volume = 1f - alpha;
            if((fadingIn && alpha == 1f) || !fadingIn && alpha == 0f)
            {
                fading = false;
            }
        }
    }

    private void ReturnToMainMenu()
    {
        mainMenu.ShowMainMenu();
        animator.SetTrigger("fadeOut");
        fading = true;
        fadingIn = false;
        // Cleared so that a later press or a CreditsReachedEnd call does not run the return a
        // second time.
        creditsBeingShown = false;
        AudioManager.Instance.PlaySound(goBackAudioClip);
    }

    public void CreditsReachedEnd()
    {
        if (creditsBeingShown)
        {
            ReturnToMainMenu();
        }
    }

    private IEnumerator WaitAndSetFlag()
    {
        yield return null;

        creditsBeingShown = true;
    }
}

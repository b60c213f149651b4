/*
 * Drives one button on the key-remapping screen. On enable it shows the sprite for the key bound
 * to its first action. When clicked, it blinks its image and asks KeyboardRemappingManager to
 * listen for a new key for all its actions. UpdateSprite and CancelRemapping end the blinking and
 * leave the image visible.
 */
using Assets.Scripts.Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class KeyboardRemappingSelector : MonoBehaviour
{
    /// <summary>
    /// The first entry decides which key's sprite is shown, so the list needs at least one action;
    /// indexing an empty list throws.
    /// </summary>
    [SerializeField]
    private List<KeyboardAction> associatedActions;
 
    public List<KeyboardAction> AssociatedActions
    {
        get { return associatedActions; }
        private set { associatedActions = value; }
    }

    /// <summary>
    /// Each half of a blink lasts 1/blinkingFrequency seconds; at 2 the image is hidden for 0.5 s
    /// and shown for 0.5 s.
    /// </summary>
    [SerializeField]
    [Range(1f, 5f)]
    private float blinkingFrequency;

    private Image image;
    private Coroutine blinkingCoroutine;

    private void Awake()
    {
        image = GetComponentInChildren<Image>();
        GetComponent<Button>().onClick.AddListener(ButtonSelected);
    }

    private void OnEnable()
    {
        image.sprite = Singleton<KeyboardRemappingManager>.Instance.KeySpriteMapping.ToSprite(OptionsManager.KeyboardMap.GetKeyCode(associatedActions[0]), false);
    }

    public void ButtonSelected()
    {
        // The coroutine handle is kept so CancelRemapping can stop the blinking; a blink still
        // running from an earlier click is stopped first.
        CancelRemapping();
        blinkingCoroutine = StartCoroutine(BlinkingCoroutine());
        Singleton<KeyboardRemappingManager>.Instance.StartListening(associatedActions, this);
    }

    public void CancelRemapping()
    {
        // The coroutine may be stopped while the image is hidden, so visibility is restored here
        // first.
        image.enabled = true;

        if (blinkingCoroutine != null)
        {
            StopCoroutine(blinkingCoroutine);
            blinkingCoroutine = null;
        }
    }

    /// <summary>
    /// Shows the sprite for keyCode, then stops the blinking.
    /// </summary>
    public void UpdateSprite(Rewired.KeyboardKeyCode keyCode)
    {
        image.sprite = Singleton<KeyboardRemappingManager>.Instance.KeySpriteMapping.ToSprite(keyCode, false);
        CancelRemapping();
    }

    private IEnumerator BlinkingCoroutine()
    {
        while (true)
        {
            image.enabled = false;
            // WaitForSecondsRealtime ignores Time.timeScale, so the blink keeps going even if the
            // game is paused.
            yield return new WaitForSecondsRealtime(1f / blinkingFrequency);
            image.enabled = true;
            yield return new WaitForSecondsRealtime(1f / blinkingFrequency);
        }
    }

}

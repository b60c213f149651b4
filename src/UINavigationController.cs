/*
 * Drives the custom Selectable-based menu with player 0's input: each frame moves the current item
 * along its neighbor links, submits it on UI Confirm and snaps the selector sprite onto it. Every
 * enable restarts at firstItem; each move plays itemSelectedSound and notifies every
 * IUINavigationSelectionHandler on this object.
 */
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;

public class UINavigationController : MonoBehaviour
{
    [SerializeField]
    private Selectable firstItem;

    [SerializeField]
    private SpriteRenderer selector;

    [SerializeField]
    private RandomSoundSwap itemSelectedSound;

    private AudioSource audioSource;

    public Selectable CurrentSelected { get; private set; }
    private Player player;

    private IUINavigationSelectionHandler[] onSelectActions;
    private HirottaStoneUI hirottaStoneUI;

    protected void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        audioSource = GetComponent<AudioSource>();
        onSelectActions = GetComponents<IUINavigationSelectionHandler>();
        hirottaStoneUI = FindObjectOfType<HirottaStoneUI>();
    }

    private void OnEnable()
    {
        CurrentSelected = firstItem;
        UpdateSelector();
    }

    private void Start()
    {
        UpdateSelector();
    }

    private void Update()
    {
        HandleUserInput();
        UpdateSelector();
    }

    private void HandleUserInput()
    {
        // Arrow movement pauses while the Hirotta stone UI is open, but confirm below is still
        // read, so the current item can still be submitted.
        if (!hirottaStoneUI.Active && KeyboardRemappingManager.UIActive)
        {
            // Only one direction is taken per frame, checked in the order right, left, up, down.
            if (player.GetButtonDown("UI Right"))
            {
                Select(CurrentSelected.selectableOnTheRight);
            }
            else if (player.GetButtonDown("UI Left"))
            {
                Select(CurrentSelected.selectableOnTheLeft);
            }
            else if (player.GetButtonDown("UI Up"))
            {
                Select(CurrentSelected.selectableAbove);
            }
            else if (player.GetButtonDown("UI Down"))
            {
                Select(CurrentSelected.selectableBelow);
            }
        }


        if (player.GetButtonDown("UI Confirm") && KeyboardRemappingManager.UIActive)
        {
            CurrentSelected.Submit();
        }
    }

    private void Select(Selectable selectable)
    {
        // A missing neighbor is null, so pushing toward an edge keeps the selection and plays no
        // sound.
        if (selectable)
        {
            CurrentSelected = selectable;
            AKUtils.PlaySoundIfNotNull(audioSource, itemSelectedSound.Clip());
            OnSelect(selectable);
        }
    }

    private void UpdateSelector()
    {
        // Runs every frame and always uses the remake sprite.
        selector.sprite = CurrentSelected.selectorRemake;
        selector.transform.position = CurrentSelected.transform.position;
    }

    private void OnSelect(Selectable selectable)
    {
        for (int i = 0; i < onSelectActions.Length; i++)
        {
            onSelectActions[i].OnSelect(selectable);
        }
    }
}

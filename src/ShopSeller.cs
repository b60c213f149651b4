/*
 * Chooses the shop seller's dialogue. When the scene transition finishes, it greets with the
 * first-time or normal greeting, depending on the static FirstTime flag. On request, it starts a
 * bought or not-enough-money conversation whose variant depends on classic mode. Greetings start
 * their dialogue object directly, while purchase dialogues go through the scene's
 * AbstractDialogueManager with a Jump cinematic movement.
 */
using UnityEngine;

public class ShopSeller : MonoBehaviour
{
    [SerializeField] private bool greetingOnStart;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue firstTimeGreeting;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue normalGreeting;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue itemBoughtDialogue;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue notEnoughMoneyDialogue;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue itemBoughtDialogueClassic;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue notEnoughMoneyDialogueClassic;

    private AbstractDialogueManager dialogueManager;

    /// <summary>
    /// Static, so it keeps its value across scene loads. This class only reads it.
    /// </summary>
    public static bool FirstTime { get; set; }
    /// <summary>
    /// Only code in the same assembly can set this flag.
    /// </summary>
    public static bool BoughtAnyItem { get; internal set; }

    private void Awake()
    {
        // The purchase dialogues need an AbstractDialogueManager in the scene; without one they
        // throw NullReferenceException.
        dialogueManager = FindObjectOfType<AbstractDialogueManager>();
    }

    void Start()
    {
        // Greets when the scene fade-in ends; subscribed only here, so it is unsubscribed on
        // destroy, not on disable, and a destroyed seller is not called.
        if (Assets.Scripts.UI.SceneTransitionIn.Instance)
            Assets.Scripts.UI.SceneTransitionIn.Instance.sceneTransitionInFinished += OnTransitionFinished;

        // With greetingOnStart the seller greets at once in Start. It is still subscribed, so a
        // later transition-finished event greets again.
        if (greetingOnStart)
            OnTransitionFinished();
    }

    private void OnDestroy()
    {
        if (Assets.Scripts.UI.SceneTransitionIn.Instance)
            Assets.Scripts.UI.SceneTransitionIn.Instance.sceneTransitionInFinished -= OnTransitionFinished;
    }

    public void OnTransitionFinished() // called by event
    {
        // FirstTime is not changed here, so the first-time greeting repeats until other code
        // clears the flag.
        if (FirstTime)
            firstTimeGreeting.StartDialogue();
        else
            normalGreeting.StartDialogue();
    }

    public void ItemBoughtDialogue()
    {
        // Classic mode uses the classic variant of each purchase dialogue.
        if (ModeSwapManager.Instance.classicMode)
            dialogueManager.StartConversation(itemBoughtDialogueClassic, CinematicMovementType.Jump);
        else
            dialogueManager.StartConversation(itemBoughtDialogue, CinematicMovementType.Jump);
    }

    public void NotEnoughMoneyDialogue()
    {
        if (ModeSwapManager.Instance.classicMode)
            dialogueManager.StartConversation(notEnoughMoneyDialogueClassic, CinematicMovementType.Jump);
        else
            dialogueManager.StartConversation(notEnoughMoneyDialogue, CinematicMovementType.Jump);
    }
}

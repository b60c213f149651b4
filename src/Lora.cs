/*
 * Hides the level's EndOfLevel object in Awake. When the player enters the trigger holding the
 * moonlight stone medallion, or in classic mode, the component disables itself, walks Alex to
 * alexTarget and then starts the dialogue. The dialogue plays the talk animation and, outside
 * classic mode, the theme. StopTalking ends the talk animation.
 */
using UnityEngine;

using Assets.Scripts.Manager;
using Assets.Scripts.EventCollider;

public class Lora : MonoBehaviour
{
    [SerializeField] private AbstractSoundSwap loraTheme;
    [SerializeField] private Transform alexTarget;

    IDialogue dialogue;
    GameObject onigiri;
    Animator animator;

    private void Awake()
    {
        dialogue = GetComponent<IDialogue>();
        animator = GetComponent<Animator>();
        // Requires an active EndOfLevel in the scene, because FindObjectOfType skips inactive
        // objects.
        onigiri = FindObjectOfType<EndOfLevel>().gameObject;
        onigiri.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Unity still sends trigger messages to disabled components, so the enabled check is what
        // blocks a second start.
        if (enabled && collider.CompareTag("Player"))
        {
            if (InventoryManager.Instance.HasItem(ItemType.MoonlightStoneMedallion) || ModeSwapManager.Instance.classicMode)
            {
                // Disabling before the walk makes every later entry fail the enabled check while
                // Alex is still moving.
                enabled = false;
                AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Walk, StartDialogue, HorizontalDirection.Right);
            }
        }
    }

    private void StartDialogue()
    {
        dialogue.StartDialogue();
        animator.SetBool("talk", true);
        
        if (!ModeSwapManager.Instance.classicMode)
            AudioManager.Instance.PlayTripleMusic(loraTheme);
    }

    public void StopTalking()
    {
        animator.SetBool("talk", false);
    }
}

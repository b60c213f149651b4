/*
 * On the first Player contact, starts the positive dialogue if the inventory holds the letter to
 * the king, and the negative one otherwise. It then destroys this component so the check does not
 * repeat.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class KingNibana : MonoBehaviour
{
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue positiveDialogue;
    [SerializeField] private Assets.Scripts.EventCollider.AbstractDialogue negativeDialogue;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            CheckInventory();
            Destroy(this);
        }
    }

    public void CheckInventory()
    {
        if (InventoryManager.Instance.HasItem(ItemType.PersonalLetterToKingOfNibama))
            positiveDialogue.StartDialogue();
        else
            negativeDialogue.StartDialogue();
    }
}

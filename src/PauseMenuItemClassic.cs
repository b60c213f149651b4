/*
 * Tags an inventory slot with the item type that the menu and the selector look up in the
 * inventory.
 */
using UnityEngine;

public class PauseMenuItemClassic : MonoBehaviour
{
    public ItemType itemType;
}

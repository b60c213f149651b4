/*
 * A serializable link between an item type, its sprite renderer and its menu Selectable.
 */
using UnityEngine;

[System.Serializable]
public class KeyObjectIcon
{
    public ItemType itemType;
    public SpriteRenderer spriteRenderer;
    public Selectable itemSelectable;
}

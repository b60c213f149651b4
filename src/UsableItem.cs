/*
 * Base class for items: each subclass implements Use, and usedWhenPickedUp is a per-item flag.
 */
using UnityEngine;

public abstract class UsableItem : MonoBehaviour {
    public bool usedWhenPickedUp;

    public abstract void Use();
}

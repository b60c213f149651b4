/*
 * Abstract MonoBehaviour implementing IBlockAction, so subclasses only supply OnBlockUsed.
 */
using UnityEngine;

public abstract class AbstractActionBlock : MonoBehaviour, IBlockAction
{
    public abstract void OnBlockUsed();
}

/*
 * Block action that destroys listed objects. It either destroys all of them on the first use, or
 * one per use in list order. A use with an empty list removes this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyerActionBlock : AbstractActionBlock
{
    [SerializeField] private bool destroyAllAtOnce;
    [SerializeField] private List<GameObject> gameObjectsToDestroy;

    public override void OnBlockUsed() {
        if (destroyAllAtOnce) {
            while (gameObjectsToDestroy.Count > 0) {
                DestroyNextOne();
            }
        } else if (gameObjectsToDestroy.Count > 0) {
            DestroyNextOne();
        } else {
            Destroy(this);
        }
    }

    private void DestroyNextOne() {
        // Always takes the front entry, so objects go in inspector order.
        Destroy(gameObjectsToDestroy[0]);
        gameObjectsToDestroy.RemoveAt(0);
    }
}

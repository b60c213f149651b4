/*
 * Killable whose trigger hits count only when it has no previousNode, or when the collider's
 * parent is tagged "Player" and the collider itself is not tagged "Alex Punch"; collision entries
 * are unaffected.
 */
using UnityEngine;

public class KillableNode : Killable
{
    [SerializeField] GameObject previousNode;

    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        if(previousNode == null || (collider.transform.parent != null && collider.transform.parent.CompareTag("Player") && !collider.CompareTag("Alex Punch"))) HandleCollision(collider);
    }
}

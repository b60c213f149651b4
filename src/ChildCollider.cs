/*
 * Forwards this object's trigger enter and exit events to the nearest components, on this object
 * or its parents, that implement the matching child-trigger interfaces.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChildCollider : MonoBehaviour
{

    [SerializeField]
    private List<string> tagsToIgnore;

    private IChildOnTriggerEnter2D onTriggerEnterParent;
    private IChildOnTriggerExit2D onTriggerExitParent;

    private void Start()
    {
        onTriggerEnterParent = GetComponentInParent<IChildOnTriggerEnter2D>();
        onTriggerExitParent = GetComponentInParent<IChildOnTriggerExit2D>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // With no list assigned, colliders of every tag are forwarded.
        if (tagsToIgnore is null || !tagsToIgnore.Contains(collider.tag))
        {
            onTriggerEnterParent?.OnChildTriggerEnter2D(this, collider);
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (tagsToIgnore is null || !tagsToIgnore.Contains(collider.tag))
        {
            onTriggerExitParent?.OnChildTriggerExit2D(this, collider);
        }
    }

}

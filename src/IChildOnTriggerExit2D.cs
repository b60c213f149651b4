/*
 * Receives a child collider's 2D trigger-exit events, with both colliders involved.
 */
using UnityEngine;

public interface IChildOnTriggerExit2D
{
	void OnChildTriggerExit2D(ChildCollider child, Collider2D collider);
}

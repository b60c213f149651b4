/*
 * Receives a child collider's 2D trigger-enter events, with both colliders involved.
 */
using UnityEngine;

public interface IChildOnTriggerEnter2D
{
	void OnChildTriggerEnter2D(ChildCollider child, Collider2D collider);
}

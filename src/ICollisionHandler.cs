/*
 * Handles a 2D collision given only the other object's collider.
 */
using UnityEngine;

public interface ICollisionHandler
{
	void HandleCollision(Collider2D collider);
}

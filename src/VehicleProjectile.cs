/*
 * Punch wave that also explodes on enemies and destroyable objects, besides the floor and red
 * bubbles handled by the base class.
 */
using UnityEngine;

public class VehicleProjectile : PunchWave
{
    protected override void OnTriggerEnter2D(Collider2D collider)
    {
        base.OnTriggerEnter2D(collider);
        if (collider.CompareTag("Enemy") || collider.CompareTag("Destroyable"))
        {
            Explode();
        }
    }
}

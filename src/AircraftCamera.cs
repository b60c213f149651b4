/*
 * Scrolls the object carrying the hero's aircraft along x at a constant speed, snapping the drawn
 * position with AKUtils.Round32 while keeping the unrounded position. Stop detaches the child
 * controller, disables this object's colliders and removes every Killable and this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Manager;

public class AircraftCamera : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private Vector3 position;

    private AlexAircraftController alex;

    private Collider2D[] colliders;

    private bool active;

    private void Awake()
    {
        alex = GetComponentInChildren<AlexAircraftController>();
        colliders = GetComponents<Collider2D>();
    }

    private IEnumerator Start()
    {
        yield return null;
        position = transform.position;
        active = true;
    }

    void Update()
    {
        if (active)
        {
            // The speed accumulates on the unrounded position, so the fractional progress that
            // rounding drops from the transform is kept.
            position.x += speed * Time.deltaTime;
            transform.position = AKUtils.Round32(position);
        }
    }

    public void Stop()
    {
        // Unparenting first stops the controller from following this transform; LoseControl then
        // receives the scroll speed.
        alex.transform.SetParent(null);
        alex.LoseControl(speed);
        foreach (Collider2D collider in colliders)
        {
            collider.enabled = false;
        }
        foreach (Killable killable in FindObjectsOfType<Killable>())
        {
            Destroy(killable.gameObject);
        }
        Destroy(this);
    }
}

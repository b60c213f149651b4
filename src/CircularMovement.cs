/*
 * Orbits the object around its starting point once it first becomes visible, keeping its rotation
 * fixed.
 */
using UnityEngine;

public class CircularMovement : MonoBehaviour
{
    [SerializeField] private float diameter;
    [SerializeField] private float speed;

    private Vector2 center;
    private bool active;

    void Start()
    {
        center = transform.position;
        // Start at the bottom of the circle, one radius (half the diameter) below the stored
        // center.
        transform.position = new Vector3(transform.position.x, transform.position.y - diameter / 2, transform.position.z);
    }

    private void OnBecameVisible()
    {
        active = true;
    }

    void Update()
    {
        if (active)
        {
            transform.RotateAround(center, Vector3.forward, speed * Time.deltaTime);
            // RotateAround also turns the transform, so the rotation is reset to keep the object
            // upright.
            transform.rotation = Quaternion.identity;
        }
    }
}

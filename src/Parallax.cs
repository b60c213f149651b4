/*
 * Places a background layer each LateUpdate at the camera position scaled by distance, on each
 * enabled axis. A disabled axis keeps the layer's starting coordinate. With cameraOffset, the
 * layer's starting offset from the camera is added.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField]
    private bool horizontal = true, vertical = true;

    [Range(-1f, 1f)]
    [SerializeField]
    private float distance;

    [SerializeField]
    private bool cameraOffset = false;

    /// <summary>
    /// Static, so every Parallax layer shares the main camera transform found by the first one to
    /// wake.
    /// </summary>
    private static Transform cam;

    private Vector2 startingPosition;
    private Vector2 cameraStartingPosition;
    private Vector2 offset;

    private void Awake()
    {
        if (!cam)
            cam = Camera.main.transform;

        cameraStartingPosition = cam.transform.position;

        startingPosition = transform.position;
        // The layer's start position relative to the camera's, added when cameraOffset is set.
        offset = transform.position;
        offset -= cameraStartingPosition;
    }

    private void Start()
    {

    }

    private void LateUpdate()
    {
        float posX;

        if (horizontal)
        {
            // With distance 0.5 and camera x 10, the layer sits at x 5. With distance 1 and
            // cameraOffset, it moves exactly with the camera while keeping its starting placement
            // relative to it.
            posX = cam.transform.position.x * distance;

            if (cameraOffset)
                posX += offset.x;
        }
        else
            posX = startingPosition.x;

        float posY;

        if (vertical)
        {
            posY = cam.transform.position.y * distance;

            if (cameraOffset)
                posY += offset.y;
        }
        else
            posY = startingPosition.y;

        transform.position = new Vector3(posX, posY, transform.position.z);
    }
}

/*
 * Moves the object up and down forever, between its starting height and movementHeight above it.
 */
using UnityEngine;

public class LinearMovement : MonoBehaviour
{
    [SerializeField] private float movementHeight;
    [SerializeField] private float speed;

    private float originalHeight;
    private float currentSpeed;

    void Start()
    {
        originalHeight = transform.position.y;
        currentSpeed = speed;
    }

    void Update()
    {
        Vector3 position = transform.position;
        position.y +=  currentSpeed * Time.deltaTime;
        // Overshoot is clamped to the bound before reversing; e.g. with start 0 and height 2, a
        // step reaching 2.1 is set to 2 and the speed turns negative.
        if(position.y > originalHeight + movementHeight)
        {
            position.y = originalHeight + movementHeight;
            currentSpeed = -speed;
        }
        else if(position.y < originalHeight)
        {
            position.y = originalHeight;
            currentSpeed = speed;
        }
        transform.position = position;
    }
}

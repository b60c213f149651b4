/*
 * Moves left at a constant speed once first visible, tracing a vertical arc read from jumpCurve.
 * The arc is scaled by one jump size picked at random from jumpVariations on start, and the
 * rotation switches to a falling pose in the second half of the arc.
 */
using UnityEngine;

public class HorizontalJumper : MonoBehaviour
{
    private static readonly Quaternion RAISING_ROTATION = Quaternion.identity;
    private static readonly Quaternion FALLING_ROTATION = Quaternion.Euler(0, 0, 90);

    [SerializeField] private AnimationCurve jumpCurve;
    [SerializeField] private float horizontalSpeed;
    [SerializeField] private Vector2[] jumpVariations;

    private Vector2 jump;
    private Vector2 startingPosition;
    private bool active;

    void Start()
    {
        jump = AKUtils.SystemRandomFromArray(jumpVariations);
        startingPosition = transform.position;
    }

    private void OnBecameVisible()
    {
        active = true;
    }

    void Update()
    {
        if (active)
        {
            Vector3 position = transform.position;
            position.x -= horizontalSpeed * Time.deltaTime;
            // Share of jump.x covered so far; e.g. with jump.x 4, after 2 units this is 0.5 and
            // the curve is read at 1.
            float elapsedDistance = (startingPosition.x - position.x) / jump.x;
            position.y = startingPosition.y + jumpCurve.Evaluate(2 * elapsedDistance) * jump.y;
            transform.position = position;

            // Past half the jump width the object turns 90 degrees.
            transform.rotation = elapsedDistance > .5f ? FALLING_ROTATION : RAISING_ROTATION;
        }
    }
}

/*
 * Moves along two animation curves, offset from where it started, once it is first rendered
 * visible, and keeps moving from then on.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class SeaHorse : MonoBehaviour
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private AnimationCurve horizontalMovement;

    [SerializeField]
    private AnimationCurve verticalMovement;

    private Vector3 startingPosition;

    private float animationIndex;

    private bool active;

    void Start()
    {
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
            // Curve time grows by speed each second, so speed 0.5 reaches curve time 1 after two
            // seconds; the curves' own wrap settings govern later times.
            animationIndex += speed * Time.deltaTime;

            float x = startingPosition.x + horizontalMovement.Evaluate(animationIndex);
            float y = startingPosition.y + verticalMovement.Evaluate(animationIndex);

            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}

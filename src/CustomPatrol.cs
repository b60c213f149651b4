/*
 * Moves a Rigidbody2D horizontally at constant speed while setting its height each physics step
 * from a curve of horizontal distance from its start point, and reverses direction on Boss
 * Boundary triggers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomPatrol : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private AnimationCurve curve;

    private bool canBounce = true;
    private Rigidbody2D rb;
    private Vector2 startPosition;
    private float currentSpeed;

    #region Life cycle

    private void Awake()
    {
        currentSpeed = speed;
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // currentSpeed keeps its sign while disabled, so re-enabling resumes the last direction.
        rb.velocity = new Vector2(currentSpeed, 0);
    }

    private void Start()
    {
        startPosition = rb.position;
    }

    private void FixedUpdate()
    {
        CustomMovement();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (enabled && canBounce && collision.CompareTag("Boss Boundary"))
            ChangeDirection();
    }

    #endregion

    #region Movement

    private void ChangeDirection()
    {
        currentSpeed *= -1;
        rb.velocity = new Vector2(currentSpeed, 0);
        StartCoroutine(RecoverFromBounceCoroutine());
    }

    private void CustomMovement()
    {
        // Height depends on distance, not direction, so the path is symmetric about the start x;
        // e.g. 2 units to either side gives curve value at 2.
        rb.position = new Vector2(rb.position.x, startPosition.y + curve.Evaluate(Mathf.Abs(rb.position.x - startPosition.x)));
    }

    #endregion

    private IEnumerator RecoverFromBounceCoroutine()
    {
        // For half a second further boundary hits are ignored, so one bounce cannot be reversed
        // straight away.
        canBounce = false;
        yield return new WaitForSeconds(.5f);
        canBounce = true;
    }
}

/*
 * Door that opens by widening a mask while two side colliders shrink. The widths are their x
 * scales. OnBlockUsed starts the slide and Update advances it each frame until one end is reached,
 * then snaps all three to their final widths.
 */
using UnityEngine;

public class SlidingDoor : AbstractActionBlock
{
    [SerializeField] private float speed;
    [SerializeField] private float length;
    [SerializeField] private Transform leftCollider;
    [SerializeField] private Transform rightCollider;
    [SerializeField] private Transform mask;
    [SerializeField] private AbstractSoundSwap openSfx;

    private bool sliding = false;
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The closed door starts with the mask at 0 and each collider at half of length.
        mask.localScale = LocalScaleX(mask.localScale, 0);
        leftCollider.localScale = LocalScaleX(leftCollider.localScale, length / 2);
        rightCollider.localScale = LocalScaleX(rightCollider.localScale, length / 2);
    }

    void Update()
    {
        if (sliding)
        {
            float moveAmount = speed * Time.deltaTime;
            // The mask grows by speed*deltaTime while each collider shrinks by half that, so the
            // three widths always add up to length. Example: length 4, speed 2, delta 0.5 gives a
            // mask of 1 and colliders of 1.5 each.
            mask.localScale = IncreaseLocalScaleX(mask.localScale, moveAmount);
            leftCollider.localScale = IncreaseLocalScaleX(leftCollider.localScale, -moveAmount / 2);
            rightCollider.localScale = IncreaseLocalScaleX(rightCollider.localScale, -moveAmount / 2);

            if (FinishedTransition())
            {
                // Snapping removes any overshoot from the last frame's step.
                mask.localScale = LocalScaleX(mask.localScale, length);
                leftCollider.localScale = LocalScaleX(leftCollider.localScale, 0);
                rightCollider.localScale = LocalScaleX(rightCollider.localScale, 0);
                sliding = false;
            }
        }
    }

    public override void OnBlockUsed()
    {
        // An open door is not restarted. The sound still plays on every use.
        if (!FinishedTransition())
        {
            sliding = true;
        }

        AKUtils.PlaySoundIfNotNull(audioSource, openSfx);
    }

    /// <summary>
    /// Copies y and z and replaces only x.
    /// </summary>
    private Vector3 LocalScaleX(Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    private Vector3 IncreaseLocalScaleX(Vector3 vector, float x)
    {
        return LocalScaleX(vector, vector.x + x);
    }

    /// <summary>
    /// The door counts as open as soon as either collider reaches 0 or the mask reaches length.
    /// </summary>
    private bool FinishedTransition()
    {
        return leftCollider.localScale.x <= 0 || rightCollider.localScale.x <= 0 || mask.localScale.x >= length;
    }
}

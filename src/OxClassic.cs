/*
 * Charges horizontally once visible, getting faster for each point of life lost, and turns at
 * BossBoundaryClassic triggers that set its direction and facing. A punch makes it back away at
 * backwardsSpeed for backwardsTime with Killable disabled. When destroyed outside app shutdown, it
 * activates the villager and starts its dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OxClassic : MonoBehaviour
{
    [SerializeField] private float initialSpeed;
    [SerializeField] private float speedIncreasePerHit;
    [SerializeField] private float backwardsSpeed;
    [SerializeField] private float backwardsTime;
    [SerializeField] private GameObject villager;

    /// <summary>
    /// -1 moves left; boundary triggers set it to -1 or 1.
    /// </summary>
    private float speedDirection = -1;

    private Rigidbody2D rb;
    private Killable killable;
    private Animator animator;
    private DialogueClassic villagerDialogue;
    private bool active;
    private float currentSpeed;
    private int initialLife;
    private bool movingBackwards;
    private bool appQuitting;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        killable = GetComponent<Killable>();
        animator = GetComponent<Animator>();
        villagerDialogue = villager.GetComponent<DialogueClassic>();
        initialLife = killable.life;
    }

    private void OnBecameVisible()
    {
        active = true;
        animator.SetBool("run", true);
    }

    private void Update()
    {
        if (!active) return;

        if (movingBackwards)
            rb.velocity = new Vector2(backwardsSpeed * speedDirection * -1, 0);
        else
        {
            CalculateCurrentSpeed();
            rb.velocity = new Vector2(currentSpeed * speedDirection, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Boundaries are ignored while backing away, so a punch near a wall does not change the
        // charge direction.
        if (collider.TryGetComponent<Assets.Scripts.Enemies.Bosses.Classic.BossBoundaryClassic>(out var boundary) && !movingBackwards)
        {
            if (boundary.Direction == HorizontalDirection.Left)
            {
                speedDirection = -1;
                transform.localScale = new Vector3(1, 1, 1);
            }
            else if (boundary.Direction == HorizontalDirection.Right)
            {
                speedDirection = 1;
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else if (collider.CompareTag("Alex Punch"))
        {
            StartCoroutine(MovingBackwardsCoroutine());
        }
    }

    private void OnApplicationQuit()
    {
        appQuitting = true;
    }

    private void OnDestroy()
    {
        if (!appQuitting && villager)
        {
            villager.SetActive(true);
            villagerDialogue.StartDialogue();
        }
    }

    private void CalculateCurrentSpeed()
    {
        // E.g. initialSpeed 3, speedIncreasePerHit 1 and life down from 3 to 1 gives 3 + 1 × 2 =
        // 5.
        currentSpeed = initialSpeed + speedIncreasePerHit * (initialLife - killable.life);
    }

    private IEnumerator MovingBackwardsCoroutine()
    {
        movingBackwards = true;
        killable.enabled = false;
        yield return new WaitForSeconds(backwardsTime);
        movingBackwards = false;
        killable.enabled = true;
    }
}

/*
 * Starts once visible and walks left at speed until Alex is within swordUpDistance, then stands
 * still and repeats a sword-up, sword-down cycle while Alex stays close; it freezes its animator
 * and velocity once Alex carries an AlexDeathController.
 */
using System.Collections;
using UnityEngine;

public class GrizzlyBearClassic : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float swordUpDistance;
    [SerializeField] private float swordUpTime;
    [SerializeField] private float swordDownTime;

    private bool active;
    private Rigidbody2D rb;
    private Animator animator;
    private bool closeToAlex;
    private Coroutine swordUpCoroutine;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (active)
        {
            if (AKUtils.Alex().TryGetComponent<AlexDeathController>(out _))
            {
                active = false;
                animator.enabled = false;
                rb.velocity = new Vector2(0, 0);
                return;
            }
            UpdateSpeed();
            SwordPosition();
        }
    }

    private void OnBecameVisible()
    {
        active = true;
    }

    private void UpdateSpeed()
    {
        if (closeToAlex)
            rb.velocity = new Vector2(0, 0);
        else
            rb.velocity = new Vector2(-speed, 0);
    }

    private void SwordPosition()
    {
        // if close to alex
        if (AKUtils.Alex().transform.position.x > transform.position.x - swordUpDistance)
        {
            closeToAlex = true;

            if (swordUpCoroutine == null)
            {
                animator.SetBool("sword_up", true);
                // The stored handle doubles as a busy flag: it is cleared at the end of one cycle,
                // letting the next Update start another while Alex is still close.
                swordUpCoroutine = StartCoroutine(SwordDownCoroutine());
            }
        }
        else
        {
            closeToAlex = false;
            animator.SetBool("sword_up", false);

            // Leaving range cancels a cycle midway, so it restarts from sword-up when Alex
            // returns.
            if (swordUpCoroutine != null)
            { 
                StopCoroutine(swordUpCoroutine);
                swordUpCoroutine = null;
            }
        }
    }

    private IEnumerator SwordDownCoroutine()
    {
        yield return new WaitForSeconds(swordUpTime);
        animator.SetBool("sword_up", false);
        yield return new WaitForSeconds(swordDownTime);
        swordUpCoroutine = null;
    }
}

/*
 * Moves a boss head toward firstPosition at a fixed speed, then hands control to a separate
 * movement behaviour that stays disabled until it arrives. A punch hit freezes the head: velocity
 * is zeroed and both the movement behaviour and the Killable are disabled for hitFreezeTime, then
 * restored. Destroying the head also destroys its parent object.
 */
using UnityEngine;

public class BossHead : MonoBehaviour
{
    [SerializeField] private Transform firstPosition;
    [SerializeField] private float relocationSpeed;
    [SerializeField] private Behaviour bossHeadMovement;
    [SerializeField] private float hitFreezeTime;
    [SerializeField] private AudioClip battleMusic;
    [SerializeField] private AudioClip loseHeadSfx;

    private Killable killable;
    private Rigidbody2D rb;
    private bool relocated;
    
    #region Life cycle
    
    private void Start()
    {
        killable = GetComponent<Killable>();
        rb = GetComponent<Rigidbody2D>();
        bossHeadMovement.enabled = false;
    }

    private void Update()
    {
        if (!relocated)
            Relocate();
    }

    private void Relocate()
    {
        // The step is relocationSpeed units per second scaled by frame time; e.g. speed 4 at a
        // 0.02 s frame moves 0.08 units this frame.
        Vector3 translate = (firstPosition.position - transform.position).normalized * relocationSpeed * Time.deltaTime;
        // When the remaining distance is no larger than one step, the head snaps to the target
        // instead of overshooting, then enables movement and stops relocating.
        if ((firstPosition.position - transform.position).magnitude > translate.magnitude)
        {
            transform.position += translate;
        }
        else
        {
            transform.position = firstPosition.position;
            bossHeadMovement.enabled = true;
            relocated = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Alex Punch") || collider.CompareTag("Alex Punch Wave"))
        {
            StartCoroutine(FreezeCoroutine());
        }
    }

    private System.Collections.IEnumerator FreezeCoroutine()
    {
        // Wait for Alex Punch collider to disappear
        yield return new WaitForEndOfFrame();
        // The Rigidbody2D is optional, so velocity is cleared only when one was found in Start.
        if (rb)
            rb.velocity = Vector2.zero;
        bossHeadMovement.enabled = false;
        // Killable stays disabled for the whole freeze and is switched back on afterwards.
        killable.enabled = false;
        yield return new WaitForSeconds(hitFreezeTime);
        // Before the head reaches firstPosition, Relocate enables the movement when it gets there.
        bossHeadMovement.enabled = relocated;
        killable.enabled = true;
    }

    private void OnDestroy()
    {
        // Also destroy body
        Destroy(transform.parent.gameObject);
    }

    #endregion

    #region Sound

    // Invoked from Animation
    public void PlayMusic()
    {
        AudioManager.Instance.PlayRetroMusic(battleMusic);
        AudioManager.Instance.PlaySound(loseHeadSfx);
    }

    #endregion
}

/*
 * Switches a ladder top between a solid platform and a passable ladder section by changing its
 * layer and its box collider's trigger flag. Alex counts as above when the bottom of his box
 * collider is at or over the top of this collider. In that case the top turns solid unless
 * Movement Down is held or Alex's origin is below this object. Trigger, collision and
 * child-detector callbacks all feed HandleCollision. LateUpdate forces ladder mode whenever Alex
 * is below, so climbing up from underneath is never blocked.
 */
using Rewired;
using UnityEngine;

public class LadderTop : MonoBehaviour
{
    [SerializeField] private string ladderLayerName;
    [SerializeField] private string solidLayerName;

    private Player player;

    private bool alexIsAbove = false;
    private bool alexMovingDown = false;
    private BoxCollider2D ownCollider;

    private int ladderLayer;
    private int solidLayer;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        ownCollider = GetComponent<BoxCollider2D>();

        ladderLayer = LayerMask.NameToLayer(ladderLayerName);
        solidLayer = LayerMask.NameToLayer(solidLayerName);
    }

    void Update()
    {
        // Samples player 0's down input each frame for CalculateState to use.
        alexMovingDown = player.GetButton("Movement Down");
    }

    private void LateUpdate()
    {
        if (AKUtils.Alex().transform.position.y < transform.position.y)
        {
            LadderMode();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        HandleCollision(collider);
    }
    private void OnTriggerStay2D(Collider2D collider)
    {
        HandleCollision(collider);
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        HandleCollision(collider);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {

    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        HandleCollision(collision.collider);
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        HandleCollision(collision.collider);
    }

    public void HandleCollision(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            alexIsAbove = IsAbove(collider as BoxCollider2D);
            CalculateState();
        }
    }

    private bool IsAbove(BoxCollider2D collider)
    {
        // Example: Alex at y 2 with offset -0.5 and size 1 has his bottom at 1.0. This object at y
        // 1 with offset 0 and size 0.2 has its top at 1.1, so Alex is not above.
        float colliderLower = collider.transform.position.y + collider.offset.y - collider.size.y / 2;
        float ownColliderTop = transform.position.y + ownCollider.offset.y + ownCollider.size.y / 2;
        return colliderLower >= ownColliderTop;
    }
    private bool AlexIsBelow()
    {
        return AKUtils.Alex().transform.position.y < transform.position.y;
    }

    private void CalculateState()
    {
        // Once solid, contact means Alex is standing on it, so the same input and position checks
        // decide whether to stay solid.
        if (alexIsAbove || !ownCollider.isTrigger)
        {
            if (!alexMovingDown && !AlexIsBelow())
            {
                SolidMode();
            }
            else
            {
                LadderMode();
            }
        }
        else
        {
            LadderMode();
        }
    }

    private void LadderMode()
    {
        // Layer and trigger change only on a real switch, avoiding repeated writes from the stay
        // callbacks.
        if (gameObject.layer != ladderLayer)
        {
            gameObject.layer = ladderLayer;
            ownCollider.isTrigger = true;
        }
    }

    private void SolidMode()
    {
        if (gameObject.layer != solidLayer)
        {
            gameObject.layer = solidLayer;
            ownCollider.isTrigger = false;
        }
    }
}

/*
 * A water surface that pushes swimming Alex back down on contact. If the surface is crossable and
 * Up is held, the collider becomes a trigger so Alex passes through instead. It turns solid again
 * when the player leaves.
 */
using Rewired;
using UnityEngine;

public class WaterSurface : MonoBehaviour {
    private Collider2D waterCollider;
    private Player player;
    private bool pressingUp;
    
    [SerializeField] float repulsiveForce;
    [SerializeField] bool canBeCrossed;

    void Start() {
        player = ReInput.players.GetPlayer(0);
        waterCollider = GetComponent<Collider2D>();
    }

    void Update() {
        // Up is polled every frame because the collision callback needs its current state.
        pressingUp = player.GetButton("Movement Up");
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.TryGetComponent(out AlexSwimController _) &&
            collision.gameObject.TryGetComponent(out Rigidbody2D alexRigidBody)) {
            if (canBeCrossed && pressingUp) {
                waterCollider.isTrigger = true;
            } else {
                alexRigidBody.AddForce(new Vector2(0, -repulsiveForce), ForceMode2D.Impulse);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider) {
        if (canBeCrossed && collider.CompareTag("Player")) {
            waterCollider.isTrigger = false;
        }
    }
}

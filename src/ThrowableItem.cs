/*
 * Base class for thrown items. An impulse launches the item on Start. UseThrowable then runs once,
 * on the first hit against Floor or Destroyable, or when the item leaves view, in which case it
 * also destroys itself.
 */
using UnityEngine;

public abstract class ThrowableItem : MonoBehaviour {
    [SerializeField] Vector2 throwForce;

    /// <summary>
    /// Cleared on the first trigger, so UseThrowable cannot run twice.
    /// </summary>
    bool active = true;

    protected abstract void UseThrowable();

    protected virtual void Start() {
        GetComponent<Rigidbody2D>().AddForce(throwForce, ForceMode2D.Impulse);
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (active && (collision.collider.CompareTag("Floor") || collision.collider.CompareTag("Destroyable"))) {
            UseThrowable();
            active = false;
        }
    }

    void OnBecameInvisible() {
        if (active) {
            UseThrowable();
            active = false;
            Destroy(gameObject);
        }
    }
}

/*
 * Bends a grass sprite through its material's "_Skew" value. While Alex stays in the trigger, the
 * target skew is his horizontal speed times intensity, and on exit it resets to zero. Update eases
 * the current skew toward the target at acceleration per second, but only while the sprite is
 * visible, so off-screen grass keeps its last skew.
 */
using UnityEngine;

public class GrassSkew : MonoBehaviour
{
    [SerializeField]
    private float intensity, acceleration;

    private SpriteRenderer spriteRenderer;
    private float currentSkew, targetSkew, materialSkew;
    private bool visible = false;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        Skew();
    }

    private void OnBecameVisible()
    {
        visible = true;
    }

    private void OnBecameInvisible()
    {
        visible = false;
    }

    private void Skew()
    {
        if (visible)
        {
            // Aproach the skew progressively to the target
            if (targetSkew > currentSkew)
            {
                // The step is acceleration times frame time, clamped at the target so it never
                // overshoots. For example, acceleration 3 at 60 fps adds about 0.05 per frame.
                currentSkew += acceleration * Time.deltaTime;
                if (currentSkew > targetSkew)
                    currentSkew = targetSkew;
            }
            else if (targetSkew < currentSkew)
            {
                currentSkew -= acceleration * Time.deltaTime;
                if (currentSkew < targetSkew)
                    currentSkew = targetSkew;
            }

            // Writing only on change avoids setting the material every frame. Reading .material
            // gives this renderer its own material instance, so each tuft bends independently.
            if (currentSkew != materialSkew)
            {
                spriteRenderer.material.SetFloat("_Skew", currentSkew);
                materialSkew = currentSkew;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out AlexMovementController acMovementController))
        {
            // Makes the grass go bending
            targetSkew = acMovementController.HorizontalSpeed * intensity;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out AlexMovementController acMovementController))
        {
            targetSkew = 0;
        }
    }
}

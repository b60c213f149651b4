/*
 * While ignoreAlex is set and the player is inside this trigger, raises the render queue of the
 * player's sprite material above the parent renderer's. On exit the saved value is put back.
 */
using UnityEngine;

public class InvisibleMask : MonoBehaviour
{
    [SerializeField] private bool ignoreAlex = false;

    private Renderer maskRenderer;
    private int alexRenderQueue;

    private void Awake()
    {
        maskRenderer = GetComponentInParent<Renderer>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (ignoreAlex && collider.CompareTag("Player"))
        {
            SpriteRenderer alexRenderer = collider.GetComponentInChildren<SpriteRenderer>();
            // Saved so that exit can restore the original queue.
            alexRenderQueue = alexRenderer.material.renderQueue;
            // If the parent material's queue is 3000, the player's becomes 4001.
            alexRenderer.material.renderQueue = maskRenderer.material.renderQueue + 1001;
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (ignoreAlex && collider.CompareTag("Player"))
        {
            SpriteRenderer alexRenderer = collider.GetComponentInChildren<SpriteRenderer>();
            alexRenderer.material.renderQueue = alexRenderQueue;
        }
    }
}

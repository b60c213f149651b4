/*
 * Briefly shows this object as an overlay masked to the parent's current sprite, then hides it
 * after flashDuration; in classic mode Flash does nothing. Each LateUpdate the mask copies the
 * parent's sprite. At start the mask's sorting range is placed around the parent and the child
 * renderer is drawn just above the parent.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;

public class EnemyFlash : MonoBehaviour
{
    [SerializeField] private float flashDuration = 0.02f;

    private SpriteRenderer spriteRenderer;
    private SpriteMask mask;

    void Start()
    {
        spriteRenderer = GetComponentInParent<SpriteRenderer>();
        mask = GetComponent<SpriteMask>();

        SetMaskLayers();
    }

    void LateUpdate()
    {
        // LateUpdate runs after animation, so the mask follows the sprite shown this frame.
        mask.sprite = spriteRenderer.sprite;
    }

    public void Flash()
    {
        if (!ModeSwapManager.Instance.classicMode)
        {
            // Stopping the earlier hide makes a repeated flash last the full duration instead of
            // being cut short.
            StopAllCoroutines();
            gameObject.SetActive(true);
            StartCoroutine(FlashEffectCoroutine());
        }
    }

    private IEnumerator FlashEffectCoroutine()
    {
        yield return new WaitForSeconds(flashDuration);
        gameObject.SetActive(false);
    }

    private void SetMaskLayers()
    {
        int parentSortingOrder = GetComponentInParent<SpriteRenderer>().sortingOrder;
        // With a parent order of 10, the mask covers orders 8 to 12 and the child renderer is set
        // to 11, one above the parent.
        mask.frontSortingOrder = parentSortingOrder + 2;
        mask.backSortingOrder = parentSortingOrder - 2;
        GetComponentInChildren<SpriteRenderer>().sortingOrder = parentSortingOrder + 1;
    }
}

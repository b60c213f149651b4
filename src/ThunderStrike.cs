/*
 * Animates a lightning bolt by growing a child SpriteMask and this object's BoxCollider2D frame by
 * frame; both start disabled. Each Strike cancels any running strike and restarts from the first
 * frame. The parent's Animator strike flag is set while the bolt grows and cleared at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Manager;

public class ThunderStrike : MonoBehaviour
{
    [SerializeField]
    private float frameDelay;

    [SerializeField]
    private int frameCount;

    private float initialPosition;
    private float initialSize;
    private BoxCollider2D boxCollider;
    private SpriteMask mask;
    private Animator parentAnimator;

    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        mask = GetComponentInChildren<SpriteMask>();
        boxCollider.enabled = false;
        mask.enabled = false;
        initialPosition = mask.transform.localPosition.y;
        initialSize = mask.transform.localScale.y;
        parentAnimator = transform.parent.GetComponent<Animator>();
    }

    public void Strike()
    {
        // Stopping first makes a repeated Strike restart the growth instead of running two loops
        // on the same mask.
        StopAllCoroutines();
        StartCoroutine(StrikeCoroutine());
    }

    private IEnumerator StrikeCoroutine()
    {
        Vector3 maskScale = mask.transform.localScale;
        Vector3 colliderScale = boxCollider.transform.localScale;
        Vector3 position = mask.transform.localPosition;
        boxCollider.enabled = true;
        mask.enabled = true;
        parentAnimator?.SetBool("strike", true);
        for (int i = 0; i < frameCount; i++)
        {
            // Height grows by one initial size per frame, giving 1, 2, 3 for size 1. The centre
            // moves down by half a size each frame, so the top edge stays at initialPosition plus
            // half a size.
            maskScale.y = initialSize + i * initialSize;
            colliderScale.y = initialSize + i * initialSize;
            mask.transform.localScale = maskScale;
            boxCollider.size = colliderScale;
            position.y = initialPosition - i * initialSize / 2;
            mask.transform.localPosition = position;
            boxCollider.offset = position;
            yield return new WaitForSeconds(frameDelay);
        }
        maskScale.y = 0;
        colliderScale.y = 0;
        mask.transform.localScale = maskScale;
        boxCollider.size = colliderScale;
        parentAnimator?.SetBool("strike", false);
    }
}

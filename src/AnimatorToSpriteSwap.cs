/*
 * Swaps between animation and a single still sprite. In retro mode the Animator is turned off and
 * the classic sprite is shown. In remake mode the Animator is turned back on to drive the sprite.
 */
using System.Collections;
using UnityEngine;

public class AnimatorToSpriteSwap : AbstractSwap
{
    public Sprite classicSprite;
    public Sprite remakeSprite;

    private Animator animator;
    private SpriteRenderer SpriteRenderer;

    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public override void Swap()
    {
        if (RetroMode)
        {
            animator.enabled = false;
            // The sprite is set at once and again at the end of the frame. That way a sprite
            // assigned elsewhere later in the same frame does not remain.
            SpriteRenderer.sprite = classicSprite;

            // Coroutines can't be started on an inactive object, so only the immediate assignment
            // happens then.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(ClassicSpriteCoroutine());
            }
        }
        else
        {
            // remakeSprite is not applied here. The re-enabled Animator is left to set the sprite.
            animator.enabled = true;
        }
    }

    private IEnumerator ClassicSpriteCoroutine()
    {
        yield return new WaitForEndOfFrame();
        SpriteRenderer.sprite = classicSprite;
    }

    /// <summary>
    /// Lets outside callers reapply the sprite for the current mode. Each call does nothing in the
    /// other mode.
    /// </summary>
    public void ApplyRetroSpriteIfInRetroMode()
    {
        if (RetroMode)
        {
            SpriteRenderer.sprite = classicSprite;
        }
    }

    public void ApplyRemakeSpriteIfInRemakeMode()
    {
        if (!RetroMode)
        {
            SpriteRenderer.sprite = remakeSprite;
        }
    }
}

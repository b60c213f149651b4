using UnityEngine;

public class SpriteNormalizerSwap : AbstractSwap
{
    #region Private fields

    private SpriteRenderer spriteRenderer = null;
    private bool flipX = false;
    private bool flipY = false;
    private int sortingOrder = 0;

    #endregion


    //-----------------
    #region MonoBehaviour calls

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        flipX = spriteRenderer.flipX;
        flipY = spriteRenderer.flipY;
        sortingOrder = spriteRenderer.sortingOrder;
    }

    #endregion

    #region Public methods

    override public void Swap()
    {
        if(RetroMode)
        {
            spriteRenderer.flipX = flipX;
            spriteRenderer.flipY = flipY;
            spriteRenderer.sortingOrder = sortingOrder;
        }
    }

    #endregion
}

using UnityEngine;

public class SpriteSwap : AbstractSwap
{
    #region Public fields
    public Sprite remakeSprite = null;
    public Sprite classicSprite = null;
    #endregion

    #region Private fields

    private SpriteRenderer spriteRenderer = null;

    #endregion

    //-----------------
    #region Unity calls

    protected override void Awake()
    {
        base.Awake();

        spriteRenderer = GetComponent<SpriteRenderer>();

        if (!remakeSprite)
        {
            FindRemakeSprite();
        }
    }

    #endregion

    //-----------------
    #region Public methods

    override public void Swap()
    {
        if (RetroMode)
        {
            spriteRenderer.sprite = classicSprite;
        }
        else
        {
            spriteRenderer.sprite = remakeSprite;
        }
    }

    public void FindRemakeSprite()
    {
        if(spriteRenderer)
        {
            remakeSprite = spriteRenderer.sprite;
        }
        else
        {
            remakeSprite = GetComponent<SpriteRenderer>().sprite;
        }
    }

    #endregion
}

using UnityEngine;
using UnityEngine.UI;

public class ImageSwap : AbstractSwap
{
    #region Public fields

    public Sprite remakeSprite = null;
    public Sprite classicSprite = null;

    #endregion

    #region Private fields

    private Image image = null;

    #endregion

    //-----------------
    #region Unity calls

    protected override void Awake()
    {
        base.Awake();

        image = GetComponent<Image>();
    }
    #endregion

    //-----------------
    #region Public methods

    public override void Swap()
    {
        if (RetroMode)
        {
            image.sprite = classicSprite;
        }
        else
        {
            image.sprite = remakeSprite;
        }
    }

    #endregion
}

using UnityEngine;

public class ScaleSwap : AbstractSwap
{
    #region Serialized fields

    [SerializeField]
    private Vector3 retroScale = Vector3.zero;
    #endregion

    #region Private fields

    private Vector3 remakeScale = Vector3.zero;

    #endregion

    #region Unity calls

    protected override void Awake()
    {
        base.Awake();

        remakeScale = transform.localScale;
    }

    #endregion

    //-----------------
    #region Public methods

    override public void Swap()
    {
        if (RetroMode)
        {
            transform.localScale = retroScale;
        }
        else
        {
            transform.localScale = remakeScale;
        }
    }
    #endregion
}

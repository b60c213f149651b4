using UnityEngine;

public class PositionSwap : AbstractSwap
{
    #region Serialized fields

    [SerializeField]
    private Transform retroPosition = null;

    [SerializeField]
    private bool useVector = false;

    [SerializeField]
    private Vector3 retroPositionVector = Vector3.zero;

    [SerializeField]
    private bool useLocalPosition = false;

    #endregion

    #region Private fields

    private Vector3 remakePosition = Vector3.zero;
    private Vector3 remakeLocalPosition = Vector3.zero;

    #endregion

    #region Unity calls

    protected override void Awake()
    {
        base.Awake();

        remakePosition = transform.position;
        remakeLocalPosition = transform.localPosition;
    }

    #endregion

    //-----------------
    #region Public methods

    override public void Swap()
    {
        if (RetroMode)
        {
            if (useLocalPosition)
            {
                transform.localPosition = useVector ? retroPositionVector : retroPosition.localPosition;
            }
            else
            {
                transform.position = useVector ? retroPositionVector : retroPosition.position;
            }
        }
        else
        {
            if (useLocalPosition)
            {
                transform.localPosition = remakeLocalPosition;
            }
            else
            {
                transform.position = remakePosition;
            }
        }
    }
    #endregion
}

using UnityEngine;
using UnityEngine.Rendering;

public class OrderInLayerSwap : AbstractSwap
{
    #region Serialized fields

    [SerializeField]
    private int retroOrderInLayer = 0;

    #endregion

    #region Private fields

    private int remakeOrderInLayer = 0;

    private SortingGroup sortingGroup = null;
    private Renderer currentRenderer = null;

    #endregion

    #region Unity calls

    protected override void Awake()
    {
        base.Awake();

        if (TryGetComponent(out SortingGroup sortingGroup))
        {
            this.sortingGroup = sortingGroup;
            remakeOrderInLayer = sortingGroup.sortingOrder;
        }
        else if (TryGetComponent(out Renderer renderer))
        {
            currentRenderer = renderer;
            remakeOrderInLayer = renderer.sortingOrder;
        }
    }

    #endregion

    #region Public methods

    override public void Swap()
    {
        if (sortingGroup)
        {
            sortingGroup.sortingOrder = RetroMode ? retroOrderInLayer : remakeOrderInLayer;
        }
        else if (currentRenderer)
        {
            currentRenderer.sortingOrder = RetroMode ? retroOrderInLayer : remakeOrderInLayer;
        }
    }
    #endregion

}

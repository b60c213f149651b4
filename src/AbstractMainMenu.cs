using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractMainMenu : MonoBehaviour
{
    #region Serialized fields

    [SerializeField]
    protected InfoLabels infoLabels = null;

    [SerializeField]
    protected GameObject optionsMenuParent = null;
    #endregion

    #region Public methods
    public abstract void ShowMainMenu();
    #endregion
}

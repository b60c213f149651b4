using UnityEngine;
using UnityEngine.EventSystems;

public abstract class AbstractSubmitHandler : MonoBehaviour, ISubmitHandler
{
    #region Serialized Fields

    [SerializeField]
    private AbstractSoundSwap submitSound = null;

    #endregion

    #region ISubmitHandler

    public void OnSubmit(BaseEventData eventData)
    {
        AudioManager.Instance.PlayUISound(submitSound);
        OnSubmit();
    }

    public abstract void OnSubmit();

    #endregion

}

/*
 * Relays this object's select and deselect events to the listed OnSelectChangeTranslatableFont
 * components. Their fonts then change as if they had been selected themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExternalTranslatableFontChange : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField]
    private OnSelectChangeTranslatableFont[] externalSelectables;

    public void OnSelect(BaseEventData eventData)
    {
        foreach (var selectable in externalSelectables)
        {
            selectable.OnSelect(eventData);
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        foreach (var selectable in externalSelectables)
        {
            selectable.OnDeselect(eventData);
        }
    }
}

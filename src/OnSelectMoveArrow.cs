/*
 * Moves a shared arrow next to this element on select and on deselect, offset by padding; the
 * default puts it 20 units to the left.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectMoveArrow : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public Transform arrow;
    public Vector2 padding = new Vector2(-20, 0);

    public void OnSelect(BaseEventData eventData)
    {
        arrow.position = transform.position + new Vector3(padding.x, padding.y, 0);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        arrow.position = transform.position + new Vector3(padding.x, padding.y, 0);
    }
}

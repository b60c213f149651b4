/*
 * Lets other objects redraw the HUD's current item icon through HudController.Instance.
 */
using UnityEngine;

public class ItemUpdater : MonoBehaviour
{
    public void UpdateItem()
    {
        HudController.Instance.ShowCurrentItem();
    }
}

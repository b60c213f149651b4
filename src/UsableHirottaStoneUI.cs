/*
 * On submit, opens or closes the Hirotta stone UI, but only once the inventory holds the
 * HirottaStone item; the UI is found once in Start.
 */
using Assets.Scripts.Manager;
using UnityEngine;

[RequireComponent(typeof(Selectable))]
public class UsableHirottaStoneUI : AbstractSubmitHandler
{
    private HirottaStoneUI hirottaStoneUI;

    private void Start()
    {
        hirottaStoneUI = FindObjectOfType<HirottaStoneUI>();
    }

    public override void OnSubmit()
    {
        if (InventoryManager.Instance.HasItem(ItemType.HirottaStone))
        {
            hirottaStoneUI.ToggleHirottaStoneUI();
        }
    }
}

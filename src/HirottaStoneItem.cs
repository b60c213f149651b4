/*
 * When the player touches the stone outside classic mode, the Hirotta stone UI opens with
 * FirstTime set. Using the item later toggles the same UI, which is looked up once and then
 * cached.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class HirottaStoneItem : UsableItem {
    private HirottaStoneUI hirottaStoneUI;

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.CompareTag("Player") && !ModeSwapManager.Instance.classicMode) {
            FindUI();
            hirottaStoneUI.FirstTime = true;
            hirottaStoneUI.ToggleHirottaStoneUI();
        }
    }

    public override void Use() {
        FindUI();
        hirottaStoneUI.ToggleHirottaStoneUI();
    }

    void FindUI() {
        if (!hirottaStoneUI) {
            hirottaStoneUI = FindObjectOfType<HirottaStoneUI>();
        }
    }
}

/*
 * Classic pause inventory. Each time it is enabled it fills the money, lives and score texts and
 * shows only the slots whose item type the inventory holds. Enable and Disable switch this
 * component and the item selector together, and UI Use Item opens the confirmation popup and
 * disables both. Enable tells the selector to keep its place, so the arrow stays put when the menu
 * comes back from the popup.
 */
using UnityEngine;
using TMPro;
using Rewired;
using Assets.Scripts.Manager;
using Manager = Assets.Scripts.Manager;

public class InventoryMenuClassic : MonoBehaviour, IActivableMenu
{
    [SerializeField] TextMeshPro moneyText;
    [SerializeField] TextMeshPro livesText;
    [SerializeField] TextMeshPro scoreText;
    /// <summary>
    /// Public because ItemSelectorClassic reads these slot positions to find the nearest one.
    /// </summary>
    public Transform[] items;
    [SerializeField] ItemSelectorClassic itemSelectorClassic;
    [SerializeField] GameObject confirmationPopup;

    HirottaStoneUI hirottaStoneUI;
    Player player;

    void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        hirottaStoneUI = FindObjectOfType<HirottaStoneUI>();
    }

    void Update()
    {
        if(player.GetButtonDown("UI Use Item") && KeyboardRemappingManager.UIActive)
        {
            confirmationPopup.SetActive(true);
            Disable();
        }
    }

    void OnEnable()
    {
        ShowCurrentMoney();
        ShowCurrentLives();
        ShowCurrentScore();
        ShowItemsOwned();
    }

    void OnDisable()
    {
        // Runs both when the component is disabled and when the object is deactivated, so the
        // Hirotta stone UI is hidden in either case.
        hirottaStoneUI.HideHirottaStoneUI();
    }

    public void Enable()
    {
        // Enabling the component also calls OnEnable, so the texts and slots are refreshed every
        // time.
        enabled = true;
        // Set before the selector is enabled, because the selector's OnEnable reads this flag and
        // then clears it.
        itemSelectorClassic.IgnorePositionReset = true;
        itemSelectorClassic.enabled = true;
    }

    public void Disable()
    {
        enabled = false;
        itemSelectorClassic.enabled = false;
    }

    void ShowCurrentMoney()
    {
        moneyText.text = InventoryManager.Money.ToString();
    }

    void ShowCurrentLives()
    {
        livesText.text = GameController.Lives.ToString();
    }

    void ShowCurrentScore()
    {
        scoreText.text = InventoryManager.Score.ToString();
    }

    void ShowItemsOwned()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // A slot without a PauseMenuItemClassic component is always hidden.
            if (items[i].TryGetComponent(out PauseMenuItemClassic item) && Manager.Singleton<InventoryManager>.Instance.HasItem(item.itemType))
            {
                items[i].gameObject.SetActive(true);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}

/*
 * Inventory menu. Each time it is enabled it shows the owned key objects, fills the collectible
 * slots in inventory order and shows the description of the current selection. Descriptions are
 * copied from the item objects into the icons' ItemDescription components, and OnSelect translates
 * the selected one into descriptionText. Hiding the menu through SetActive also saves the options.
 */
using System.Collections.Generic;
using Assets.Scripts.Manager;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryMenuController : MonoBehaviour, IUINavigationSelectionHandler, IActivableMenu
{
    [SerializeField]
    private Assets.Scripts.UI.OptionsMenu optionsMenu;
    [SerializeField]
    private TextMeshPro descriptionText;
    [SerializeField]
    private List<KeyObjectIcon> keyObjectsIcons;
    [SerializeField]
    private List<SpriteRenderer> itemsIcons;
    [SerializeField]
    private GameObject hirottaStoneButton;

    private UINavigationController uiNavigationController;

    void Awake()
    {
        uiNavigationController = GetComponent<UINavigationController>();
    }

    void OnEnable()
    {
        ShowKeyObjects();
        ShowCollectibles();
        ShowDescription();
    }

    void ShowKeyObjects()
    {
        for (int i = 0; i < keyObjectsIcons.Count; i++)
        {
            // Each key object icon is visible only while its item is owned.
            keyObjectsIcons[i].spriteRenderer.enabled = Singleton<InventoryManager>.Instance.HasItem(keyObjectsIcons[i].itemType);

            if (Singleton<InventoryManager>.Instance.HasItem(keyObjectsIcons[i].itemType) && 
                Singleton<InventoryManager>.Instance.GetItem(keyObjectsIcons[i].itemType).TryGetComponent(out ItemDescription itemDescription) && 
                keyObjectsIcons[i].itemSelectable.gameObject.TryGetComponent(out ItemDescription description))
            {
                // The description is copied only when the item is owned and both the item object
                // and the icon's selectable carry an ItemDescription. Otherwise the icon keeps the
                // text it already had.
                description.description = itemDescription.description;
            }
        }

        if (hirottaStoneButton)
             hirottaStoneButton.SetActive(Singleton<InventoryManager>.Instance.HasItem(ItemType.HirottaStone));
    }

    void ShowCollectibles()
    {
        List<ItemType> items = Singleton<InventoryManager>.Instance.Collectibles();

        for (int i = 0; i < itemsIcons.Count; i++)
        {
            // Slots fill in collectible order. With 5 slots and 3 collectibles, slots 3 and 4 get
            // no sprite, and collectibles beyond the slot count are not shown.
            if (i < items.Count)
            {
                itemsIcons[i].sprite = Singleton<InventoryManager>.Instance.GetItem(items[i]).GetComponent<SpriteRenderer>().sprite;
                
                if (Singleton<InventoryManager>.Instance.GetItem(items[i]).TryGetComponent(out ItemDescription itemDescription) && 
                    itemsIcons[i].gameObject.TryGetComponent(out ItemDescription description))
                {
                    description.description = itemDescription.description;
                }
            }
            else
            {
                itemsIcons[i].sprite = null;
            }
        }
    }

    void ShowDescription()
    {
        OnSelect(uiNavigationController.CurrentSelected);
    }

    public void OnSelect(Selectable selectable)
    {
        // No selection, no ItemDescription or a blank description clears the text instead of
        // translating it.
        if (selectable && selectable.TryGetComponent(out ItemDescription itemDescription) && !string.IsNullOrWhiteSpace(itemDescription.description))
        {
            descriptionText.text = Singleton<TranslationManager>.Instance.Translate(itemDescription.description);
        }
        else
        {
            descriptionText.text = "";
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);

        if (!active)
        {
            // Options are saved only when the menu is hidden, not when it is shown.
            optionsMenu.SaveOptions();
        }
    }
}

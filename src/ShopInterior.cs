/*
 * Builds the shop room when its scene starts. It instantiates the static Background under
 * backgroundParent, then goes through the static items array set through SetItems. Each slot
 * either spawns the item prefab under its matching parent or, if that item was already bought,
 * only shows its price. Bought items stay in a static list that ItemBought fills and
 * CleanBoughtItems empties, so they stay gone across visits until cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Assets.Scripts.Manager;

/// <summary>
/// Script to manage how the shop is.
/// </summary>
public class ShopInterior : MonoBehaviour
{
    [SerializeField] private Transform backgroundParent;
    [SerializeField] private Transform[] itemsParents;
    [SerializeField] private TextMeshPro[] remakePriceTexts;
    [SerializeField] private TextMeshPro[] retroPriceTexts;

    /// <summary>
    /// Matching is by type, so buying one type empties every slot that holds that type.
    /// </summary>
    private static List<ItemType> alreadyBoughtItems = new List<ItemType>();
    public static string Outside { get; set; }

    public static GameObject Background { get; set; }
    /// <summary>
    /// Slot i uses itemsParents[i] and the price texts at index i, so those arrays need at least
    /// items.Length entries.
    /// </summary>
    private static ItemType[] items;
    public bool CanBuy { get; set; }

    private void Start()
    {
        if (Background)
            Instantiate(Background, backgroundParent);

        InstantiateItems();
    }

    public static void SetItems(ItemType[] newItems)
    {
        items = newItems;
    }

    public static void ItemBought(ItemType item)
    {
        alreadyBoughtItems.Add(item);
    }

    public static void CleanBoughtItems()
    {
        alreadyBoughtItems.Clear();
    }

    private void InstantiateItems()
    {
        ShopSeller seller = FindObjectOfType<ShopSeller>();
        for (int i = 0; i < items.Length; i++)
        {
            if (!alreadyBoughtItems.Contains(items[i]))
            {
                GameObject item = Instantiate(InventoryManager.Instance.GetItemPrefab(items[i]), itemsParents[i]);

                if (item.TryGetComponent<BuyableItem>(out var buyable))
                {
                    buyable.Seller = seller;
                    buyable.ShopInterior = this;

                    SetItemPrice(i, buyable.price);
                }

                if (item.TryGetComponent<Animator>(out var animator))
                    animator.speed = 0;
            }
            else
            {
                // A bought slot spawns nothing but still shows the price read from the prefab.
                if (InventoryManager.Instance.GetItemPrefab(items[i]).TryGetComponent<BuyableItem>(out var buyable))
                    SetItemPrice(i, buyable.price);
            }
        }
    }

    private void SetItemPrice(int index, int price)
    {
        // Remake texts are indexed only outside classic mode, so remakePriceTexts may be shorter
        // in classic scenes.
        retroPriceTexts[index].text = price.ToString();
        if (!ModeSwapManager.Instance.classicMode)
            remakePriceTexts[index].text = price.ToString();
    }
}

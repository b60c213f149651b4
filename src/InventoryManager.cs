/*
 * A singleton that keeps the player's items, money and score in static properties, so they outlive
 * any one instance. Awake builds a static map from ItemType to prefab, but only once. Start grants
 * the starting key objects and, one frame later, uses a held motorcycle or peticopter. AddItem and
 * UseItem go through the stored object's UsableItem component. The category lists set in the
 * inspector filter CurrentItems for menus, saving and achievements. The HUD child is refreshed
 * when money or items change.
 */
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Manager;
using UnityEngine.SceneManagement;

public class InventoryManager : Singleton<InventoryManager>
{
    [SerializeField] private bool itemsForbidden;
    [SerializeField] private BuyableItem[] itemsPrefabs;
    [SerializeField] private List<ItemType> keyObjects;
    [SerializeField] private List<ItemType> usableItems;
    [SerializeField] private List<ItemType> collectibles;
    [SerializeField] private List<ItemType> itemsToIgnoreAtSaving;

    private HudController hudController;

    /// <summary>
    /// This is static and built only when null, so the first instance's itemsPrefabs define it for
    /// later scenes too. Two entries with the same itemType make Dictionary.Add throw.
    /// </summary>
    public static Dictionary<ItemType, GameObject> ItemsDictionary { get; set; }

    /// <summary>
    /// A static list shared across scenes that keeps insertion order. AddItem adds a type only when
    /// it is absent.
    /// </summary>
    public static List<ItemType> CurrentItems { get; private set; } = new List<ItemType>();

    public static int Money { get; set; }
    public static int Score { get; set; }
    /// <summary>
    /// Start reads these flags once and then sets the property to null, so the grant does not
    /// repeat in later scenes.
    /// </summary>
    public static StartingKeyObjects StartingKeyObjects { get; set; }

    protected override void Awake()
    {
        base.Awake();

        if (ItemsDictionary == null)
            BuildItemsDictionary();

        hudController = GetComponentInChildren<HudController>();
    }

    private System.Collections.IEnumerator Start()
    {
        // The classic first level always grants the sun stone medallion, whatever the starting
        // flags say.
        if (SceneManager.GetActiveScene().name == "level_01_classic")
            AddItem(ItemType.SunStoneMedallion);

        if (StartingKeyObjects != null)
        {
            if (StartingKeyObjects.hirottaStone)
                AddItem(ItemType.HirottaStone);

            if (StartingKeyObjects.sunStoneMedallion)
                AddItem(ItemType.SunStoneMedallion);

            if (StartingKeyObjects.moonlightStoneMedallion)
                AddItem(ItemType.MoonlightStoneMedallion);

            if (StartingKeyObjects.letterToKingOfNibana)
                AddItem(ItemType.PersonalLetterToKingOfNibama);

            if (StartingKeyObjects.goldCrown)
                AddItem(ItemType.GoldCrown);

            StartingKeyObjects = null;
        }

        // The coroutine resumes on the next frame, so the vehicles are used after every other
        // Start in the scene has run.
        yield return null;

        // Both are consumables, so UseItem also takes them out of CurrentItems when use is
        // allowed.
        if (CurrentItems.Contains(ItemType.SukopakoMotorcycle))
            UseItem(ItemType.SukopakoMotorcycle);

        if (CurrentItems.Contains(ItemType.Peticopter))
            UseItem(ItemType.Peticopter);
    }

    public static void LoseAllMoney()
    {
        Money = 0;
    }

    public static void LoseAllScore()
    {
        Score = 0;
    }

    public void AddMoney(int quantity)
    {
        Money += quantity;
        hudController?.UpdateMoney();
    }

    public void AddSunStone()
    {
        AddItem(ItemType.SunStoneMedallion);
    }

    public void AddMoonlightStone()
    {
        AddItem(ItemType.MoonlightStoneMedallion);
    }

    public void AddItem(ItemType itemType)
    {
        // Items flagged usedWhenPickedUp take effect at once and are not stored. When Alex is dead
        // they fall through and are stored like any other item. A type missing from
        // ItemsDictionary throws KeyNotFoundException.
        if (ItemsDictionary[itemType].TryGetComponent<UsableItem>(out UsableItem item) && item.usedWhenPickedUp && !GameController.Instance.DeadAlex)
            item.Use();
        else if (!CurrentItems.Contains(itemType))
        {
            CurrentItems.Add(itemType);

            hudController?.UpdateItems();

            if (itemType == ItemType.TelepathyBall)
                AchievementsManager.Instance?.MagicBallAchievement();
            else if (collectibles.Contains(itemType) && collectibles.Count == Collectibles().Count)
                AchievementsManager.Instance?.CollectorAchievement();
        }
    }

    public bool EnoughMoney(int price)
    {
        // A price equal to the balance counts as enough: a price of 10 with Money at 10 returns
        // true.
        return price <= Money;
    }

    private void BuildItemsDictionary()
    {
        ItemsDictionary = new Dictionary<ItemType, GameObject>();
        foreach (BuyableItem item in itemsPrefabs)
            ItemsDictionary.Add(item.itemType, item.gameObject);
    }

    public GameObject GetItemPrefab(ItemType itemType)
    {
        return ItemsDictionary[itemType];
    }

    public bool UseItem(ItemType itemType)
    {
        bool consumed = false;

        // When items are forbidden in this scene or Alex is dead, nothing happens and the method
        // returns false.
        if (!itemsForbidden && !GameController.Instance.DeadAlex)
        {
            // The stored object's UsableItem is invoked. An item without one is still removed
            // below if it is consumable.
            if (ItemsDictionary[itemType].TryGetComponent<UsableItem>(out UsableItem item))
                item.Use();

            // Only consumables leave CurrentItems, and the return value tells the caller whether
            // the item was removed.
            if (IsConsumable(itemType))
            {
                CurrentItems.Remove(itemType);
                consumed = true;
            }
        }

        return consumed;
    }

    public void UseItem(int index)
    {
        // The index counts through UsableItems(), the owned usable items in CurrentItems order,
        // not through CurrentItems itself. An index past the end throws
        // ArgumentOutOfRangeException.
        UseItem(UsableItems()[index]);
    }

    public bool HasItem(ItemType type)
    {
        return CurrentItems.Contains(type);
    }

    public List<ItemType> Collectibles()
    {
        return ItemsOfCategory(collectibles);
    }

    public List<ItemType> UsableItems()
    {
        return ItemsOfCategory(usableItems);
    }

    public List<ItemType> KeyObjects()
    {
        return ItemsOfCategory(keyObjects);
    }

    /// <summary>
    /// Keeps CurrentItems order and returns a new list, so a caller can change CurrentItems while
    /// looping over the result, as LoseUsableItems does.
    /// </summary>
    private List<ItemType> ItemsOfCategory(List<ItemType> category)
    {
        List<ItemType> categoryItems = new List<ItemType>();
        foreach (ItemType itemType in CurrentItems)
        {
            if (category.Contains(itemType))
                categoryItems.Add(itemType);
        }
        return categoryItems;
    }

    public GameObject GetItem(ItemType type)
    {
        return ItemsDictionary[type];
    }

    /// <summary>
    /// Replaces the contents in place, so the static list stays the same object. Duplicates in
    /// items are kept.
    /// </summary>
    public static void OverrideCurrentItems(ItemType[] items)
    {
        CurrentItems.Clear();
        CurrentItems.AddRange(items);
    }

    public static void LoseAllItems()
    {
        CurrentItems.Clear();
    }

    public void LoseUsableItems()
    {
        foreach (ItemType item in UsableItems())
            CurrentItems.Remove(item);
    }

    /// <summary>
    /// Builds the save copy from CurrentItems, in the same order, without the types listed in
    /// itemsToIgnoreAtSaving.
    /// </summary>
    public ItemType[] CurrentItemsForSaving()
    {
        var itemsForSaving = new List<ItemType>();
        foreach (ItemType item in CurrentItems)
        {
            if (!itemsToIgnoreAtSaving.Contains(item))
                itemsForSaving.Add(item);
        }
        return itemsForSaving.ToArray();
    }

    /// <summary>
    /// The fixed set of types that UseItem removes after use. Every other type stays in the
    /// inventory.
    /// </summary>
    public bool IsConsumable(ItemType item)
    {
        return item == ItemType.TeleportPowder ||
               item == ItemType.PowerBracelet ||
               item == ItemType.Life ||
               item == ItemType.CaneOfFlight ||
               item == ItemType.MagicCapsuleA ||
               item == ItemType.MagicCapsuleB ||
               item == ItemType.SukopakoMotorcycle ||
               item == ItemType.Peticopter ||
               item == ItemType.Boat;
    }
}

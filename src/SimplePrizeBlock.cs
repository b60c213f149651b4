/*
 * Prize block that spawns its fixed prefab only when the prefab has BuyableItem. The item must
 * also be a non-collectible, or a collectible the inventory does not hold yet.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class SimplePrizeBlock : MonoBehaviour, IBlockAction
{
    [SerializeField] private GameObject prizePrefab;
    [SerializeField] private float itemPickDelay;

    /// <summary>
    /// Read-only from outside, because the setter discards its value.
    /// </summary>
    public GameObject PrizePrefab { get { return prizePrefab; } private set { } }

    public void OnBlockUsed()
    {
        // Example: a collectible already in the inventory fails both inner tests, so no prize
        // appears. A non-collectible always spawns.
        if (prizePrefab.TryGetComponent(out BuyableItem prizeItem) &&
        (!Singleton<InventoryManager>.Instance.Collectibles().Contains(prizeItem.itemType) ||
        !Singleton<InventoryManager>.Instance.HasItem(prizeItem.itemType)))
        {
            GameObject prize = Instantiate(prizePrefab, transform.position, new Quaternion());
            if (prize.TryGetComponent(out BuyableItem item))
            {
                // The spawned copy is made free and can only be picked up after itemPickDelay.
                item.price = 0;
                prize.AddComponent<PickDelay>().Delay(itemPickDelay);
            }
        }
    }
}

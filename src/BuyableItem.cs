/*
 * An item the player collects by touching it, either for free in a level or for a price inside a
 * shop. In a shop, the assigned ShopInterior and optional ShopSeller gate the purchase and react
 * to it. A collectible that is already owned removes itself on enable and again on start.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

public class BuyableItem : MonoBehaviour {
    [SerializeField] RandomSoundSwap freeSound;
    [SerializeField] RandomSoundSwap paidSound;

    public ItemType itemType; 
    public int price;
    public ShopSeller Seller { get; set; }
    public ShopInterior ShopInterior { get; set; }

    void OnEnable() {
        CheckCollectibleAlreadyOwn();
    }

    IEnumerator Start() {
        CheckCollectibleAlreadyOwn();

        yield return new WaitForEndOfFrame(); //wait to initialize shop in shopinterior
        // With no ShopInterior assigned by this point, the item costs nothing: a price of 30
        // becomes 0.
        if (!ShopInterior) price = 0; //if is inside the shop, price should be > 0;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        // In a shop, CanBuy is cleared after each attempt and set again by ShopFloor when the
        // player touches the floor, so one contact makes at most one attempt.
        if ((!ShopInterior || ShopInterior.CanBuy) && gameObject.activeInHierarchy && collision.CompareTag("Player")) {
            if (InventoryManager.Instance.EnoughMoney(price)) {
                InventoryManager.Instance.AddItem(itemType);
                InventoryManager.Instance.AddMoney(-price);
                ShopInterior.ItemBought(itemType);
                Destroy(gameObject);
                // A sale with a seller plays the paid sound and blocks further buying; without a
                // seller, the free sound plays.
                if (Seller) {
                    ShopSeller.BoughtAnyItem = true;
                    Seller.ItemBoughtDialogue();
                    AudioManager.Instance.PlaySound(paidSound);
                    ShopInterior.CanBuy = false;
                } else {
                    AudioManager.Instance.PlaySound(freeSound);
                }
            } else {
                Seller?.NotEnoughMoneyDialogue();
                if (ShopInterior) {
                    ShopInterior.CanBuy = false;
                }
            }
        }
    }

    /// <summary>
    /// The first check covers the case where InventoryManager does not exist yet; only owned
    /// collectibles are removed.
    /// </summary>
    void CheckCollectibleAlreadyOwn() {
        if (InventoryManager.Instance &&
            InventoryManager.Instance.Collectibles().Contains(itemType) &&
            InventoryManager.Instance.HasItem(itemType)) {
            Destroy(gameObject);
        }
    }
}

/*
 * When the player lands on this floor, the shop's CanBuy is set again; BuyableItem clears it after
 * each purchase attempt.
 */
using UnityEngine;

public class ShopFloor : MonoBehaviour {
    private ShopInterior shopInterior;

    void Start() {
        shopInterior = FindObjectOfType<ShopInterior>();
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.CompareTag("Player")) {
            shopInterior.CanBuy = true;
        }
    }
}

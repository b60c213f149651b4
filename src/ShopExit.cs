/*
 * Inside the shop, pressing Enter while touching this exit with Alex's movement controller enabled
 * loads the scene that Shop stored in ShopInterior.Outside.
 */
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;

public class ShopExit : MonoBehaviour {
    private bool collidingWithAlex;
    private Player player;

    void Start() {
        player = ReInput.players.GetPlayer(0);
    }

    void Update() {
        if (collidingWithAlex && player.GetButtonDown("Enter") &&
            AKUtils.AlexMovementController().enabled) {
            SceneLoader.Instance.LoadTransitionToLevel(ShopInterior.Outside, false, true);
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            collidingWithAlex = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            collidingWithAlex = false;
        }
    }
}

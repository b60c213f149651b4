/*
 * The entrance to a shop. When walking Alex is in its trigger and Enter is pressed outside pause,
 * it fills ShopInterior's static data with this shop's items, its background and the current scene
 * name. It then loads the shop level. In classic mode, Alex first walks to alexTarget behind the
 * ShopUp tilemap; otherwise the shop loads at once.
 */
using System.Collections;
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class Shop : MonoBehaviour {
    [SerializeField] bool firstShop;
    [SerializeField] GameObject background;
    [SerializeField] Transform alexTarget;
    [SerializeField] ItemType[] items;
    Player player;
    GameObject shopUp;
    /// <summary>
    /// Input is ignored until Start has waited three frames.
    /// </summary>
    bool collidingWithAlex, active;

    void Awake() {
        player = ReInput.players.GetPlayer(0);
        shopUp = GameObject.Find("ShopUp");
    }

    IEnumerator Start() {
        yield return null;
        yield return null;
        yield return null;
        active = true;
    }

    void Update() {
        if (active && collidingWithAlex && player.GetButtonDown("Enter") &&
            !PauseManager.Instance.Paused) {
            ShopInterior.SetItems(items);
            ShopInterior.Background = background;
            // ShopExit later returns to this scene name.
            ShopInterior.Outside = SceneManager.GetActiveScene().name;

            if (ModeSwapManager.Instance.classicMode) {
                // Without a ShopUp object that has a TilemapRenderer, classic mode does not enter
                // the shop.
                if (shopUp && shopUp.TryGetComponent(out TilemapRenderer tilemapRenderer)) {
                    // The tilemap's sorting order is set one above Alex's sprite, and Alex's box
                    // collider is switched off for the walk in.
                    tilemapRenderer.sortingOrder = AKUtils.Alex().GetComponentInChildren<SpriteRenderer>().sortingOrder
                                                   + 1;
                    if (AKUtils.Alex().TryGetComponent(out BoxCollider2D boxCollider)) {
                        boxCollider.enabled = false;
                    }

                    AKUtils.AlexCinematicMovement()
                        .MoveToPosition(alexTarget.position, CinematicMovementType.Walk, LoadShop,
                            global::HorizontalDirection.Left, CinematicMovementType.None);
                }
            } else {
                LoadShop();
            }
        }
    }

    public void LoadShop() {
        ShopSeller.FirstTime = firstShop;
        SceneLoader.Instance.LoadShopLevel();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        // Only the walking form, which has an AlexMovementController, counts.
        if (collision.CompareTag("Player") && collision.TryGetComponent(out AlexMovementController _)) {
            collidingWithAlex = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Player") && collision.TryGetComponent(out AlexMovementController _)) {
            collidingWithAlex = false;
        }
    }
}

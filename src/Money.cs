/*
 * A coin that a visible player collects by touching it. It plays a sound, adds its quantity to the
 * inventory and removes itself, and outside retro mode it shows a floating label.
 */
using Assets.Scripts.Manager;
using TMPro;
using UnityEngine;

public class Money : MonoBehaviour {
    [SerializeField] private int quantity;
    [SerializeField] private GameObject moneytextPrefab;

    private RandomSoundSwap moneyGetSound;

    void Start() {
        moneyGetSound = GetComponent<RandomSoundSwap>();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player") && !InvisibilityMode.Invisible) {
            AudioManager.Instance.PlaySound(moneyGetSound.Clip());
            InventoryManager.Instance.AddMoney(quantity);
            // Destroy takes effect at the end of the frame, so transform.position below is still
            // valid.
            Destroy(gameObject);
            if (!ModeSwapManager.RetroMode) {
                // For example, a quantity of 5 shows "+5".
                Instantiate(moneytextPrefab, transform.position, Quaternion.identity).GetComponentInChildren<TextMeshPro>().text =
                    "+" + quantity;
            }
        }
    }
}

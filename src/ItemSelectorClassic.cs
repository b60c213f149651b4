/*
 * Arrow that slides horizontally between two margin transforms under UI Left and UI Right, using
 * unscaled time so it still moves while the game is paused. Every frame it picks the nearest
 * inventory slot. If that slot is active and has an item, the item becomes selected and the
 * animator runs; otherwise the idle sprite is restored. UI Confirm uses the selected item through
 * InventoryManager and hides its slot if the use succeeds.
 */
using UnityEngine;
using Rewired;
using Manager = Assets.Scripts.Manager;

public class ItemSelectorClassic : MonoBehaviour
{
    [SerializeField] Transform leftMargin;
    [SerializeField] Transform rightMargin;
    [SerializeField] float speed;
    [SerializeField] AudioClip itemUsedSound;

    Player player;
    PauseMenuItemClassic selectedItem = null;
    Animator animator;
    Vector3 startingPosition;
    SpriteRenderer spriteRenderer;
    Sprite idleSprite;
    InventoryMenuClassic inventoryMenu;

    /// <summary>
    /// A one-shot flag: the next OnEnable skips the position reset and clears it.
    /// </summary>
    public bool IgnorePositionReset { get; set; }

    void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        inventoryMenu = FindObjectOfType<InventoryMenuClassic>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Captured before the animator changes the sprite, and put back when nothing is selected.
        idleSprite = spriteRenderer.sprite;
        startingPosition = transform.localPosition;
    }

    void OnEnable()
    {
        if(IgnorePositionReset)
        {
            IgnorePositionReset = false;
            return;
        }

        transform.localPosition = startingPosition;
    }

    void Update()
    {
        MoveArrow();
        CheckItemSelected();
        CheckItemUsed();
    }

    void MoveArrow()
    {
        float finalPosition = transform.localPosition.x;

        // When both directions are held, left wins.
        if (player.GetButton("UI Left"))
        {
            finalPosition -= speed * Time.unscaledDeltaTime;
        }
        else if (player.GetButton("UI Right"))
        {
            finalPosition += speed * Time.unscaledDeltaTime;
        }

        if (finalPosition < leftMargin.localPosition.x)
        {
            finalPosition = leftMargin.localPosition.x;
        }
        else if (finalPosition > rightMargin.localPosition.x)
        {
            finalPosition = rightMargin.localPosition.x;
        }

        transform.localPosition = new Vector3(finalPosition, transform.localPosition.y, transform.localPosition.z);
    }

    void CheckItemSelected()
    {
        Transform closestItem = null;

        // Distance is measured in 2D world space, ignoring z, and includes hidden slots. Standing
        // nearest a hidden slot therefore selects nothing rather than the nearest visible slot. On
        // a tie the earlier slot is kept because the comparison is strict.
        for (int i = 0; i < inventoryMenu.items.Length; i++)
        {
            if (closestItem == null || Vector2.Distance(inventoryMenu.items[i].position, transform.position) < Vector2.Distance(closestItem.position, transform.position))
            {
                closestItem = inventoryMenu.items[i];
            }
        }

        if (closestItem.gameObject.activeInHierarchy && closestItem.TryGetComponent(out PauseMenuItemClassic item))
        {
            selectedItem = item;
            animator.enabled = true;
        }
        else
        {
            selectedItem = null;
            animator.enabled = false;
            spriteRenderer.sprite = idleSprite;
        }
    }

    void CheckItemUsed()
    {
        if (player.GetButtonDown("UI Confirm") && selectedItem != null)
        {
            // Because && binds tighter than ||, this reads as: not classic mode, or neither
            // AKUtils check is true. In classic mode, items are blocked while either check is
            // true.
            if (!Manager.Singleton<ModeSwapManager>.Instance.classicMode || !AKUtils.AlexPeticopterController() && !AKUtils.AlexMotorbikeController())
            {
                // The slot is hidden and the sound played only when UseItem reports success.
                if (Manager.Singleton<InventoryManager>.Instance.UseItem(selectedItem.itemType))
                {
                    selectedItem.gameObject.SetActive(false);
                    AudioManager.Instance.PlaySound(itemUsedSound);
                }
            }
        }
    }
}

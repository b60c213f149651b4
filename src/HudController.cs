/*
 * Gameplay HUD for the selected item, money and lives. UpdateItems builds parallel remake and
 * retro icon arrays from the usable items. ShowCurrentItem draws the static currentItem index from
 * the set that matches the current mode, and Swap calls it again on each mode change. Update
 * cycles the index with the next and previous buttons and uses the item when ItemSelectorState has
 * allowed it.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.UI;
using Rewired;
using UnityEngine;

public class HudController : AbstractSwap
{
    [SerializeField]
    private Animator selectorAnimator;
    [SerializeField]
    private Animator lbAnimator;
    [SerializeField]
    private Animator rbAnimator;
    [SerializeField]
    private Animator yAnimator;
    [SerializeField]
    private SpriteRenderer currentItemIcon;
    [SerializeField]
    private TextMesh money;
    [SerializeField]
    private TMPro.TextMeshPro lives;
    [SerializeField]
    private GameObject heartIcon;
    [SerializeField]
    private AbstractSoundSwap changeItemSound;
    [SerializeField]
    private AbstractSoundSwap useItemSound;

    private Sprite[] iconsRemake;
    private Sprite[] iconsRetro;

    /// <summary>
    /// Static, so the chosen index persists across HUD instances; ShowCurrentItem wraps it into
    /// range before drawing.
    /// </summary>
    private static int currentItem;
    public static HudController Instance { get; private set; }

    private Player player;
    private bool canUseItem;

    protected override void Awake()
    {
        // A second HUD logs a warning and destroys its own component, which leaves the first one
        // as Instance.
        if (Instance != null)
        {
            Debug.LogWarning("There are more than one instance of type " + GetType());
            Destroy(this);
        }
        else
        {
            Instance = this;
        }

        base.Awake();

        player = ReInput.players.GetPlayer(0);
    }

    void Start()
    {
        UpdateItems();
        UpdateMoney();
        UpdateLives();

        // With infinite lives the counter is hidden, except in boss rush mode.
        if (OptionsManager.InfiniteLives && !Singleton<GameController>.Instance.BossRushMode)
            HideLives();
    }

    void Update()
    {
        // Item input is read only while the selector animator exists and is active in the
        // hierarchy.
        if (selectorAnimator && selectorAnimator.gameObject.activeInHierarchy)
        {
            if (player.GetButtonDown("UI Previous Item") || player.GetButtonDown("UI Next Item"))
            {
                // If both buttons go down in the same frame, next wins.
                if (player.GetButtonDown("UI Next Item"))
                {
                    ChangeItem(currentItem + 1, rbAnimator);
                }
                else
                {
                    ChangeItem(currentItem - 1, lbAnimator);
                }
            }
            else
            {
                // Reset on every frame without an item change, so the Changing flag lasts a single
                // frame.
                selectorAnimator.SetBool("Changing", false);

                if (player.GetButtonDown("UI Use Item"))
                {
                    // Items are used only when the game is not paused and
                    // AKUtils.AlexMovementController returns an object.
                    if (!Singleton<PauseManager>.Instance.Paused)
                        if (AKUtils.AlexMovementController() != null)
                            UseItem();
                }
            }
        }
    }

    public void UpdateMoney()
    {
        money.text = InventoryManager.Money.ToString();
    }

    public void UpdateLives()
    {
        // Padded to two digits: 3 lives show "x03" and 12 show "x12".
        lives.text = "x" + GameController.Lives.ToString().PadLeft(2, '0');
    }

    public void UpdateItems()
    {
        var itemTypes = Singleton<InventoryManager>.Instance.UsableItems();

        iconsRemake = new Sprite[itemTypes.Count];
        iconsRetro = new Sprite[itemTypes.Count];
        for (int i = 0; i < itemTypes.Count; i++)
        {
            iconsRemake[i] = Singleton<InventoryManager>.Instance.GetItem(itemTypes[i]).GetComponent<SpriteRenderer>().sprite;
            if (Singleton<InventoryManager>.Instance.GetItem(itemTypes[i]).TryGetComponent(out AnimatorToSpriteSwap swap))
            {
                // Retro icons come from an AnimatorToSpriteSwap if present, otherwise from a
                // SpriteSwap; with neither, the entry stays null.
                iconsRetro[i] = swap.classicSprite;
            }
            else if (Singleton<InventoryManager>.Instance.GetItem(itemTypes[i]).TryGetComponent(out SpriteSwap spriteSwap))
            {
                iconsRetro[i] = spriteSwap.classicSprite;
            }
        }

        ShowCurrentItem();
    }

    public void ShowCurrentItem()
    {
        if (iconsRemake != null)
        {
            LimitIconIndex();

            if (iconsRemake.Length > 0)
            {
                currentItemIcon.sprite = ModeSwapManager.RetroMode ? iconsRetro[currentItem] : iconsRemake[currentItem];
            }
            else
            {
                currentItemIcon.sprite = null;
            }
        }
    }

    private void LimitIconIndex()
    {
        // Wraps out-of-range values: with 3 icons, 3 or more becomes 0 and -1 becomes 2.
        if (currentItem > iconsRemake.Length - 1)
        {
            currentItem = 0;
        }
        else if (currentItem < 0)
        {
            currentItem = iconsRemake.Length - 1;
        }
    }

    private void UseItem()
    {
        if (canUseItem && iconsRemake.Length > 0)
        {
            // The icons are rebuilt right after use so they match the usable list as it stands
            // after the item is spent.
            Singleton<InventoryManager>.Instance.UseItem(currentItem);
            UpdateItems();
            AudioManager.Instance.PlaySound(useItemSound.Clip());
            yAnimator.SetTrigger("push");
        }
    }

    private void ChangeItem(int next, Animator buttonAnimator)
    {
        if (next < 0)
        {
            // Wraps at both ends: with 3 items, previous from 0 gives 2 and next from 2 gives 0.
            // The icon is not redrawn here; ShowCurrentItem shows the new index when reached
            // through Swap, UpdateItems or ItemUpdater.UpdateItem.
            next = iconsRemake.Length - 1;
        }
        else if (next >= iconsRemake.Length)
        {
            next = 0;
        }

        currentItem = next;

        // With one item or none the index still changes, but no animation or sound plays.
        if (iconsRemake.Length > 1)
        {
            if (selectorAnimator)
            {
                selectorAnimator.SetBool("Changing", true);
            }

            buttonAnimator.SetTrigger("push");
            AudioManager.Instance.PlaySound(changeItemSound.Clip());
        }
    }

    public void ItemSelectorState(bool state)
    {
        canUseItem = state;
    }
    
    public override void Swap()
    {
        ShowCurrentItem();
    }

    public void HideLives()
    {
        lives.gameObject.SetActive(false);
        heartIcon.SetActive(false);
    }
}

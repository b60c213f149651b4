/*
 * Extends the scene that Managers() builds with what the HUD, pause menu and Hirotta stone tests
 * need, and returns the same managers object. It appends the prefabs from MoreItems to the
 * inventory's prefab array, sets the usable and collectible kinds, and wires the HUD's shoulder
 * buttons and sound. It then builds the stone's screen and the marker and chooses the modern or
 * the classic pause menu. Last comes a transition in whose clip event calls EnableAlexControl.
 * Most wiring sets serialized fields by name through Add, Fields and Engine.Set, and Until and
 * Shown are small helpers for frames and scene lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using Headless;
using TMPro;
using UnityEngine;
using static Kit;

/// <summary>
/// What a level holds beyond Managers() for the HUD items, the pause menus, the Hirotta stone and
/// the swap: the HUD's item buttons, an item of each usable kind, the stone's screen, the pause
/// menu of the mode, and the transition in that makes the pause menu available.
/// </summary>
public abstract partial class LevelTest
{
    /// <summary>
    /// The order matters: the classic slots are laid out left to right in this order, one unit
    /// apart, so the sixth slot sits at x 5.
    /// </summary>
    protected static readonly ItemType[] Usable =
        { ItemType.PowerBracelet, ItemType.Life, ItemType.TeleportPowder, ItemType.MagicCapsuleA, ItemType.MagicCapsuleB, ItemType.HirottaStone };

    protected static GameObject InLevel(bool classic = false)
    {
        GameObject managers = Managers(classic);
        InventoryManager inventory = managers.GetComponentInChildren<InventoryManager>();
        // ToArray runs the lazy MoreItems once, so its prefabs are created here, after the ones
        // already present. The resulting new array then replaces the field.
        BuyableItem[] items = ((BuyableItem[])Engine.Get(inventory, "itemsPrefabs")).Concat(MoreItems()).ToArray();
        Engine.Set(inventory, "itemsPrefabs", items);
        // MoreItems yields no SunStoneMedallion, so one must already be among the prefabs that
        // Managers() supplies. Otherwise First throws.
        Add<ItemDescription>(items.First(i => i.itemType == ItemType.SunStoneMedallion).gameObject, "description", "SUN_STONE");
        // Usable.ToList gives the inventory its own list, so the shared array stays unchanged.
        Engine.Set(inventory, "usableItems", Usable.ToList());
        Engine.Set(inventory, "collectibles", new List<ItemType> { ItemType.TelepathyBall });
        HudController hud = managers.GetComponentInChildren<HudController>();
        Fields(hud, "lbAnimator", Obj("LB", hud.gameObject).AddComponent<Animator>(), "rbAnimator", Obj("RB", hud.gameObject).AddComponent<Animator>(),
            "changeItemSound", Sound(Obj("Change Item", hud.gameObject), 0.1f));
        // This relies on an active object named Selector that already exists in the scene.
        GameObject.Find("Selector").AddComponent<ItemUpdater>();

        GameObject stone = Obj("Hirotta Stone", managers);
        GameObject tablet = Obj("Stone", stone);
        tablet.AddComponent<Animator>();
        // Three symbol renderers under the tablet go with three default symbols: Moon, Sun and
        // Fish.
        Add<HirottaStoneUI>(stone, "stone", tablet, "sunSprite", Asset<Sprite>("Sun"), "seaSprite", Asset<Sprite>("Sea"), "moonSprite", Asset<Sprite>("Moon"),
            "starSprite", Asset<Sprite>("Star"), "fishSprite", Asset<Sprite>("Fish"),
            "symbolsSpriteRenderers", Enumerable.Range(0, 3).Select(i => Obj("Symbol " + i, tablet).AddComponent<SpriteRenderer>()).ToArray(),
            "defaultSymbols", new[] { HirottaSymbol.Moon, HirottaSymbol.Sun, HirottaSymbol.Fish });

        // The marker is created inactive, and the pause manager receives it as its hirottaMarker.
        GameObject marker = Obj("Hirotta Marker", managers, false);
        Fields(managers.GetComponent<PauseManager>(), "menuInSound", Sound(Obj("Menu In", managers), 0.1f),
            "menuOutSound", Sound(Obj("Menu Out", managers), 0.1f), "hirottaMarker", marker);
        if (classic) ClassicPauseMenu(managers);
        else PauseMenu(managers);

        GameObject transition = Obj("Transition In");
        transition.AddComponent<Animator>();
        transition.AddComponent<SceneTransitionIn>();
        // After 0.05 seconds on the "in" trigger, the clip event calls EnableAlexControl, which
        // makes the pause menu available.
        Add<ClipEvent>(transition, "length", 0.05f, "method", "EnableAlexControl", "trigger", "in");
        return managers;
    }

    /// <summary>The prefabs of the usable kinds that Managers() lacks (a capsule thrown lands and does its part) and a collectible.</summary>
    private static IEnumerable<BuyableItem> MoreItems()
    {
        yield return Item(ItemType.TelepathyBall, 0);
        // Fields returns the TeleportPowderItem, so GetComponent leads back to the BuyableItem on
        // the same object.
        yield return Fields(Item(ItemType.TeleportPowder, 30, typeof(TeleportPowderItem)).GetComponent<TeleportPowderItem>(), "invincibilityTime", 2f).GetComponent<BuyableItem>();
        // The thrown capsules are separate prefabs with a Rigidbody2D. Each one is tied to its
        // capsule item below.
        GameObject thrownA = Engine.Prefab("Thrown Capsule A", typeof(Rigidbody2D)), thrownB = Engine.Prefab("Thrown Capsule B", typeof(Rigidbody2D));
        Add<ThrowableCapsuleA>(thrownA, "throwForce", new Vector2(1, 2), "miniAlexPrefab", Engine.Prefab("Mini Alex"), "miniAlexCount", 2, "miniAlexSpawnDelay", 0.5f);
        Add<ThrowableCapsuleB>(thrownB, "throwForce", new Vector2(1, 2), "shieldPrefab", Engine.Prefab("Shield"), "shieldDuration", 2f);
        // Pairs each capsule kind with its own thrown prefab, so A brings Mini Alexes and B brings
        // a shield.
        foreach (var (type, thrown) in new[] { (ItemType.MagicCapsuleA, thrownA), (ItemType.MagicCapsuleB, thrownB) })
        {
            Box(thrown, 0.4f, 0.4f, false);
            thrown.AddComponent<SpriteRenderer>();
            BuyableItem capsule = Item(type, 40, typeof(MagicCapsule));
            Engine.Set(capsule.GetComponent<MagicCapsule>(), "throwableMagicCapsule", thrown);
            yield return capsule;
        }
        // The items come in this order: the telepathy ball, teleport powder, capsule A, capsule B,
        // then the Hirotta stone.
        yield return Item(ItemType.HirottaStone, 0, typeof(HirottaStoneItem));
    }

    /// <summary>
    /// The inventory screen, inactive until paused: resume, options, the Hirotta stone and exit, one
    /// under the other, the medallion's slot right of resume, two collectible slots and the in-game options.
    /// </summary>
    private static void PauseMenu(GameObject managers)
    {
        GameObject menu = Obj("Inventory Menu", managers, false);
        GameObject options = Obj("In-game Options", menu, false);
        // The items sit at y 0, -1, -2 and -3. The stone's button has an empty description.
        Selectable[] items = new[] { ("Resume", "MENU_CONTINUE"), ("Options", "MENU_OPTIONS"), ("Hirotta Stone Button", ""), ("Exit", "MENU_EXIT") }.Select((item, i) =>
        {
            GameObject go = Obj(item.Item1, menu).At(0, -i);
            Add<ItemDescription>(go, "description", item.Item2);
            return Add<Selectable>(go, "selectorRemake", Asset<Sprite>("Selector"));
        }).ToArray();
        // Links each pair of neighbours both ways, down and up. Fields returns the Selectable, so
        // the chain can continue. The first item gets no link above it, and the last gets none
        // below.
        for (int i = 0; i < items.Length - 1; i++) Fields(items[i], "selectableBelow", items[i + 1]).selectableBelow.selectableAbove = items[i];
        items[0].gameObject.AddComponent<UsableResumeGameUI>();
        // The options item opens the In-game Options object, which holds the OptionsMenu that is
        // added next.
        UsableInGameOptionsMenuUI openOptions = Add<UsableInGameOptionsMenuUI>(items[1].gameObject, "optionsMenu", options);
        items[2].gameObject.AddComponent<UsableHirottaStoneUI>();
        items[3].gameObject.AddComponent<UsableExitToMenuUI>();
        Add<OptionsMenu>(options, "saveGameManager", managers.GetComponent<SaveGameManager>(), "inGameMenu", openOptions, "controlsLabels", new GameObject[0]);

        GameObject medallion = Obj("Medallion", menu).At(1, 0);
        medallion.AddComponent<ItemDescription>();
        // The medallion at (1, 0) and the resume item are linked both ways, left and right.
        Add<Selectable>(medallion, "selectableOnTheLeft", items[0]);
        items[0].selectableOnTheRight = medallion.GetComponent<Selectable>();
        Add<UINavigationController>(menu, "firstItem", items[0], "selector", Obj("Menu Selector", menu).AddComponent<SpriteRenderer>(),
            "itemSelectedSound", Add<RandomSoundSwap>(menu, "remakeVariations", new AudioClip[0]));
        // The medallion's key icon uses the renderer and Selectable from the medallion object, and
        // the description text is a TextMeshPro made here.
        Add<InventoryMenuController>(menu, "optionsMenu", options.GetComponent<OptionsMenu>(), "descriptionText", Obj("Description", menu).AddComponent<TextMeshPro>(),
            "keyObjectsIcons", new List<KeyObjectIcon> { new KeyObjectIcon { itemType = ItemType.SunStoneMedallion, spriteRenderer = medallion.AddComponent<SpriteRenderer>(), itemSelectable = medallion.GetComponent<Selectable>() } },
            "itemsIcons", new List<SpriteRenderer> { Obj("Collectible 1", menu).AddComponent<SpriteRenderer>(), Obj("Collectible 2", menu).AddComponent<SpriteRenderer>() },
            "hirottaStoneButton", items[2].gameObject);
    }

    /// <summary>
    /// The classic pause screen: money, lives and score, a slot per usable item from left to right,
    /// the arrow that slides over them, and the exit popup (the pause manager's back menu).
    /// </summary>
    private static void ClassicPauseMenu(GameObject managers)
    {
        // The menu and the popup start inactive.
        GameObject menu = Obj("Classic Inventory", managers, false);
        GameObject popup = Obj("Exit Popup", managers, false);
        GameObject arrow = Obj("Arrow", menu);
        arrow.AddComponent<Animator>();
        arrow.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>("Arrow");
        // The margins at x 0 and x Usable.Length - 1 line up with the first and last slots laid
        // out below.
        Add<ItemSelectorClassic>(arrow, "leftMargin", Obj("Left Margin", menu).At(0, 0).transform, "rightMargin", Obj("Right Margin", menu).At(Usable.Length - 1, 0).transform,
            "speed", 4f, "itemUsedSound", Asset<AudioClip>("Item Used", "clipLength", 0.1f));
        Add<InventoryMenuClassic>(menu, "moneyText", Obj("Money Count", menu).AddComponent<TextMeshPro>(), "livesText", Obj("Lives Count", menu).AddComponent<TextMeshPro>(),
            "scoreText", Obj("Score Count", menu).AddComponent<TextMeshPro>(), "itemSelectorClassic", arrow.GetComponent<ItemSelectorClassic>(), "confirmationPopup", popup,
            "items", Usable.Select((type, i) => Add<PauseMenuItemClassic>(Obj(type + " Slot", menu).At(i, -0.5f), "itemType", type).transform).ToArray());
        Add<ClassicExitPopup>(popup).inventoryMenuClassic = menu.GetComponent<InventoryMenuClassic>();
        // The popup also serves as the pause manager's back menu.
        Engine.Set(managers.GetComponent<PauseManager>(), "backMenu", popup);
    }

    /// <summary>
    /// GameObject.Find finds only active objects, so Shown tells whether an active object with that
    /// name exists.
    /// </summary>
    protected static bool Shown(string name) => GameObject.Find(name);

    /// <summary>Runs frames until the condition holds (ten seconds at most).</summary>
    protected static void Until(System.Func<bool> condition)
    {
        // 600 frames make the ten seconds, at sixty frames a second. The condition is checked
        // before each frame, so no frame runs if it already holds.
        for (int i = 0; i < 600 && !condition(); i++) Engine.Frame();
    }
}

/*
 * Tests the in-level HUD item selector and item use. Change presses a cycling key and fires the
 * selector clip's "UpdateItem" event by hand, but only when the press set the "Changing" flag.
 * Each test fills the inventory before Play, then checks the icon, lives, inventory or the effects
 * in the level. The last test checks that Z does nothing while paused, crouching, dead or where
 * items are forbidden.
 */
using System.Linq;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;

public class HudItemsTests : LevelTest
{
    /// <summary>
    /// Null when the item renderer has no sprite.
    /// </summary>
    private static string Icon => Find<SpriteRenderer>("Item").sprite?.name;

    /// <summary>Presses a key; while the selector turns, its clip's event redraws the icon.</summary>
    private static void Change(KeyboardKeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
        GameObject selector = GameObject.Find("Selector");
        // The event is fired only when the selector is turning, so a refused change does not
        // redraw the icon.
        if (selector.GetComponent<Animator>().GetBool("Changing")) Engine.AnimationEvent(selector, "UpdateItem");
        Engine.Frame();
    }

    [Fact]
    public void The_hud_cycles_the_items_and_uses_the_chosen_one_and_a_consumable_goes()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.PowerBracelet, ItemType.Life, ItemType.HirottaStone });
        Play("level_01", () => { InLevel(); Floor(0, 8); Alex(2.5f); });
        Assert.Equal("PowerBracelet icon", Icon);

        // D moves the selection from the bracelet to Life.
        Change(KeyboardKeyCode.D);
        Assert.Equal("Life icon", Icon);
        Press(KeyboardKeyCode.Z);
        Assert.Equal("x04", Find<TextMeshPro>("Lives").text);
        // The used Life leaves the inventory and the selection moves on to the stone.
        Assert.Equal(new[] { ItemType.PowerBracelet, ItemType.HirottaStone }, InventoryManager.CurrentItems);
        Assert.Equal("HirottaStone icon", Icon);

        Change(KeyboardKeyCode.S);
        // With two items left, two presses bring the selection back to the stone.
        Change(KeyboardKeyCode.S);
        Assert.Equal("HirottaStone icon", Icon);
        Press(KeyboardKeyCode.Z);
        // The stone is shown on use but is not used up.
        Assert.True(Find<Animator>("Stone").GetBool("show"));
        Assert.Contains(ItemType.HirottaStone, InventoryManager.CurrentItems);
    }

    [Fact]
    public void Powder_and_the_second_capsule_keep_Alex_alive_and_the_first_capsule_brings_mini_alexes()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.TeleportPowder, ItemType.MagicCapsuleA, ItemType.MagicCapsuleB });
        Play("level_01", () => { InLevel(); Floor(0, 12); Enemy(5.5f, 0.75f); Alex(2.5f); });

        // The first Z uses the powder, which lets Alex walk past the enemy at 5.5 to x 8; the
        // second uses capsule A.
        Press(KeyboardKeyCode.Z);
        WalkTo(8);
        Engine.Seconds(2);
        Press(KeyboardKeyCode.Z);
        Engine.Seconds(2);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mini Alex(Clone)"));

        // Capsule B puts a shield on Alex that lets him walk back through the enemy unharmed.
        Press(KeyboardKeyCode.Z);
        Engine.Seconds(1);
        Assert.Equal(AKUtils.Alex().transform, GameObject.Find("Shield(Clone)").transform.parent);
        WalkTo(3);
        Assert.False(GameController.Instance.DeadAlex);
        // All three items are used up by now.
        Assert.Empty(InventoryManager.CurrentItems);
        Engine.Seconds(1);
        // The shield goes a second later, and after that walking into the enemy kills Alex.
        Assert.Null(GameObject.Find("Shield(Clone)"));
        Engine.Hold(KeyboardKeyCode.RightArrow);
        Engine.Seconds(1);
        Assert.True(GameController.Instance.DeadAlex);
    }

    [Fact]
    public void The_second_capsule_thrown_out_of_view_still_takes_its_shield_away()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.MagicCapsuleB });
        // Alex stands at 3.2 on a floor ending at 3, so the capsule's effect takes place out of
        // view.
        Play("level_01", () => { InLevel(); Floor(0, 3); Alex(3.2f); });
        Press(KeyboardKeyCode.Z);
        Engine.Seconds(2);
        Assert.True(GameObject.Find("Shield(Clone)"));
        Engine.Seconds(2);
        Assert.Null(GameObject.Find("Shield(Clone)"));
        // Losing the shield also turns punching back on.
        Assert.True(AKUtils.AlexPunchController().enabled);
    }

    [Fact]
    public void In_retro_mode_the_powder_makes_alex_flash_in_the_target_colour_where_his_art_has_the_source_colour()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.TeleportPowder });
        Play("level_01_classic", () => { InLevel(classic: true); Floor(0, 8); Alex(2.5f); });
        Press(KeyboardKeyCode.Z);
        Sprite shown = AKUtils.Alex().GetComponentInChildren<SpriteRenderer>().sprite;
        // After the powder, the sprite Alex shows must hold these four pixels.
        Assert.Equal(new[] { Color.green, Color.blue, Color.green, Color.white }, shown.texture.GetPixels());
    }

    [Fact]
    public void No_item_is_used_while_paused_crouching_or_dead_nor_where_items_are_forbidden()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.Life });
        Play("level_01", () => { InLevel(); Floor(0, 8); Enemy(5.5f, 0.75f); Alex(2.5f); });
        // Z while paused does nothing.
        Press(KeyboardKeyCode.Escape);
        Press(KeyboardKeyCode.Z);
        Press(KeyboardKeyCode.Escape);
        // Z while crouching does nothing.
        Engine.Hold(KeyboardKeyCode.DownArrow);
        Engine.Frame(5);
        Press(KeyboardKeyCode.Z);
        Engine.Release(KeyboardKeyCode.DownArrow);
        // Walking right into the enemy kills Alex; Z while dead is ignored, and so is Escape.
        Engine.Hold(KeyboardKeyCode.RightArrow);
        Engine.Seconds(1);
        Press(KeyboardKeyCode.Z);
        Press(KeyboardKeyCode.Escape);
        Assert.True(GameController.Instance.DeadAlex);
        Assert.False(PauseManager.Instance.Paused);
        // Two lives left and the Life item still held show that none of those presses used it.
        Assert.Equal(2, GameController.Lives);
        Assert.Equal(new[] { ItemType.Life }, InventoryManager.CurrentItems);

        Play("level_02", () =>
        {
            // The private itemsForbidden flag is set by reflection on the level's
            // InventoryManager.
            Engine.Set(InLevel().GetComponentInChildren<InventoryManager>(), "itemsForbidden", true);
            Floor(0, 4);
            Alex(1.5f);
        });
        Press(KeyboardKeyCode.Z);
        Assert.Equal(2, GameController.Lives);
        Assert.Equal(new[] { ItemType.Life }, InventoryManager.CurrentItems);
    }
}

/*
 * Walks Alex past four breakable prize blocks at x 3, 6, 9 and 12, punching each one with X and
 * checking what it yields. Each reward is collected by walking over where it dropped, and the
 * per-block itemPickDelay values are why some checks wait before reading the inventory.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class PrizeTests : LevelTest
{
    [Fact]
    public void Prize_blocks_give_a_free_item_after_a_delay_money_and_the_preset_prizes()
    {
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 16);
            Breakable<SimplePrizeBlock>(3, 0, "prizePrefab", Item(ItemType.PowerBracelet, 20, typeof(PowerBracelet)).gameObject, "itemPickDelay", 1f);
            Breakable<MoneyGenerator>(6, 0, "moneyBags", new[] { MoneyBag(10) }, "secondsToDestroyBags", 5f, "itemPickDelay", 0.5f);
            Breakable<PresetPrizeBlock>(9, 0, "itemPickDelay", 0.5f);
            OnDestroyDrop drop = Breakable<OnDestroyDrop>(12, 0, "dropPrefab", MoneyBag(5));
            Fields(drop, "spawn", drop.transform);
            Alex(2.5f);
        });

        // A punch from x 2.5 breaks the block at x 3.
        Press(KeyboardKeyCode.X);
        WalkTo(3.1f);
        // Right after the walk the bracelet is not held yet; its 1-second itemPickDelay runs out
        // within the extra half second.
        Assert.Empty(InventoryManager.CurrentItems);
        Engine.Seconds(0.5f);
        Assert.Equal(new[] { ItemType.PowerBracelet }, InventoryManager.CurrentItems);

        WalkTo(5.6f);
        Press(KeyboardKeyCode.X, 40);
        WalkTo(6.5f);
        Assert.Equal(10, InventoryManager.Money);
        Assert.Equal("10", Find<TextMesh>("Money").text);

        WalkTo(8.6f);
        Press(KeyboardKeyCode.X, 40);
        WalkTo(9.5f);
        // The preset block's prize is a life, which takes the count from 3 to 4.
        Assert.Equal(4, GameController.Lives);
        Assert.Equal("x04", Find<TMPro.TextMeshPro>("Lives").text);

        WalkTo(11.6f);
        Press(KeyboardKeyCode.X, 5);
        WalkTo(12.5f);
        // The dropped bag of 5 adds to the 10 already held.
        Assert.Equal(15, InventoryManager.Money);
    }
}

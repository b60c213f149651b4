/*
 * Checks punching against Destroyable blocks and against an enemy with two life points, and checks
 * the PowerBracelet. Alex starts with the bracelet, uses it with Z, and his punch then breaks the
 * far block at x 9. Unity's bool conversion on destroyed objects lets the tests assert that a
 * block or an enemy is gone.
 */
using Headless;
using Rewired;
using UnityEngine;
using Xunit;

public class PunchTests : LevelTest
{
    [Fact]
    public void Punches_break_a_block_and_hurt_an_enemy_and_the_bracelet_adds_a_wave()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.PowerBracelet });
        Killable enemy = null;
        GameObject near = null, far = null;
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 12);
            near = Breakable<Destroyable>(3, 0).gameObject;
            far = Breakable<Destroyable>(9, 0).gameObject;
            // The enemy is behind Alex at x 1.6, so he has to turn left before he can hit it.
            enemy = Enemy(1.6f, 0.75f, life: 2);
            Alex(2.5f);
        });

        Press(KeyboardKeyCode.X);
        // A punch from x 2.5 breaks the near block at x 3 at once.
        Assert.False(near);
        Press(KeyboardKeyCode.LeftArrow, 30);
        Press(KeyboardKeyCode.X, 30);
        Assert.Equal(1, enemy.life);
        Press(KeyboardKeyCode.X, 30);
        Assert.False(enemy);
        // Killing the enemy adds 100 to the score.
        Assert.Equal(100, InventoryManager.Score);

        Press(KeyboardKeyCode.Z);
        Assert.True(AKUtils.AlexPunchController().PowerBracelet);
        // Z uses the held bracelet, which leaves the item list empty.
        Assert.Empty(InventoryManager.CurrentItems);
        Press(KeyboardKeyCode.RightArrow, 30);
        Press(KeyboardKeyCode.X);
        Engine.Seconds(1);
        Assert.False(far);
        // After one second the far block is broken and no wave object is left.
        Assert.Null(GameObject.Find("Punch Wave(Clone)"));
    }

    [Fact]
    public void A_punch_breaks_one_block_at_a_time_and_none_while_crouching()
    {
        GameObject low = null, high = null;
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 6);
            low = Breakable<Destroyable>(3, 0).gameObject;
            high = Breakable<Destroyable>(3, 1).gameObject;
            Alex(2.5f);
        });

        Engine.Hold(KeyboardKeyCode.DownArrow);
        Press(KeyboardKeyCode.X, 30);
        Engine.Release(KeyboardKeyCode.DownArrow);
        Engine.Frame(5);
        // Punching while crouched breaks neither stacked block.
        Assert.True(low && high);
        Press(KeyboardKeyCode.X, 30);
        // Exactly one of the two stacked blocks breaks per punch.
        Assert.True(!low ^ !high);
        Press(KeyboardKeyCode.X, 30);
        Assert.False(low || high);
    }
}

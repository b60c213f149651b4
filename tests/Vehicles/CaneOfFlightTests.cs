/*
 * Checks the cane of flight item in two uses: picked up in the field, and taken from a classic
 * pause inventory while swimming. Both scenes give the cane a flight prefab built from the walker
 * and swimmer forms. The asserts follow which controller AKUtils reports on Alex as time passes.
 * The first test measures movement per held direction. The second builds just enough pause menu to
 * pick its one slot and confirm it.
 */
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;
using static Kit;

public class CaneOfFlightTests : LevelTest
{
    [Fact]
    public void The_cane_of_flight_gives_eight_way_flight_for_the_power_time_then_the_walking_Alex()
    {
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 16);
            GameObject walker = Walker();
            // The pickup lies at x 4; Alex walks there from 2.5 to 4.2 before Z uses it.
            RidePickup<CaneOfFlightItem>(ItemType.CaneOfFlight, 4, "alexCaneOfFlightPrefab", Flyer(walker, Swimmer(walker)));
            Alex(2.5f);
        });
        WalkTo(4.2f);
        Press(KeyboardKeyCode.Z);
        Assert.True(AKUtils.AlexCaneOfFlightMovement());

        // x equal to y shows the diagonal moves the same distance on both axes, with nothing
        // pulling y down. The idle drive below confirms there is no drift.
        Vector3 diagonal = Drive(30, null, KeyboardKeyCode.RightArrow, KeyboardKeyCode.UpArrow).moved;
        Assert.InRange(diagonal.x, 1.2f, 1.7f);
        Assert.Equal(diagonal.x, diagonal.y);
        Assert.InRange(Drive(15, null, KeyboardKeyCode.LeftArrow).moved.x, -1.2f, -0.9f);
        Assert.True(AKUtils.Alex().GetComponentInChildren<SpriteRenderer>().flipX);
        Assert.Equal(Vector3.zero, Drive(15, null).moved);

        // Flight still holds after these 1.8 s but has ended 0.5 s later, which brackets the power
        // time. One more second lets the walking Alex land at standing height 0.75.
        Engine.Seconds(1.8f);
        Assert.True(AKUtils.AlexCaneOfFlightMovement());
        Engine.Seconds(0.5f);
        Assert.True(AKUtils.AlexMovementController());
        Engine.Seconds(1);
        Assert.Equal(0.75f, AlexPosition.y);
    }

    [Fact]
    public void Used_swimming_from_the_classic_pause_inventory_the_cane_ends_in_the_swimming_Alex()
    {
        InventoryManager.CurrentItems.Add(ItemType.CaneOfFlight);
        Play("level_02_classic", () =>
        {
            GameObject managers = Managers(classic: true);
            LevelMusic();
            Floor(0, 6);
            GameObject walker = Walker(), swimmer = Swimmer(walker);
            Water(6, 12, swimmer);
            RideItem<CaneOfFlightItem>(ItemType.CaneOfFlight, "alexCaneOfFlightPrefab", Flyer(walker, swimmer));
            Alex(2.5f);

            Fields(managers.GetComponent<PauseManager>(), "menuInSound", Sound(managers, 0.1f), "menuOutSound", managers.GetComponent<SoundSwap>());
            // The menu starts inactive. Both of the arrow's margins sit on the single slot, so
            // Return can only pick the cane.
            GameObject menu = Obj("Inventory Menu", managers, false), slot = Obj("Cane", menu), arrow = Obj("Arrow", menu);
            slot.AddComponent<PauseMenuItemClassic>().itemType = ItemType.CaneOfFlight;
            arrow.AddComponent<Animator>();
            arrow.AddComponent<SpriteRenderer>();
            Add<InventoryMenuClassic>(menu, "moneyText", Obj("Money", menu).AddComponent<TextMeshPro>(), "livesText", Obj("Lives", menu).AddComponent<TextMeshPro>(),
                "scoreText", Obj("Score", menu).AddComponent<TextMeshPro>(), "itemSelectorClassic", Add<ItemSelectorClassic>(arrow, "leftMargin", slot.transform, "rightMargin", slot.transform),
                "confirmationPopup", Obj("Popup", menu, false)).items = new[] { slot.transform };
            GameObject stone = Obj("Stone", Obj("Hirotta Stone UI"));
            stone.AddComponent<Animator>();
            Add<HirottaStoneUI>(stone.transform.parent.gameObject, "stone", stone, "symbolsSpriteRenderers", new SpriteRenderer[0], "defaultSymbols", new HirottaSymbol[0]);
        });
        Drive(300, () => AKUtils.AlexSwimController(), KeyboardKeyCode.RightArrow);

        // Escape opens the pause, Return uses the cane and Escape closes it. The layer stays
        // Water, and after 3.1 s the ride ends back in swimming rather than walking.
        Press(KeyboardKeyCode.Escape);
        Press(KeyboardKeyCode.Return);
        Press(KeyboardKeyCode.Escape);
        Assert.True(AKUtils.AlexCaneOfFlightMovement());
        Assert.Equal(LayerMask.NameToLayer("Water"), AKUtils.Alex().layer);
        Engine.Seconds(3.1f);
        Assert.True(AKUtils.AlexSwimController());
    }
}

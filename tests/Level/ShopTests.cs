/*
 * Tests walking into a shop from a level, buying with money, and coming back out at the door.
 * EnterShop registers the shop scene, with a seller whose dialogue lines are plain text, and plays
 * a level whose Shop at x 6 takes Alex there when Up is pressed. It returns his x at the door so
 * the first test can check he comes back there. JumpAt buys by jumping into an item slot and
 * returns what the seller said.
 */
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;
using static Kit;

public class ShopTests : LevelTest
{
    /// <summary>
    /// Builds a level with a shop's door at x 6, and the shop: its floor, exit, seller and two item
    /// slots; walks Alex in through the door and gives where he stood.
    /// </summary>
    private static float EnterShop(bool firstShop)
    {
        Engine.RegisterScene("shop", () =>
        {
            Managers(level: false);
            // Ten ShopFloor blocks on row -1 give the shop a floor that spans x 0 to 10.
            for (int x = 0; x < 10; x++) Block(x, -1, "Shop Floor").AddComponent<ShopFloor>();
            Box(Obj("Exit").At(1.5f, 1), 1, 2).gameObject.AddComponent<ShopExit>();
            Alex(1.5f);
            GameObject seller = Obj("Seller").At(9, 1);
            seller.AddComponent<SpriteRenderer>();
            AbstractSoundSwap voice = Sound(seller, 0.05f);
            Dialogue Say(string text)
            {
                Dialogue dialogue = Obj(text, seller).AddComponent<Dialogue>();
                // The line's text is the string the tests compare against Said.
                dialogue.lines = new[] { new DialogueLine(seller, text, voice) };
                return dialogue;
            }
            Dialogue thanks = Say("Thanks!"), poor = Say("You need more money!");
            // The classic fields reuse the same two dialogues, so both modes say the same lines.
            Add<ShopSeller>(seller, "greetingOnStart", true, "firstTimeGreeting", Say("Welcome!"), "normalGreeting", Say("Hello again!"),
                "itemBoughtDialogue", thanks, "notEnoughMoneyDialogue", poor, "itemBoughtDialogueClassic", thanks, "notEnoughMoneyDialogueClassic", poor);
            GameObject interior = Obj("Shop Interior");
            // Slot 1 at x 4.5 and Slot 2 at x 7.5 hold the Shop's items in order: PowerBracelet,
            // then Life.
            Add<ShopInterior>(interior, "backgroundParent", Obj("Background", interior).transform,
                "itemsParents", new[] { Obj("Slot 1").At(4.5f, 2.25f).transform, Obj("Slot 2").At(7.5f, 2.25f).transform },
                "remakePriceTexts", new[] { Obj("Price 1").AddComponent<TextMeshPro>(), Obj("Price 2").AddComponent<TextMeshPro>() },
                "retroPriceTexts", new[] { Obj("Retro Price 1").AddComponent<TextMeshPro>(), Obj("Retro Price 2").AddComponent<TextMeshPro>() });
        });
        Play("level_01", () =>
        {
            Managers();
            Floor(0, 12);
            Add<Shop>(Box(Obj("Shop").At(6, 1), 1, 2).gameObject, "firstShop", firstShop, "background", Engine.Prefab("Shop Background"),
                "alexTarget", Obj("Door").At(6, 0.75f).transform, "items", new[] { ItemType.PowerBracelet, ItemType.Life });
            Alex(2.5f);
        });

        WalkTo(6);
        // His x is recorded before Up is pressed so that the return can be checked against it.
        float door = AlexPosition.x;
        Press(KeyboardKeyCode.UpArrow, 30);
        return door;
    }

    /// <summary>Jumps from under the item slot at x and confirms what the seller says.</summary>
    private static string JumpAt(float x)
    {
        WalkTo(x);
        Engine.Hold(KeyboardKeyCode.Space);
        // Forty frames of Space reach the slot above him, and the 30 frames after let the dialogue
        // open before Said is read.
        Engine.Frame(40);
        Engine.Release(KeyboardKeyCode.Space);
        Engine.Frame(30);
        string said = Said;
        // C dismisses the dialogue so that the next step starts with no dialogue open.
        Press(KeyboardKeyCode.C, 60);
        return said;
    }

    [Fact]
    public void Alex_enters_the_shop_buys_an_item_and_leaves_where_he_came_in()
    {
        InventoryManager.Money = 30;
        float door = EnterShop(firstShop: true);

        Assert.Equal("shop", Engine.SceneName);
        // The bracelet costs 20, so the 30 money leaves 10.
        Assert.Equal("20", Find<TextMeshPro>("Price 1").text);
        Assert.Equal("Welcome!", Said);
        Press(KeyboardKeyCode.C, 30);
        Assert.False(Find<SpriteSwap>("Dialogue Box").gameObject.activeInHierarchy);

        Assert.Equal("Thanks!", JumpAt(4.5f));
        Assert.Equal(new[] { ItemType.PowerBracelet }, InventoryManager.CurrentItems);
        Assert.Equal(10, InventoryManager.Money);

        WalkTo(1.5f);
        Press(KeyboardKeyCode.UpArrow, 10);
        Assert.Equal("level_01", Engine.SceneName);
        // The x is compared to 2 decimal places.
        Assert.Equal(door, AlexPosition.x, 2);
    }

    [Fact]
    public void Without_enough_money_the_seller_says_so_and_the_item_stays()
    {
        InventoryManager.Money = 10;
        EnterShop(firstShop: false);
        Assert.Equal("Hello again!", Said);
        Press(KeyboardKeyCode.C, 30);

        Assert.Equal("You need more money!", JumpAt(7.5f));
        Assert.Equal(10, InventoryManager.Money);
        Assert.Equal(3, GameController.Lives);
        // The Life item is still in the shop and the count stays at 3.
        Assert.True(GameObject.Find("Life(Clone)"));
    }
}

/*
 * Tests the switch between remake and retro modes. Level builds managers whose ModeSwapManager
 * gets two circle animators and a mask, along with a tree, scenery and a bird, each with its own
 * swap component. Swap stands in for the swap's animator controllers: it plays the circle and mask
 * states on the frames their flags are set. The tests check that the sprites, scale, active
 * objects, animator controller and HUD icon switch, that no swap happens where it is refused, and
 * that stopped sounds stay silent.
 */
using System.Linq;
using Assets.Scripts.UI;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;
using static Kit;

public class SwapTests : LevelTest
{
    /// <summary>A level whose swap has its mask and two circles (idle), a retro icon for the bracelet and a few re-skinned objects.</summary>
    private static void Level(bool classic = false)
    {
        GameObject managers = InLevel(classic);
        Animator[] circles = { Obj("Circle 1").AddComponent<Animator>(), Obj("Circle 2").AddComponent<Animator>() };
        Animator mask = Obj("Mask").AddComponent<Animator>();
        // Starting every swap animator in idle gives Swap a known state to read flags from.
        foreach (Animator animator in circles.Append(mask)) animator.Play("swap_idle", 0, 0);
        Fields(managers.GetComponent<ModeSwapManager>(), "circlesAnimators", circles, "maskAnimator", mask);
        Obj("Prohibition Icon").AddComponent<Animator>().gameObject.AddComponent<SwapProhibitionIcon>();
        // The InventoryManager's item prefabs are read by reflection, so that the bracelet prefab
        // gets a retro sprite for the HUD icon.
        BuyableItem[] items = (BuyableItem[])Engine.Get(managers.GetComponentInChildren<InventoryManager>(), "itemsPrefabs");
        Add<SpriteSwap>(items.First(i => i.itemType == ItemType.PowerBracelet).gameObject, "classicSprite", Asset<Sprite>("Retro bracelet"));
        Floor(0, 6);
        Alex(2.5f);

        GameObject tree = Obj("Tree");
        tree.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>("Tree");
        Add<SpriteSwap>(tree, "classicSprite", Asset<Sprite>("Retro Tree"));
        Add<ScaleSwap>(tree, "retroScale", new Vector3(2, 2, 1));
        Add<StateSwap>(Obj("Scenery"), "remakeGameObjects", new[] { Obj("Remake Hills") }, "classicGameObjects", new[] { Obj("Retro Hills") });

        RuntimeAnimatorController remake = Asset<RuntimeAnimatorController>("Bird"), retro = Asset<RuntimeAnimatorController>("Retro Bird");
        // Both controllers get a fly state; only the remake one carries an AnimatorStateName asset
        // naming it.
        Engine.State(remake, "fly", 2, Asset<AnimatorStateName>("Fly", "stateName", "fly"));
        Engine.State(retro, "fly", 2);
        GameObject bird = Obj("Bird");
        bird.AddComponent<Animator>().runtimeAnimatorController = remake;
        Add<AnimatorSwap>(bird, "remakeAnimatorController", remake, "classicAnimatorController", retro);
    }

    private static float BirdTime => Find<Animator>("Bird").GetCurrentAnimatorStateInfo(0).normalizedTime;

    /// <summary>The bird's animator runs the given controller in its fly state, still flapping, about where it was before the swap's frames.</summary>
    private static void AssertBirdFlies(string controller, float timeBefore)
    {
        Animator bird = Find<Animator>("Bird");
        Assert.Equal(controller, bird.runtimeAnimatorController.name);
        Assert.True(bird.GetCurrentAnimatorStateInfo(0).IsName("fly") && bird.GetBool("flapping"));
        // The normalized time may run at most 0.1 past its value before the swap, which shows the
        // state's place carries over to the new controller.
        Assert.InRange(BirdTime, timeBefore, timeBefore + 0.1f);
    }

    /// <summary>
    /// Presses the swap key; when the circles are sent in, plays the swap's animator states as its
    /// controllers do, each on the frame its parameter is set: circles in, the mask, then both back to
    /// idle. The given frame runs while the circles are in.
    /// </summary>
    private static void Swap(System.Action frame = null)
    {
        Engine.Press(KeyboardKeyCode.V);
        Engine.Frame();
        Animator mask = Find<Animator>("Mask");
        Animator[] circles = { Find<Animator>("Circle 1"), Find<Animator>("Circle 2") };
        // If the circles were not sent in, the swap was refused and only the one frame has passed.
        if (!circles[0].GetBool("swapIn")) return;
        foreach (Animator circle in circles) circle.Play("swap", 0, 0);
        (frame ?? (() => Engine.Frame()))();
        if (mask.GetBool("swapIn")) mask.Play("swap", 0, 0);
        Engine.Frame();
        // On swapOut all three animators go back to idle, ready for the next swap.
        if (circles[0].GetBool("swapOut")) foreach (Animator animator in circles.Append(mask)) animator.Play("swap_idle", 0, 0);
        Engine.Frame();
    }

    [Fact]
    public void Swap_turns_the_level_retro_and_back()
    {
        InventoryManager.OverrideCurrentItems(new[] { ItemType.PowerBracelet });
        Play("level_01", () => Level());
        Assert.Equal("Tree", Find<SpriteRenderer>("Tree").sprite.name);
        Animator bird = Find<Animator>("Bird");
        bird.Play("fly", 0, 0);
        bird.SetBool("flapping", true);
        Engine.Seconds(1);

        float time = BirdTime;
        Swap();
        AssertBirdFlies("Retro Bird", time);
        Assert.True(ModeSwapManager.RetroMode);
        // Swapping is false once the idle frame has run.
        Assert.False(ModeSwapManager.Swapping);
        Assert.Equal("Retro Tree", Find<SpriteRenderer>("Tree").sprite.name);
        Assert.Equal(new Vector3(2, 2, 1), Find<Transform>("Tree").localScale);
        Assert.True(Shown("Retro Hills") && !Shown("Remake Hills"));
        // The HUD icon takes the bracelet prefab's retro sprite.
        Assert.Equal("Retro bracelet", Find<SpriteRenderer>("Item").sprite.name);

        time = BirdTime;
        Swap();
        AssertBirdFlies("Bird", time);
        Assert.False(ModeSwapManager.RetroMode);
        Assert.Equal("Tree", Find<SpriteRenderer>("Tree").sprite.name);
        Assert.Equal(Vector3.one, Find<Transform>("Tree").localScale);
        Assert.True(!Shown("Retro Hills") && Shown("Remake Hills"));
        Assert.Equal("PowerBracelet icon", Find<SpriteRenderer>("Item").sprite.name);
    }

    [Fact]
    public void No_swap_where_it_is_unavailable_paused_or_classic_and_no_pause_during_a_swap()
    {
        Play("level_01", () => Level());
        // While swapping is unavailable, the key shows the prohibition icon instead of swapping.
        ModeSwapManager.Instance.SwapAvailable(false);
        Swap();
        Assert.True(Find<Animator>("Prohibition Icon").GetBool("show"));
        ModeSwapManager.Instance.SwapAvailable(true);
        // A swap pressed while paused is refused, so remake mode remains.
        Press(KeyboardKeyCode.Escape);
        Swap();
        Press(KeyboardKeyCode.Escape);
        Assert.False(ModeSwapManager.RetroMode);

        // Escape pressed while the circles are in neither stops the swap nor pauses the game.
        Swap(() => Press(KeyboardKeyCode.Escape, 1));
        Assert.True(ModeSwapManager.RetroMode);
        Assert.False(PauseManager.Instance.Paused);

        // A classic level starts in retro mode and the key does not leave it.
        Play("level_01_classic", () => Level(classic: true));
        Assert.True(ModeSwapManager.RetroMode);
        Swap();
        Assert.True(ModeSwapManager.RetroMode);
    }

    [Fact]
    public void Music_stopped_and_a_sound_stopped_off_screen_stay_silent_through_a_swap()
    {
        Play("level_01", () =>
        {
            Level();
            LevelMusic();
            Waterline(6, 50);
            LowerStage();
            RidePickup<MotorbikeItem>(ItemType.Boat, 3.5f, "motorbikePrefab", Motorbike(Walker(), Faller(Swimmer(Walker()))));
            Enemy(12, 0.75f);
            GameObject stream = Obj("Stream").At(1, 1);
            stream.AddComponent<SpriteRenderer>();
            stream.AddComponent<AudioSource>();
            Add<RandomLoopedSound>(stream, "sound", Sound(stream, 1), "autoDelay", true, "startPlayingOnBecameVisible", true);
        });
        // Alex walks to the boat pickup at 3.5, and Z is pressed there.
        WalkTo(3.7f);
        Press(KeyboardKeyCode.Z);
        Assert.True(Find<AudioSource>("Stream").isPlaying && Find<AudioSource>("retroMusicAudioSource").isPlaying);

        // Drives until the camera is below y -6, down past the waterline and away from the stream.
        Drive(600, () => Camera.main.transform.position.y < -6);
        Swap();
        Assert.True(ModeSwapManager.RetroMode);
        // Both sources are stopped before the swap and must stay silent after it.
        Assert.False(Find<AudioSource>("retroMusicAudioSource").isPlaying);
        Assert.False(Find<AudioSource>("Stream").isPlaying);
    }
}

using System;
using System.Collections.Generic;
using Assets.Scripts.Alex;
using Assets.Scripts.Save_System;
using CommonFunctions;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using static Kit;

/// <summary>
/// Builds a level's scene as its scene data would hold it (the managers of every level, Alex as his
/// prefab holds him, solid blocks, ladders, checkpoints, enemies, items) and drives Alex by keys.
/// Units are tiles: a block fills the cell whose lower left corner is at whole numbers; the floor's
/// top is at 0, where Alex's centre stands at 0.75.
/// </summary>
public abstract partial class LevelTest : MenuTest
{
    /// <summary>
    /// Alex's on-foot physics, in tiles and seconds. The prefab's values are not known: these are plain
    /// working ones (a full jump of about two tiles, a walk of five tiles a second).
    /// </summary>
    private static readonly object[] AlexPhysics =
    {
        "gravity", 40f, "friction", 20f, "airFriction", 1f, "acceleration", 30f, "airAcceleration", 20f,
        "crouchAcceleration", 10f, "maxHSpeed", 5f, "crouchMaxHSpeed", 2f, "maxUpVSpeed", 15f, "maxDownVSpeed", 15f,
        "jumpForce", 12f, "jumpRelease", 0.5f, "abruptStop", 0.5f, "climbSpeed", 3f,
        "assistedFriction", 40f, "assistedAcceleration", 60f, "assistedAirAcceleration", 40f,
    };

    /// <summary>Registers a scene and loads it; its objects have run their first frames when this returns.</summary>
    protected static void Play(string scene, Action build)
    {
        Engine.RegisterScene(scene, build);
        Engine.LoadScene(scene);
        Engine.Frame(5);
    }

    /// <summary>Writes the options file (English) with the given change, as the options menu would.</summary>
    protected static void Options(Action<OptionsData> change)
    {
        OptionsData options = new OptionsData { language = SystemLanguage.English };
        change(options);
        SaveOptions(options);
    }

    /// <summary>
    /// The managers a level holds: the boot's modes and the start's managers, then the main camera,
    /// the game controller, pause, the inventory (with its prize list and the HUD) and the dialogue box.
    /// A level (not a shop or a menu) saves the game as it starts.
    /// </summary>
    protected static GameObject Managers(bool classic = false, bool level = true)
    {
        InputManager();
        Scenes.Modes();
        GameObject managers = Scenes.Managers();
        managers.GetComponent<ModeSwapManager>().classicMode = classic;
        Engine.Set(managers.GetComponent<SaveGameManager>(), "saveOnStart", level);
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Add<PauseManager>(managers);
        GameObject dead = Engine.Prefab("Dead Alex", typeof(SpriteRenderer), typeof(Rigidbody2D));
        Sound(dead, 1.5f);
        Add<AlexDeathController>(dead, "speed", 8f);
        Add<GameController>(managers, "deadAlexPrefab", dead, "alexInvincibilityDuration", 3f);

        GameObject inventory = Obj("Inventory", managers);
        BuyableItem life = Item(ItemType.Life, 100, typeof(Life));
        life.GetComponent<Life>().usedWhenPickedUp = true;
        Add<InventoryManager>(inventory, "itemsPrefabs", new[] { Item(ItemType.PowerBracelet, 20, typeof(PowerBracelet)), life, Item(ItemType.SunStoneMedallion, 0) },
            "keyObjects", new List<ItemType> { ItemType.SunStoneMedallion }, "usableItems", new List<ItemType> { ItemType.PowerBracelet, ItemType.Life },
            "collectibles", new List<ItemType>(), "itemsToIgnoreAtSaving", new List<ItemType>());
        Add<PresetPrizeManager>(inventory, "pickables", new[] { ItemType.Life, ItemType.PowerBracelet });
        GameObject hud = Obj("HUD", inventory);
        Add<HudController>(hud, "selectorAnimator", Obj("Selector", hud).AddComponent<Animator>(), "yAnimator", Obj("Y", hud).AddComponent<Animator>(),
            "currentItemIcon", Obj("Item", hud).AddComponent<SpriteRenderer>(), "money", Obj("Money", hud).AddComponent<TextMesh>(),
            "lives", Obj("Lives", hud).AddComponent<TextMeshPro>(), "heartIcon", Obj("Heart", hud), "useItemSound", Sound(hud, 0.1f));

        GameObject box = Obj("Dialogue Box", managers, false);
        box.AddComponent<SpriteSwap>();
        Add<DialogueManager>(Obj("Dialogues", managers), "dialogueBox", box, "dialogueText", Obj("Dialogue Text", managers, false).AddComponent<TextMeshPro>(),
            "dialoguesSpriteRenderer", box.AddComponent<SpriteRenderer>(), "arrowForSmallDialogueBox", Obj("Small Arrow", box), "arrowForBigDialogueBox", Obj("Big Arrow", box),
            "typewriterSpeed", 50f, "maxCharactersForSmallDialogueBox", 20, "maxCharactersForBigDialogueBox", 60, "maxRelativeDialogueBoxHeight", 10f);
        return managers;
    }

    /// <summary>The colour of Alex's suit in his art, which his flash recolours.</summary>
    protected static readonly Color AlexSuit = new Color(1, 0, 0, 1);

    /// <summary>Alex as his prefab holds him, standing on the floor at x and facing right.</summary>
    protected static GameObject Alex(float x)
    {
        GameObject alex = Obj("Alex").At(x, 0.75f);
        alex.tag = "Player";
        Add<BoxCollider2D>(alex, "size", new Vector2(0.75f, 1.4f), "offset", new Vector2(0, -0.05f));
        Add<Rigidbody2D>(alex, "isKinematic", true);
        GameObject sprite = Obj("Sprite", alex);
        Texture2D art = Asset<Texture2D>("Alex");
        art.SetPixels(new[] { AlexSuit, Color.blue, AlexSuit, Color.white });
        sprite.AddComponent<SpriteRenderer>().sprite = Sprite.Create(art, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f), 2);
        sprite.AddComponent<Animator>();
        Box(Obj("Head", alex).At(0, 0.7f), 0.5f, 0.1f).gameObject.AddComponent<AlexHeadController>();
        Box(Obj("Assisted Collider", alex).At(0, -0.2f), 0.5f, 1).gameObject.AddComponent<AlexAssistedCollider>();
        GameObject left = Box(Obj("Punch Left", alex).At(-0.625f, 0), 0.5f, 0.5f).gameObject, right = Box(Obj("Punch Right", alex).At(0.625f, 0), 0.5f, 0.5f).gameObject;
        left.tag = right.tag = "Alex Punch";
        ParticlesSwap particles = Obj("Particles", alex).AddComponent<ParticlesSwap>();
        AbstractSoundSwap sounds = Obj("Sounds", alex).AddComponent<SoundSwap>();
        GameObject invincibility = Obj("Invincibility Sound", alex);
        invincibility.AddComponent<AudioSource>();
        invincibility.AddComponent<RandomLoopedSound>().enabled = false;
        GameObject wave = Engine.Prefab("Punch Wave");
        wave.tag = "Alex Punch Wave";
        Add<Rigidbody2D>(wave, "isKinematic", true);
        Box(wave, 0.5f, 0.5f);
        Add<PunchWave>(wave, "speed", 8f, "waveSound", wave.AddComponent<SoundSwap>());

        Fields(Add<AlexMovementController>(alex, AlexPhysics), "smokeParticles", particles, "smokeSpawn", alex.transform);
        Add<AlexPunchController>(alex, "punchLeft", left, "punchRight", right, "punchDuration", 0.3f, "wavePrefab", wave, "waveParticles", particles,
            "waveSpawnLeft", Obj("Wave Left", alex).At(-0.75f, 0).transform, "waveSpawnRight", Obj("Wave Right", alex).At(0.75f, 0).transform, "canUseWave", true);
        Add<AlexSoundController>(alex, "jumpAudioSource", alex.AddComponent<AudioSource>(), "jumpSound", sounds, "afterJumpSound", sounds, "punchSound", sounds, "crouchSound", sounds);
        alex.AddComponent<AlexInvincibilityController>();
        Add<AlexFlashingColor>(alex, "colorDuration", 0.1f, "sourceColor", AlexSuit, "targetColors", new[] { Color.green, Color.white });
        Add<AlexCinematicMovement>(alex, "speed", 4f);
        return alex;
    }

    /// <summary>A solid block (tagged Floor, on the solid layer) filling the cell at (x, y).</summary>
    protected static GameObject Block(int x, int y, string name = "Block")
    {
        GameObject block = Obj(name).At(x + 0.5f, y + 0.5f);
        block.tag = "Floor";
        block.layer = LayerMask.NameToLayer(Solids.SOLID_LAYER);
        Box(block, 1, 1, false);
        return block;
    }

    /// <summary>A floor of blocks from x = from to x = to.</summary>
    protected static void Floor(int from, int to)
    {
        for (int x = from; x < to; x++) Block(x, -1, "Floor");
    }

    /// <summary>A block that Alex's punch breaks, with its block action.</summary>
    protected static T Breakable<T>(int x, int y, params object[] fields) where T : Component
    {
        GameObject block = Block(x, y, typeof(T).Name);
        Add<Destroyable>(block, "hitSounds", new AbstractSoundSwap[0]);
        return Add<T>(block, fields);
    }

    /// <summary>
    /// A ladder in column x from the floor up to height top: ladder tiles, and at the top the ladder's
    /// top tile, solid to stand on and a ladder to climb through.
    /// </summary>
    protected static void Ladder(int x, int top)
    {
        for (int y = 0; y < top - 1; y++)
        {
            GameObject tile = Obj("Ladder").At(x + 0.5f, y + 0.5f);
            tile.layer = LayerMask.NameToLayer(Solids.LADDER_LAYER);
            Box(tile, 1, 1);
        }
        Add<LadderTop>(Block(x, top - 1, "Ladder Top"), "ladderLayerName", Solids.LADDER_LAYER, "solidLayerName", Solids.SOLID_LAYER);
    }

    /// <summary>A checkpoint at x whose respawn point (its first child) stands on the floor.</summary>
    protected static void Checkpoint(float x)
    {
        GameObject checkpoint = Obj("Checkpoint").At(x, 1.5f);
        Box(checkpoint, 0.5f, 3);
        Obj("Respawn", checkpoint).At(0, -0.75f);
        checkpoint.AddComponent<Checkpoint>();
    }

    /// <summary>An enemy as its prefab holds it: a trigger that kills Alex and is hurt by his punches.</summary>
    protected static Killable Enemy(float x, float y, int life = 1)
    {
        GameObject enemy = Obj("Enemy").At(x, y);
        enemy.tag = "Enemy";
        Box(enemy, 0.6f, 0.6f);
        return Add<Killable>(enemy, "life", life, "scoreWhenKilled", 100, "woundSounds", new AbstractSoundSwap[0], "deathSounds", new AbstractSoundSwap[0]);
    }

    /// <summary>An item's prefab, as the inventory lists it: a pickup bought for its price in a shop, free elsewhere.</summary>
    protected static BuyableItem Item(ItemType type, int price, params Type[] components)
    {
        GameObject item = Engine.Prefab(type.ToString(), components);
        item.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>(type + " icon");
        Box(item, 0.5f, 0.5f);
        return Add<BuyableItem>(item, "itemType", type, "price", price);
    }

    /// <summary>A money bag's prefab, with the floating text it leaves.</summary>
    protected static GameObject MoneyBag(int quantity)
    {
        GameObject text = Engine.Prefab("Money Text");
        Obj("Text", text).AddComponent<TextMeshPro>();
        GameObject bag = Engine.Prefab("Money Bag");
        Box(bag, 0.5f, 0.5f);
        Add<RandomSoundSwap>(bag, "remakeVariations", new AudioClip[0]);
        Add<Money>(bag, "quantity", quantity, "moneytextPrefab", text);
        return bag;
    }

    /// <summary>A sound whose clip, the same in every mode, lasts the given seconds.</summary>
    protected static AbstractSoundSwap Sound(GameObject go, float length)
    {
        AudioClip clip = Asset<AudioClip>(go.name + " sound", "clipLength", length);
        return Add<SoundSwap>(go, "remakeSound", clip, "retroSound", clip, "classicSound", clip);
    }

    protected static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true) =>
        Add<BoxCollider2D>(go, "size", new Vector2(width, height), "isTrigger", trigger);

    protected static Vector3 AlexPosition => AKUtils.Alex().transform.position;

    /// <summary>Holds the arrow towards x until Alex's centre gets there (five seconds at most), lets go and lets him stop.</summary>
    protected static void WalkTo(float x)
    {
        bool right = x > AlexPosition.x;
        KeyboardKeyCode key = right ? KeyboardKeyCode.RightArrow : KeyboardKeyCode.LeftArrow;
        Engine.Hold(key);
        for (int i = 0; i < 300 && AlexPosition.x < x == right; i++) Engine.Frame();
        Engine.Release(key);
        Engine.Frame(20);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Headless;
using Rewired;
using UnityEngine;
using static Kit;
using Object = UnityEngine.Object;

/// <summary>
/// Alex's other forms as their prefabs hold them (walking, swimming, falling, on the motorbike, boat
/// or peticopter, flying with the cane), water, a lower stage, and the vehicle items.
/// </summary>
public abstract partial class LevelTest
{
    /// <summary>The walking Alex's prefab: Alex kept under an object outside every scene, so only his copies come to life.</summary>
    protected static GameObject Walker()
    {
        GameObject alex = Alex(0);
        alex.transform.SetParent(Engine.Prefab("Alex Prefab").transform);
        return alex;
    }

    /// <summary>
    /// A form of Alex, a prefab or a child of parent: tagged Player, a body with a solid box whose
    /// bottom is as far under its centre as the walking Alex's, a sprite and an animator.
    /// </summary>
    protected static GameObject Form(string name, GameObject parent, float width, float height, float gravity = 0)
    {
        GameObject alex = parent ? Obj(name, parent) : Engine.Prefab(name);
        alex.tag = "Player";
        Add<Rigidbody2D>(alex, "gravityScale", gravity);
        Add<BoxCollider2D>(alex, "size", new Vector2(width, height), "offset", new Vector2(0, height / 2 - 0.75f));
        GameObject sprite = Obj("Sprite", alex);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        return alex;
    }

    /// <summary>The water Alex's prefab: the swimmer (under a holder: InvisibilityMode hides his parent) with hands that feel a way out onto a ladder.</summary>
    protected static GameObject Swimmer(GameObject walker)
    {
        GameObject prefab = Engine.Prefab("Alex Water"), alex = Form("Alex", prefab, 1, 0.75f);
        alex.AddComponent<Animator>();
        Box(Obj("Hands", alex), 1, 1).gameObject.AddComponent<ChildCollider>();
        Add<AlexSwimController>(alex, "floatingAcceleration", 4f, "maxFloatingSpeed", 1f, "verticalSwimmingAcceleration", 10f,
            "horizontalSwimmingAcceleration", 10f, "maxVerticalSwimmingSpeed", 3f, "maxHorizontalSwimmingSpeed", 4f,
            "bubblesParticles", alex.AddComponent<ParticlesSwap>(), "bubblesSpawn", alex.transform, "bubblesDelay", 1f, "alexPrefab", walker);
        return prefab;
    }

    /// <summary>The falling Alex's prefab: he drops until the camera reaches the lower stage, then swims.</summary>
    protected static GameObject Faller(GameObject swimmer) =>
        Add<AlexFallingController>(Form("Alex Falling", null, 0.75f, 1.4f, 1), "alexSwimPrefab", swimmer).gameObject;

    /// <summary>A punch wave as the vehicles shoot it, gone after a second.</summary>
    protected static GameObject AlexShot()
    {
        GameObject wave = Engine.Prefab("Shot");
        wave.tag = "Alex Punch Wave";
        Add<Rigidbody2D>(wave, "isKinematic", true);
        Box(wave, 0.5f, 0.5f);
        Add<PunchWave>(wave, "speed", 8f, "waveSound", Sound(wave, 0.2f));
        wave.AddComponent<DestroyAfterSeconds>().seconds = 1;
        return wave;
    }

    /// <summary>
    /// The motorbike's prefab (wheels under it, a head over it, in front the bumper that brings back
    /// the walking Alex) or, given the falling Alex, the boat's, which shoots and explodes into him.
    /// </summary>
    protected static GameObject Motorbike(GameObject walker, GameObject faller = null)
    {
        GameObject bike = Form(faller ? "Alex Boat" : "Alex Motorbike", null, 1.5f, 1);
        bike.AddComponent<AudioSource>();
        object[] fields = { "startDelay", 1f, "minSpeed", 2f, "maxSpeed", 8f, "acceleration", 0.2f, "minJumpSpeed", 6f, "maxJumpSpeed", 10f, "gravity", 0.5f,
            "minJumpHeight", 1f, "maxJumpHeight", 3f, "head", Box(Obj("Head", bike).At(0, 0.3f), 0.5f, 0.1f).gameObject,
            "wheels", Box(Obj("Wheels", bike).At(0, -0.7f), 1.2f, 0.1f).gameObject,
            "floorLayers", (LayerMask)(1 << LayerMask.NameToLayer(CommonFunctions.Solids.SOLID_LAYER) | 1 << LayerMask.NameToLayer("Water")) };
        if (faller)
        {
            GameObject splash = Obj("Splash", bike);
            Fields(Add<AlexBoatController>(bike, fields), "projectilePrefab", AlexShot(), "projectileSpawn", Obj("Spawn", bike).At(1, 0).transform, "alexFallingPrefab", faller,
                "waterSplash", Add<ObjectFader>(splash, "objectsToHide", new[] { splash.AddComponent<SpriteRenderer>() }, "fadeSpeed", 2f));
            return bike;
        }
        Add<AlexMotorbikeController>(bike, fields);
        GameObject bumper = Box(Obj("Bumper", bike).At(0.85f, -0.1f), 0.2f, 0.6f).gameObject;
        bumper.tag = "Alex Motorbike Bumper";
        Add<AlexMotorbikeBumperController>(bumper, "alexMotorbike", bike, "alexPrefab", walker);
        return bike;
    }

    /// <summary>The peticopter's prefab: it falls, shoots, its propeller breaks on solids, and it explodes into the walking or falling Alex.</summary>
    protected static GameObject Peticopter(GameObject walker, GameObject faller)
    {
        GameObject copter = Form("Alex Peticopter", null, 1, 1.5f, 1);
        Box(Obj("Propeller", copter).At(0, 1), 1, 0.3f).gameObject.AddComponent<AlexPeticopterPropellerController>();
        Add<AlexPeticopterController>(copter, "propellerThrust", 300f, "maxVerticalSpeed", 4f, "horizontalAcceleration", 0.2f, "maxHorizontalSpeed", 3f,
            "projectilePrefab", AlexShot(), "projectileSpawn", Obj("Spawn", copter).At(0.75f, 0).transform, "alexPrefab", walker, "alexFallingPrefab", faller,
            "explosionParticles", copter.AddComponent<ParticlesSwap>(), "instructionsSprite", Obj("Instructions", copter, false));
        copter.AddComponent<AlexPeticopterMusic>();
        return copter;
    }

    /// <summary>The prefab of Alex flying with the cane for three seconds, then walking or swimming again.</summary>
    protected static GameObject Flyer(GameObject walker, GameObject swimmer) =>
        Add<AlexCaneOfFlightMovement>(Form("Alex Cane Of Flight", null, 0.75f, 1.4f), "alexWalkingPrefab", walker, "alexSwimmingPrefab", swimmer,
            "waterSurfaceLayer", "Water", "powerDuration", 3f, "maxSpeed", 4f).gameObject;

    /// <summary>The surface of water from x to x + width at y 0, on the water layer: a boat rides on it, a peticopter explodes on it.</summary>
    protected static GameObject Waterline(float x, float width, bool solid = false)
    {
        GameObject surface = Obj("Water Surface").At(x + width / 2, -0.25f);
        surface.tag = "Water Surface";
        surface.layer = LayerMask.NameToLayer("Water");
        Box(surface, width, 0.5f, !solid);
        return surface;
    }

    /// <summary>
    /// Water from x to x + width, 8 deep: its surface, solid to the swimmer (crossed holding up if
    /// crossable), and under it the body that swaps Alex for the swimmer, the scene loader's swimmer too.
    /// </summary>
    protected static void Water(float x, float width, GameObject swimmer, bool crossable = false)
    {
        Add<WaterSurface>(Waterline(x, width, true), "repulsiveForce", 2f, "canBeCrossed", crossable);
        GameObject water = Obj("Water").At(x + width / 2, -4.75f);
        Box(water, width, 6.5f);
        Add<RandomSoundSwap>(water, "remakeVariations", new AudioClip[0]);
        Add<WaterMode>(water, "alexWaterPrefab", swimmer, "dipParticles", water.AddComponent<ParticlesSwap>());
        Engine.Set(Object.FindObjectOfType<Assets.Scripts.Manager.SceneLoader>(), "alexWaterPrefab", swimmer);
    }

    /// <summary>The camera's mover, and a lower stage that the camera goes down to (y -20) when Alex falls in; both stages end at x 60.</summary>
    protected static BottomLevel LowerStage()
    {
        Camera.main.gameObject.AddComponent<CameraController>().gameObject.AddComponent<CameraMover>();
        GameObject stage = Obj("Bottom Level").At(0, -20);
        return Add<BottomLevel>(stage, "transitionSpeed", 20f, "cameraY", -20f, "relativePositionScale", 1f,
            "topLevelOnigiri", Obj("Onigiri").At(60, 0.5f).AddComponent<EndOfLevel>(), "bottomLevelOnigiri", Obj("Bottom Onigiri", stage).At(60, 0).AddComponent<EndOfLevel>());
    }

    /// <summary>The music of the water and the vehicles, which the level's audio manager holds.</summary>
    protected static void LevelMusic()
    {
        AudioManager audio = Object.FindObjectOfType<AudioManager>();
        foreach (string field in new[] { "mainMusic", "underwaterMusic", "underwaterAmbient", "motorbikeMusic", "boatMusic", "peticopterMusic", "aircraftMusic" })
        {
            Engine.Set(audio, field, Sound(Obj(field, audio.gameObject), 60));
        }
    }

    /// <summary>The music playing, by the audio manager's field that holds it.</summary>
    protected static string MusicPlaying => Find<AudioSource>("remakeMusicAudioSource").clip?.name.Replace(" sound", "");

    /// <summary>A usable item's prefab, listed by the inventory; its use brings the given form of Alex.</summary>
    protected static GameObject RideItem<T>(ItemType type, string field, GameObject form) where T : UsableItem
    {
        BuyableItem item = Item(type, 0, typeof(T));
        Engine.Set(item.GetComponent<T>(), field, form);
        InventoryManager inventory = Object.FindObjectOfType<InventoryManager>();
        Engine.Set(inventory, "itemsPrefabs", ((BuyableItem[])Engine.Get(inventory, "itemsPrefabs")).Append(item).ToArray());
        ((List<ItemType>)Engine.Get(inventory, "usableItems")).Add(type);
        return item.gameObject;
    }

    /// <summary>A usable item lying in the level at x as a free pickup.</summary>
    protected static void RidePickup<T>(ItemType type, float x, string field, GameObject form) where T : UsableItem =>
        Object.Instantiate(RideItem<T>(type, field, form)).At(x, 0.5f);

    /// <summary>A block that Alex's motorbike bumper and shots break.</summary>
    protected static void DestroyableBlock(int x, int y) => Add<Destroyable>(Block(x, y, "Crate"), "hitSounds", new AbstractSoundSwap[0]).tag = "Destroyable";

    protected static bool AlexDead() => GameController.Instance.DeadAlex;

    /// <summary>
    /// Holds the keys for the frames, or until done if given; gives how far Alex went (if he is still there)
    /// and the highest his centre got.
    /// </summary>
    protected static (Vector3 moved, float top) Drive(int frames, Func<bool> done, params KeyboardKeyCode[] keys)
    {
        Vector3 start = AKUtils.Alex() ? AlexPosition : default;
        float top = start.y;
        foreach (KeyboardKeyCode key in keys) Engine.Hold(key);
        for (int i = 0; i < frames && !(done?.Invoke() ?? false); i++)
        {
            Engine.Frame();
            if (AKUtils.Alex()) top = Mathf.Max(top, AlexPosition.y);
        }
        foreach (KeyboardKeyCode key in keys) Engine.Release(key);
        return (AKUtils.Alex() ? AlexPosition - start : Vector3.zero, top);
    }
}

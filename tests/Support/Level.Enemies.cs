using System.Collections.Generic;
using CommonFunctions;
using Headless;
using UnityEngine;
using static Kit;

/// <summary>Enemies and hazards as their prefabs hold them.</summary>
public abstract partial class LevelTest
{
    /// <summary>A level of the given things on a floor from -8 to 8, with Alex at x.</summary>
    protected static void Level(System.Action build, float alex = 0) => Play("level_01", () => { Managers(); Floor(-8, 8); build(); Alex(alex); });

    /// <summary>
    /// An enemy that the camera sees (a sprite), with a body moved by its script (kinematic unless it
    /// falls) and the given components.
    /// </summary>
    protected static GameObject Foe(string name, float x, float y, bool falls = false, params object[] killable)
    {
        GameObject foe = Enemy(x, y).gameObject;
        foe.name = name;
        Fields(foe.GetComponent<Killable>(), killable);
        foe.AddComponent<SpriteRenderer>();
        foe.AddComponent<AudioSource>();
        Add<Rigidbody2D>(foe, "isKinematic", !falls);
        foe.GetComponent<BoxCollider2D>().isTrigger = !falls;
        return foe;
    }

    /// <summary>A detector of solid things beside its enemy, at (x, y) from it.</summary>
    protected static EdgeDetector Detector(GameObject foe, float x, float y, float width = 0.2f, float height = 0.2f) =>
        Add<EdgeDetector>(Box(Obj("Detector", foe).At(x, y), width, height).gameObject,
            "gameObjectsToIgnore", new List<GameObject> { foe }, "tagsToIgnore", new List<string> { "Player", "Enemy" });

    /// <summary>
    /// An enemy's shot as its prefab holds it, flying: with the given components, or else an enemy of one
    /// life gone once out of sight.
    /// </summary>
    protected static GameObject Shot(string name, params System.Type[] components)
    {
        GameObject shot = Engine.Prefab(name, components);
        shot.tag = "Enemy";
        shot.AddComponent<SpriteRenderer>();
        Add<Rigidbody2D>(shot, "isKinematic", true);
        Box(shot, 0.3f, 0.3f);
        if (components.Length == 0)
        {
            Add<Killable>(shot, "woundSounds", new AbstractSoundSwap[0], "deathSounds", new AbstractSoundSwap[0]);
            shot.AddComponent<OnBecameInvisibleDestroyer>();
        }
        return shot;
    }

    /// <summary>
    /// Runs frames until Alex dies (seconds at most) and tells whether he did; it stops on the frame he dies,
    /// as the enemies that face him look for him every frame.
    /// </summary>
    protected static bool AlexDiesWithin(float seconds)
    {
        for (int i = 0; i < seconds * 60 && !GameController.Instance.DeadAlex; i++) Engine.Frame();
        return GameController.Instance.DeadAlex;
    }

    /// <summary>
    /// Alex on his motorbike or boat at x, as its prefab holds him: it sets off by itself, the boat fires
    /// its shot and leaves Alex falling when it blows up.
    /// </summary>
    protected static GameObject Vehicle(float x, bool boat)
    {
        GameObject vehicle = Obj(boat ? "Boat" : "Motorbike").At(x, 0.5f);
        vehicle.tag = "Player";
        vehicle.AddComponent<Rigidbody2D>();
        vehicle.AddComponent<BoxCollider2D>();
        vehicle.AddComponent<AudioSource>();
        Obj("Sprite", vehicle).AddComponent<Animator>();
        object[] fields = { "startDelay", 0.2f, "minSpeed", 3f, "maxSpeed", 6f, "acceleration", 0.2f, "minJumpSpeed", 5f, "maxJumpSpeed", 8f, "gravity", 0.5f,
            "minJumpHeight", 1f, "maxJumpHeight", 2f, "floorLayers", SolidLayer, "head", Box(Obj("Head", vehicle).At(0, 0.45f), 0.8f, 0.1f).gameObject,
            "wheels", Box(Obj("Wheels", vehicle).At(0, -0.45f), 0.8f, 0.1f).gameObject };
        if (!boat) return Add<AlexMotorbikeController>(vehicle, fields).gameObject;

        GameObject shot = Engine.Prefab("Boat Shot");
        shot.tag = "Alex Punch Wave";
        Add<Rigidbody2D>(shot, "isKinematic", true);
        Box(shot, 0.3f, 0.3f);
        Add<VehicleProjectile>(shot, "speed", 5f, "waveSound", Sound(shot, 0.2f));
        Fields(Add<AlexBoatController>(vehicle, fields), "projectilePrefab", shot, "projectileSpawn", Obj("Spawn", vehicle).At(0.6f, 0).transform,
            "waterSplash", Add<ObjectFader>(vehicle, "objectsToHide", new SpriteRenderer[0]), "alexFallingPrefab", Engine.Prefab("Falling Alex"));
        return vehicle;
    }

    protected static LayerMask SolidLayer => 1 << LayerMask.NameToLayer(Solids.SOLID_LAYER);
}

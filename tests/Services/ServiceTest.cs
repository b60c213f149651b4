using System;
using System.Collections.Generic;
using Headless;
using UnityEngine;
using static Kit;

/// <summary>Builds the few level objects the service tests need, as a level scene holds them.</summary>
public abstract class ServiceTest : MenuTest
{
    /// <summary>Opens a scene on its own, with the input and the modes the boot scene would have set.</summary>
    protected static void Open(string scene, Action build, bool debugMode = false, DrmMode.DrmType drm = DrmMode.DrmType.NONE)
    {
        Engine.RegisterScene(scene, () =>
        {
            InputManager();
            Scenes.Modes(debugMode: debugMode, drm: drm);
            build();
        });
        Engine.LoadScene(scene);
        Engine.Frame(2);
    }

    /// <summary>A level's managers: the common ones, the game controller and the inventory with its item prefabs.</summary>
    protected static GameObject LevelManagers(params BuyableItem[] items)
    {
        GameObject managers = Scenes.Managers();
        Add<GameController>(managers, "deadAlexPrefab", Engine.Prefab("Dead Alex", typeof(SpriteRenderer)));
        var none = new List<ItemType>();
        Add<InventoryManager>(managers, "itemsPrefabs", items, "keyObjects", none, "usableItems", none, "collectibles", none);
        return managers;
    }

    /// <summary>Alex's body, walking at the given speed.</summary>
    protected static GameObject Alex(float x, float speed = 0)
    {
        GameObject alex = Obj("Alex").At(x, 0);
        alex.tag = "Player";
        alex.AddComponent<BoxCollider2D>();
        Add<Rigidbody2D>(alex, "velocity", new Vector2(speed, 0), "gravityScale", 0f);
        Obj("Sprite", alex).AddComponent<SpriteRenderer>();
        return alex;
    }

    /// <summary>A trigger box.</summary>
    protected static GameObject Trigger(string name, float x)
    {
        GameObject go = Obj(name).At(x, 0);
        Add<BoxCollider2D>(go, "isTrigger", true);
        return go;
    }
}

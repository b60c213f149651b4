using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Headless;
using Rewired;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the way the game starts: a fresh engine, the game's static state as it is at
/// launch, an empty data folder, and the scene's input manager. A test fails if a message of the
/// game threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static readonly List<(FieldInfo field, object value)> launchState = SnapshotStatics();
    private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataFolder);
        Environment.SetEnvironmentVariable(Application.DataFolderVariable, dataFolder);
        Engine.Reset();
        foreach (var (field, value) in launchState)
        {
            field.SetValue(null, Copy(value));
        }
    }

    public virtual void Dispose()
    {
        List<Exception> errors = Engine.Errors.ToList();
        Engine.Reset();
        Directory.Delete(dataFolder, true);
        Assert.Empty(errors);
    }

    protected string DataFolder => dataFolder;

    /// <summary>The game's static fields as they are before anything has run.</summary>
    private static List<(FieldInfo, object)> SnapshotStatics()
    {
        var state = new List<(FieldInfo, object)>();
        foreach (Type type in typeof(KeyboardMap).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly) state.Add((f, Copy(f.GetValue(null))));
            }
        }
        return state;
    }

    private static object Copy(object value)
    {
        if (value is IList list && value.GetType().IsGenericType)
        {
            IList copy = (IList)System.Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(item);
            return copy;
        }
        return value;
    }

    /// <summary>The scene object that starts the input from the game's data, with the game's store of the maps.</summary>
    protected static GameObject InputManager()
    {
        GameObject manager = new GameObject("Rewired Input Manager");
        manager.AddComponent<InputManager>().userData = RewiredConstants.InputData.Create();
        manager.AddComponent<Rewired.Data.UserDataStore_BinaryFile>();
        return manager;
    }

    /// <summary>Presses a key for one frame, then runs the given frames.</summary>
    protected static void Press(KeyboardKeyCode key, int frames = 2)
    {
        Engine.Press(key);
        Engine.Frame(frames);
    }
}

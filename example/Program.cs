using System;
using System.Linq;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds the boot scene and the main menu, loads the boot scene, then reads key names
/// from standard input, one a line. Each key is pressed for one frame, then the game runs for half
/// a second and what the player would see is printed: the scene, the selected item and the visible
/// texts. The end of the input ends the run. The arguments set the boot scene's modes: demo, debug,
/// and one of steam / epic.
/// </summary>
public static class Program
{
    private const float SecondsPerKey = 0.5f;

    public static int Main(string[] args)
    {
        bool demoMode = false, debugMode = false;
        DrmMode.DrmType drm = DrmMode.DrmType.NONE;
        foreach (string arg in args)
        {
            switch (arg.ToLowerInvariant())
            {
                case "demo": demoMode = true; break;
                case "debug": debugMode = true; break;
                case "steam": drm = DrmMode.DrmType.STEAM; break;
                case "epic": drm = DrmMode.DrmType.EPIC; break;
                default: Console.WriteLine("unknown argument: " + arg + " (known: demo, debug, steam, epic)"); break;
            }
        }
        Scenes.Register(demoMode, debugMode, drm);
        Engine.LoadScene(Scenes.Boot);
        // The logos, then the menu's reveal: the menu takes input once an item is selected.
        Engine.Seconds(6);
        for (int frame = 0; frame < 600 && Selected() == null; frame++) Engine.Frame();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null && !Engine.QuitRequested)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (!Enum.TryParse(line, true, out KeyboardKeyCode key))
            {
                Console.WriteLine("unknown key: " + line);
                continue;
            }
            Console.WriteLine("> " + key);
            Engine.Press(key);
            Engine.Seconds(SecondsPerKey);
            Show();
        }
        if (Engine.QuitRequested) Console.WriteLine("the game quit");
        return Engine.Errors.Count == 0 ? 0 : 1;
    }

    private static GameObject Selected() => EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;

    /// <summary>Prints the scene, the selected item, the texts and the icons on active objects.</summary>
    private static void Show()
    {
        GameObject selected = Selected();
        string selectedText = selected ? selected.GetComponent<TMP_Text>()?.text ?? selected.name : "nothing";
        Console.WriteLine($"scene: {Engine.SceneName} | selected: {selectedText}");
        string[] texts = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        Console.WriteLine("  " + string.Join(" | ", texts));
        string[] icons = UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite).Select(i => i.sprite.name).ToArray();
        if (icons.Length > 0) Console.WriteLine("  icons: " + string.Join(" | ", icons));
    }
}

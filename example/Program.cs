using System;
using System.Linq;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The start: builds the boot scene and the main menu, loads the boot scene, then reads key names
/// from standard input, one a line. Each key is pressed for one frame, then the game runs for half
/// a second and what the player would see is printed: the scene, the selected item and the visible
/// texts. The end of the input ends the run.
/// </summary>
public static class Program
{
    private const float SecondsPerKey = 0.5f;

    public static int Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Boot);
        Engine.Seconds(6);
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

    /// <summary>Prints the scene, the selected item and the texts on active objects.</summary>
    private static void Show()
    {
        GameObject selected = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
        string selectedText = selected ? selected.GetComponent<TMP_Text>()?.text ?? selected.name : "nothing";
        Console.WriteLine($"scene: {Engine.SceneName} | selected: {selectedText}");
        string[] texts = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        Console.WriteLine("  " + string.Join(" | ", texts));
    }
}

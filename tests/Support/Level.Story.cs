using System.Linq;
using Assets.Scripts.NPC;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>The story's scene pieces: people who talk, the classic dialogue box, the cinematic skipper.</summary>
public abstract partial class LevelTest
{
    /// <summary>
    /// A dialogue of the speaker (a child of it; the speaker gets a sprite) whose lines the speaker
    /// says: with a trigger box unless passive, and an attention mark when a button starts it.
    /// </summary>
    protected static Dialogue Talk(GameObject speaker, DialogueTrigger trigger, params string[] lines)
    {
        if (!speaker.GetComponent<SpriteRenderer>()) speaker.AddComponent<SpriteRenderer>();
        GameObject go = Obj("Dialogue", speaker).At(0, 0);
        if (trigger != DialogueTrigger.Pasive) Box(go, 2, 2);
        AbstractSoundSwap voice = Sound(speaker, 0.05f);
        Dialogue dialogue = Add<Dialogue>(go, "dialogueTrigger", trigger);
        if (trigger == DialogueTrigger.Button)
        {
            GameObject mark = Obj("Attention Mark", go, false);
            mark.AddComponent<Animator>();
            Engine.Set(dialogue, "attentionMark", mark.AddComponent<SpriteRenderer>());
        }
        dialogue.lines = lines.Select(line => new DialogueLine(speaker, line, voice)).ToArray();
        return dialogue;
    }

    /// <summary>A person standing on the floor at x who talks when Alex, beside him, presses "UI Confirm Dialog".</summary>
    protected static void Npc(string name, float x, params string[] lines) =>
        Talk(Obj(name).At(x, 0.75f), DialogueTrigger.Button, lines).gameObject.AddComponent<Npc>();

    protected static string Said => Find<TextMeshPro>("Dialogue Text").text;

    /// <summary>A classic level's managers, with the classic dialogues in place of the remake ones.</summary>
    protected static GameObject ClassicManagers()
    {
        GameObject managers = Managers(classic: true);
        ClassicDialogues();
        return managers;
    }

    /// <summary>
    /// The classic levels' dialogues in place of the remake ones: the box (drawn on a grid of
    /// squares, uncovered by its masks) and its manager.
    /// </summary>
    protected static void ClassicDialogues(float animationSpeed = 25)
    {
        Find<DialogueManager>("Dialogues").gameObject.SetActive(false);
        GameObject box = Obj("Classic Dialogue Box");
        GameObject text = Obj("Classic Text", box);
        GameObject borders = Obj("Borders", box, false), sound = Obj("Typing", box);
        sound.AddComponent<AudioSource>();
        Add<RandomLoopedSound>(sound, "sound", Sound(sound, 0.1f)).enabled = false;
        Add<ClassicDialogueBox>(box, "text", text.AddComponent<TextMeshPro>(), "translator", text.AddComponent<Translator>(),
            "background", Obj("Background", box, false).transform, "randomLoopedSound", sound.GetComponent<RandomLoopedSound>(),
            "hiddenTextMask", Obj("Hidden Text", box, false).transform, "growingLineMask", Obj("Growing Line", box, false).transform,
            "topBorderMask", Obj("Top", borders).transform, "rightBorderMask", Obj("Right", borders).transform,
            "bottomBorderMask", Obj("Bottom", borders).transform, "leftBorderMask", Obj("Left", borders).transform, "animationSpeed", animationSpeed,
            "latinCharacterSettings", new ClassicDialogueBox.SettingSet { fontSize = 0.25f, lineSpacing = 1 }, "asianCharacterSettings", new ClassicDialogueBox.SettingSet { fontSize = 0.5f });
        Add<DialogueManagerClassic>(Obj("Classic Dialogues"), "dialogueBox", box.GetComponent<ClassicDialogueBox>());
    }

    /// <summary>A classic dialogue that starts when Alex walks into it.</summary>
    protected static void ClassicTalk(float x, params string[] lines) =>
        Add<DialogueClassic>(Box(Obj("Classic Dialogue").At(x, 1), 1, 2).gameObject, "dialogueTrigger", DialogueTrigger.Collision).lines = lines;

    protected static TextMeshPro ClassicBoxText => Find<TextMeshPro>("Classic Text");

    /// <summary>The skip icon of a cinematic: holding "UI Cancel" for a second loads the scene it preloaded.</summary>
    protected static void Skipper(string scene)
    {
        GameObject skip = Obj("Skip");
        Add<CinematicSkipper>(skip, "skipIcon", Obj("Skip Icon", skip).AddComponent<Image>(),
            "skipButtonIcon", Obj("Skip Button", skip).AddComponent<Image>(), "sceneToLoad", scene, "skipTime", 1f);
    }

    /// <summary>Holds the key for the given seconds, then lets go.</summary>
    protected static void HoldFor(KeyboardKeyCode key, float seconds)
    {
        Engine.Hold(key);
        Engine.Seconds(seconds);
        Engine.Release(key);
        Engine.Frame(2);
    }
}

using System.Linq;
using Assets.Scripts.Manager;
using Assets.Scripts.NPC;
using Headless;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The story's scene pieces: people who talk (remake and classic), the classic dialogue box, the
/// translation tables, the cinematic skipper and Alex as his underwater prefab holds him.
/// </summary>
public abstract partial class LevelTest
{
    /// <summary>
    /// A dialogue of the speaker (a child of it) whose lines the speaker says in its voice: with a
    /// trigger box unless passive, and an attention mark when a button starts it. The speaker gets a sprite.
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
    protected static Dialogue Npc(string name, float x, params string[] lines)
    {
        Dialogue dialogue = Talk(Obj(name).At(x, 0.75f), DialogueTrigger.Button, lines);
        dialogue.gameObject.AddComponent<Npc>();
        return dialogue;
    }

    protected static string Said => Find<TextMeshPro>("Dialogue Text").text;

    /// <summary>
    /// A classic level's managers: the classic dialogue manager with its box (drawn on a grid of
    /// squares) in place of the remake one.
    /// </summary>
    protected static GameObject ClassicManagers()
    {
        GameObject managers = Managers(classic: true);
        managers.GetComponentInChildren<DialogueManager>().gameObject.SetActive(false);
        GameObject box = Obj("Classic Dialogue Box", managers);
        GameObject text = Obj("Classic Text", box);
        GameObject borders = Obj("Borders", box, false), sound = Obj("Typing", box);
        sound.AddComponent<AudioSource>();
        Add<RandomLoopedSound>(sound, "sound", Sound(sound, 0.1f)).enabled = false;
        Add<ClassicDialogueBox>(box, "text", text.AddComponent<TextMeshPro>(), "translator", text.AddComponent<Translator>(),
            "background", Obj("Background", box, false).transform, "randomLoopedSound", sound.GetComponent<RandomLoopedSound>(),
            "hiddenTextMask", Obj("Hidden Text", box, false).transform, "growingLineMask", Obj("Growing Line", box, false).transform,
            "topBorderMask", Obj("Top", borders).transform, "rightBorderMask", Obj("Right", borders).transform,
            "bottomBorderMask", Obj("Bottom", borders).transform, "leftBorderMask", Obj("Left", borders).transform, "animationSpeed", 25f,
            "latinCharacterSettings", new ClassicDialogueBox.SettingSet { fontSize = 0.25f }, "asianCharacterSettings", new ClassicDialogueBox.SettingSet { fontSize = 0.5f });
        Add<DialogueManagerClassic>(Obj("Classic Dialogues", managers), "dialogueBox", box.GetComponent<ClassicDialogueBox>());
        return managers;
    }

    /// <summary>A classic dialogue that starts when Alex walks into it.</summary>
    protected static DialogueClassic ClassicTalk(float x, params string[] lines)
    {
        GameObject go = Obj("Classic Dialogue").At(x, 1);
        Box(go, 1, 2);
        DialogueClassic dialogue = Add<DialogueClassic>(go, "dialogueTrigger", DialogueTrigger.Collision);
        dialogue.lines = lines;
        return dialogue;
    }

    protected static TextMeshPro ClassicBoxText => Find<TextMeshPro>("Classic Text");

    /// <summary>Sets the translation tables: each row is a key and its text in each of the languages, in order.</summary>
    protected static void Translations(GameObject managers, SystemLanguage[] languages, params string[][] rows)
    {
        LanguageTranslation Table(SystemLanguage language, int column)
        {
            LanguageTranslation table = Asset<LanguageTranslation>(language + " texts", "language", language);
            table.texts.AddRange(rows.Select(row => row[column]));
            return table;
        }
        Fields(managers.GetComponent<TranslationManager>(), "keys", Table(SystemLanguage.Unknown, 0),
            "languagesScriptables", languages.Select((language, i) => Table(language, i + 1)).ToArray());
    }

    /// <summary>The skip icon of a cinematic: holding "UI Cancel" loads the scene it preloaded.</summary>
    protected static CinematicSkipper Skipper(string scene)
    {
        GameObject skip = Obj("Skip");
        return Add<CinematicSkipper>(skip, "skipIcon", Obj("Skip Icon", skip).AddComponent<Image>(),
            "skipButtonIcon", Obj("Skip Button", skip).AddComponent<Image>(), "sceneToLoad", scene);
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

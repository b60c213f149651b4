using System.Collections.Generic;
using System.Linq;
using Headless;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using static Kit;

/// <summary>
/// Boss arenas as their scenes hold them: the camera's shake, bosses, the janken match (the battle,
/// its match manager, the hands' bubbles) and the dialogues, modern and classic, that join them.
/// </summary>
public abstract partial class LevelTest
{
    /// <summary>The managers of a boss's level: a level's, with the rig that shakes its camera.</summary>
    protected static void BossManagers(bool classic = false)
    {
        Managers(classic);
        GameObject rig = Obj("Camera Rig");
        rig.AddComponent<CameraShake>();
        Find<Camera>("Main Camera").transform.SetParent(rig.transform);
    }

    /// <summary>A dialogue on the holder: one line said by the speaker.</summary>
    protected static Dialogue Talk(GameObject holder, GameObject speaker, string text)
    {
        Dialogue dialogue = holder.AddComponent<Dialogue>();
        dialogue.lines = new[] { new DialogueLine(speaker, text, Sound(Obj("Voice", holder), 0.05f)) };
        dialogue.afterDialogueAction = new UnityEvent();
        return dialogue;
    }

    /// <summary>A classic dialogue on the holder, with one line.</summary>
    protected static DialogueClassic ClassicTalk(GameObject holder, string text)
    {
        DialogueClassic dialogue = holder.AddComponent<DialogueClassic>();
        dialogue.lines = new[] { text };
        dialogue.afterDialogueAction = new UnityEvent();
        return dialogue;
    }

    /// <summary>Reads a dialogue's line to its end: it is shown, then confirmed.</summary>
    protected static void Confirm()
    {
        Engine.Frame(30);
        Press(KeyboardKeyCode.C, 5);
    }

    /// <summary>A boss as its prefab holds it: sprite, animator (its controller in the given state), a trigger box and its life.</summary>
    protected static GameObject Boss(string name, float x, float y, int life, string state = "")
    {
        GameObject boss = Obj(name).At(x, y);
        boss.AddComponent<SpriteRenderer>();
        Add<Animator>(boss, "state", state);
        Box(boss, 1, 1.5f);
        Add<Killable>(boss, "life", life, "woundSounds", new AbstractSoundSwap[0], "deathSounds", new AbstractSoundSwap[0]);
        return boss;
    }

    /// <summary>The match manager that plays each round: both hands shown, the result, the three rounds' markers ("Win 0"...).</summary>
    protected static void JankenMatch()
    {
        GameObject match = Obj("Match"), shown = Obj("Match Animation", match, false);
        var fields = new List<object> { "jankenMatchAnimation", shown, "resolutionDelay", 0.3f, "endMatchDelay", 0.3f, "exitDelay", 0.3f };
        foreach (string side in new[] { "alex", "boss" })
        {
            GameObject hand = Obj(side + " Throw", shown);
            hand.AddComponent<SpriteRenderer>();
            fields.AddRange(new object[] { side + "Choice", hand });
            foreach (string kind in new[] { "Rock", "Paper", "Scissors" }) fields.AddRange(new object[] { side + kind + "Remake", Obj(kind, hand, false).AddComponent<SpriteRenderer>() });
        }
        foreach (string result in new[] { "alexWins", "bossWins", "draw" })
        {
            GameObject animation = Obj(result, shown, false);
            animation.AddComponent<Animator>().enabled = false;
            fields.AddRange(new object[] { result + "Animation", animation });
        }
        foreach (string marker in new[] { "Win", "Lose" }) fields.AddRange(new object[] { marker.ToLower() + "Markers", Enumerable.Range(0, 3).Select(i => Obj(marker + " " + i, match, false)).ToArray() });
        Add<BossMatchManager>(match, fields.ToArray());
    }

    /// <summary>
    /// The janken battle whose trigger stands at x: Alex walks on to his place a tile further, the boss
    /// shows up and talks, then the rounds: a second of music to choose in, the boss hesitating for half
    /// of it. The fight's dialogue, for a battle with a fight after it, is on a child.
    /// </summary>
    protected static BossBattle Janken(float x, GameObject boss, params object[] fields)
    {
        GameObject janken = Obj("Janken").At(x, 1.5f);
        Box(janken, 1, 3);
        Talk(janken, boss, "Janken!");
        Talk(Obj("Fight Talk", janken), boss, "Now fight!");
        SpriteRenderer Bubble(string name) => Obj(name, janken, false).AddComponent<SpriteRenderer>();
        Sprite[] hands = { Asset<Sprite>("Rock"), Asset<Sprite>("Paper"), Asset<Sprite>("Scissors") };
        BossBattle battle = Add<BossBattle>(janken, "alexPosition", Obj("Alex Place", janken).At(1, -0.75f).transform,
            "alexChoiceSpriteRenderer", Bubble("Alex Choice"), "bossChoiceSpriteRenderer", Bubble("Boss Choice"), "boss", boss,
            "choiceSpritesRemake", hands, "choiceSpritesRetro", hands, "rayPrefab", Engine.Prefab("Ray"), "alexRay", janken.transform, "bossRay", boss.transform,
            "deathDelay", 0.5f, "jankenMatchMusic", Sound(Obj("Janken Music", janken), 1), "hesitationTime", 0.5f, "bossNonFinalChoiceTime", 0.1f,
            "firstChoices", new JankenChoice[0]);
        return Fields(battle, fields);
    }

    /// <summary>Plays a round: presses "UI Up" until Alex's hand is the given one, then waits for the next round or the match's end.</summary>
    protected static void Round(JankenChoice hand)
    {
        SpriteRenderer choice = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.name == "Alex Choice");
        for (int i = 0; i < 3 && choice.sprite.name != hand.ToString(); i++) Press(KeyboardKeyCode.UpArrow, 2);
        Engine.Seconds(1.2f);
        for (int i = 0; i < 120 && !choice.gameObject.activeInHierarchy; i++) Engine.Frame();
    }
}

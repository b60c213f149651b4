/*
 * A serializable dialogue entry that holds a speaker, text and a typewriter sound. A speaker that
 * is null or tagged Player counts as Alex, and the Speaker getter then returns AKUtils.Alex()
 * instead of the stored object.
 */
using UnityEngine;

[System.Serializable]
public class DialogueLine
{
    [SerializeField] private GameObject speaker;
    public AbstractSoundSwap typewriterSound;
    [TextArea] public string text;

    /// <summary>
    /// Only the Speaker setter updates this. A line filled in by Unity serialization writes the
    /// field directly, so IsAlex stays false until Speaker is assigned.
    /// </summary>
    public bool IsAlex { get; private set; }

    public DialogueLine() { }

    public DialogueLine(GameObject speaker, string text, AbstractSoundSwap typewriterSound)
    {
        Speaker = speaker;
        this.text = text;
        this.typewriterSound = typewriterSound;
    }

    public GameObject Speaker
    {
        get
        {
            if (IsAlex)
                return AKUtils.Alex();
            return speaker;
        }

        set
        {
            speaker = value;
            IsAlex = speaker == null || speaker.CompareTag("Player");
        }
    }
}

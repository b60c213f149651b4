/*
 * Switches the Translator's font to selectedFont when this object is selected and back to
 * deselectedFont on deselect or disable. This gives menu entries a highlighted font that still
 * follows the language's font choice.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Translator))]
public class OnSelectChangeTranslatableFont : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public TranslatableFont selectedFont;
    public TranslatableFont deselectedFont;

    private Translator translator;

    void Start()
    {
        // The translator is set in Start, so select, deselect or disable events before Start pass
        // the null checks below and change nothing.
        translator = GetComponent<Translator>();
    }

    private void OnDisable()
    {
        // Resets to the deselected font so an entry disabled while selected reappears
        // unhighlighted.
        if (translator)
        {
            translator.TranslatableFont = deselectedFont;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (translator)
        {
            translator.TranslatableFont = deselectedFont;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (translator)
        {
            translator.TranslatableFont = selectedFont;
        }
    }
}

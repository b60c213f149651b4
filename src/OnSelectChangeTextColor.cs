/*
 * Tints a TextMeshProUGUI label with a chosen color while its object is selected and restores the
 * color it had at Awake on deselect, on disable and, if enabled, on submit. With mantainAlpha set,
 * only RGB changes and the label's current alpha is kept.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectChangeTextColor : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{

    [SerializeField]
    private Color color = Color.white;

    /// <summary>
    /// Lets an alpha that something else animates survive the color swap.
    /// </summary>
    [SerializeField]
    private bool mantainAlpha;

    [SerializeField]
    private bool onSubmitSetOriginalColor;

    private TextMeshProUGUI text;

    /// <summary>
    /// Taken in Awake, so a color set on the label later is not treated as the original.
    /// </summary>
    private Color originalColor;

    void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
        originalColor = text.color;
    }

    /// <summary>
    /// Restores the original color so a label disabled while selected does not come back still
    /// highlighted.
    /// </summary>
    private void OnDisable()
    {
        if (text == null)
        {
            text = GetComponent<TextMeshProUGUI>();
        }
        SetOriginalColor();
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (text == null)
        {
            text = GetComponent<TextMeshProUGUI>();
        }
        SetColor();

    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (text == null)
        {
            text = GetComponent<TextMeshProUGUI>();
        }
        SetOriginalColor();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (onSubmitSetOriginalColor)
        {
            if (text == null)
            {
                text = GetComponent<TextMeshProUGUI>();
            }
            SetOriginalColor();
        }
    }

    private void SetOriginalColor()
    {
        if (mantainAlpha)
        {
            // Example: original (1, 0, 0, 1) and current alpha 0.5 give (1, 0, 0, 0.5).
            text.color = new Color(originalColor.r, originalColor.g, originalColor.b, text.color.a);
        }
        else
        {
            text.color = originalColor;
        }
    }

    private void SetColor()
    {
        if (mantainAlpha)
        {
            text.color = new Color(color.r, color.g, color.b, text.color.a);
        }
        else
        {
            text.color = color;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

// Controls text color on either retro or remake times
public class FontColorSwap : AbstractSwap
{
    #region Serialized fields

    [SerializeField]
    private Color retroColor = default;

    [SerializeField]
    private bool disableGradientInRetroMode = false;

    #endregion

    #region Private fields

    private Text text = null;
    private TextMesh textMesh = null;
    private TMPro.TextMeshPro textMeshPro = null;
    private TMPro.TextMeshProUGUI textMeshProUGUI = null;

    private Color remakeColor = new Color();

    private DialogueColorChanger dialogueColorChanger = null;

    #endregion

    //-----------------
    #region Unity calls

    protected override void Awake()
    {
        base.Awake();

        text = GetComponent<Text>();
        textMesh = GetComponent<TextMesh>();
        textMeshPro = GetComponent<TMPro.TextMeshPro>();
        textMeshProUGUI = GetComponent<TMPro.TextMeshProUGUI>();

        dialogueColorChanger = GetComponent<DialogueColorChanger>();

        LoadRemakeColor();
    }

    #endregion

    //-----------------
    #region Public methods

    override public void Swap()
    {
        if (RetroMode)
        {
            ChangeColor(retroColor);
            if (disableGradientInRetroMode)
            {
                SetGradientState(false);
            }
        }
        else
        {
            if(dialogueColorChanger != null)
            {
                dialogueColorChanger.ChangeDialogueColors();
            }
            else
            {
                ChangeColor(remakeColor);
            }

            if (disableGradientInRetroMode)
            {
                SetGradientState(true);
            }
        }
    }

    #endregion

    //-----------------
    #region Private methods

    private void LoadRemakeColor()
    {
        if (text)
        {
            remakeColor = text.color;
        }
        else if (textMesh)
        {
            remakeColor = textMesh.color;
        }
        else if (textMeshPro)
        {
            remakeColor = textMeshPro.color;
        }
        else if (textMeshProUGUI)
        {
            remakeColor = textMeshProUGUI.color;
        }
    }

    private void ChangeColor(Color color)
    {
        if (text)
        {
            text.color = color;
        }
        else if (textMesh)
        {
            textMesh.color = color;
        }
        else if (textMeshPro)
        {
            textMeshPro.color = color;
        }
        else if (textMeshProUGUI)
        {
            textMeshProUGUI.color = color;
        }
    }

    private void SetGradientState(bool state)
    {
        if (textMeshPro)
        {
            textMeshPro.enableVertexGradient = state;
        }
        else if (textMeshProUGUI)
        {
            textMeshProUGUI.enableVertexGradient = state;
        }
    }

    #endregion
}

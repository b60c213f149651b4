using UnityEngine;
using UnityEngine.UI;

// Controls the loaded font on either retro or remake times
public class FontSwap : AbstractSwap
{
    #region Serialized fields

    [SerializeField]
    private TMPro.TMP_FontAsset remakeFont = null;

    [SerializeField]
    private TMPro.TMP_FontAsset retroFont = null;

    #endregion

    #region Private fields
    
    private Text text = null;
    private TextMesh textMesh = null;
    private TMPro.TextMeshPro textMeshPro = null;
    private TMPro.TextMeshProUGUI textMeshProUGUI = null;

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
    }

    #endregion

    //-----------------
    #region Public methods

    override public void Swap()
    {
        if (RetroMode)
        {
            ChangeFont(retroFont);
        }
        else
        {
            ChangeFont(remakeFont);
        }
    }

    #endregion

    //-----------------
    #region Private methods

    private void ChangeFont(TMPro.TMP_FontAsset font)
    {
        if (text)
        {
            text.font = font.sourceFontFile;
        }
        else if (textMesh)
        {
            textMesh.font = font.sourceFontFile;
        }
        else if (textMeshPro)
        {
            textMeshPro.font = font;
        }
        else if (textMeshProUGUI)
        {
            textMeshProUGUI.font = font;
        }
    }

    #endregion
}

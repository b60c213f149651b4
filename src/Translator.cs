using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Manager;
using Assets.Scripts.Translation;

public class Translator : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField]
    private TranslatableFont translatableFont = null;

    [SerializeField, Tooltip("Ignores the translation key and only changes the font")]
    private bool setOnlyFont = false;
    #endregion

    #region Private fields

    private Text text = null;
    private TextMesh textMesh = null;
    private TMPro.TextMeshPro textMeshPro = null;
    private TMPro.TextMeshProUGUI textMeshProUGUI = null;

    private string key = null;

    #endregion

    #region Properties

    public TranslatableFont TranslatableFont
    {
        get { return translatableFont; }
        set
        {
            translatableFont = value;
            Translate();
        }
    }

    #endregion

    //-----------------
    #region MonoBehaviour calls

    private void Awake()
    {
        Preload();
        TranslationManager.Instance.updateLanguageDelegate += UpdateLanguage;
    }

    private void OnEnable()
    {
        Translate();
    }

    private void OnDestroy()
    {
        TranslationManager.Instance.updateLanguageDelegate -= UpdateLanguage;
    }

    #endregion

    //-----------------
    #region Public methods

    public void Translate()
    {
        Preload();

        // Translates key to current language and sets it to the text component
        if (!setOnlyFont)
        {
            if (text)
            {
                text.text = TranslationManager.Instance.Translate(key);
            }

            if (textMesh)
            {
                textMesh.text = TranslationManager.Instance.Translate(key);
            }

            if (textMeshPro)
            {
                textMeshPro.text = TranslationManager.Instance.Translate(key);
            }

            if (textMeshProUGUI)
            {
                textMeshProUGUI.text = TranslationManager.Instance.Translate(key);
            }
        }
        
        // Sets the font for the current language
        SetTranslationFont();
    }

    public void SetTranslationFont()
    {
        bool fontLoaded = false;

        if (translatableFont && translatableFont.fonts != null && translatableFont.fonts.Length != 0)
        {
            for (int i = 0; i < translatableFont.fonts.Length && !fontLoaded; i++)
            {
                if (translatableFont.fonts[i].IsCompatibleWith(OptionsManager.Language))
                {
                    SetTranslationFont(translatableFont.fonts[i]);
                    fontLoaded = true;
                }
            }
        }
    }
    #endregion

    //-----------------
    #region Private methods

    //Sets the given translation font options
    private void SetTranslationFont(TranslationFont options)
    {
        if (text)
        {
            text.font = options.font.sourceFontFile;
            text.lineSpacing = options.lineSpacing;
        }

        if (textMesh)
        {
            textMesh.font = options.font.sourceFontFile;
            textMesh.lineSpacing = options.lineSpacing;
        }

        if (textMeshPro)
        {
            textMeshPro.font = options.font;
            textMeshPro.lineSpacing = options.lineSpacing;
            textMeshPro.characterSpacing = options.characterSpacing;
            textMeshPro.paragraphSpacing = options.paragraphSpacing;
            textMeshPro.wordSpacing = options.wordSpacing;
        }

        if (textMeshProUGUI)
        {
            textMeshProUGUI.font = options.font;
            textMeshProUGUI.lineSpacing = options.lineSpacing;
            textMeshProUGUI.characterSpacing = options.characterSpacing;
            textMeshProUGUI.paragraphSpacing = options.paragraphSpacing;
            textMeshProUGUI.wordSpacing = options.wordSpacing;
        }
    }

    // Gets the text asset
    private void FindKey()
    {
        if (text)
        {
            key = text.text;
        }

        if (textMesh)
        {
            key = textMesh.text;
        }

        if (textMeshPro)
        {
            key = textMeshPro.text;
        }

        if (textMeshProUGUI)
        {
            key = textMeshProUGUI.text;
        }
    }

    #endregion

    //-----------------
    #region Callbacks
    
    public void UpdateLanguage()
    {
        Translate();
    }

    public void RefreshKey()
    {
        FindKey();
    }

    #endregion

    private void Preload()
    {
        if (!text && !textMesh && !textMeshPro && !textMeshProUGUI)
        {
            text = GetComponent<Text>();
            textMesh = GetComponent<TextMesh>();
            textMeshPro = GetComponent<TMPro.TextMeshPro>();
            textMeshProUGUI = GetComponent<TMPro.TextMeshProUGUI>();
        }

        if (key == null)
        {
            FindKey();
        }
    }
}

using Assets.Scripts.Manager;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TranslationDependantFontSize : MonoBehaviour
{
    [System.Serializable]
    public class FontSizePerLanguage
    {
        public float fontSize;

        public SystemLanguage language;
    }

    public List<FontSizePerLanguage> languagesAndSizes;

    public float defaultFontSize;

    public List<TextMeshProUGUI> texts;

    private void Start()
    {
        TranslationManager.Instance.updateLanguageDelegate += UpdateTextSize;
        UpdateTextSize();
    }

    private void OnDestroy()
    {
        TranslationManager.Instance.updateLanguageDelegate -= UpdateTextSize;
    }

    public void UpdateTextSize()
    {
        float fontSize = defaultFontSize;

        foreach (FontSizePerLanguage sizePerLanguage in languagesAndSizes)
        {
            if(sizePerLanguage.language == OptionsManager.Language)
            {
                fontSize = sizePerLanguage.fontSize;
                break;
            }
        }

        foreach (TextMeshProUGUI text in texts)
        {
            text.fontSize = fontSize;
        }
    }
}

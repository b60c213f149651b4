using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

public class TranslationManager : Singleton<TranslationManager>
{
    #region Delegate

    public delegate void UpdateLanguage();

    #endregion

    #region Serialized Fields

    [SerializeField]
    private bool debugMode = false;

    [SerializeField]
    private SystemLanguage debugLanguage = SystemLanguage.English;

    [SerializeField]
    private LanguageTranslation keys = null;

    [SerializeField]
    private LanguageTranslation[] languagesScriptables = null;

    #endregion

    #region Fields

    public UpdateLanguage updateLanguageDelegate;
    private int languageIndex = 0;

    #endregion

    #region Unity functions

    private IEnumerator Start()
    {
        if (debugMode)
        {
            yield return new WaitForEndOfFrame();
            ChangeLanguage(debugLanguage);
        }
    }

    #endregion

    //-----------------
    #region Private methods

    private void LoadLanguage(SystemLanguage language)
    {
        languageIndex = 0;
        for(int i = 0; i < languagesScriptables.Length; i++)
        {
            if (languagesScriptables[i].language == language)
            {
                languageIndex = i;
            }
        }
    }

    #endregion

    //-----------------
    #region Public methods

    public void ChangeLanguage(SystemLanguage language)
    {
        LoadLanguage(language);
        updateLanguageDelegate?.Invoke();
    }

    public string Translate(string key)
    {
        //Get index of current key
        int keyIndex = keys.texts.IndexOf(key);
    
        //Return the translated string from the chosen language
        string translated = key;
        if(keyIndex >= 0)
        {
            translated = languagesScriptables[languageIndex].texts[keyIndex];
        }
        else if (!string.IsNullOrEmpty(key))
        {
            Debug.LogWarning("Translation warning: key \"" + key + "\" not found.");
        }

        return translated;
    }
    #endregion
}

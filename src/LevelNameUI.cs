/*
 * Writes the active scene's level name into a TextMeshPro label and runs it through the Translator
 * on the same object. It does this once at Start and again whenever TranslationManager raises a
 * language change. The handler is added in Start and removed in OnDestroy.
 */
using Assets.Scripts.Manager;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelNameUI : MonoBehaviour
{
    [SerializeField]
    private LevelsNames levelsNames;

    private TextMeshPro text;

    private void Awake()
    {
        text = GetComponent<TextMeshPro>();
    }

    void Start()
    {
        Singleton<TranslationManager>.Instance.updateLanguageDelegate += UpdateLanguage;
        ShowLevelName();
    }

    private void OnDestroy()
    {
        Singleton<TranslationManager>.Instance.updateLanguageDelegate -= UpdateLanguage;
    }

    void ShowLevelName()
    {
        // The component is fetched again if it is missing, so the method works even when called
        // before Awake has set it.
        if (!text)
        {
            text = GetComponent<TextMeshPro>();
        }

        // The name is set before the translator calls, and they run in that order on the new text.
        text.text = levelsNames.LevelName(SceneManager.GetActiveScene().name);
        Translator translator = GetComponent<Translator>();
        translator.RefreshKey();
        translator.Translate();
    }

    public void UpdateLanguage()
    {
        ShowLevelName();
    }
}

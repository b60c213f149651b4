/*
 * A singleton label that shows the display name for a scene. SetLevelName looks the name up in
 * levelsNames and writes it, and only then has the Translator refresh its key and translate.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class DemoLevelName : Singleton<DemoLevelName>
{
    [SerializeField]
    private LevelsNames levelsNames;

    private TMPro.TextMeshProUGUI text;
    private Translator translator;

    protected override void Awake()
    {
        base.Awake();
        text = GetComponent<TMPro.TextMeshProUGUI>();
        translator = GetComponent<Translator>();
    }

    public void SetLevelName(string sceneName)
    {
        text.text = levelsNames.LevelName(sceneName);

        translator.RefreshKey();
        translator.Translate();
    }
}

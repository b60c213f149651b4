/*
 * Asset pairing a SystemLanguage with its list of translated strings, created from the editor
 * asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Translation ", menuName = "Alex Kidd/Language Translation", order = 2)]
public class LanguageTranslation : ScriptableObject
{
    public SystemLanguage language = SystemLanguage.English;
    public List<string> texts = new List<string>();
}

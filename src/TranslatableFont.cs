/*
 * Asset grouping the TranslationFont entries, created from the editor asset menu.
 */
using Assets.Scripts.Translation;
using UnityEngine;

[CreateAssetMenu(fileName = "TranslatableFont", menuName = "Alex Kidd/Translatable Font", order = 3)]
public class TranslatableFont : ScriptableObject
{
    public TranslationFont[] fonts;
}

/*
 * A serializable font profile: a TextMeshPro font, its spacing values and the languages it serves.
 * IsCompatibleWith reports whether a language is in that list.
 */
using System;
using TMPro;
using UnityEngine;
using Assets.Scripts.Manager;

namespace Assets.Scripts.Translation
{
    [Serializable]
    public struct TranslationFont
    {
        public TMP_FontAsset font;
        public float characterSpacing;
        public float wordSpacing;
        public float lineSpacing;
        public float paragraphSpacing;
        public SystemLanguage[] languages;
        public bool IsCompatibleWith(SystemLanguage language)
        {
            // Array.Exists throws ArgumentNullException when languages is null.
            return Array.Exists<SystemLanguage>(languages, element => element == language);
        }
    }
}

using Assets.Scripts.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Translation
{
    public class KoreanMode : MonoBehaviour
    {
        public bool enableKoreanMode;
        /// <summary>
        /// Static so other code can read it without a reference; it is set from the inspector field
        /// during Awake.
        /// </summary>
        public static bool KoreanModeEnabled { get; private set; }

        public static List<SystemLanguage> MainModeLanguages { get; private set; }

        public static List<SystemLanguage> KoreanModeLanguages { get; private set; }

        /// <summary>
        /// Returns the Korean-mode list when the mode is on, otherwise the main list; both are null
        /// until a KoreanMode has run its Awake.
        /// </summary>
        public static List<SystemLanguage> CurrentLanguages()
        {
            if (!KoreanModeEnabled)
            {
                return MainModeLanguages;
            }
            return KoreanModeLanguages;
        }

        void Awake()
        {
            KoreanModeEnabled = enableKoreanMode;
            MainModeLanguages = new List<SystemLanguage> { SystemLanguage.English, SystemLanguage.Spanish, SystemLanguage.French, SystemLanguage.German, SystemLanguage.Italian, SystemLanguage.Portuguese, SystemLanguage.Japanese, SystemLanguage.ChineseSimplified };
            KoreanModeLanguages = new List<SystemLanguage>(MainModeLanguages) { SystemLanguage.Korean };
        }
    }
}

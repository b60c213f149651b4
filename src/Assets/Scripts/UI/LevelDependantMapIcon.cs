/*
 * Hides the map icon depending on how its level compares with SceneLoader.NextLevel, whose second
 * underscore-separated part is read as the level number and whose "extra" substring marks an extra
 * level.
 */
using Assets.Scripts.Manager;
using System;
using UnityEngine;

namespace Assets.Scripts.UI {
    public class LevelDependantMapIcon : MonoBehaviour {
        [SerializeField]
        private bool showBefore;

        [SerializeField]
        private int level;

        [SerializeField]
        private bool extra;

        private int nextLevel;

        private bool nextLevelExtra;

        private void Start () {
            nextLevel = Convert.ToInt32(SceneLoader.NextLevel.Split('_')[1]);
            nextLevelExtra = SceneLoader.NextLevel.Contains("extra");
            if (showBefore) {
                ShowBefore();
            } else {
                ShowAfter();
            }
        }

        /// <summary>
        /// Visible while nextLevel is below level, hidden once past it; at equal numbers it hides
        /// only when both are extra.
        /// </summary>
        private void ShowBefore () {
            if (nextLevel >= level) {
                if (nextLevel == level) {
                    if (extra && nextLevelExtra) {
                        gameObject.SetActive(false);
                    }
                } else {
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Visible only after nextLevel passes level, or at equal numbers when both are extra; e.g.
        /// icon 2 with a non-extra next level 2 hides.
        /// </summary>
        private void ShowAfter () {
            if (nextLevel <= level) {
                if (!extra || !nextLevelExtra || nextLevel != level) {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}

/*
 * Holds only an Inspector-set array of character text files; it defines no behavior.
 */
using Assets.Scripts.Manager;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Translation
{
    public class CharactersOptimizer : MonoBehaviour
    {
        [SerializeField] private TextAsset[] charactersFiles;

    }
}
